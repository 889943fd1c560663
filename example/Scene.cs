// The host's part: builds the scene that Unity would load from the scene file, with the names,
// child order, components and serialized values that the scripts look up. Art is blank.
using System.Collections.Generic;
using System.Linq;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.UI.BoundsControl;
using Microsoft.MixedReality.Toolkit.Utilities;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build creates objects in order, and the Entity, Add and ButtonObject helpers reuse a child that
/// already exists by name, so later calls can add components to objects made earlier.
/// </summary>
public static class DrillScene
{
    /// <summary>The 3D entities under Env; those the scenario shows under process "init" start hidden.</summary>
    static readonly string[] EnvEntities =
    {
        "char_yd_wczg", "char_yd_wczg (2)", "char_yd_wczg (3)", "char_yd_wczg (4)", "char_yd_aqy", "cs", "danjia",
        "danjia_a", "jxfaq_effect", "k4_char_aqy", "k4_char_yd", "k4_danjiaAchar", "k4_jhc", "k4_jhc_ain", "k4_xfc",
        "k4_xfc_ain", "k4_xfc_zt", "k4_xfsd_a", "k4_xfsd_a1", "man11", "man22", "man33", "man44", "man_grp",
        "miehuoqi", "miehuoqi0.3", "tx3", "tx30.3", "tx3_z", "tx5", "tx6", "worker_miehuo_a&b", "worker_normal_wc",
        "worker_spry", "xfsd_a_sq", "cq_lf_zksqc_jjx", "SpotLight111", "Point light", "2", "3", "4", "5", "6",
        "dop", "dop_kzs"
    };

    /// <summary>
    /// Matched exactly against the EnvEntities names, spaces and suffixes included; a name missing
    /// there hides nothing.
    /// </summary>
    static readonly string[] HiddenAtStart =
    {
        "char_yd_aqy", "char_yd_wczg", "char_yd_wczg (2)", "char_yd_wczg (3)", "char_yd_wczg (4)", "cq_lf_zksqc_jjx",
        "cs", "danjia_a", "jxfaq_effect", "k4_char_aqy", "k4_char_yd", "k4_danjiaAchar", "k4_jhc", "k4_jhc_ain",
        "k4_xfc", "k4_xfc_ain", "k4_xfc_zt", "k4_xfsd_a", "k4_xfsd_a1", "man_grp", "miehuoqi", "miehuoqi0.3", "tx3",
        "tx30.3", "tx5", "tx6", "worker_miehuo_a&b", "worker_normal_wc", "worker_spry", "xfsd_a_sq"
    };

    /// <summary>
    /// Each name becomes a toolkit button under Placement that is also marked as an entity.
    /// </summary>
    static readonly string[] PlacementButtons =
    {
        "MoveXValueAdd", "MoveYValueAdd", "MoveZValueAdd", "MoveXValueSub", "MoveYValueSub", "MoveZValueSub",
        "RotXValueAdd", "RotYValueAdd", "RotZValueAdd", "RotXValueSub", "RotYValueSub", "RotZValueSub",
        "ScaleXValueAdd", "ScaleYValueAdd", "ScaleZValueAdd", "ScaleXValueSub", "ScaleYValueSub", "ScaleZValueSub",
        "HIdeEquipment"
    };

