/*
 * Lets a user place, turn and resize the Env model with hold-to-repeat MRTK buttons, keeping the
 * pose in an EnvMoveData whose fields are world values times 10000 (1.5 is stored as 15000).
 * StartComponent looks up the labels and buttons, subscribes each button's pressed and released
 * handlers, and registers Move as a repeating task. A press steps one value at once and, after a
 * delay, arms a flag. While any flag is armed, Move keeps stepping and then reapplies the
 * transform and labels through ChangeEnvPos and UpdateUI. SetEnvMoveData seeds the pose from the
 * current operation model, SetScanQrCodePos supplies a world offset, and EndComponent writes the
 * pose to a JSON file for that model; a separate toggle shows or hides two equipment entities.
 */
using System;
using System.IO;
using DltFramework;
using LitJson;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// All state lives in instance fields, so envMoveData, scanQrCodePos and the pressed flags are
/// shared between the button handlers and the Move task.
/// </summary>
public class EnvMoveSceneComponent: SceneComponent
{
    
    #region Move

    /// <summary>
    /// Transform of the "Env" entity, cached by InitView. ChangeEnvPos writes position, rotation
    /// and scale to it, so InitView must run before any handler or SetEnvMoveData.
    /// </summary>
    private Transform env;
    /// <summary>
    /// Live pose in fixed-point form: each field is the world value times 10000, and each step adds
    /// or subtracts factor. UpdateUI, ChangeEnvPos and SaveEnvMoveData read it, and SetEnvMoveData
    /// replaces it whole.
    /// </summary>
    public EnvMoveData envMoveData = new EnvMoveData();
    private EnvMoveData offlineEnvMoveData = new EnvMoveData();
    private EnvMoveData inKindEnvMoveData = new EnvMoveData();
    /// <summary>
    /// World offset added to the pose when ChangeEnvPos runs with isOffset true; it stays
    /// Vector3.zero until SetScanQrCodePos is called.
    /// </summary>
    private Vector3 scanQrCodePos;
    /// <summary>
    /// Hold flags: the delayed task queued by a press arms its flag, release clears it, and Move
    /// steps the matching axis on every tick while it is true.
    /// </summary>
    private bool moveXAddPressed;
    private bool moveYAddPressed;
    private bool moveZAddPressed;
    private bool moveXSubPressed;
    private bool moveYSubPressed;
    private bool moveZSubPressed;
    /// <summary>
    /// Labels showing the pose in world units; only UpdateUI writes them.
    /// </summary>
    private TextMeshProUGUI moveXValue;
    private TextMeshProUGUI moveYValue;
    private TextMeshProUGUI moveZValue;
    /// <summary>
    /// Each button is looked up twice under one entity name, as an Interactable and as a
    /// PressableButtonHoloLens2, and the pair is passed together to MRTKButtonListener.
    /// </summary>
    public Interactable moveXValueAddInteractable;
    public PressableButtonHoloLens2 moveXValueAddPressableButtonHoloLens2;
    public Interactable moveYValueAddInteractable;
    public PressableButtonHoloLens2 moveYValueAddPressableButtonHoloLens2;
    public Interactable moveZValueAddInteractable;
    public PressableButtonHoloLens2 moveZValueAddPressableButtonHoloLens2;
    public Interactable moveXValueSubInteractable;
    public PressableButtonHoloLens2 moveXValueSubPressableButtonHoloLens2;
    public Interactable moveYValueSubInteractable;
    public PressableButtonHoloLens2 moveYValueSubPressableButtonHoloLens2;
    public Interactable moveZValueSubInteractable;
    public PressableButtonHoloLens2 moveZValueSubPressableButtonHoloLens2;
    #endregion

    #region Rot

    /// <summary>
    /// Same hold-to-repeat flags as the move ones, here for rotation stored as degrees times 10000.
    /// </summary>
    private bool rotXAddPressed;
    private bool rotYAddPressed;
    private bool rotZAddPressed;
    private bool rotXSubPressed;
    private bool rotYSubPressed;
    private bool rotZSubPressed;
    private TextMeshProUGUI rotXValue;
    private TextMeshProUGUI rotYValue;
    private TextMeshProUGUI rotZValue;
    public Interactable rotXValueAddInteractable;
    public PressableButtonHoloLens2 rotXValueAddPressableButtonHoloLens2;
    public Interactable rotYValueAddInteractable;
    public PressableButtonHoloLens2 rotYValueAddPressableButtonHoloLens2;
    public Interactable rotZValueAddInteractable;
    public PressableButtonHoloLens2 rotZValueAddPressableButtonHoloLens2;
    public Interactable rotXValueSubInteractable;
    public PressableButtonHoloLens2 rotXValueSubPressableButtonHoloLens2;
    public Interactable rotYValueSubInteractable;
    public PressableButtonHoloLens2 rotYValueSubPressableButtonHoloLens2;
    public Interactable rotZValueSubInteractable;
    public PressableButtonHoloLens2 rotZValueSubPressableButtonHoloLens2;
    #endregion