    /// <summary>Builds the scene and starts it: the framework's start runs last, on the root.</summary>
    public static void Build(string dataPath, string platformUrl)
    {
        // Resets the engine loop before any object is created; the data folder is set before any
        // component is added.
        EngineLoop.Reset();
        Application.persistentDataPath = dataPath;

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();

        // Scene components and the scenario runner.
        var sceneComponents = new GameObject("SceneComponent");
        // This ScenarioManager is the one the run scene uses; StepMethods below gets a second,
        // separate one on its own object.
        var scenarioManager = new GameObject("ScenarioManager").AddComponent<ScenarioManager>();
        var normalRunScene = sceneComponents.AddComponent<NormalRunSceneComponent>();
        normalRunScene.scenarioManager = scenarioManager;
        // The three default lists start empty rather than unset; SetDeviceSplitDefaultPosition is
        // called at the end of Build.
        normalRunScene.DeviceSplitDefaultPositionList = new List<Vector3>();
        normalRunScene.DeviceSplitDefaultRotationList = new List<Vector3>();
        normalRunScene.DeviceSplitDefaultSecList = new List<bool>();
        sceneComponents.AddComponent<EnvMoveSceneComponent>();
        var assembly = sceneComponents.AddComponent<PracticeModeDeviceAssemblySceneComponent>();
        var split = sceneComponents.AddComponent<DeviceSplitSceneComponent>();
        // Records from CloudPlatformSceneComponent are posted to this address.
        sceneComponents.AddComponent<CloudPlatformSceneComponent>().platformUrl = platformUrl;
        var buttonAudio = sceneComponents.AddComponent<ButtonAudioSceneComponent>();
        buttonAudio.audioSource = sceneComponents.AddComponent<AudioSource>();
        buttonAudio.buttonPressClip = Clip("ButtonPress", 0.2f);
        buttonAudio.buttonUnpressClip = Clip("ButtonUnpress", 0.2f);
        var stepMethods = new GameObject("StepMethods");
        stepMethods.AddComponent<StepMethods>().scenarioManager = stepMethods.AddComponent<ScenarioManager>();

        // The plant model.
        var env = Entity(null, "Env");
        env.transform.position = new Vector3(0, -1.5f, 2);
        normalRunScene.envEntityNameList = new List<EnvIdleEntity>();
        for (int i = 0; i < EnvEntities.Length; i++)
        {
            var entity = Entity(env.transform, EnvEntities[i]);
            // Lays the entities out in Env's space on a grid of seven per row: index 9,
            // k4_char_aqy, sits at (2, -3.024448, 1).
            entity.transform.localPosition = new Vector3(i % 7, -3.024448f, i / 7);
            entity.AddComponent<Animation>();
            // entitySec records activeSelf after this SetActive, so it is true exactly for the
            // entities not in HiddenAtStart.
            entity.SetActive(!HiddenAtStart.Contains(EnvEntities[i]));
            normalRunScene.envEntityNameList.Add(new EnvIdleEntity
            {
                deviceEntityName = EnvEntities[i], entitySec = entity.activeSelf
            });
        }
        // SpotLight111 is one of the entities above; it gets a Light that starts disabled.
        env.transform.Find("SpotLight111").gameObject.AddComponent<Light>().enabled = false;
        // EnvMove is an empty root entity with no children.
        Entity(null, "EnvMove");

        // The panel that follows the camera, with the windows and the hint.
        var canvas = new GameObject("Canvas");
        canvas.transform.position = new Vector3(0, 0, 2);
        canvas.AddComponent<Follow>();
        var hintText = Entity(canvas.transform, "HintText");
        hintText.AddComponent<Text>();
        hintText.SetActive(false);
        // HintText joins the same list with entitySec left false, which matches its hidden start.
        normalRunScene.envEntityNameList.Add(new EnvIdleEntity { deviceEntityName = "HintText" });
        Entity(canvas.transform, "HintBg").AddComponent<Image>();
        var placement = new GameObject("Placement");
        placement.transform.SetParent(canvas.transform, false);
        foreach (string axis in new[] { "Move", "Rot", "Scale" })
            foreach (string xyz in new[] { "X", "Y", "Z" })
                Entity(placement.transform, axis + xyz + "Value").AddComponent<TextMeshProUGUI>();
        // ButtonObject makes the button under Placement; Entity then finds that same child by name
        // and adds an EntityItem, so each button is also an entity.
        foreach (string button in PlacementButtons) Entity(ButtonObject(placement.transform, button).transform.parent, button);
        Entity(placement.transform, "EquiHInt").AddComponent<TextMeshProUGUI>().text = "隐藏装置";

        var windows = new GameObject("Windows");
        windows.transform.SetParent(canvas.transform, false);
        // Windows are built inactive; of those under Windows, only ModelSelect is switched on
        // here.
        BuildModelSelect(windows.transform);
        BuildNormalRun(windows.transform);
        BuildWindow<PracticeMode>(windows.transform, "PracticeMode", "OffLine:OffLineSelect:OffLineNoSelect", "Entity:EntitySelect:EntityNoSelect");
        BuildWindow<PracticeModeDeviceAssembly>(windows.transform, "PracticeModeDeviceAssembly", "Return:ReturnSelect:ReturnNoSelect");
        BuildWindow<DeviceSplit>(windows.transform, "DeviceSplit");
        BuildWindow<IconManager>(windows.transform, "IconManagerWindow", "Offline:OfflineSelect:OfflineUnSelect",
            "InKind:InKindSelect:InKindUnSelect", "Exit:ExitSelect:ExitNoSelect");
        BuildTestWindow(windows.transform);
        // StepIconManager's two single names become hidden images, and the window also gets a
        // plain Button child named Icon1aaa.
        Add<Button>(BuildWindow<StepIconManager>(windows.transform, "StepIconManager", "Icon1:Icon1Selectaaa:Icon1NoSelectaaa",
            "Icon1Select1", "Icon1Green").transform, "Icon1aaa");

        // The console below the model, with the exit icon.
        var controlCanvas = Entity(null, "ControlCanvas");
        controlCanvas.transform.position = new Vector3(0, -0.5f, 1.5f);
        controlCanvas.AddComponent<Follow>();
        var iconManStep = BuildWindow<IconManStep>(controlCanvas.transform, "IconManStep", "ManIcon1:ManIcon1Green:ManIcon1NoSelect",
            "ManIcon1Select", "ManIcon1Select1");
        // The one window outside Canvas; unlike the windows under Windows, it starts active.
        iconManStep.SetActive(true);

        // The parts join the assembly and split lists before the calls at the end of Build read
        // them.
        BuildDevices(assembly, split);

        // Dialogue bubbles: child 1 is the role, child 2's child 0 the content.
        foreach (string prefab in new[] { "Bz_Dialog", "Other_Dialog" })
        {
            var bubble = new GameObject(prefab);
            // Each bubble gets its own new Prefabs parent, which is deactivated below, so the
            // registered object is active itself but inactive in the hierarchy.
            bubble.transform.SetParent(new GameObject("Prefabs").transform, false);
            bubble.AddComponent<RectTransform>();
            Add<Image>(bubble.transform, "Head");
            Add<Text>(bubble.transform, "Role");
            // The child order follows the calls: Head 0, Role 1, Bg 2, with Content as Bg's child
            // 0.
            Add<Text>(Add<Image>(bubble.transform, "Bg").transform, "Content").gameObject.AddComponent<RectTransform>();
            bubble.transform.parent.gameObject.SetActive(false);
            // Registered as DiaLogPre/Bz_Dialog and DiaLogPre/Other_Dialog.
            Resources.Register("DiaLogPre/" + prefab, bubble);
        }

        // GameRoot is added only after every other object exists.
        new GameObject("Root").AddComponent<GameRoot>();

        // What the scene's author does once the scene is up.
        normalRunScene.SetDeviceSplitDefaultPosition();
        assembly.SetScatterPosition();
        assembly.SetDataByEntityName();
    }

    /// <summary>
    /// A mono 44100 Hz clip with no samples written: 0.2 s gives 8820 samples and 2 s gives 88200.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static GameObject Entity(Transform parent, string name)
    {
        // With no parent a new root object is always made, even if one of that name exists; under
        // a parent, an existing child of that name is reused.
        var gameObject = parent == null ? new GameObject(name) : parent.Find(name)?.gameObject;
        if (gameObject == null)
        {
            gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent, false);
        }
        // A second call on the same object adds no second EntityItem.
        if (gameObject.GetComponent<EntityItem>() == null) gameObject.AddComponent<EntityItem>();
        return gameObject;
    }

    /// <summary>The child at path below parent, made where missing, with a T on it.</summary>
    static T Add<T>(Transform parent, string path) where T : Component
    {
        // Walks the path one segment at a time and creates each missing child: Add<Image>(t,
        // "Dialog/ShowImgTex/ShowImg") reuses Dialog and makes ShowImgTex and ShowImg.
        foreach (string part in path.Split('/'))
        {
            var child = parent.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                child.SetParent(parent, false);
            }
            parent = child;
        }
        // An existing T is returned instead of a second one being added.
        return parent.GetComponent<T>() ?? parent.gameObject.AddComponent<T>();
    }

    /// <summary>A toolkit button: event 0 a focus receiver, 1 a press receiver.</summary>
    static GameObject ButtonObject(Transform parent, string path)
    {
        var interactable = Add<Interactable>(parent, path);
        interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnFocusReceiver() });
        interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnPressReceiver() });
        interactable.gameObject.AddComponent<PressableButtonHoloLens2>();
        // The BoxCollider is what Host's reachability check looks at; disabling it stops Host's
        // input.
        interactable.gameObject.AddComponent<BoxCollider>();
        return interactable.gameObject;
    }

    /// <summary>
    /// A window, inactive, with its buttons ("Button:Select:NoSelect") and images; a Select image
    /// starts hidden.
    /// </summary>
    static GameObject BuildWindow<T>(Transform parent, string name, params string[] controls) where T : BaseWindow
    {
        var window = new GameObject(name);
        window.transform.SetParent(parent, false);
        // Deactivated before its components are added, so the window stays hidden until something
        // shows it.
        window.SetActive(false);
        foreach (string control in controls)
        {
            var parts = control.Split(':');
            // A single name is just a hidden image, as "Icon1Green".
            if (parts.Length == 1)
            {
                Add<Image>(window.transform, parts[0]).gameObject.SetActive(false);
                continue;
            }
            // "Offline:OfflineSelect:OfflineUnSelect" gives a hidden OfflineSelect image, a shown
            // OfflineUnSelect image and the Offline button.
            Add<Image>(window.transform, parts[1]).gameObject.SetActive(false);
            Add<Image>(window.transform, parts[2]);
            ButtonObject(window.transform, parts[0]);
        }
        // BaseWindowGenerateScripts is added before the window script T; DeviceSplit declares it
        // as a required component.
        window.AddComponent<BaseWindowGenerateScripts>();
        window.AddComponent<T>();
        return window;
    }

    static void BuildModelSelect(Transform parent)
    {
        BuildWindow<ModelSelect>(parent, "ModelSelect", "Offline:OfflineSelect:OfflineUnSelect", "InKind:InKindSelect:InKindUnSelect")
            .SetActive(true);
    }

    static void BuildTestWindow(Transform parent)
    {
        var window = BuildWindow<test>(parent, "test");
        var panels = new[] { "FramePanel/ShowFrame", "FramePanel/HideFrame", "FramePanel2/ShowFrame2", "FramePanel2/HideFrame2",
            "OperationPanel/DevicePanel/ShowDevice", "OperationPanel/DevicePanel/DeviceTransparentDevice",
            "OperationPanel/HotPipeline/ShowPipeline", "OperationPanel/HotPipeline/ShowLogisticsDevice" };
        foreach (string button in panels)
        {
            // Each button's panel path gets an Image, and a panel shared by two buttons is reused.
            Add<Image>(window.transform, button.Substring(0, button.LastIndexOf('/')));
            // The Select and UnSelect images use a shortened stem, with a trailing 2 moved after
            // the word: "FramePanel2/ShowFrame2" gives FramePanel2/ShowFrameSelect2 and
            // ShowFrameUnSelect2, and "OperationPanel/HotPipeline/ShowLogisticsDevice" gives
            // ShowLogisticsSelect and ShowLogisticsUnSelect. The label keeps the full button name,
            // as in ShowLogisticsDeviceLabel.
            string stem = button.Replace("LogisticsDevice", "Logistics").Replace("TransparentDevice", "Transparent");
            string suffix = stem.EndsWith("2") ? "2" : "";
            stem = stem.TrimEnd('2');
            Add<Image>(window.transform, stem + "Select" + suffix).gameObject.SetActive(false);
            Add<Image>(window.transform, stem + "UnSelect" + suffix);
            Add<TextMeshProUGUI>(window.transform, button.TrimEnd('2') + "Label" + suffix);
            ButtonObject(window.transform, button);
        }
        // The title image and its label are added after the buttons, so they follow them in child
        // order.
        Add<TextMeshProUGUI>(Add<Image>(window.transform, "OperationPanel/Title").transform, "TitleLabel");
    }

    static void BuildNormalRun(Transform parent)
    {
        // The End button and its images sit under Background and are named by their full path.
        var window = BuildWindow<NormalRun>(parent, "NormalRun", "Background/End:Background/EndSelect:Background/EndNoSelect");
        var t = window.transform;
        Add<Text>(t, "Background/Time");
        Add<Text>(t, "Background/praScore");

        var dialog = Add<AudioSource>(t, "Dialog");
        Add<Image>(t, "Dialog/ScrollView/Scrollbar");
        Add<RectTransform>(t, "Dialog/ScrollView/Viewport/Content");
        foreach (string image in new[] { "IconSelect", "IconSelect1", "IconNoSelect", "IconGreen" }) Add<Image>(t, "Dialog/" + image);
        ButtonObject(t, "Dialog/Icon");
        Add<Image>(t, "Dialog/ShowImgTex/ShowImg");
        Add<Text>(t, "Dialog/ShowImgTex/ShowTex");
        Add<Text>(Add<Image>(t, "Dialog/Phone/PhoneImg").transform, "PhoneNum");
        // Dialog is hidden only after all its children are in place.
        dialog.gameObject.SetActive(false);

        Add<AudioSource>(t, "Step_1");
        AddButton(t, "Step_1/Sure", "Step_1/SureSelect", "Step_1/SureNoSelect");
        AddButton(t, "Step_1/Return", "Step_1/ReturnSelect", "Step_1/ReturnNoSelect");
        Add<Text>(t, "Step_1/Step1ShowTe");
        Add<AudioSource>(t, "Step_1/AudPlay");
        Add<AudioSource>(t, "AudSource");

        AddButton(t, "EndProcess/Complete", "EndProcess/CompleteSelect ", "EndProcess/CompleteNoSelect");
        Add<Text>(t, "EndProcess/endText");
        // EndProcess and ExitProcess are built with their buttons, then hidden.
        t.Find("EndProcess").gameObject.SetActive(false);
        AddButton(t, "ExitProcess/Bg/HintExit", "ExitProcess/Bg/HintExitSelect", "ExitProcess/Bg/HintExitNoSelect");
        AddButton(t, "ExitProcess/Bg/HIntCancel", "ExitProcess/Bg/HintCancelSelect ", "ExitProcess/Bg/HintCancelNoSelect ");
        t.Find("ExitProcess").gameObject.SetActive(false);

        // Each icon: 0 NoSelect, 1 Green, 2 Select, 3 Select1, then the button.
        for (int i = 1; i <= 12; i++)
        {
            // For i = 3 the images are IconManager/3/3NoSelect (shown), then 3Green, 3Select and
            // 3Select1 (hidden), then the 3Gam button, which gives the child order above.
            string icon = "IconManager/" + i + "/" + i;
            Add<Image>(t, icon + "NoSelect");
            foreach (string image in new[] { "Green", "Select", "Select1" }) Add<Image>(t, icon + image).gameObject.SetActive(false);
            ButtonObject(t, icon + "Gam");
        }

        // audList: 30 blank clips of 2 s.
        var audList = typeof(NormalRun).GetField("audList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        audList.SetValue(window.GetComponent<NormalRun>(), Enumerable.Range(0, 30).Select(i => Clip("aud" + i, 2f)).ToList());
    }

    static void AddButton(Transform window, string button, string select, string noSelect)
    {
        // The select image is hidden and the noSelect image shown, then the button is added, in
        // that child order.
        Add<Image>(window, select).gameObject.SetActive(false);
        Add<Image>(window, noSelect);
        ButtonObject(window, button);
    }

    /// <summary>
    /// The assembly parts, scattered; their targets where they belong, which is also where the
    /// split practice puts them back.
    /// </summary>
    static void BuildDevices(PracticeModeDeviceAssemblySceneComponent assembly, DeviceSplitSceneComponent split)
    {
        var devices = new GameObject("Devices");
        // Devices sits at (0, 0, 1), so hrq_jz's scatter (0.5, 0, 0) puts it at (0.5, 0, 1) in
        // world space.
        devices.transform.position = new Vector3(0, 0, 1);
        var tool = new GameObject("ToolTipInitComponent").AddComponent<ToolTipInitComponent>();
        // Each part is a name, a local scatter position and a local target, all in Devices' space.
        var parts = new[] { ("hrq_jz", new Vector3(0.5f, 0, 0), new Vector3(0, 0.2f, 0)), ("hrq_dz", new Vector3(-0.5f, 0, 0), new Vector3(0, 0.1f, 0)) };
        foreach (var (name, scatter, target) in parts)
        {
            var part = Entity(devices.transform, name);
            part.transform.localPosition = scatter;
            part.AddComponent<ObjectManipulator>();
            part.AddComponent<BoundsControl>();
            part.AddComponent<BoxCollider>();
            var interactable = part.AddComponent<Interactable>();
            // Unlike in ButtonObject, the press receiver comes first here and the focus receiver
            // second.
            interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnPressReceiver() });
            interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnFocusReceiver() });
            Entity(part.transform, name + "_Outline").AddComponent<MeshOutline>();
            // The _Target marker and defaultPosition below hold the same vector, so
            // DeviceSplitInit puts each part exactly onto its marker: hrq_dz goes to (0, 0.1, 0).
            Entity(devices.transform, name + "_Target").transform.localPosition = target;
            var toolTip = Entity(devices.transform, name + "ToolTip");
            Add<Transform>(toolTip.transform, "Line");
            Add<Transform>(toolTip.transform, "Line/Label");
            Add<Transform>(toolTip.transform, "Line/Pivot");
            // The tooltip, with its Line, Label and Pivot children, starts hidden.
            toolTip.SetActive(false);
            tool.deviceEntityObj.Add(part);
            assembly.deviceEntityNameList.Add(new PracticeModeDeviceAssemblySceneComponent.DeviceAssemblyEntity
            {
                deviceEntityName = name, highEntityNameList = new List<string>()
            });
            split.deviceEntityNameList.Add(new DeviceSplitEntity
            {
                deviceEntityName = name, deviceToolTipEntityName = name + "ToolTip", defaultPosition = target
            });
        }
    }
}