    #region Scale

    /// <summary>
    /// Scale hold flags; only the first press also nudges the canvas scale, and the repeated steps
    /// in Move do not.
    /// </summary>
    private bool scaleXAddPressed;
    private bool scaleYAddPressed;
    private bool scaleZAddPressed;
    private bool scaleXSubPressed;
    private bool scaleYSubPressed;
    private bool scaleZSubPressed;
    private TextMeshProUGUI scaleXValue;
    private TextMeshProUGUI scaleYValue;
    private TextMeshProUGUI scaleZValue;
    public Interactable scaleXValueAddInteractable;
    public PressableButtonHoloLens2 scaleXValueAddPressableButtonHoloLens2;
    public Interactable scaleYValueAddInteractable;
    public PressableButtonHoloLens2 scaleYValueAddPressableButtonHoloLens2;
    public Interactable scaleZValueAddInteractable;
    public PressableButtonHoloLens2 scaleZValueAddPressableButtonHoloLens2;
    public Interactable scaleXValueSubInteractable;
    public PressableButtonHoloLens2 scaleXValueSubPressableButtonHoloLens2;
    public Interactable scaleYValueSubInteractable;
    public PressableButtonHoloLens2 scaleYValueSubPressableButtonHoloLens2;
    public Interactable scaleZValueSubInteractable;
    public PressableButtonHoloLens2 scaleZValueSubPressableButtonHoloLens2;
    #endregion

    #region HideEquiment

    /// <summary>
    /// Toggle button that shows or hides the "dop" and "dop_kzs" entities, with equipHint as its
    /// label.
    /// </summary>
    public PressableButtonHoloLens2 hideEquipmentPressableButtonHoloLens2;
    public Interactable hideEquipmentInteractable;
    public TMP_Text equipHint;

    #endregion 


    /// <summary>
    /// Resolves every label, button and the Env transform by entity name. The names must match the
    /// scene, and the Add and Sub pairs must be filled before AddListener subscribes them.
    /// </summary>
    [AddListenerEvent]
    private void InitView()
    {
        // Fills the public canvas field through a global scene lookup by name; the scale press
        // handlers change its localScale.
        canvas = GameObject.Find("Canvas");
        moveXValue = GetEntity<TextMeshProUGUI>("MoveXValue");
        moveYValue = GetEntity<TextMeshProUGUI>("MoveYValue");
        moveZValue = GetEntity<TextMeshProUGUI>("MoveZValue");
        moveXValueAddInteractable = GetEntity<Interactable>("MoveXValueAdd");
        moveXValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveXValueAdd");
        moveYValueAddInteractable = GetEntity<Interactable>("MoveYValueAdd");
        moveYValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveYValueAdd");
        moveZValueAddInteractable = GetEntity<Interactable>("MoveZValueAdd");
        moveZValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveZValueAdd");
        moveXValueSubInteractable = GetEntity<Interactable>("MoveXValueSub");
        moveXValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveXValueSub");
        moveYValueSubInteractable = GetEntity<Interactable>("MoveYValueSub");
        moveYValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveYValueSub");
        moveZValueSubInteractable = GetEntity<Interactable>("MoveZValueSub");
        moveZValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveZValueSub");

        rotXValue = GetEntity<TextMeshProUGUI>("RotXValue");
        rotYValue = GetEntity<TextMeshProUGUI>("RotYValue");
        rotZValue = GetEntity<TextMeshProUGUI>("RotZValue");
        rotXValueAddInteractable = GetEntity<Interactable>("RotXValueAdd");
        rotXValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotXValueAdd");
        rotYValueAddInteractable = GetEntity<Interactable>("RotYValueAdd");
        rotYValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotYValueAdd");
        rotZValueAddInteractable = GetEntity<Interactable>("RotZValueAdd");
        rotZValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotZValueAdd");
        rotXValueSubInteractable = GetEntity<Interactable>("RotXValueSub");
        rotXValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotXValueSub");
        rotYValueSubInteractable = GetEntity<Interactable>("RotYValueSub");
        rotYValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotYValueSub");
        rotZValueSubInteractable = GetEntity<Interactable>("RotZValueSub");
        rotZValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotZValueSub");

        scaleXValue = GetEntity<TextMeshProUGUI>("ScaleXValue");
        scaleYValue = GetEntity<TextMeshProUGUI>("ScaleYValue");
        scaleZValue = GetEntity<TextMeshProUGUI>("ScaleZValue");
        scaleXValueAddInteractable = GetEntity<Interactable>("ScaleXValueAdd");
        scaleXValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleXValueAdd");
        scaleYValueAddInteractable = GetEntity<Interactable>("ScaleYValueAdd");
        scaleYValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleYValueAdd");
        scaleZValueAddInteractable = GetEntity<Interactable>("ScaleZValueAdd");
        scaleZValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleZValueAdd");
        scaleXValueSubInteractable = GetEntity<Interactable>("ScaleXValueSub");
        scaleXValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleXValueSub");
        scaleYValueSubInteractable = GetEntity<Interactable>("ScaleYValueSub");
        scaleYValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleYValueSub");
        scaleZValueSubInteractable = GetEntity<Interactable>("ScaleZValueSub");
        scaleZValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleZValueSub");
        
        // Only the transform of the Env entity is kept, and ChangeEnvPos works on it directly.
        env = GetEntity<EntityItem>("Env").transform;

        hideEquipmentPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("HIdeEquipment");
        hideEquipmentInteractable = GetEntity<Interactable>("HIdeEquipment");
        equipHint = GetEntity<TMP_Text>("EquiHInt");
    }

    /// <summary>
    /// Seeds envMoveData from the current operation model and applies it at once. None leaves both
    /// the pose and the transform as they are, and an unknown model throws.
    /// </summary>
    [AddListenerEvent]
    public void SetEnvMoveData()
    {
        // The model is read on every call, so calling this again after the model changes reseeds
        // the pose.
        switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
        {
            case OperationModel.Offline:
            {
                // Fixed start pose in fixed-point form: posy -15000 gives -1.5, posz 5000 gives
                // 0.5, roty 1800000 gives 180 degrees, and each scale of 3000 gives 0.3.
                envMoveData = new EnvMoveData()
                {
                    posx = 0,
                    posy = -1.5f * 1000 * 10,
                    posz = 0.5f * 1000 * 10,
                    roty = 180 * 1000 * 10,
                    scalex = 1 * 3000,
                    scaley = 1 * 3000,
                    scalez = 1 * 3000
                };
                UpdateUI();
                // Passing false skips scanQrCodePos, so the Offline pose is absolute world space.
                ChangeEnvPos(false);
                break;
            }
            case OperationModel.InKind:
            {
                // When this file exists in device storage, the pose saved by an earlier session is
                // used instead of the defaults below.
                if (File.Exists(RuntimeGlobal.GetDeviceStoragePath() + "/InKindEnvMoveData.json"))
                {
                    envMoveData = JsonMapper.ToObject<EnvMoveData>(
                        FileOperationComponent.GetTextToLoad(RuntimeGlobal.GetDeviceStoragePath(), "InKindEnvMoveData.json"));
                }
                else
                {
                    // Default pose: posx -25000 gives -2.5, posy -12500 gives -1.25, roty 1800000
                    // gives 180 degrees, and each scale of 10000 gives 1.0.
                    envMoveData = new EnvMoveData()
                    {
                        posx = - 2.5f * 1000 * 10,
                        posy = -1.25f * 1000 * 10,
                        posz = 0,
                        roty = 180 * 1000 * 10,
                        scalex = 1 * 1 * 10000,
                        scaley = 1 * 1 * 10000,
                        scalez = 1 * 1 * 10000
                    };
                }

                // posy is forced to -12500 (-1.25) on both paths, so a loaded height is replaced
                // while the other loaded fields are kept.
                envMoveData.posy = -1.25f * 1000 * 10;
                UpdateUI();
                // Passing true adds scanQrCodePos, placing the model relative to the scanned
                // position; before any scan that offset is zero.
                ChangeEnvPos(true);
                break;
            }
            case OperationModel.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Writes envMoveData as JSON to one file per model in device storage. None writes nothing, and
    /// an unknown model throws.
    /// </summary>
    [AddListenerEvent]
    public void SaveEnvMoveData()
    {
        switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
        {
            case OperationModel.Offline:
            {
                // The Offline pose is written here, but SetEnvMoveData reads back only the InKind
                // file.
                FileOperationComponent.SaveTextToLoad(RuntimeGlobal.GetDeviceStoragePath(), "OfflineEnvMoveData.json", JsonMapper.ToJson(envMoveData));
                break;
            }
            case OperationModel.InKind:
            {
                FileOperationComponent.SaveTextToLoad(RuntimeGlobal.GetDeviceStoragePath(), "InKindEnvMoveData.json", JsonMapper.ToJson(envMoveData));
                break;
            }
            case OperationModel.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }


    /// <summary>
    /// Order matters: InitView fills the fields that AddListener subscribes. After that the
    /// "EnvMove" entity is hidden and its scale is reset to one.
    /// </summary>
    public override void StartComponent()
    {
        InitView();
        AddListener();
        DisplayEntity(false, "EnvMove");
        GetEntity<Transform>("EnvMove").localScale = Vector3.one;
    }

    /// <summary>
    /// Stores the new offset and reapplies the current pose with it, so each scan moves the model
    /// without changing envMoveData.
    /// </summary>
    [AddListenerEvent]
    public void SetScanQrCodePos(Vector3 pos)
    {
        scanQrCodePos = pos;
        ChangeEnvPos(true);
    }

    /// <summary>
    /// Subscribes every axis button with a pressed and a released handler, while the hide button
    /// gets only a released handler. It must be matched by RemoveListener with the same handlers.
    /// </summary>
    [AddListenerEvent]
    private void AddListener()
    {
        MRTKButtonListener.AddListener(moveXValueAddInteractable, moveXValueAddPressableButtonHoloLens2,
            null, null, MoveXAddPressed, MoveXAddReleased);
        MRTKButtonListener.AddListener(moveYValueAddInteractable, moveYValueAddPressableButtonHoloLens2,
            null, null, MoveYAddPressed, MoveYAddReleased);
        MRTKButtonListener.AddListener(moveZValueAddInteractable, moveZValueAddPressableButtonHoloLens2,
            null, null, MoveZAddPressed, MoveZAddReleased);
        MRTKButtonListener.AddListener(moveXValueSubInteractable, moveXValueSubPressableButtonHoloLens2,
            null, null, MoveXSubPressed, MoveXSubReleased);
        MRTKButtonListener.AddListener(moveYValueSubInteractable, moveYValueSubPressableButtonHoloLens2,
            null, null, MoveYSubPressed, MoveYSubReleased);
        MRTKButtonListener.AddListener(moveZValueSubInteractable, moveZValueSubPressableButtonHoloLens2,
            null, null, MoveZSubPressed, MoveZSubReleased);

        MRTKButtonListener.AddListener(rotXValueAddInteractable, rotXValueAddPressableButtonHoloLens2,
            null, null, RotXAddPressed, RotXAddReleased);
        MRTKButtonListener.AddListener(rotYValueAddInteractable, rotYValueAddPressableButtonHoloLens2,
            null, null, RotYAddPressed, RotYAddReleased);
        MRTKButtonListener.AddListener(rotZValueAddInteractable, rotZValueAddPressableButtonHoloLens2,
            null, null, RotZAddPressed, RotZAddReleased);
        MRTKButtonListener.AddListener(rotXValueSubInteractable, rotXValueSubPressableButtonHoloLens2,
            null, null, RotXSubPressed, RotXSubReleased);
        MRTKButtonListener.AddListener(rotYValueSubInteractable, rotYValueSubPressableButtonHoloLens2,
            null, null, RotYSubPressed, RotYSubReleased);
        MRTKButtonListener.AddListener(rotZValueSubInteractable, rotZValueSubPressableButtonHoloLens2,
            null, null, RotZSubPressed, RotZSubReleased);

        MRTKButtonListener.AddListener(scaleXValueAddInteractable, scaleXValueAddPressableButtonHoloLens2,
            null, null, ScaleXAddPressed, ScaleXAddReleased);
        MRTKButtonListener.AddListener(scaleYValueAddInteractable, scaleYValueAddPressableButtonHoloLens2,
            null, null, ScaleYAddPressed, ScaleYAddReleased);
        MRTKButtonListener.AddListener(scaleZValueAddInteractable, scaleZValueAddPressableButtonHoloLens2,
            null, null, ScaleZAddPressed, ScaleZAddReleased);
        MRTKButtonListener.AddListener(scaleXValueSubInteractable, scaleXValueSubPressableButtonHoloLens2,
            null, null, ScaleXSubPressed, ScaleXSubReleased);
        MRTKButtonListener.AddListener(scaleYValueSubInteractable, scaleYValueSubPressableButtonHoloLens2,
            null, null, ScaleYSubPressed, ScaleYSubReleased);
        MRTKButtonListener.AddListener(scaleZValueSubInteractable, scaleZValueSubPressableButtonHoloLens2,
            null, null, ScaleZSubPressed, ScaleZSubReleased);

        // The hide toggle acts on release only, so holding it does nothing until it is let go.
        MRTKButtonListener.AddListener(hideEquipmentInteractable, hideEquipmentPressableButtonHoloLens2,
            null, null,null, HideEquipmentReleased);

        // Registers Move as a task with a 0.04 time value under this key. RemoveListener removes
        // it by the same key, so both strings must stay equal.
        UniTaskFrameComponent.Instance.AddTask("设备移动", 0.04f, tasks: new UnityAction[] {Move});
    }

    /// <summary>
    /// Mirrors AddListener handler for handler; unsubscription only matches if the same methods and
    /// the same task key are passed.
    /// </summary>
    [AddListenerEvent]
    private void RemoveListener()
    {
        MRTKButtonListener.RemoveListener(moveXValueAddInteractable, moveXValueAddPressableButtonHoloLens2,
            null, null, MoveXAddPressed, MoveXAddReleased);
        MRTKButtonListener.RemoveListener(moveYValueAddInteractable, moveYValueAddPressableButtonHoloLens2,
            null, null, MoveYAddPressed, MoveYAddReleased);
        MRTKButtonListener.RemoveListener(moveZValueAddInteractable, moveZValueAddPressableButtonHoloLens2,
            null, null, MoveZAddPressed, MoveZAddReleased);
        MRTKButtonListener.RemoveListener(moveXValueSubInteractable, moveXValueSubPressableButtonHoloLens2,
            null, null, MoveXSubPressed, MoveXSubReleased);
        MRTKButtonListener.RemoveListener(moveYValueSubInteractable, moveYValueSubPressableButtonHoloLens2,
            null, null, MoveYSubPressed, MoveYSubReleased);
        MRTKButtonListener.RemoveListener(moveZValueSubInteractable, moveZValueSubPressableButtonHoloLens2,
            null, null, MoveZSubPressed, MoveZSubReleased);

        MRTKButtonListener.RemoveListener(rotXValueAddInteractable, rotXValueAddPressableButtonHoloLens2,
            null, null, RotXAddPressed, RotXAddReleased);
        MRTKButtonListener.RemoveListener(rotYValueAddInteractable, rotYValueAddPressableButtonHoloLens2,
            null, null, RotYAddPressed, RotYAddReleased);
        MRTKButtonListener.RemoveListener(rotZValueAddInteractable, rotZValueAddPressableButtonHoloLens2,
            null, null, RotZAddPressed, RotZAddReleased);
        MRTKButtonListener.RemoveListener(rotXValueSubInteractable, rotXValueSubPressableButtonHoloLens2,
            null, null, RotXSubPressed, RotXSubReleased);
        MRTKButtonListener.RemoveListener(rotYValueSubInteractable, rotYValueSubPressableButtonHoloLens2,
            null, null, RotYSubPressed, RotYSubReleased);
        MRTKButtonListener.RemoveListener(rotZValueSubInteractable, rotZValueSubPressableButtonHoloLens2,
            null, null, RotZSubPressed, RotZSubReleased);

        MRTKButtonListener.RemoveListener(scaleXValueAddInteractable, scaleXValueAddPressableButtonHoloLens2,
            null, null, ScaleXAddPressed, ScaleXAddReleased);
        MRTKButtonListener.RemoveListener(scaleYValueAddInteractable, scaleYValueAddPressableButtonHoloLens2,
            null, null, ScaleYAddPressed, ScaleYAddReleased);
        MRTKButtonListener.RemoveListener(scaleZValueAddInteractable, scaleZValueAddPressableButtonHoloLens2,
            null, null, ScaleZAddPressed, ScaleZAddReleased);
        MRTKButtonListener.RemoveListener(scaleXValueSubInteractable, scaleXValueSubPressableButtonHoloLens2,
            null, null, ScaleXSubPressed, ScaleXSubReleased);
        MRTKButtonListener.RemoveListener(scaleYValueSubInteractable, scaleYValueSubPressableButtonHoloLens2,
            null, null, ScaleYSubPressed, ScaleYSubReleased);
        MRTKButtonListener.RemoveListener(scaleZValueSubInteractable, scaleZValueSubPressableButtonHoloLens2,
            null, null, ScaleZSubPressed, ScaleZSubReleased);

        MRTKButtonListener.RemoveListener(hideEquipmentInteractable, hideEquipmentPressableButtonHoloLens2,
            null, null,null, HideEquipmentReleased);

        UniTaskFrameComponent.Instance.RemoveTask("设备移动");
    }

    /// <summary>
    /// Height of the run canvas minus the height of Env, written by JudgeDistance through
    /// DistanceLogic; OnDistance reads it.
    /// </summary>
    [SerializeField]
    private float distance;
    /// <summary>
    /// Height of ControlCanvas minus the height of Env, refreshed every frame by Update. A value of
    /// -0.1 or lower lets OnDistance move the canvas.
    /// </summary>
    [SerializeField]
    private float Icondistance;

    /// <summary>
    /// Runs every frame, so Icondistance is current whenever Move calls OnDistance.
    /// </summary>
    private void Update()
    {
        DistanceForIconMan();
    }

    /// <summary>
    /// 应对虚拟人
    /// </summary>
    private void DistanceLogic()
    {
        // Looks up both transforms on each call and stores their height difference in distance.
        Transform envTransform = GetEntity<Transform>("Env");
        // This is the run canvas from normalRun, the same one OnDistance moves, not the
        // ControlCanvas entity.
        Transform canvas = ListenerFrameComponent.Instance.normalRun.GetCanvas();

        JudgeDistance(envTransform, canvas);
    }

    /// <summary>
    /// The result is positive when the canvas is above the model and negative when it sits lower.
    /// </summary>
    private void JudgeDistance(Transform env,Transform canvas)
    {
        //canvas 操作控制台 env为模型
        distance = canvas.position.y - env.position.y;
    }

    private void JudgeIconDistance(Transform env,Transform canvas)
    {
        ///应对图标人操控需求
        Icondistance = canvas.position.y - env.position.y;
    }
    
    /// <summary>
    /// Example: ControlCanvas at y 0.2 and Env at y 0.5 give Icondistance -0.3, which meets the
    /// -0.1 threshold in OnDistance.
    /// </summary>
    private void DistanceForIconMan()
    {
        Transform envTransform = GetEntity<Transform>("Env");
        Transform canvas = GetEntity<Transform>("ControlCanvas");
        JudgeIconDistance(envTransform, canvas);
    }
    
    /// <summary>
    /// State of the hide toggle: false means the next release hides the entities.
    /// </summary>
    private bool isClick;
    /// <summary>
    /// On the first release isClick is false, so both entities are hidden and the hint switches to
    /// the other label; the next release shows them again. The flip comes last so that
    /// DisplayEntity sees the old value.
    /// </summary>
    private void HideEquipmentReleased()
    {
        DisplayEntity(isClick, "dop");
        DisplayEntity(isClick, "dop_kzs");
        if (!isClick)
        {
            equipHint.text = "显示装置";
        }
        else
        {
            equipHint.text = "隐藏装置";
        }

        isClick = !isClick;
    }

    /// <summary>
    /// Resets the toggle so the next release hides the entities and the label names the hide action
    /// again; it does not change the entities' visibility.
    /// </summary>
    [AddListenerEvent]
    public void ExamIdleShow()
    {
       
        isClick = false;
        equipHint.text = "隐藏装置";
    }


    /// <summary>
    /// Steps scalex once right away, then queues a task under "ScaleXAdd" with a 0.5 time value
    /// that arms scaleXAddPressed. Holding past that lets Move keep stepping, while an earlier
    /// release removes the task, so a tap gives a single step.
    /// </summary>
    private void ScaleXAddPressed()
    {
        envMoveData.scalex += envMoveData.factor;
        // Along with the model, the canvas grows by 0.00001 on this axis, on the press only.
        canvas.transform.localScale += new Vector3(0.00001F, 0, 0);
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleXAdd", 0.5f,
            tasks: () => { scaleXAddPressed = true; });
    }


    /// <summary>
    /// Removes the pending arming task and clears the flag; both steps are needed because the task
    /// may have already fired or may still be waiting.
    /// </summary>
    private void ScaleXAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleXAdd");
        scaleXAddPressed = false;
    }

    private void ScaleYAddPressed()
    {
        envMoveData.scaley += envMoveData.factor;
        canvas.transform.localScale += new Vector3(0, 0.00001F, 0);
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleYAdd", 0.5f,
            tasks: () => { scaleYAddPressed = true; });
    }

    private void ScaleYAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleYAdd");
        scaleYAddPressed = false;
    }

    private void ScaleZAddPressed()
    {
        envMoveData.scalez += envMoveData.factor;
        canvas.transform.localScale += new Vector3(0, 0, 0.00001F);
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleZAdd", 0.5f,
            tasks: () => { scaleZAddPressed = true; });
    }

    private void ScaleZAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleZAdd");
        scaleZAddPressed = false;
    }

    /// <summary>
    /// Subtraction has no lower bound, so repeated steps can drive the scale to zero or below,
    /// which Unity renders mirrored.
    /// </summary>
    private void ScaleXSubPressed()
    {
        envMoveData.scalex -= envMoveData.factor;
        canvas.transform.localScale -= new Vector3(0.00001F, 0, 0);
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleXSub", 0.5f,
            tasks: () => { scaleXSubPressed = true; });
    }

    private void ScaleXSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleXSub");
        scaleXSubPressed = false;
    }

    private void ScaleYSubPressed()
    {
        envMoveData.scaley -= envMoveData.factor;
        canvas.transform.localScale -= new Vector3(0, 0.00001F, 0);
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleYSub", 0.5f,
            tasks: () => { scaleYSubPressed = true; });
    }

    private void ScaleYSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleYSub");
        scaleYSubPressed = false;
    }

    private void ScaleZSubPressed()
    {
        envMoveData.scalez -= envMoveData.factor;
        canvas.transform.localScale -= new Vector3(0, 0, 0.00001F);
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleZSub", 0.5f,
            tasks: () => { scaleZSubPressed = true; });
    }

    private void ScaleZSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleZSub");
        scaleZSubPressed = false;
    }

    /// <summary>
    /// Rotation follows the same fixed-point rule: factor is added to rotx and divided by 10000
    /// into degrees when the pose is applied.
    /// </summary>
    private void RotXAddPressed()
    {
        envMoveData.rotx += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotXAdd", 0.5f,
            tasks: () => { rotXAddPressed = true; });
    }

    private void RotXAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotXAdd");
        rotXAddPressed = false;
    }

    private void RotYAddPressed()
    {
        envMoveData.roty += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotYAdd", 0.5f,
            tasks: () => { rotYAddPressed = true; });
    }

    private void RotYAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotYAdd");
        rotYAddPressed = false;
    }

    private void RotZAddPressed()
    {
        envMoveData.rotz += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotZAdd", 0.5f,
            tasks: () => { rotZAddPressed = true; });
    }

    private void RotZAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotZAdd");
        rotZAddPressed = false;
    }

    private void RotXSubPressed()
    {
        envMoveData.rotx -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotXSub", 0.5f,
            tasks: () => { rotXSubPressed = true; });
    }

    private void RotXSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotXSub");
        rotXSubPressed = false;
    }

    private void RotYSubPressed()
    {
        envMoveData.roty -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotYSub", 0.5f,
            tasks: () => { rotYSubPressed = true; });
    }

    private void RotYSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotYSub");
        rotYSubPressed = false;
    }

    private void RotZSubPressed()
    {
        envMoveData.rotz -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotZSub", 0.5f,
            tasks: () => { rotZSubPressed = true; });
    }

    private void RotZSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotZSub");
        rotZSubPressed = false;
    }

    /// <summary>
    /// Moves posx one step and applies it at once; holding the button arms moveXAddPressed after
    /// the delay.
    /// </summary>
    private void MoveXAddPressed()
    {
        envMoveData.posx += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveXAdd", 0.5f,
            tasks: () => { moveXAddPressed = true; });
    }

    /// <summary>
    /// Moves the run canvas up or down by factor/10000 world units, but only while distance or
    /// Icondistance is -0.1 or lower; any str other than "+" or "-" leaves it in place. Example: a
    /// factor of 100 shifts the canvas by 0.01 per call.
    /// </summary>
    private void OnDistance(string str)
    {
        Transform canvas = ListenerFrameComponent.Instance.normalRun.GetCanvas();
        if (distance <= -0.1f || Icondistance <= -0.1f)
        {
            if (str == "+")
            {
                canvas.position += new Vector3(0,envMoveData.factor/10000f, 0);
                return;
            }

            if (str == "-")
            {
                canvas.position -= new Vector3(0, envMoveData.factor/10000f, 0);
                return;
            }
        }
    }

    private void MoveXAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveXAdd");
        moveXAddPressed = false;
    }

    /// <summary>
    /// Unlike the other presses, this one updates only the data and the labels. The transform picks
    /// up the new posy on the next Move tick, which always calls ChangeEnvPos, and OnDistance runs
    /// only in the held steps.
    /// </summary>
    private void MoveYAddPressed()
    {
        envMoveData.posy += envMoveData.factor;
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveYAdd", 0.5f,
            tasks: () => { moveYAddPressed = true; });
    }

    private void MoveYAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveYAdd");
        moveYAddPressed = false;
    }

    private void MoveZAddPressed()
    {
        envMoveData.posz += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveZAdd", 0.5f,
            tasks: () => { moveZAddPressed = true; });
    }

    private void MoveZAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveZAdd");
        moveZAddPressed = false;
    }

    private void MoveXSubPressed()
    {
        envMoveData.posx -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveXSub", 0.5f,
            tasks: () => { moveXSubPressed = true; });
    }

    private void MoveXSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveXSub");
        moveXSubPressed = false;
    }

    /// <summary>
    /// A single step down here does not call OnDistance; the canvas follows the model only from
    /// Move while the button is held.
    /// </summary>
    private void MoveYSubPressed()
    {
        envMoveData.posy -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveYSub", 0.5f,
            tasks: () => { moveYSubPressed = true; });
    }

    private void MoveYSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveYSub");
        moveYSubPressed = false;
    }

    private void MoveZSubPressed()
    {
        envMoveData.posz -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveZSub", 0.5f,
            tasks: () => { moveZSubPressed = true; });
    }

    private void MoveZSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveZSub");
        moveZSubPressed = false;
    }

    

    /// <summary>
    /// Body of the repeating task: it applies one factor step for each armed flag and then
    /// reapplies the pose and the labels. Opposite flags held together cancel out.
    /// </summary>
    private void Move()
    {
        // While the Env entity is inactive, nothing accumulates and the transform is not
        // rewritten.
        if (!GetEntityState("Env")) return;

        #region Pos

        if (moveXAddPressed)
        {
            envMoveData.posx += envMoveData.factor;
            
        }

        if (moveYAddPressed)
        {
            envMoveData.posy += envMoveData.factor;
             // Y steps also let the run canvas follow the model's height once the canvas is at
             // least 0.1 below Env.
             OnDistance("+");
           
            
        }

        if (moveZAddPressed)
        {
            envMoveData.posz += envMoveData.factor;
        }

        if (moveXSubPressed)
        {
            envMoveData.posx -= envMoveData.factor;
        }

        if (moveYSubPressed)
        {
            envMoveData.posy -= envMoveData.factor;
            OnDistance("-");
            
        }

        if (moveZSubPressed)
        {
            envMoveData.posz -= envMoveData.factor;
        }

        #endregion

        #region Rot

        if (rotXAddPressed)
        {
            envMoveData.rotx += envMoveData.factor;
        }

        if (rotYAddPressed)
        {
            envMoveData.roty += envMoveData.factor;
        }

        if (rotZAddPressed)
        {
            envMoveData.rotz += envMoveData.factor;
        }

        if (rotXSubPressed)
        {
            envMoveData.rotx -= envMoveData.factor;
        }

        if (rotYSubPressed)
        {
            envMoveData.roty -= envMoveData.factor;
        }

        if (rotZSubPressed)
        {
            envMoveData.rotz -= envMoveData.factor;
        }

        #endregion

        #region Scale

        if (scaleXAddPressed)
        {
            envMoveData.scalex += envMoveData.factor;
        }

        if (scaleYAddPressed)
        {
            envMoveData.scaley += envMoveData.factor;
        }

        if (scaleZAddPressed)
        {
            envMoveData.scalez += envMoveData.factor;
        }

        if (scaleXSubPressed)
        {
            envMoveData.scalex -= envMoveData.factor;
        }

        if (scaleYSubPressed)
        {
            envMoveData.scaley -= envMoveData.factor;
        }

        if (scaleZSubPressed)
        {
            envMoveData.scalez -= envMoveData.factor;
        }

        #endregion

      

        // Runs on every tick even when no flag is set, always with the offset, so a pose seeded
        // with the Offline branch's false soon gains scanQrCodePos.
        ChangeEnvPos();
        UpdateUI();
    }


    /// <summary>
    /// Saves the pose for the current model when the component ends.
    /// </summary>
    public override void EndComponent()
    {
        SaveEnvMoveData();
    }

   
    /// <summary>
    /// Returns the current envMoveData field.
    /// </summary>
    [AddListenerEvent]
    private EnvMoveData GetEnvMoveData()
    {
        return envMoveData;
    }


    /// <summary>
    /// Converts fixed-point values to world units by dividing by 10000: posx -25000 gives x -2.5,
    /// roty 1800000 gives 180 degrees, and a scale of 3000 gives 0.3. isOffset defaults to true, so
    /// every caller except the Offline seed adds scanQrCodePos.
    /// </summary>
    private void ChangeEnvPos(bool isOffset = true)
    {
        if (isOffset)
        {
            // The offset is added after conversion, so scanQrCodePos is already in world units.
            env.position = new Vector3(envMoveData.posx / 10000, envMoveData.posy / 10000, envMoveData.posz / 10000)
                           + scanQrCodePos;
        }
        else
        {
            env.position = new Vector3(envMoveData.posx / 10000, envMoveData.posy / 10000, envMoveData.posz / 10000);
        }

        // Rotation is set as world Euler angles but scale is set locally, so a parent's scale
        // still multiplies the size.
        env.eulerAngles = new Vector3(envMoveData.rotx / 10000, envMoveData.roty / 10000, envMoveData.rotz / 10000);
        env.localScale = new Vector3(envMoveData.scalex / 10000, envMoveData.scaley / 10000, envMoveData.scalez / 10000);
    }

    /// <summary>
    /// Shows the same divided values the transform receives. ToString uses the current culture, so
    /// the decimal mark can differ by device locale.
    /// </summary>
    private void UpdateUI()
    {
        moveXValue.text = (envMoveData.posx / 10000).ToString();
        moveYValue.text = (envMoveData.posy / 10000).ToString();
        moveZValue.text = (envMoveData.posz / 10000).ToString();

        rotXValue.text = (envMoveData.rotx / 10000).ToString();
        rotYValue.text = (envMoveData.roty / 10000).ToString();
        rotZValue.text = (envMoveData.rotz / 10000).ToString();

        scaleXValue.text = (envMoveData.scalex / 10000).ToString();
        scaleYValue.text = (envMoveData.scaley / 10000).ToString();
        scaleZValue.text = (envMoveData.scalez / 10000).ToString();
    }
  

    /// <summary>
    /// Filled by name in InitView; the scale press handlers change its localScale in steps of
    /// 0.00001.
    /// </summary>
    public GameObject canvas;
}
