/*
 * Runs a HoloLens emergency-drill panel in two modes picked by the operation model. In Offline
 * mode, presses are scored against praStepScore and a running score is shown. In InKind mode,
 * presses are scored against stepScore under an 1800-second countdown. Init wires the buttons,
 * resets everything through CanvasIdle and starts the typed step-one intro; the Sure button then
 * reveals the twelve icons. The public Show_ methods play dialogue or phone lines, then open the
 * scoring gate and blink the expected icon. An icon release compares its step name with the key at
 * the current step index; a match adds that step's remaining points, advances the index and calls
 * NextStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using off;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds BaseWindowGenerateScripts to the same GameObject whenever this component is added, so
/// the window always has it alongside.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class NormalRun : DltFramework.BaseWindow
{
    #region 界面1控件
    
    /// <summary>
    /// Each button here pairs a Select and a NoSelect image that the enter and exit handlers swap,
    /// plus a GameObject carrying both an Interactable and a PressableButtonHoloLens2; all of them
    /// are found by path in InitView.
    /// </summary>
    private Image _endSelect;

    private Image _endNoSelect;

    private GameObject _end;

    private Interactable _endInteractable;

    private PressableButtonHoloLens2 _endPressableButtonHoloLens2;

    /// <summary>
    /// Shows the exam countdown; PracticeIcon and OnSureRelease hide it in Offline mode, and
    /// GetJieguo copies it into _endText every frame in InKind mode.
    /// </summary>
    private Text _time;

    /// <summary>
    /// Practice score label; CanvasIdle resets it to zero points and GetPraScoreLogic rewrites it
    /// after each correct press.
    /// </summary>
    private Text _praScore;

    #endregion

    #region 界面2控件

    /// <summary>
    /// Besides being the chat panel, its AudioSource plays every dialogue and phone clip, and its
    /// child path 0/1/0 is the container that dialogue entries are instantiated into, hidden from
    /// and destroyed from.
    /// </summary>
    private GameObject _dialog;
    /// <summary>
    /// Scroll area of the chat panel; CanvasIdle turns it back on, while Show_13_1 and CloseScroll
    /// hide it.
    /// </summary>
    private GameObject _scrollView;

    private Image _iconSelect;
    private Image _iconSelect1;

    private Image _iconNoSelect;

    private Image _iconGreen;

    private GameObject _icon;

    private Interactable _iconInteractable;

    private PressableButtonHoloLens2 _iconPressableButtonHoloLens2;
    
    /// <summary>
    /// Image-plus-text panel for the phone conversation lines, filled by UpdateShowImgTex.
    /// </summary>
    private GameObject _showImgTex;
    
    private Image _showImg;

    private Text _showTex;

    /// <summary>
    /// Phone panel whose number label _phoneNum shows the dialled number set by Show_13_1 and
    /// UpdatePhone.
    /// </summary>
    private GameObject _phone;

    private Image _phoneImg;

    private Text _phoneNum;

    #endregion

    #region 界面3控件

    /// <summary>
    /// Intro panel; its own AudioSource plays audList[0] in PlayStep1AudioWithText, and CanvasIdle
    /// shows it again on every reset.
    /// </summary>
    private GameObject _step_1;

    private Image _sureSelect;

    private Image _sureNoSelect;

    private GameObject _sure;

    private Interactable _sureInteractable;

    private PressableButtonHoloLens2 _surePressableButtonHoloLens2;

    private Image _returnSelect;

    private Image _returnNoSelect;

    private GameObject _return;

    private Interactable _returnInteractable;

    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;

    private Text _step1ShowTe;

    /// <summary>
    /// Second intro AudioSource playing audList[1] next to the narration; it is stopped once the
    /// narration clip ends.
    /// </summary>
    private GameObject _audPlay;

    /// <summary>
    /// Root-level AudioSource that loops audList[28] from Show_81 until Show_20_1 stops it.
    /// </summary>
    private GameObject _audSource;

    #endregion

    #region 界面4控件

    /// <summary>
    /// End-of-drill panel opened by Show_23 or by UpdateTimer when time runs out; CanvasIdle hides
    /// it.
    /// </summary>
    private GameObject _endProcess;

    private Image _completeSelect;

    private Image _completeNoSelect;

    private GameObject _complete;

    private Interactable _completeInteractable;

    private PressableButtonHoloLens2 _completePressableButtonHoloLens2;

    /// <summary>
    /// Result label on the end panel, refreshed every frame by GetJieguo.
    /// </summary>
    private Text _endText;

    #endregion

    #region 界面5控件

    /// <summary>
    /// Exit confirmation panel opened by the End button; its Exit and Cancel buttons are wired in
    /// ExitAddLis.
    /// </summary>
    private GameObject _exitProcess;

    private Image _hintExitSelect;

    private Image _hintExitNoSelect;

    private GameObject _hintExit;

    private Interactable _hintExitInteractable;

    private PressableButtonHoloLens2 _hintExitPressableButtonHoloLens2;

    private Image _hintCancelSelect;

    private Image _hintCancelNoSelect;

    private GameObject _hIntCancel;

    private Interactable _hIntCancelInteractable;

    private PressableButtonHoloLens2 _hIntCancelPressableButtonHoloLens2;

    #endregion

    #region 公共数据

    /// <summary>
    /// Clips are read by fixed index: 0 and 1 for the intro, 2 to 27 for the lines that ShowDialog
    /// and ShowTexContent key on, 28 for the looped sound, and 29 for the clip played when the
    /// phone opens. The list must hold at least 30 entries or those reads throw.
    /// </summary>
    [SerializeField] private List<AudioClip> audList = new List<AudioClip>();

    /// <summary>
    /// Exam table: insertion order is step order, GetCurrentStep reads a key by StepNum, and each
    /// value is the points still available for that step, lowered by one per wrong press.
    /// </summary>
    [SerializeField]
    private Dictionary<string, int> stepScore = new Dictionary<string, int>();

    [SerializeField]
    private List<StepScoreData> _stepScore = new List<StepScoreData>();

    /// <summary>
    /// Index into stepScore for the exam, 0 to 19; it rises by one on each matched press and
    /// CanvasIdle resets it to 0.
    /// </summary>
    public int StepNum = 0;

    /// <summary>
    /// Exam scoring gate. GetScoreLogic ignores presses while it is false;
    /// ChangeExamBoolStateToTrue opens it only in InKind mode, and a matched press closes it again.
    /// </summary>
    [SerializeField]
    private bool isExam = false;

    private float totalTime = 1800f;  // 最大时间，单位：秒

    /// <summary>
    /// Running exam total, reported through GetCurrentScore after each matched press and reset by
    /// CanvasIdle.
    /// </summary>
    private int examCurrentScore = 0;

    /// <summary>
    /// Seconds left in the exam; StartTime sets it to totalTime and UpdateTimer lowers it by one
    /// per tick.
    /// </summary>
    private float timeRemaining;

    private bool feedSelected = false;
    private bool steamSelected = false;
    private bool refluxSelected = false;

    /// <summary>
    /// Result of the final division by 20 in GetFinallyScore or GetFinallyScoreForTime; it is
    /// reported to the cloud platform.
    /// </summary>
    private int finallyScore = 0;

    /// <summary>
    /// Set by Show_61 so that the PlayDialogue chain it starts calls Step7_3D once at its end;
    /// PlayDialogue clears it after use.
    /// </summary>
    private bool isLeave = false;

    /// <summary>
    /// Handle of the running ShowText typewriter. UpdateShowImgTex stops it before starting a new
    /// one, and ShowText nulls it when done.
    /// </summary>
    private Coroutine typewriterCoroutine;

    /// <summary>
    /// When false, the next PlayAudioWithText plays the audList[29] clip and sets the picture
    /// before the first line; the Show_ phone methods clear it.
    /// </summary>
    private bool isPlayIntro = false;

    private bool isFirst = false;

    /// <summary>
    /// Handle of the intro typewriter ShowText1, kept so a restarted intro stops the previous one
    /// first.
    /// </summary>
    private Coroutine showTextCoroutine;

    /// <summary>
    /// Set by ShowText1 when the intro has been fully typed; PlayStep1AudioWithText waits on it and
    /// CanvasIdle clears it.
    /// </summary>
    private bool isTextComplete = false;

    /// <summary>
    /// True until the first Sure release of a run; that release starts the scene flow and, in
    /// InKind mode, the timer. CanvasIdle sets it back to true.
    /// </summary>
    private bool isFirstClcik = true;

    #endregion

    #region 图标包总管理类

    /// <summary>
    /// Parent of icons _1 to _12; ForIconManagerSetParent moves it under the control canvas,
    /// OnSureRelease shows it and CanvasIdle hides it.
    /// </summary>
    private GameObject _iconManager;

    /// <summary>
    /// Every icon follows one layout: images NoSelect, Green, Select and Select1, plus a Gam child
    /// with the Interactable and pressable button. The blink, reset and hover code reach these
    /// images by child index 0 to 3, so that hierarchy order must be kept.
    /// </summary>
    private GameObject _1;

    private Image _1NoSelect;

    private Image _1Green;

    private Image _1Select;

    private Image _1Select1;

    private GameObject _1Gam;

    private Interactable _1GamInteractable;

    private PressableButtonHoloLens2 _1GamPressableButtonHoloLens2;

    private GameObject _2;

    private Image _2NoSelect;

    private Image _2Green;

    private Image _2Select;

    private Image _2Select1;

    private GameObject _2Gam;

    private Interactable _2GamInteractable;

    private PressableButtonHoloLens2 _2GamPressableButtonHoloLens2;

    private GameObject _3;

    private Image _3NoSelect;

    private Image _3Green;

    private Image _3Select;

    private Image _3Select1;

    private GameObject _3Gam;

    private Interactable _3GamInteractable;

    private PressableButtonHoloLens2 _3GamPressableButtonHoloLens2;

    private GameObject _4;

    private Image _4NoSelect;

    private Image _4Green;

    private Image _4Select;

    private Image _4Select1;

    private GameObject _4Gam;

    private Interactable _4GamInteractable;

    private PressableButtonHoloLens2 _4GamPressableButtonHoloLens2;

    private GameObject _5;

    private Image _5NoSelect;

    private Image _5Green;

    private Image _5Select;

    private Image _5Select1;

    private GameObject _5Gam;

    private Interactable _5GamInteractable;

    private PressableButtonHoloLens2 _5GamPressableButtonHoloLens2;

    private GameObject _6;

    private Image _6NoSelect;

    private Image _6Green;

    private Image _6Select;

    private Image _6Select1;

    private GameObject _6Gam;

    private Interactable _6GamInteractable;

    private PressableButtonHoloLens2 _6GamPressableButtonHoloLens2;

    private GameObject _7;

    private Image _7NoSelect;

    private Image _7Green;

    private Image _7Select;

    private Image _7Select1;

    private GameObject _7Gam;

    private Interactable _7GamInteractable;

    private PressableButtonHoloLens2 _7GamPressableButtonHoloLens2;

    private GameObject _8;

    private Image _8NoSelect;

    private Image _8Green;

    private Image _8Select;

    private Image _8Select1;

    private GameObject _8Gam;

    private Interactable _8GamInteractable;

    private PressableButtonHoloLens2 _8GamPressableButtonHoloLens2;

    private GameObject _9;

    private Image _9NoSelect;

    private Image _9Green;

    private Image _9Select;

    private Image _9Select1;

    private GameObject _9Gam;

    private Interactable _9GamInteractable;

    private PressableButtonHoloLens2 _9GamPressableButtonHoloLens2;

    private GameObject _10;

    private Image _10NoSelect;

    private Image _10Green;

    private Image _10Select;

    private Image _10Select1;

    private GameObject _10Gam;

    private Interactable _10GamInteractable;

    private PressableButtonHoloLens2 _10GamPressableButtonHoloLens2;

    private GameObject _11;

    private Image _11NoSelect;

    private Image _11Green;

    private Image _11Select;

    private Image _11Select1;

    private GameObject _11Gam;

    private Interactable _11GamInteractable;

    private PressableButtonHoloLens2 _11GamPressableButtonHoloLens2;

    private GameObject _12;

    private Image _12NoSelect;

    private Image _12Green;

    private Image _12Select;

    private Image _12Select1;

    private GameObject _12Gam;

    private Interactable _12GamInteractable;

    private PressableButtonHoloLens2 _12GamPressableButtonHoloLens2;

    #endregion
    
    #region 暴露给普通模式的通用函数和变量

    /// <summary>
    /// Practice scoring gate, the Offline counterpart of isExam; ChangeBoolStateToTrue opens it,
    /// and ChangeBoolState or a matched press closes it.
    /// </summary>
    [SerializeField] private bool isPratice = false;

    public int practicStep = 0;

    /// <summary>
    /// Handle of the current icon blink coroutine; CloseIcon, ResetIconHighLightState and the next
    /// blink stop whatever it holds.
    /// </summary>
    private Coroutine praHotCoroutine;

    /// <summary>
    /// Index into praStepScore for practice, 0 to 19, raised by one per matched press and reset by
    /// CanvasIdle.
    /// </summary>
    [SerializeField] private int praStepNum = 0;

    /// <summary>
    /// Practice total shown in _praScore; it is the sum of the remaining points of each matched
    /// step.
    /// </summary>
    [SerializeField] private int currentScore = 0;

    /// <summary>
    /// Practice table with the same twenty keys in the same order as stepScore; wrong presses lower
    /// a value, but never below zero.
    /// </summary>
    private Dictionary<string, int> praStepScore = new Dictionary<string, int>();

    #endregion

    #region 界面1函数

    /// <summary>
    /// Order matters. The icon group is reparented and the score table for the mode is filled
    /// before any listener can fire. Buttons are wired before CanvasIdle resets state, and the
    /// intro starts last, after the panels are in their idle layout.
    /// </summary>
    public override void Init()
    {
        
        // Puts the icon group under the control canvas at its origin before the rest of the setup
        // runs.
        ForIconManagerSetParent();
        
        // Fills the score table for the current mode; GetCurrentStep and GetPraCurrentStep index
        // into it, so it has to exist before any icon release.
        JudgeModle();

        #region 界面3按钮

        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver)
            .OnFocusOn.AddListener(OnReturnEnter);

        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver)
            .OnFocusOff.AddListener(OnReturnExit);

        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver)
            .OnPress.AddListener(OnReturnPressed);

        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver)
            .OnRelease.AddListener(OnReturnRelease);

        // Both the Interactable receivers above and the pressable button raise press for the
        // Return button; release is taken from the Interactable alone, so one press returns once.
        // The release handler re-checks focus or touch before acting.
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);

        // MRTKButtonListener takes enter, exit, press and release handlers in that order; Sure
        // uses OnReturnPressed for its press, which only plays the press sound.
        MRTKButtonListener.AddListener(_sureInteractable, _surePressableButtonHoloLens2, OnSureEnter,
            OnSureExit, OnReturnPressed, OnSureRelease);

        // End opens the exit confirmation on release; OnViewHide removes this same set.
        MRTKButtonListener.AddListener(_endInteractable, _endPressableButtonHoloLens2, OnEndEnter,
            OnEndExit, OnEndPressed, OnEndRelease);

        #endregion

        // Offline mode gets the practice release handlers and every other mode gets the exam ones;
        // OnViewHide removes both sets.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
        {
            PracticeAddMrLis();
        }
        else
        {
            ExamAddMrLis();
        }
        
        // Resets counters, panels and highlights so that a reopened view starts from step 0 with
        // no leftover dialogue.
        CanvasIdle();
        
        // Starts the typed intro; the Sure and Return buttons stay disabled until it and its
        // narration finish.
        Step1Start();
        
        // Shows the named scene entities for the drill; OnHintExitRelease and OnCompleteRelease
        // hide Env again when the run ends.
        DisplayEntity(true, "Env");
        
        DisplayEntity(true, "dop");
        
        DisplayEntity(true, "dop_kzs");
    }

    #endregion
    
    
    #region 图标总管理类的父物体设置、为了回放功能各种设计上时而舍近求远的方法
    
    /// <summary>
    /// Transform.SetParent keeps the world position by default, so the local position and rotation
    /// are zeroed afterwards to snap the icon group onto the control canvas origin.
    /// </summary>
    private void ForIconManagerSetParent()
    {
        // 图标总管理类的父物体设置
        Transform parentTransform = ListenerFrameComponent.Instance.normalRunSceneComponent.ReturnControCanvas();
        
        _iconManager.transform.SetParent(parentTransform);
        
        _iconManager.transform.localPosition = Vector3.zero;
        
        _iconManager.transform.localEulerAngles = Vector3.zero;
    }
    
    // 再次回到canvas的原始位置，用于普通流程关闭对话框，使其回位
    [AddListenerEvent]
    public Transform GetCanvas()
    {
        // Returns the great-grandparent of the chat panel, the canvas root that DragOrFollw
        // measures against every frame.
        return _dialog.transform.parent.parent.parent;
    }

    // 令跟随脚本失效
    [AddListenerEvent]
    public void CanvasUseFollw(bool ena)
    {
        // Toggles the Follow solver on that same canvas root; the root has to carry a Follow
        // component for this to work.
        _dialog.transform.parent.parent.parent.GetComponent<Follow>().enabled = ena;
    }
    
    // 获取所需操作对象
    [AddListenerEvent]
    public Transform GetIconManTrans()
    {
        // Gives outside callers the reparented icon group's transform.
        return _iconManager.transform;
    }

    #endregion

    #region 界面控件绑定和按钮事件
    
    /// <summary>
    /// Binds every control by its path under this window. The path strings must match the prefab
    /// hierarchy, and a renamed node has to be changed here too.
    /// </summary>
    protected override void InitView()
    {
        #region 界面1绑定

        // The End button's images sit beside it under Background, while its Interactable and
        // pressable button are both taken from the Background/End object itself.
        BindUi(ref _endSelect, "Background/EndSelect");

        BindUi(ref _endNoSelect, "Background/EndNoSelect");

        BindUi(ref _end, "Background/End");
        
        BindUi(ref _endInteractable, "Background/End");
        
        BindUi(ref _endPressableButtonHoloLens2, "Background/End");

        
        BindUi(ref _time, "Background/Time");
        
        BindUi(ref _praScore, "Background/praScore");
        #endregion

        #region 界面2绑定

        // Chat panel root; its AudioSource and its child 0/1/0 content container are used directly
        // by the dialogue code.
        BindUi(ref _dialog, "Dialog");
        
        BindUi(ref _scrollView, "Dialog/ScrollView");

        BindUi(ref _iconSelect, "Dialog/IconSelect");
        
        BindUi(ref _iconSelect1, "Dialog/IconSelect1");

        BindUi(ref _iconNoSelect, "Dialog/IconNoSelect");

        BindUi(ref _iconGreen, "Dialog/IconGreen");

        BindUi(ref _icon, "Dialog/Icon");
        
        BindUi(ref _iconInteractable, "Dialog/Icon");
        
        BindUi(ref _iconPressableButtonHoloLens2, "Dialog/Icon");

        BindUi(ref _showImgTex, "Dialog/ShowImgTex");
        
        BindUi(ref _showImg,"Dialog/ShowImgTex/ShowImg");

        BindUi(ref _showTex, "Dialog/ShowImgTex/ShowTex");

        BindUi(ref _phone, "Dialog/Phone");

        BindUi(ref _phoneImg, "Dialog/Phone/PhoneImg");

        BindUi(ref _phoneNum,"Dialog/Phone/PhoneImg/PhoneNum");

        #endregion

        #region 界面3绑定

        // Intro panel; it needs its own AudioSource, which PlayStep1AudioWithText fetches with
        // GetComponent.
        BindUi(ref _step_1, "Step_1");

        BindUi(ref _sureSelect, "Step_1/SureSelect");

        BindUi(ref _sureNoSelect, "Step_1/SureNoSelect");

        BindUi(ref _sure, "Step_1/Sure");
        
        BindUi(ref _sureInteractable, "Step_1/Sure");
        
        BindUi(ref _surePressableButtonHoloLens2, "Step_1/Sure");
        
        BindUi(ref _returnSelect, "Step_1/ReturnSelect");

        BindUi(ref _returnNoSelect, "Step_1/ReturnNoSelect");

        BindUi(ref _return, "Step_1/Return");
        
        BindUi(ref _returnInteractable, "Step_1/Return");
        
        BindUi(ref _returnPressableButtonHoloLens2, "Step_1/Return");
        
        BindUi(ref _step1ShowTe, "Step_1/Step1ShowTe");

        BindUi(ref _audPlay,"Step_1/AudPlay");

        // AudSource lives at the window root, not under Step_1, and carries the AudioSource for
        // the looped clip.
        BindUi(ref _audSource, "AudSource");

        #endregion

        #region 界面4绑定

        // End panel and its Complete button; the button's listeners are attached only when the
        // panel opens.
        BindUi(ref _endProcess, "EndProcess");

        BindUi(ref _completeSelect, "EndProcess/CompleteSelect ");

        BindUi(ref _completeNoSelect, "EndProcess/CompleteNoSelect");

        BindUi(ref _complete, "EndProcess/Complete");

        BindUi(ref _completeInteractable, "EndProcess/Complete");

        BindUi(ref _completePressableButtonHoloLens2, "EndProcess/Complete");

        BindUi(ref _endText, "EndProcess/endText");
        
        #endregion 

        #region 界面5绑定

        // Exit confirmation with two buttons, Exit and Cancel, laid out like the others.
        BindUi(ref _exitProcess, "ExitProcess");

        BindUi(ref _hintExitSelect, "ExitProcess/Bg/HintExitSelect");

        BindUi(ref _hintExitNoSelect, "ExitProcess/Bg/HintExitNoSelect");

        BindUi(ref _hintExit, "ExitProcess/Bg/HintExit");

        BindUi(ref _hintExitInteractable, "ExitProcess/Bg/HintExit");

        BindUi(ref _hintExitPressableButtonHoloLens2, "ExitProcess/Bg/HintExit");

        BindUi(ref _hintCancelSelect, "ExitProcess/Bg/HintCancelSelect ");

        BindUi(ref _hintCancelNoSelect, "ExitProcess/Bg/HintCancelNoSelect ");

        BindUi(ref _hIntCancel, "ExitProcess/Bg/HIntCancel");

        BindUi(ref _hIntCancelInteractable, "ExitProcess/Bg/HIntCancel");

        BindUi(ref _hIntCancelPressableButtonHoloLens2, "ExitProcess/Bg/HIntCancel");

        #endregion

        #region 图标包总管理类

        // Icon group root followed by twelve icons, each bound as its container, four state
        // images, and a Gam button with two input components.
        BindUi(ref _iconManager, "IconManager");
        
        // Icon 1's eight bindings are the template that icons 2 to 12 repeat with their own
        // numbers.
        BindUi(ref _1,"IconManager/1");

        BindUi(ref _1NoSelect,"IconManager/1/1NoSelect");

        BindUi(ref _1Green, "IconManager/1/1Green");

        BindUi(ref _1Select,"IconManager/1/1Select");

        BindUi(ref _1Select1, "IconManager/1/1Select1");
        
        BindUi(ref _1Gam,"IconManager/1/1Gam");

        BindUi(ref _1GamInteractable,"IconManager/1/1Gam");

        BindUi(ref _1GamPressableButtonHoloLens2,"IconManager/1/1Gam");

        
        BindUi(ref _2,"IconManager/2");

        BindUi(ref _2NoSelect,"IconManager/2/2NoSelect");

        BindUi(ref _2Green, "IconManager/2/2Green");

        BindUi(ref _2Select,"IconManager/2/2Select");

        BindUi(ref _2Select1, "IconManager/2/2Select1");
        
        BindUi(ref _2Gam,"IconManager/2/2Gam");

        BindUi(ref _2GamInteractable,"IconManager/2/2Gam");

        BindUi(ref _2GamPressableButtonHoloLens2,"IconManager/2/2Gam");
        
        
        BindUi(ref _3,"IconManager/3");

        BindUi(ref _3NoSelect,"IconManager/3/3NoSelect");

        BindUi(ref _3Green, "IconManager/3/3Green");

        BindUi(ref _3Select,"IconManager/3/3Select");

        BindUi(ref _3Select1, "IconManager/3/3Select1");
        
        BindUi(ref _3Gam,"IconManager/3/3Gam");

        BindUi(ref _3GamInteractable,"IconManager/3/3Gam");

        BindUi(ref _3GamPressableButtonHoloLens2,"IconManager/3/3Gam");
        
        
        BindUi(ref _4,"IconManager/4");

        BindUi(ref _4NoSelect,"IconManager/4/4NoSelect");

        BindUi(ref _4Green, "IconManager/4/4Green");

        BindUi(ref _4Select,"IconManager/4/4Select");

        BindUi(ref _4Select1, "IconManager/4/4Select1");
        
        BindUi(ref _4Gam,"IconManager/4/4Gam");

        BindUi(ref _4GamInteractable,"IconManager/4/4Gam");

        BindUi(ref _4GamPressableButtonHoloLens2,"IconManager/4/4Gam");
        
        
        BindUi(ref _5,"IconManager/5");

        BindUi(ref _5NoSelect,"IconManager/5/5NoSelect");

        BindUi(ref _5Green, "IconManager/5/5Green");

        BindUi(ref _5Select,"IconManager/5/5Select");

        BindUi(ref _5Select1, "IconManager/5/5Select1");
        
        BindUi(ref _5Gam,"IconManager/5/5Gam");

        BindUi(ref _5GamInteractable,"IconManager/5/5Gam");

        BindUi(ref _5GamPressableButtonHoloLens2,"IconManager/5/5Gam");
        
        
        BindUi(ref _6,"IconManager/6");

        BindUi(ref _6NoSelect,"IconManager/6/6NoSelect");

        BindUi(ref _6Green, "IconManager/6/6Green");

        BindUi(ref _6Select,"IconManager/6/6Select");

        BindUi(ref _6Select1, "IconManager/6/6Select1");
        
        BindUi(ref _6Gam,"IconManager/6/6Gam");

        BindUi(ref _6GamInteractable,"IconManager/6/6Gam");

        BindUi(ref _6GamPressableButtonHoloLens2,"IconManager/6/6Gam");
        
        
        BindUi(ref _7,"IconManager/7");

        BindUi(ref _7NoSelect,"IconManager/7/7NoSelect");

        BindUi(ref _7Green, "IconManager/7/7Green");

        BindUi(ref _7Select,"IconManager/7/7Select");

        BindUi(ref _7Select1, "IconManager/7/7Select1");
        
        BindUi(ref _7Gam,"IconManager/7/7Gam");

        BindUi(ref _7GamInteractable,"IconManager/7/7Gam");

        BindUi(ref _7GamPressableButtonHoloLens2,"IconManager/7/7Gam");
        
        
        BindUi(ref _8,"IconManager/8");

        BindUi(ref _8NoSelect,"IconManager/8/8NoSelect");

        BindUi(ref _8Green, "IconManager/8/8Green");

        BindUi(ref _8Select,"IconManager/8/8Select");

        BindUi(ref _8Select1, "IconManager/8/8Select1");
        
        BindUi(ref _8Gam,"IconManager/8/8Gam");

        BindUi(ref _8GamInteractable,"IconManager/8/8Gam");

        BindUi(ref _8GamPressableButtonHoloLens2,"IconManager/8/8Gam");
        
        
        BindUi(ref _9,"IconManager/9");

        BindUi(ref _9NoSelect,"IconManager/9/9NoSelect");

        BindUi(ref _9Green, "IconManager/9/9Green");

        BindUi(ref _9Select,"IconManager/9/9Select");

        BindUi(ref _9Select1, "IconManager/9/9Select1");
        
        BindUi(ref _9Gam,"IconManager/9/9Gam");

        BindUi(ref _9GamInteractable,"IconManager/9/9Gam");

        BindUi(ref _9GamPressableButtonHoloLens2,"IconManager/9/9Gam");
        
        
        BindUi(ref _10,"IconManager/10");

        BindUi(ref _10NoSelect,"IconManager/10/10NoSelect");

        BindUi(ref _10Green, "IconManager/10/10Green");

        BindUi(ref _10Select,"IconManager/10/10Select");

        BindUi(ref _10Select1, "IconManager/10/10Select1");
        
        BindUi(ref _10Gam,"IconManager/10/10Gam");

        BindUi(ref _10GamInteractable,"IconManager/10/10Gam");

        BindUi(ref _10GamPressableButtonHoloLens2,"IconManager/10/10Gam");
        
        
        BindUi(ref _11,"IconManager/11");

        BindUi(ref _11NoSelect,"IconManager/11/11NoSelect");

        BindUi(ref _11Green, "IconManager/11/11Green");

        BindUi(ref _11Select,"IconManager/11/11Select");

        BindUi(ref _11Select1, "IconManager/11/11Select1");
        
        BindUi(ref _11Gam,"IconManager/11/11Gam");

        BindUi(ref _11GamInteractable,"IconManager/11/11Gam");

        BindUi(ref _11GamPressableButtonHoloLens2,"IconManager/11/11Gam");
        
        
        BindUi(ref _12,"IconManager/12");

        BindUi(ref _12NoSelect,"IconManager/12/12NoSelect");

        BindUi(ref _12Green, "IconManager/12/12Green");

        BindUi(ref _12Select,"IconManager/12/12Select");

        BindUi(ref _12Select1, "IconManager/12/12Select1");
        
        BindUi(ref _12Gam,"IconManager/12/12Gam");

        BindUi(ref _12GamInteractable,"IconManager/12/12Gam");

        BindUi(ref _12GamPressableButtonHoloLens2,"IconManager/12/12Gam");

        #endregion
    }

    /// <summary>
    /// Nothing is wired here; button wiring happens in Init, ExitAddLis, UpdateTimer and Show_23.
    /// </summary>
    protected override void InitListener()
    {
       
    }

    #endregion

    #region 模式判断

    /// <summary>
    /// 这是为了不同模式而判断的，现金分开判断，后续分开处理，比如实装模式增加3D效果之类的
    /// </summary>
    private void JudgeModle()
    {
       // Offline fills the practice table and hides the timer, and InKind fills the exam table.
       // Other models fill neither, and their gates stay shut because both gate setters test for
       // Offline or InKind.
       switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
       {
           case OperationModel.Offline :
               PracticeIcon();
               break;
           case OperationModel.InKind :
               ExamIcon();
               break;
           default :
               break;
       }
    }

    /// <summary>
    /// Each callee checks the model itself, so only the gate of the current mode opens.
    /// </summary>
    private void ChangeAllBoolState()
    {
        ChangeBoolStateToTrue();
        ChangeExamBoolStateToTrue();
    }
#endregion
    
    #region 得分函数

    /// <summary>
    /// Acts only at StepNum 19, that is, when GetScoreLogic matches the last step before
    /// incrementing.
    /// </summary>
    private void GetFinallyScore()
    {
        int sum = 0;
        if (StepNum == 19)
        {
            // Only positive remaining values count; a step pushed to zero or below by wrong
            // presses adds nothing.
            foreach (int value in stepScore.Values)
            {
                // 如果分数大于0，才加入总和
                if (value > 0)
                {
                    sum += value;
                }
            }
            // Integer division by the twenty steps: all twenty at 5 gives 100 / 20 = 5, and one
            // step left at 2 gives 97 / 20 = 4.
            finallyScore = sum / 20;
            // Sends the score as the step value and as the detail; formatting an int with "F" adds
            // two decimals, so 5 is sent as 5.00.
            ListenerFrameComponent.Instance.cloudPlatformSceneComponent.ExpStep("0",
                finallyScore.ToString("F"), "成绩提交", finallyScore.ToString("F"));
            Debug.LogError("最终得分为：    " + finallyScore.ToString());
        }
    }

    /// <summary>
    /// Pushes the running exam total to the cloud platform after each matched exam press, in the
    /// same two-decimal format.
    /// </summary>
    private void GetCurrentScore(int score)
    {
        ListenerFrameComponent.Instance.cloudPlatformSceneComponent.ExpStep("0",score.ToString("F"), 
            "DOP装置安全应急演练考核模式当前得分为：", score.ToString("F"));
    }
    
    [AddListenerEvent]
    public void ChangeExamBoolStateToTrue()
    {
        // Opens the exam gate only in InKind mode, so calling it during practice has no effect.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.InKind)
        {
            isExam = true;
        }
    }

    #endregion
    
    #region 实装模式数据及演示逻辑
    
    /// <summary>
    /// 步骤和分数集合
    /// </summary>
    private void AddExanScoreData()
    {
        // Clear comes first because Dictionary.Add throws on a key that already exists, which
        // would otherwise happen when ExamIcon runs a second time.
        stepScore.Clear();
        // Insertion order defines the twenty exam steps. Each icon handler's StepNum branches and
        // GetCurrentStep's positional lookup both depend on it, so reordering or inserting a key
        // moves every later step's index.
        stepScore.Add("对讲机", 5);
        stepScore.Add("防护服", 5);
        stepScore.Add("灭火器", 5);
        stepScore.Add("担架", 5);
        stepScore.Add("对讲机1", 5);
        stepScore.Add("麦克风", 5);
        stepScore.Add("对讲机2", 5);
        stepScore.Add("紧急疏散", 5);
        stepScore.Add("警戒线", 5);
        stepScore.Add("电话", 5);
        stepScore.Add("电话1", 5);
        stepScore.Add("电话2", 5);
        stepScore.Add("对讲机3", 5);
        stepScore.Add("救护车", 5);
        stepScore.Add("对讲机4", 5);
        stepScore.Add("紧急停车", 5);
        stepScore.Add("对讲机5", 5);
        stepScore.Add("消防车", 5);
        stepScore.Add("麦克风1", 5);
        stepScore.Add("报告", 5);
        _stepScore.Add(new StepScoreData("对讲机", 100));
        _stepScore.Add(new StepScoreData("防护服", 100));
        _stepScore.Add(new StepScoreData("灭火器", 100));
        _stepScore.Add(new StepScoreData("担架", 100));
        _stepScore.Add(new StepScoreData("对讲机1", 100));
        _stepScore.Add(new StepScoreData("麦克风", 100));
        _stepScore.Add(new StepScoreData("对讲机2", 100));
        _stepScore.Add(new StepScoreData("紧急疏散", 100));
        _stepScore.Add(new StepScoreData("警戒线", 100));
        _stepScore.Add(new StepScoreData("电话", 100));
        _stepScore.Add(new StepScoreData("电话1", 100));
        _stepScore.Add(new StepScoreData("电话2", 100));
        _stepScore.Add(new StepScoreData("对讲机3", 100));
        _stepScore.Add(new StepScoreData("救护车", 100));
        _stepScore.Add(new StepScoreData("对讲机4", 100));
        _stepScore.Add(new StepScoreData("紧急停车", 100));
        _stepScore.Add(new StepScoreData("对讲机5", 100));
        _stepScore.Add(new StepScoreData("消防车", 100));
        _stepScore.Add(new StepScoreData("麦克风1", 100));
        _stepScore.Add(new StepScoreData("报告", 100));
    }

    /// <summary>
    /// 返回当前执行到的步骤名称，通过对现实名称的获取来得知和得分如何严肃的匹配
    /// </summary>
    /// <returns></returns>
    private string GetCurrentStep()
    {
        // Copies the keys into an array on each call and picks the one at StepNum, which relies on
        // the keys listing in the order they were added; StepNum outside 0 to 19 throws.
        return stepScore.Keys.ToArray()[StepNum];
    }
    
    /// <summary>
    /// All twelve icons share ExamIconPressed for the press sound; their enter and exit handlers
    /// give hover feedback, which exam mode needs because the blink coroutine does nothing outside
    /// Offline.
    /// </summary>
    private void ExamAddMrLis()
    {
        MRTKButtonListener.AddListener(_1GamInteractable, _1GamPressableButtonHoloLens2, 
            ExamIcon1Enter, 
            ExamIcon1Exit, ExamIconPressed, ExamIcon1Release);
        
        MRTKButtonListener.AddListener(_2GamInteractable, _2GamPressableButtonHoloLens2, 
            ExamIcon2Enter, 
            ExamIcon2Exit, ExamIconPressed, ExamIcon2Release);
        
        MRTKButtonListener.AddListener(_3GamInteractable, _3GamPressableButtonHoloLens2,
            ExamIcon3Enter,
            ExamIcon3Exit, ExamIconPressed, ExamIcon3Release);
        
        MRTKButtonListener.AddListener(_4GamInteractable, _4GamPressableButtonHoloLens2,
            ExamIcon4Enter, ExamIcon4Exit, ExamIconPressed, ExamIcon4Release);
        
        MRTKButtonListener.AddListener(_5GamInteractable, _5GamPressableButtonHoloLens2, 
            ExamIcon5Enter,
            ExamIcon5Exit, ExamIconPressed, ExamIcon5Release);
        
        MRTKButtonListener.AddListener(_6GamInteractable, _6GamPressableButtonHoloLens2, 
            ExamIcon6Enter,
            ExamIcon6Exit, ExamIconPressed, ExamIcon6Release);
        
        MRTKButtonListener.AddListener(_7GamInteractable, _7GamPressableButtonHoloLens2, 
            ExamIcon7Enter,
            ExamIcon7Exit, ExamIconPressed, ExamIcon7Release);
        
        MRTKButtonListener.AddListener(_8GamInteractable, _8GamPressableButtonHoloLens2, 
            ExamIcon8Enter,
            ExamIcon8Exit, ExamIconPressed, ExamIcon8Release);
        
        MRTKButtonListener.AddListener(_9GamInteractable, _9GamPressableButtonHoloLens2, 
            ExamIcon9Enter,
            ExamIcon9Exit, ExamIconPressed, ExamIcon9Release);
        
        MRTKButtonListener.AddListener(_10GamInteractable, _10GamPressableButtonHoloLens2, 
            ExamIcon10Enter,
            ExamIcon10Exit, ExamIconPressed, ExamIcon10Release);
        
        MRTKButtonListener.AddListener(_11GamInteractable, _11GamPressableButtonHoloLens2, 
            ExamIcon11Enter,
            ExamIcon11Exit, ExamIconPressed, ExamIcon11Release);
        
        MRTKButtonListener.AddListener(_12GamInteractable, _12GamPressableButtonHoloLens2,        
            ExamIcon12Enter,
            ExamIcon12Exit, ExamIconPressed, ExamIcon12Release);
    }

    /// <summary>
    /// Undoes ExamAddMrLis when the view hides.
    /// </summary>
    private void ExamRemoveMrLis()
    {
        // Each call passes the same delegates that ExamAddMrLis added, so the matching listeners
        // are found and dropped.
        MRTKButtonListener.RemoveListener(_1GamInteractable, _1GamPressableButtonHoloLens2,
            ExamIcon1Enter, ExamIcon1Exit, ExamIconPressed, ExamIcon1Release);
        
        MRTKButtonListener.RemoveListener(_2GamInteractable, _2GamPressableButtonHoloLens2,
            ExamIcon2Enter, ExamIcon2Exit, ExamIconPressed, ExamIcon2Release);
        
        MRTKButtonListener.RemoveListener(_3GamInteractable, _3GamPressableButtonHoloLens2,
            ExamIcon3Enter, ExamIcon3Exit, ExamIconPressed, ExamIcon3Release);
        
        MRTKButtonListener.RemoveListener(_4GamInteractable, _4GamPressableButtonHoloLens2,
            ExamIcon4Enter, ExamIcon4Exit, ExamIconPressed, ExamIcon4Release);
        
        MRTKButtonListener.RemoveListener(_5GamInteractable, _5GamPressableButtonHoloLens2,
            ExamIcon5Enter, ExamIcon5Exit, ExamIconPressed, ExamIcon5Release);
        
        MRTKButtonListener.RemoveListener(_6GamInteractable, _6GamPressableButtonHoloLens2,
            ExamIcon6Enter, ExamIcon6Exit, ExamIconPressed, ExamIcon6Release);
        
        MRTKButtonListener.RemoveListener(_7GamInteractable, _7GamPressableButtonHoloLens2,
            ExamIcon7Enter, ExamIcon7Exit, ExamIconPressed, ExamIcon7Release);
        
        MRTKButtonListener.RemoveListener(_8GamInteractable, _8GamPressableButtonHoloLens2,
            ExamIcon8Enter, ExamIcon8Exit, ExamIconPressed, ExamIcon8Release);
        
        MRTKButtonListener.RemoveListener(_9GamInteractable, _9GamPressableButtonHoloLens2,
            ExamIcon9Enter, ExamIcon9Exit, ExamIconPressed, ExamIcon9Release);
        
        MRTKButtonListener.RemoveListener(_10GamInteractable, _10GamPressableButtonHoloLens2,
            ExamIcon10Enter, ExamIcon10Exit, ExamIconPressed, ExamIcon10Release);
        
        MRTKButtonListener.RemoveListener(_11GamInteractable, _11GamPressableButtonHoloLens2,
            ExamIcon11Enter, ExamIcon11Exit, ExamIconPressed, ExamIcon11Release);
        
        MRTKButtonListener.RemoveListener(_12GamInteractable, _12GamPressableButtonHoloLens2,
            ExamIcon12Enter, ExamIcon12Exit, ExamIconPressed, ExamIcon12Release);
    }

    /// <summary>
    /// Hover in: shows child 2, the Select image, and hides child 0, the NoSelect image.
    /// </summary>
    private void ExamIcon1Enter()
    {
        DisPlayObj(true, _1.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _1.transform.GetChild(0).gameObject);
    }
    
    /// <summary>
    /// Hover out reverses the swap, bringing NoSelect back.
    /// </summary>
    private void ExamIcon1Exit()
    {
        DisPlayObj(false, _1.transform.GetChild(2).gameObject);

        DisPlayObj(true, _1.transform.GetChild(0).gameObject);
    }
    
    /// <summary>
    /// Shared press handler for all exam icons; it only plays the press sound, and scoring waits
    /// for release.
    /// </summary>
    private void ExamIconPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    /// <summary>
    /// Icon 1 always submits the last step name, key 19 in stepScore.
    /// </summary>
    private async void ExamIcon1Release()
    {
        // A release that arrives after gaze or hand has left the button does nothing, so sliding
        // off a button cancels it.
        if (!_1GamInteractable.HasFocus && !_1GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "报告";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The step name is fixed before this 245 ms pause, and scoring runs after it while the
        // unpress sound plays.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }
    
    #region 对讲机

    private void ExamIcon2Enter()
    {
        DisPlayObj(true, _2.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _2.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon2Exit()
    {
        DisPlayObj(false, _2.transform.GetChild(2).gameObject);

        DisPlayObj(true, _2.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The intercom icon serves six steps, so the step name is chosen from StepNum. For example,
    /// StepNum 4 gives the variant stored at key index 4. At any other StepNum the name stays
    /// empty, matches no key and counts as a wrong press against the current step.
    /// </summary>
    private async void ExamIcon2Release()
    {
        if (!_2GamInteractable.HasFocus && !_2GamPressableButtonHoloLens2.IsTouching) return;
        string thisStep = "";
        if (StepNum == 0)
        {
            thisStep = "对讲机";
        }
        else if (StepNum == 4)
        {
            thisStep = "对讲机1";
        }
        else if (StepNum == 6)
        {
            thisStep = "对讲机2";
        }
        else if (StepNum == 12)
        {
            thisStep = "对讲机3";
        }
        else if (StepNum == 14)
        {
            thisStep = "对讲机4";
        }
        else if (StepNum == 16)
        {
            thisStep = "对讲机5";
        }
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        // The empty-name case still reaches GetScoreLogic, where it costs the current step one
        // point if the gate is open.
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 电话

    private void ExamIcon3Enter()
    {
        DisPlayObj(true, _3.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _3.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon3Exit()
    {
        DisPlayObj(false, _3.transform.GetChild(2).gameObject);

        DisPlayObj(true, _3.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The phone icon covers keys 9, 10 and 11; any other StepNum submits an empty name, which
    /// counts as wrong.
    /// </summary>
    private async void ExamIcon3Release()
    {
        if (!_3GamInteractable.HasFocus && !_3GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "";
        if (StepNum == 9)
        {
            thisStep = "电话";
        }
        else if (StepNum == 10)
        {
            thisStep = "电话1";
        }
        else if (StepNum == 11)
        {
            thisStep = "电话2";
        }
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        // As with the intercom, the name chosen before the pause is what gets scored.
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 救护车

    private void ExamIcon4Enter()
    {
        DisPlayObj(true, _4.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _4.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon4Exit()
    {
        DisPlayObj(false, _4.transform.GetChild(2).gameObject);

        DisPlayObj(true, _4.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The ambulance icon always submits the name stored at key index 13.
    /// </summary>
    private async void ExamIcon4Release()
    {
        if (!_4GamInteractable.HasFocus && !_4GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "救护车";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 消防车
    
    private void ExamIcon5Enter()
    {
        DisPlayObj(true, _5.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _5.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon5Exit()
    {
        DisPlayObj(false, _5.transform.GetChild(2).gameObject);

        DisPlayObj(true, _5.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The fire-engine icon always submits the name stored at key index 17.
    /// </summary>
    private async void ExamIcon5Release()
    {
        if (!_5GamInteractable.HasFocus && !_5GamPressableButtonHoloLens2.IsTouching) return;
        
        string thisStep = "消防车";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 麦克风
    
    private void ExamIcon6Enter()
    {
        DisPlayObj(true, _6.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _6.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon6Exit()
    {
        DisPlayObj(false, _6.transform.GetChild(2).gameObject);

        DisPlayObj(true, _6.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The microphone icon covers key indexes 5 and 18; other steps give an empty name.
    /// </summary>
    private async void ExamIcon6Release()
    {
        if (!_6GamInteractable.HasFocus && !_6GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "";
        if (StepNum == 5)
        {
            thisStep = "麦克风";
        }
        else if (StepNum == 18)
        {
            thisStep = "麦克风1";
        }

        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }



    #endregion

    #region 担架
    
    private void ExamIcon7Enter()
    {
        DisPlayObj(true, _7.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _7.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon7Exit()
    {
        DisPlayObj(false, _7.transform.GetChild(2).gameObject);

        DisPlayObj(true, _7.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The stretcher icon always submits the name stored at key index 3.
    /// </summary>
    private async void ExamIcon7Release()
    {
        if (!_7GamInteractable.HasFocus && !_7GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "担架";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 防护服

    private void ExamIcon8Enter()
    {
        DisPlayObj(true, _8.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _8.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon8Exit()
    {
        DisPlayObj(false, _8.transform.GetChild(2).gameObject);

        DisPlayObj(true, _8.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The protective-suit icon always submits the name stored at key index 1.
    /// </summary>
    private async void ExamIcon8Release()
    {
        if (!_8GamInteractable.HasFocus && !_8GamPressableButtonHoloLens2.IsTouching) return;
        
        string thisStep = "防护服";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 紧急救援

    private void ExamIcon9Enter()
    {
        DisPlayObj(true, _9.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _9.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon9Exit()
    {
        DisPlayObj(false, _9.transform.GetChild(2).gameObject);

        DisPlayObj(true, _9.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Icon 9 submits the evacuation step, key index 7.
    /// </summary>
    private async void ExamIcon9Release()
    {
        if (!_9GamInteractable.HasFocus && !_9GamPressableButtonHoloLens2.IsTouching) return;
        
        string thisStep = "紧急疏散";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 紧急停车

    private void ExamIcon10Enter()
    {
        DisPlayObj(true, _10.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _10.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon10Exit()
    {
        DisPlayObj(false, _10.transform.GetChild(2).gameObject);

        DisPlayObj(true, _10.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Icon 10 submits the emergency-stop step, key index 15.
    /// </summary>
    private async void ExamIcon10Release()
    {
        if (!_10GamInteractable.HasFocus && !_10GamPressableButtonHoloLens2.IsTouching) return;
        
        string thisStep = "紧急停车";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 警戒线

    private void ExamIcon11Enter()
    {
        DisPlayObj(true, _11.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _11.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon11Exit()
    {
        DisPlayObj(false, _11.transform.GetChild(2).gameObject);

        DisPlayObj(true, _11.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Icon 11 submits the cordon step, key index 8.
    /// </summary>
    private async void ExamIcon11Release()
    {
        if (!_11GamInteractable.HasFocus && !_11GamPressableButtonHoloLens2.IsTouching) return;
        
        string thisStep = "警戒线";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    #region 灭火器

    private void ExamIcon12Enter()
    {
        DisPlayObj(true, _12.transform.GetChild(2).gameObject);
        
        DisPlayObj(false, _12.transform.GetChild(0).gameObject);
    }
    
    private void ExamIcon12Exit()
    {
        DisPlayObj(false, _12.transform.GetChild(2).gameObject);

        DisPlayObj(true, _12.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Icon 12 submits the extinguisher step, key index 2.
    /// </summary>
    private async void ExamIcon12Release()
    {
        if (!_12GamInteractable.HasFocus && !_12GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "灭火器";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetScoreLogic(thisStep);
    }

    #endregion

    /// <summary>
    /// 获取当前对象是否等于当前应该选择的步骤，如果是，则进行得分，如果不是减1分
    /// </summary>
    /// <param name="stepName"></param>
    private void GetScoreLogic(string stepName)
    {
        // While the gate is closed, presses neither cost nor score, so tapping icons during
        // dialogue has no effect.
        if (isExam)
        {
            string thisStep = GetCurrentStep();
            // A wrong name lowers the expected step's value with no floor: six wrong presses take
            // it from 5 to -1.
            if (stepName != thisStep)
            {
                stepScore[thisStep] -= 1;
            }
            else
            {
                // The remaining value is what gets added, so two wrong presses followed by the
                // right one add 3; a negative value lowers the total.
                examCurrentScore += stepScore[thisStep];
                GetCurrentScore(examCurrentScore);
                // Closing the gate before NextStep means a second quick press cannot score the
                // same step again.
                isExam = false;
                // Must run before StepNum++ because it checks for 19, the index of the step just
                // matched.
                GetFinallyScore();
                StepNum++;
                // Advances the scene; the next dialogue or highlight call is expected to reopen
                // the gate.
                ListenerFrameComponent.Instance.normalRunSceneComponent.NextStep();
            }
        }
    }


    /// <summary>
    /// Exam setup only fills the table; the timer starts later, on the first Sure release.
    /// </summary>
    private void ExamIcon()
    {
        AddExanScoreData();
    }
    
    /// <summary>
    /// InvokeRepeating looks the method up by its name string, first after 1 s and then each
    /// second. Renaming UpdateTimer breaks this and both CancelInvoke calls without a compile
    /// error.
    /// </summary>
    private void StartTime()
    {
        
        timeRemaining = totalTime;
        InvokeRepeating("UpdateTimer", 1f, 1f);
    }
    
    private void UpdateTimer()
    {
        // Runs once per tick, so the count drops one second at a time from 1800.
        timeRemaining -= 1f;  // 每秒减少1秒
        UpdateTimerDisplay();

        // At zero the repeat is cancelled first, so the end sequence below runs only once.
        if (timeRemaining <= 0f)
        {
            CancelInvoke("UpdateTimer");
            GetFinallyScoreForTime();
            // Shows the exam-over message, hides the chat panel and opens the end panel.
            ListenerFrameComponent.Instance.normalRunSceneComponent.ShowTextContent("考试已结束！", Color.red);
            _dialog.SetActive(false);
            _endProcess.SetActive(true);
            // The Complete button is wired only when the end panel opens here or in Show_23, once:
            // a set wired before is dropped first.
            MRTKButtonListener.RemoveListener(_completeInteractable, _completePressableButtonHoloLens2,
                OnCompleteEnter,
                OnCompleteExit, OnEndPressed, OnCompleteRelease);
            MRTKButtonListener.AddListener(_completeInteractable, _completePressableButtonHoloLens2,
                OnCompleteEnter,
                OnCompleteExit, OnEndPressed, OnCompleteRelease);
        }
    }

    private void UpdateTimerDisplay()
    {
        // The minutes are the whole minutes, and the seconds are what remains: 1799 gives 29 and
        // 1799 - 1740 = 59, shown as 29:59.
        int minutes = Mathf.FloorToInt(timeRemaining / 60f);
        int seconds = Mathf.FloorToInt(timeRemaining - minutes * 60);

        string timeFormatted = string.Format("{0:00}:{1:00}", minutes, seconds);
        
        _time.text = "计时：" + timeFormatted;
        
    }
    
    /// <summary>
    /// 当前计时时间小于等于0就进入该函数
    /// </summary>
    private void GetFinallyScoreForTime()
    {
        // Runs only from UpdateTimer at zero; the time check repeats that condition.
        int sum = 0;
        int i = 0;
        if (timeRemaining <= 0)
        {
            foreach (int value in stepScore.Values)
            {
                // The break comes when i passes StepNum, so StepNum + 1 entries are summed,
                // including the step in progress.
                if(i>StepNum)
                    break;
                // 如果分数大于0，才加入总和
                if (value > 0)
                {
                    sum += value;
                }
                // 增加计数器
                i++;
            }
            // For example, StepNum 3 with values 5, 4, 5, 5 sums to 19, and 19 / 20 gives 0 in
            // integer division.
            finallyScore = sum / 20;
            ListenerFrameComponent.Instance.cloudPlatformSceneComponent.ExpStep("0",
                finallyScore.ToString("F"), "成绩提交", finallyScore.ToString("F"));
        }
    }


    #endregion

    #region 练习模式数据及演示逻辑

    /// <summary>
    /// Blinks one icon by cycling its four state images, or hides all four when isOn is false.
    /// </summary>
    private IEnumerator SetPracticeHighLightTask(GameObject icon, bool isOn)
    {
        // Outside Offline mode the body is skipped and the coroutine ends at once, so highlighting
        // has no visible effect in exam mode.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
        {
            var iconNoSe = icon.transform.GetChild(0).GetComponent<Image>();
        
            var iconGreen = icon.transform.GetChild(1).GetComponent<Image>();
        
            var iconSe = icon.transform.GetChild(2).GetComponent<Image>();
            var iconSe1 = icon.transform.GetChild(3).GetComponent<Image>();

            // StartCoroutine runs this body up to its first yield before the caller stores the new
            // handle, so the field still holds the earlier blink, and that earlier one is what
            // gets stopped.
            if (praHotCoroutine != null)
            {
                StopCoroutine(praHotCoroutine);
            }
            


            if (isOn)
            {
                // Shows NoSelect, Green, Select and Select1 in turn, 0.25 s each, for a 1 s cycle.
                // The loop only ends by StopCoroutine.
                while (true)
                {
                    DisPlayObj(false, iconSe1);
                    
                    DisPlayObj(false, iconSe);
                
                    DisPlayObj(false, iconGreen);
                
                    DisPlayObj(true, iconNoSe);

                    yield return new WaitForSeconds(0.25f);

                    DisPlayObj(false, iconSe1);
                    
                    DisPlayObj(false, iconSe);
                
                    DisPlayObj(true, iconGreen);
                
                    DisPlayObj(false, iconNoSe);
                
                    yield return new WaitForSeconds(0.25f);

                    DisPlayObj(false, iconSe1);
                    
                    DisPlayObj(true, iconSe);
                
                    DisPlayObj(false, iconGreen);
                
                    DisPlayObj(false, iconNoSe);
                
                    yield return new WaitForSeconds(0.25f);

                    DisPlayObj(true, iconSe1);
                    
                    DisPlayObj(false, iconSe);
                
                    DisPlayObj(false, iconGreen);
                
                    DisPlayObj(false, iconNoSe);
                
                    yield return new WaitForSeconds(0.25f);
                }
            }
        
            // Reached only when isOn is false, and it leaves all four images hidden.
            DisPlayObj(false, iconSe1);
                    
            DisPlayObj(false, iconSe);
                
            DisPlayObj(false, iconGreen);
                
            DisPlayObj(false, iconNoSe);
            }
    }

    /// <summary>
    /// Practice setup fills the practice table and hides the countdown label.
    /// </summary>
    private void PracticeIcon()
    {
        AddPraScoreData();
        DisPlayObj(false, _time);
    }

    /// <summary>
    /// Stores the new blink's handle so CloseIcon and ResetIconHighLightState can stop it later.
    /// </summary>
    private void HighlightIcon(GameObject icon)
    {
        praHotCoroutine = StartCoroutine(SetPracticeHighLightTask(icon, true));
    }
    
    /// <summary>
    /// 停止高亮
    /// </summary>
    /// <param name="icon"></param>
    private void CloseIcon(GameObject icon)
    {
        // Offline only: stops the current blink and restores the icon's resting look, NoSelect on
        // and the other three off.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
        {
            StopCoroutine(praHotCoroutine);
        
            icon.transform.GetChild(0).gameObject.SetActive(true);
        
            icon.transform.GetChild(1).gameObject.SetActive(false);
        
            icon.transform.GetChild(2).gameObject.SetActive(false);
        
            icon.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 实际的按钮监听初始化
    /// </summary>
    private void PracticeAddMrLis()
    {
        // Practice icons get no enter or exit handlers, so hovering changes nothing and only the
        // blink shows which icon is expected.
        MRTKButtonListener.AddListener(_1GamInteractable, _1GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease1);
        
        MRTKButtonListener.AddListener(_2GamInteractable, _2GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease2);
        
        MRTKButtonListener.AddListener(_3GamInteractable, _3GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease3);
        
        MRTKButtonListener.AddListener(_4GamInteractable, _4GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease4);
        
        MRTKButtonListener.AddListener(_5GamInteractable, _5GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease5);
        
        MRTKButtonListener.AddListener(_6GamInteractable, _6GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease6);
        
        MRTKButtonListener.AddListener(_7GamInteractable, _7GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease7);
        
        MRTKButtonListener.AddListener(_8GamInteractable, _8GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease8);
        
        MRTKButtonListener.AddListener(_9GamInteractable, _9GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease9);
        
        MRTKButtonListener.AddListener(_10GamInteractable, _10GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease10);
        
        MRTKButtonListener.AddListener(_11GamInteractable, _11GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease11);
        
        MRTKButtonListener.AddListener(_12GamInteractable, _12GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease12);
    }

    /// <summary>
    /// Undoes PracticeAddMrLis when the view hides.
    /// </summary>
    private void PracticeRemoveMrLis()
    {
        // Mirrors PracticeAddMrLis argument for argument, nulls included, so the same listeners
        // are found.
        MRTKButtonListener.RemoveListener(_1GamInteractable, _1GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease1);
        
        MRTKButtonListener.RemoveListener(_2GamInteractable, _2GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease2);
        
        MRTKButtonListener.RemoveListener(_3GamInteractable, _3GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease3);
        
        MRTKButtonListener.RemoveListener(_4GamInteractable, _4GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease4);
        
        MRTKButtonListener.RemoveListener(_5GamInteractable, _5GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease5);
        
        MRTKButtonListener.RemoveListener(_6GamInteractable, _6GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease6);
        
        MRTKButtonListener.RemoveListener(_7GamInteractable, _7GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease7);
        
        MRTKButtonListener.RemoveListener(_8GamInteractable, _8GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease8);
        
        MRTKButtonListener.RemoveListener(_9GamInteractable, _9GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease9);
        
        MRTKButtonListener.RemoveListener(_10GamInteractable, _10GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease10);
        
        MRTKButtonListener.RemoveListener(_11GamInteractable, _11GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease11);
        
        MRTKButtonListener.RemoveListener(_12GamInteractable, _12GamPressableButtonHoloLens2, null, null,
            PractPressed, PracRelease12);
    }

    /// <summary>
    /// 步骤和分数集合
    /// </summary>
    private void AddPraScoreData()
    {
        // Clear prevents duplicate-key exceptions on a second run. The keys and order must match
        // stepScore, because the practice handlers use the same index-to-name mapping.
        praStepScore.Clear();
        praStepScore.Add("对讲机", 5);
        praStepScore.Add("防护服", 5);
        praStepScore.Add("灭火器", 5);
        praStepScore.Add("担架", 5);
        praStepScore.Add("对讲机1", 5);
        praStepScore.Add("麦克风", 5);
        praStepScore.Add("对讲机2", 5);
        praStepScore.Add("紧急疏散", 5);
        praStepScore.Add("警戒线", 5);
        praStepScore.Add("电话", 5);
        praStepScore.Add("电话1", 5);
        praStepScore.Add("电话2", 5);
        praStepScore.Add("对讲机3", 5);
        praStepScore.Add("救护车", 5);
        praStepScore.Add("对讲机4", 5);
        praStepScore.Add("紧急停车", 5);
        praStepScore.Add("对讲机5", 5);
        praStepScore.Add("消防车", 5);
        praStepScore.Add("麦克风1", 5);
        praStepScore.Add("报告", 5);
    }
    
    /// <summary>
    /// 返回当前执行到的步骤名称，通过对现实名称的获取来得知和得分如何严肃的匹配
    /// </summary>
    /// <returns></returns>
    private string GetPraCurrentStep()
    {
        // Same positional lookup as GetCurrentStep, driven by praStepNum; an index past 19 throws.
        return praStepScore.Keys.ToArray()[praStepNum];
    }

    /// <summary>
    /// Practice scoring works like GetScoreLogic, but with a floor at zero and the blink stopped on
    /// a match.
    /// </summary>
    private void GetPraScoreLogic(string stepName, GameObject icon)
    {

        if (isPratice)
        {
            string thisStep = GetPraCurrentStep();
            if (stepName != thisStep)
            {
                // With the floor, five wrong presses bring a step to 0, and further ones leave it
                // there; three wrong presses leave 2, which the correct press then adds.
                if (praStepScore[thisStep] > 0)
                {
                    praStepScore[thisStep] -= 1;
                }
            }
            else
            {
              
                // The names matched, so the pressed icon is the one blinking, and stopping its
                // blink here resets it to NoSelect.
                CloseIcon(icon);
                isPratice = false;
                currentScore += praStepScore[thisStep];
                // The label is rewritten from the running total, so it always shows the sum of
                // what each matched step had left.
                _praScore.text = "得分：" + currentScore.ToString();
                praStepNum++;
                ListenerFrameComponent.Instance.normalRunSceneComponent.NextStep();
            }
        }
    }

    /// <summary>
    /// Shared press sound for all practice icons.
    /// </summary>
    private void PractPressed()
    {
            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Icon 1 in practice, like its exam twin, always submits the last step.
    /// </summary>
    private async void PracRelease1()
    {
        if (!_1GamInteractable.HasFocus && !_1GamPressableButtonHoloLens2.IsTouching) return;

        string thisStep = "报告";
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        GetPraScoreLogic(thisStep, _1);
    }

    /// <summary>
    /// Unlike the exam twin, the step variant is chosen after the 245 ms pause, from praStepNum as
    /// it is then.
    /// </summary>
    private async void PracRelease2()
    {
        if (!_2GamInteractable.HasFocus && !_2GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "";

        // Same mapping as the exam intercom handler; for example, praStepNum 12 gives the variant
        // at key index 12, and unlisted steps give an empty name.
        if (praStepNum == 0)
        {
            thisStep = "对讲机";
        }
        else if (praStepNum == 4)
        {
            thisStep = "对讲机1";
        }
        else if (praStepNum == 6)
        {
            thisStep = "对讲机2";
        }
        else if (praStepNum == 12)
        {
            thisStep = "对讲机3";
        }
        else if (praStepNum == 14)
        {
            thisStep = "对讲机4";
        }
        else if (praStepNum == 16)
        {
            thisStep = "对讲机5";
        }

        GetPraScoreLogic(thisStep, _2);
    }

    /// <summary>
    /// Phone icon in practice covers key indexes 9 to 11, chosen after the pause.
    /// </summary>
    private async void PracRelease3()
    {
        if (!_3GamInteractable.HasFocus && !_3GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "";
        
        if (praStepNum == 9)
        {
            thisStep = "电话";
        }
        else if (praStepNum == 10)
        {
            thisStep = "电话1";
        }
        else if (praStepNum == 11)
        {
            thisStep = "电话2";
        }
        
        GetPraScoreLogic(thisStep,_3);
    }

    /// <summary>
    /// Ambulance icon, fixed name, the step at index 13.
    /// </summary>
    private async void PracRelease4()
    {
        if (!_4GamInteractable.HasFocus && !_4GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "救护车";
        
        GetPraScoreLogic(thisStep, _4);
    }

    /// <summary>
    /// Fire-engine icon, fixed name, the step at index 17.
    /// </summary>
    private async void PracRelease5()
    {
        if (!_5GamInteractable.HasFocus && !_5GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "消防车";

        GetPraScoreLogic(thisStep, _5);
    }

    /// <summary>
    /// Microphone icon, indexes 5 and 18, chosen after the pause.
    /// </summary>
    private async void PracRelease6()
    {
        if (!_6GamInteractable.HasFocus && !_6GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "";

        if (praStepNum == 5)
        {
            thisStep = "麦克风";
        }
        else if (praStepNum == 18)
        {
            thisStep = "麦克风1";
        }
        
        GetPraScoreLogic(thisStep, _6);
    }

    /// <summary>
    /// Stretcher icon, fixed name, index 3.
    /// </summary>
    private async void PracRelease7()
    {
        if (!_7GamInteractable.HasFocus && !_7GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "担架";
        
        GetPraScoreLogic(thisStep, _7);
    }
    
    /// <summary>
    /// Protective-suit icon, fixed name, index 1.
    /// </summary>
    private async void PracRelease8()
    {
        if (!_8GamInteractable.HasFocus && !_8GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "防护服";
        
        GetPraScoreLogic(thisStep, _8);
    }

    /// <summary>
    /// Icon 9 submits the evacuation step, index 7.
    /// </summary>
    private async void PracRelease9()
    {
        if (!_9GamInteractable.HasFocus && !_9GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "紧急疏散";
        
        GetPraScoreLogic(thisStep, _9);
    }

    /// <summary>
    /// Icon 10 submits the emergency-stop step, index 15.
    /// </summary>
    private async void PracRelease10()
    {
        if (!_10GamInteractable.HasFocus && !_10GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "紧急停车";
        
        GetPraScoreLogic(thisStep, _10);
    }

    /// <summary>
    /// Icon 11 submits the cordon step, index 8.
    /// </summary>
    private async void PracRelease11()
    {
        if (!_11GamInteractable.HasFocus && !_11GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "警戒线";
        
        GetPraScoreLogic(thisStep, _11);
    }

    /// <summary>
    /// Icon 12 submits the extinguisher step, index 2.
    /// </summary>
    private async void PracRelease12()
    {
        if (!_12GamInteractable.HasFocus && !_12GamPressableButtonHoloLens2.IsTouching) return;
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        string thisStep = "灭火器";
        
        GetPraScoreLogic(thisStep, _12);
    }
    
    #endregion

    #region 界面1函数

    /// <summary>
    /// Wires the exit panel's Exit and Cancel buttons; OnEndRelease calls it each time the panel
    /// opens.
    /// </summary>
    private void ExitAddLis()
    {
        // The panel's listeners from an earlier open are dropped first, so each button runs once.
        MRTKButtonListener.RemoveListener(_hintExitInteractable, _hintExitPressableButtonHoloLens2,
            OnHintExitEnter, OnHintExitExit,
            OnHintExitPressed, OnHintExitRelease);

        MRTKButtonListener.RemoveListener(_hIntCancelInteractable, _hIntCancelPressableButtonHoloLens2,
            OnHintCaEnter, OnHintCaExit,
            OnHintCaPressed, OnHintCaRelease);

        MRTKButtonListener.AddListener(_hintExitInteractable, _hintExitPressableButtonHoloLens2,
            OnHintExitEnter, OnHintExitExit,
            OnHintExitPressed, OnHintExitRelease);

        MRTKButtonListener.AddListener(_hIntCancelInteractable, _hIntCancelPressableButtonHoloLens2,
            OnHintCaEnter, OnHintCaExit,
            OnHintCaPressed, OnHintCaRelease);
    }

    /// <summary>
    /// Return button hover feedback; Init attaches it straight to the Interactable focus receiver.
    /// </summary>
    private void OnReturnEnter()
    {
        DisPlayObj(true, _returnSelect);

        DisPlayObj(false, _returnNoSelect);
    }
    
    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);

        DisPlayObj(true, _returnNoSelect);
    }

    private void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Leaves the run from the intro panel and goes back to model selection.
    /// </summary>
    private async void OnReturnRelease()
    {
        if (!_returnInteractable.HasFocus  && !_returnPressableButtonHoloLens2.IsTouching) return;

        // The buttons are disabled before the pause, which turns off their colliders so neither
        // Sure nor Return can fire again while it runs.
        _step1ShowTe.text = "";

        ShowBtn(false);
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        // After hiding, ModelSelect is shown and CanvasIdle resets this window for its next
        // opening.
        HideThisView();
        
        ShowView(typeof(ModelSelect));
        
        CanvasIdle();
        
        
    }
    
    private void OnEndEnter()
    {
        DisPlayObj(true, _endSelect);

        DisPlayObj(false, _endNoSelect);
    }
    
    private void OnEndExit()
    {
        DisPlayObj(false, _endSelect);

        DisPlayObj(true, _endNoSelect);
    }

    private void OnEndPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    
    /// <summary>
    /// Opens the exit confirmation over the running drill; the timer and scene keep going until the
    /// user confirms.
    /// </summary>
    private async void OnEndRelease()
    {
        if (!_endInteractable.HasFocus && !_endPressableButtonHoloLens2.IsTouching) return;

            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
            await UniTask.Delay(TimeSpan.FromMilliseconds(245));
            
            DisPlayObj(true, _exitProcess);
            
            ExitAddLis();

    }

    private void OnHintExitEnter()
    {
        DisPlayObj(true, _hintExitSelect);

        DisPlayObj(false, _hintExitNoSelect);
    }
    
    private void OnHintExitExit()
    {
        DisPlayObj(false, _hintExitSelect);

        DisPlayObj(true, _hintExitNoSelect);
    }

    private void OnHintExitPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    
    /// <summary>
    /// Confirms leaving: closes the confirmation, hides this view, returns to model selection,
    /// resets the panels and hides the environment.
    /// </summary>
    private async void OnHintExitRelease()
    {
        if (!_hintExitInteractable.HasFocus && !_hintExitPressableButtonHoloLens2.IsTouching) return;

            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
            await UniTask.Delay(TimeSpan.FromMilliseconds(245));
            
            DisPlayObj(false, _exitProcess);
            
            HideThisView();
            
            ShowView(typeof(ModelSelect));
            
            CanvasIdle();
            
            // Env was shown at the end of Init; hiding it here pairs with that.
            DisplayEntity(false, "Env");
    }

    private void OnHintCaEnter()
    {
        DisPlayObj(true, _hintCancelSelect);

        DisPlayObj(false, _hintCancelNoSelect);
    }
    
    private void OnHintCaExit()
    {
        DisPlayObj(false, _hintCancelSelect);

        DisPlayObj(true, _hintCancelNoSelect);
    }

    private void OnHintCaPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    
    /// <summary>
    /// Cancel only closes the confirmation; the run, its gates and the timer continue unchanged.
    /// </summary>
    private async void OnHintCaRelease()
    {
        if (!_hIntCancelInteractable.HasFocus && !_hIntCancelPressableButtonHoloLens2.IsTouching) return;

            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
            await UniTask.Delay(TimeSpan.FromMilliseconds(245));
            
            DisPlayObj(false, _exitProcess);
    }

    private void OnSureEnter()
    {
        DisPlayObj(true, _sureSelect);

        DisPlayObj(false, _sureNoSelect);
    }
    
    private void OnSureExit()
    {
        DisPlayObj(false, _sureSelect);

        DisPlayObj(true, _sureNoSelect);
    }
    
    /// <summary>
    /// Starts the drill. The first release does the one-time setup for the mode, and every release
    /// shows the icons.
    /// </summary>
    private async void OnSureRelease()
    {
        if (!_sureInteractable.HasFocus && !_surePressableButtonHoloLens2.IsTouching) return;

            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
            await UniTask.Delay(TimeSpan.FromMilliseconds(245));

            // The flag makes the setup below run once per run; CanvasIdle sets it back.
            if (isFirstClcik == true)
            {
                isFirstClcik = false;

                // Hands control to the scene component that drives the drill steps.
                ListenerFrameComponent.Instance.normalRunSceneComponent.yunxing();

                if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.InKind)
                {
                    DisPlayObj(true, _time);
            
                    DisPlayObj(false, _praScore);

                            // The countdown starts only in InKind mode and only on the first
                            // press, so repeated presses cannot start overlapping timers.
                            StartTime();
                }
                else
                {
                    DisPlayObj(false, _time);
                    
                    DisPlayObj(true, _praScore);
                }
            }
            // Showing the icon group on every press is harmless because showing an active object
            // again changes nothing.
            DisPlayObj(true, _iconManager);
    }

    /// <summary>
    /// Removes what Init added so the next Init wires each button exactly once.
    /// </summary>
    public override void OnViewHide()
    {
        // The base hide runs first, before listeners are detached.
        base.OnViewHide();
        //进行取消事件的监听操作
        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver)
            .OnFocusOn.RemoveListener(OnReturnEnter);

        ((InteractableOnFocusReceiver)_returnInteractable.InteractableEvents[0].Receiver)
            .OnFocusOff.RemoveListener(OnReturnExit);

        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver)
            .OnPress.RemoveListener(OnReturnPressed);

        ((InteractableOnPressReceiver)_returnInteractable.InteractableEvents[1].Receiver)
            .OnRelease.RemoveListener(OnReturnRelease);

        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);

        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);

        // The Sure, End and icon listeners that Init added go too, so the next run wires them once.
        MRTKButtonListener.RemoveListener(_sureInteractable, _surePressableButtonHoloLens2, OnSureEnter,
            OnSureExit, OnReturnPressed, OnSureRelease);

        MRTKButtonListener.RemoveListener(_endInteractable, _endPressableButtonHoloLens2, OnEndEnter,
            OnEndExit, OnEndPressed, OnEndRelease);

        // Both icon sets are removed whatever the mode, so the hide path does not need to know
        // which set Init chose.
        PracticeRemoveMrLis();

        ExamRemoveMrLis();
        
        // Restores the scene environment through the scene component.
        ListenerFrameComponent.Instance.normalRunSceneComponent.EnvInit();
    }

    #endregion

    #region 界面四函数

    /// <summary>
    /// Hover feedback for the chat panel's single icon button.
    /// </summary>
    private void OnIconEnter()
    {

        DisPlayObj(true, _iconSelect);

        DisPlayObj(false, _iconNoSelect);
    }
    
    private void OnIconExit()
    {
        DisPlayObj(false, _iconSelect);

        DisPlayObj(true, _iconNoSelect);
    }
    
    /// <summary>
    /// 该iocn作为总监督脚本的监视窗口
    /// </summary>
    ///
    private async void OnIconRelease()
    {
        // 按钮距离不够释放，需添加以下两行
            
        if(!_iconInteractable.HasFocus && !_iconPressableButtonHoloLens2.IsTouching)
            return;

            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
            await UniTask.Delay(TimeSpan.FromMilliseconds(245));
            
        // Disabling the collider and all four images keeps the icon from firing again until
        // UpdateIcon re-enables its collider.
        IconEnable(false);
        // Advances the scene once the icon has been consumed.
        ListenerFrameComponent.Instance.normalRunSceneComponent.NextStep();

    }

    #endregion

    #region 界面5函数

    /// <summary>
    /// Hover feedback for the Complete button on the end panel.
    /// </summary>
    private void OnCompleteEnter()
    {

        DisPlayObj(true, _completeSelect);

        DisPlayObj(false, _completeNoSelect);
    }
    
    private void OnCompleteExit()
    {
        DisPlayObj(false, _completeSelect);

        DisPlayObj(true, _completeNoSelect);
    }

    /// <summary>
    /// 该iocn作为总监督脚本的监视窗口
    /// </summary>
    ///
    private async void OnCompleteRelease()
    {
        // 按钮距离不够释放，需添加以下两行
            
        if(!_completeInteractable.HasFocus && !_completePressableButtonHoloLens2.IsTouching)
            return;

            // Ends the drill: closes and hides the hint, hides the view, restores the environment,
            // resets the panels, hides Env, then returns to model selection.
            ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
            await UniTask.Delay(TimeSpan.FromMilliseconds(245));
            ListenerFrameComponent.Instance.normalRunSceneComponent.CloseHint();
            Debug.LogError("执行到了完成演练步骤！");
            ListenerFrameComponent.Instance.normalRunSceneComponent.HideHint();
            HideThisView();
            ListenerFrameComponent.Instance.normalRunSceneComponent.EnvInit();
            // CanvasIdle also cancels the timer, so an exam that ended through Complete stops
            // counting.
            CanvasIdle();
            DisplayEntity(false, "Env");
            ShowView(typeof(ModelSelect));

    }

    /// <summary>
    /// Called from Update every frame, so the end label tracks the live countdown or score rather
    /// than a snapshot.
    /// </summary>
    public void GetJieguo()
    {
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.InKind)
        {
            // In InKind mode the end label shows the remaining time, and otherwise the practice
            // score.
            _endText.text = _time.text;
        }
        else
        {
            _endText.text = _praScore.text;
        }    
    }

    #endregion

    #region 3D蘑菇云等复合弹窗演示
    
    [AddListenerEvent]
    public void ChangeBoolState()
    {
        // Closes the practice gate; it only acts in Offline mode.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
        {
            isPratice = false;
        }
    }
    [AddListenerEvent]
    public void ChangeBoolStateToTrue()
    {
        // Opens the practice gate; it only acts in Offline mode. PlayDialogue and
        // PlayAudioWithText reach it through ChangeAllBoolState.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
        {
            isPratice = true;
        }
    }

    [AddListenerEvent]
    public void Show_3()
    {
        // Blinks the intercom icon; this does not open the gate, which is left to the caller.
        HighlightIcon(_2);
    }

    [AddListenerEvent]
    public void Show_32()
    {
        // Swaps the intro panel for the chat panel before the first dialogue lines start.
        DisPlayObj(false, _step_1);
        
        DisPlayObj(true, _dialog);
      
      StartCoroutine(PlayDialogue(2, 6, true, _8));
    }

    /// <summary>
    /// 关闭scrollView的隐藏
    /// </summary>
    [AddListenerEvent]
    public void CloseScroll()
    {
        // Hides the chat scroll area; the entries inside stay in place.
        DisPlayObj(false, _scrollView);
    }
    [AddListenerEvent]
    public void Show_5()
    {
        // Blinks the extinguisher icon _12.
        HighlightIcon(_12);
    }
    
    [AddListenerEvent]
    public void Show_6()
    {
        // Blinks the intercom icon _2.
        HighlightIcon(_2);
    }

    [AddListenerEvent]
    public void Show_61()
    {
        // 获取内容显示区域
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            // Earlier entries are only deactivated, not destroyed; they stay children until
            // CanvasIdle destroys them.
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        DisPlayObj(true, _scrollView);
        
        isLeave = true;
        
        StartCoroutine(PlayDialogue(7, 11, true, _6));
    }
    [AddListenerEvent]
    public void Show_7()
    {
        // Closes the scene hint before blinking the stretcher icon _7.
        ListenerFrameComponent.Instance.normalRunSceneComponent.CloseHint();
        HighlightIcon(_7);
    }

    [AddListenerEvent]
    public void Show_71()
    {
        // 获取内容显示区域
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        StartCoroutine(PlayDialogueTo3d(9,11,true,"话筒","话筒闪烁",7));
    }

    [AddListenerEvent]
    public void Show_8()
    {
        // Blinks the microphone icon _6.
        HighlightIcon(_6);
    }
    
    [AddListenerEvent]
    public void Show_81()
    {
        // Looping is switched on after Play; it still applies to the clip already playing, which
        // then repeats until Show_20_1.
        var audioSource = _audSource.GetComponent<AudioSource>();
        audioSource.clip = audList[28];
        audioSource.Play();
        audioSource.loop = true;
    }

    [AddListenerEvent]
    public void Show_9()
    {
        // Blinks the intercom icon _2.
        HighlightIcon(_2);
    }

    [AddListenerEvent]
    public void Show_10()
    {
        // 获取内容显示区域
        ListenerFrameComponent.Instance.normalRunSceneComponent.HideHint();
        // Deactivates the earlier entries so only the new lines show in the reopened scroll area.
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        DisPlayObj(true, _scrollView);
        
        StartCoroutine(PlayDialogue(12,13,true,_9));
    }

    /// <summary>
    /// 调取ALARM图标
    /// </summary>
    [AddListenerEvent]
    public void Show_12()
    {
        // Blinks icon _11, the cordon step.
        HighlightIcon(_11);
    }

    [AddListenerEvent]
    public void Show_13()
    {
        // Blinks the phone icon _3.
        HighlightIcon(_3);
    }
    
    [AddListenerEvent]
    public void Show_13_1()
    {
        // Sets the dialled number label, then swaps the scroll area for the phone panel and plays
        // the audList[29] clip.
        _phoneNum.text = "1234";
        DisPlayObj(false, _scrollView);
        
        DisPlayObj(true, _phone);
        var audioSource = _dialog.GetComponent<AudioSource>(); // 获取AudioSource组件
        audioSource.clip = audList[29]; // 设置要播放的音频剪辑
        audioSource.Play();
    }
    
    /// <summary>
    /// 获取电话结果并显示，隐藏电话，显示消息框，img02和文本01,获取音频
    /// </summary>
    [AddListenerEvent]
    public void Show_13_2()
    {
        // Swaps the phone panel for the picture-and-text panel.
        DisPlayObj(false, _phone);
        
        DisPlayObj(true, _showImgTex);
        
        // Clearing the flag makes PlayAudioWithText play the audList[29] clip and set the picture
        // before the first line.
        isPlayIntro = false;
        
        StartCoroutine(PlayAudioWithText(14, 15,true,"bg", false));
    }

    
    [AddListenerEvent]
    public void Show_14()
    {
        DisPlayObj(false, _showImgTex);
        
        // Reopens the phone panel with the same clip before the next call.
        DisPlayObj(true, _phone);
        var audioSource = _dialog.GetComponent<AudioSource>(); // 获取AudioSource组件
        audioSource.clip = audList[29]; // 设置要播放的音频剪辑
        audioSource.Play();
    }

    
    [AddListenerEvent]
    public void Show_14_2()
    {
        DisPlayObj(false, _phone);
        
        DisPlayObj(true, _showImgTex);
        
        isPlayIntro = false;
        
        StartCoroutine(PlayAudioWithText(16, 17, true,"Bg1", false));
    }

    [AddListenerEvent]
    public void Show_15()
    {
        DisPlayObj(false, _showImgTex);
        
        // Same phone reopening as Show_14.
        DisPlayObj(true, _phone);
        var audioSource = _dialog.GetComponent<AudioSource>(); // 获取AudioSource组件
        audioSource.clip = audList[29]; // 设置要播放的音频剪辑
        audioSource.Play();
    }

    [AddListenerEvent]
    public void Show_15_2()
    {
        DisPlayObj(false, _phone);
        
        DisPlayObj(true, _showImgTex);
        
        isPlayIntro = false;
        
        StartCoroutine(PlayAudioWithText(18, 19, false,"bg2", true));
    }

    [AddListenerEvent]
    public void Show_16()
    {
        // Deactivates the earlier entries; the same loop runs again after the panels are swapped.
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        
        DisPlayObj(false, _showImgTex);
        DisPlayObj(true, _scrollView);
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        StartCoroutine(PlayDialogue(20,21,true,_4));
    }

    [AddListenerEvent]
    public void Show_17()
    {
        // Blinks the intercom icon _2.
        HighlightIcon(_2);
    }
    
    [AddListenerEvent]
    public void Show_18()
    {
        // Deactivates the earlier entries before the stop-order lines.
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        DisPlayObj(true, _scrollView);
        
        StartCoroutine(PlayDialogue(22,24,true,_10));
    }

    [AddListenerEvent]
    public void Show_19()
    {
        // Blinks the intercom icon _2.
        HighlightIcon(_2);
    }

    [AddListenerEvent]
    public void Show_20()
    {
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            old.gameObject.SetActive(false);
        }
        // Reopens the scroll area for the closing reports.
        DisPlayObj(true, _scrollView);
        
        StartCoroutine(PlayDialogue(25,27,true,_5));
    }

    [AddListenerEvent]
    public void Show_20_1()
    {
        var audioSource = _audSource.GetComponent<AudioSource>();
        // Stops the loop that Show_81 started and clears its loop flag.
        audioSource.Stop();
        audioSource.loop = false;
    }
    
    
    [AddListenerEvent]
    public void Show_21()
    {
        // Blinks the microphone icon _6.
        HighlightIcon(_6);
    }
    
    [AddListenerEvent]
    public void Show_22()
    {
        // Blinks icon _1, which submits the last step.
        HighlightIcon(_1);
    }

    [AddListenerEvent]
    public void Show_23()
    {

        // Hides the chat panel and opens the end panel; the Complete listeners follow.
        DisPlayObj(false, _dialog);
        DisPlayObj(true, _endProcess);
        // Listeners are attached when the end panel opens. UpdateTimer attaches the same set when
        // time runs out. A set attached before is dropped first, so Complete runs once.
        MRTKButtonListener.RemoveListener(_completeInteractable, _completePressableButtonHoloLens2,
            OnCompleteEnter,
            OnCompleteExit, OnEndPressed, OnCompleteRelease);
        MRTKButtonListener.AddListener(_completeInteractable, _completePressableButtonHoloLens2,
            OnCompleteEnter,
            OnCompleteExit, OnEndPressed, OnCompleteRelease);
    }

    #endregion
    
    #region 聊天窗口组件控制函数
    
    /// <summary>
    /// Turns the chat icon's collider and all four of its images on or off together.
    /// </summary>
    private void IconEnable(bool isEna)
    {
        _icon.GetComponent<BoxCollider>().enabled = isEna;
        
        _iconSelect.enabled = isEna;
        
        _iconNoSelect.enabled = isEna;
        
        _iconGreen.enabled = isEna;
        
        _iconSelect1.enabled = isEna;
    }

    /// <summary>
    /// Builds the Resources path for icon sprites from a file name under the icon folder.
    /// </summary>
    private string GetIconPath(string imgpath)
    {
        return  "textures/切图/图标/" + imgpath;
    }
    
    /// <summary>
    /// Loads the four icon sprites and re-enables the collider. Resources.Load returns null for a
    /// missing sprite, which leaves that image without a sprite.
    /// </summary>
    private void UpdateIcon(string sePath, string noSePath, 
        string greenPath, string se1path)
    {
        _iconSelect.sprite = Resources.Load<Sprite>(
            GetIconPath(sePath));

        _iconNoSelect.sprite = Resources.Load<Sprite>(
            GetIconPath(noSePath));
        
        _iconGreen.sprite = Resources.Load<Sprite>(
            GetIconPath(greenPath));
        
        _iconSelect1.sprite = Resources.Load<Sprite>(
            GetIconPath(se1path));

        _icon.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Plays one dialogue line, waits for it to finish, then continues with the next index until
    /// endIndex. Each line is a nested coroutine that the caller waits on.
    /// </summary>
    private IEnumerator PlayDialogue(int index, int endIndex, bool isChange, GameObject blinkIcon)
    {
        var audioSource = _dialog.GetComponent<AudioSource>(); // 获取AudioSource组件
        // Without an AudioSource on the chat panel the chain stops here, so no line, gate or blink
        // happens.
        if (audioSource == null)
        {
            Debug.LogError("AudioSource component not found on _dialog object!");
            yield break; // 退出协程
        }

        // 播放对话的音频，并显示对话文本
        audioSource.clip = audList[index]; // 设置要播放的音频剪辑
        audioSource.Play(); // 播放音频
        // The entry is added while its audio starts, so text and voice appear together.
        ShowDialog(index);
        
        // 使用协程等待音频播放完成
        while (audioSource.isPlaying)
        {
            // Polls once a frame until the clip ends; a missing clip ends the wait at once.
            yield return null; // 等待一帧
        }
         //音频播放完后，检查循环逻辑
        Debug.LogWarning("Audio playback finished!");
        // A one-second gap between lines.
        yield return new WaitForSeconds(1);
        
        var nextIndex = index + 1;
        if (nextIndex == 5)
        {
            _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(false);
            _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(false);
        }
        if (nextIndex == 10)
        {
            for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
            {
                var oldc = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
                oldc.gameObject.SetActive(false);
            }
        }
        // Only the call that plays the last line reaches this branch, so gate, blink and the 3D
        // step each happen once per chain.
        if (nextIndex > endIndex)
        {
            if (isChange)
            {
                ChangeAllBoolState();
                // The gate is already open when the blink appears, and the stored handle lets the
                // matched press stop it.
                praHotCoroutine = StartCoroutine(SetPracticeHighLightTask(blinkIcon, true));
                // Only the chain started by Show_61 has isLeave set; clearing it keeps later
                // chains from calling Step7_3D.
                if (isLeave)
                {
                    isLeave = false;
                    ListenerFrameComponent.Instance.normalRunSceneComponent.Step7_3D();
                }
            }
        }
        if (nextIndex <= endIndex)
        {
            // Yielding on the nested call makes each caller wait for the rest of the chain, so the
            // chain is as deep as it has lines.
            yield return StartCoroutine(PlayDialogue(nextIndex, endIndex, isChange, blinkIcon));
        }
        
    }

    /// <summary>
    /// 同上，多了3d图标激活功能
    /// </summary>
    /// <param name="index"></param>
    /// <param name="endIndex"></param>
    /// <param name="is3d"></param>
    /// <param name="sePath"></param>
    /// <param name="noSePath"></param>
    /// <param name="step"></param>
    /// <returns></returns>
    private IEnumerator PlayDialogueTo3d(int index, int endIndex, bool is3d, string sePath, string noSePath, int step)
    {
        // Same line-by-line playback as PlayDialogue, without the hiding rules; its end action is
        // a 3D step chosen by number.
        var audioSource = _dialog.GetComponent<AudioSource>(); // 获取AudioSource组件
        if (audioSource == null)
        {
            Debug.LogError("AudioSource component not found on _dialog object!");
            yield break; // 退出协程
        }

        // 播放对话的音频，并显示对话文本
        audioSource.clip = audList[index]; // 设置要播放的音频剪辑
        audioSource.Play(); // 播放音频
        ShowDialog(index);
        
        // 使用协程等待音频播放完成
        while (audioSource.isPlaying)
        {
            yield return null; // 等待一帧
        }
        Debug.LogWarning("Audio playback finished!");
        yield return new WaitForSeconds(1);
        
        var nextIndex = index + 1;
        if (nextIndex > endIndex)
        {
            if (is3d)
            {
                // Step 7 calls Step7_3D, step 15 calls Step_16To3D, and any other number does
                // nothing.
                switch (step)
                {
                    case 7 :
                        ListenerFrameComponent.Instance.normalRunSceneComponent.Step7_3D();
                        break;
                    case 15 :
                        ListenerFrameComponent.Instance.normalRunSceneComponent.Step_16To3D();
                        break;
                    default:
                        
                        break;
                }
            }
        }
        if (nextIndex <= endIndex)
        {
            // Recursion is awaited here too, so the 3D step runs only after the last line.
            yield return StartCoroutine(PlayDialogueTo3d(nextIndex, endIndex, is3d, sePath,noSePath, step));
        }
        
    }

    /// <summary>
    /// 根据索引生成对应角色的对话
    /// </summary>
    /// <param name="index"></param>
    private void ShowDialog(int index)
    {
        // Maps a line index to a role code and text, then instantiates the entry.
        string role = "";
        string content = "";

        // Indexes 2 to 13 and 20 to 27 are chat lines; 14 to 19 go through ShowTexContent instead.
        switch (index)
        {
            case 2:
                role = "wc";
                content = "报告班长，DOP装置现场酯化反应釜R013底部发生泄露起火，现场有人员受伤晕倒；";
                break;
            case 3:
                role = "bz";
                content = "外操员，穿戴好防护用具，立即尝试使用灭火器进行灭火；";
                break;
            case 4:
                role = "bz";
                content = "安全员，穿戴好防护用具，立即组织救援，将受伤人员运送到安全区域；";
                break;
            case 5:
                role = "wc";
                content = "外操员收到！";
                break;
            case 6:
                role = "aqy";
                content = "安全员收到！";
                break;
            case 7:
                role = "aqy";
                content = "报告班长，已将受伤人员运送到安全区域；";
                break;
            case 8:
                role = "bz";
                content = "收到，安全员等候指示；";
                break;
            case 9:
                role = "wc";
                content = "报告班长，现场尝试灭火失败，请指示；";
                break;
            case 10:
                role = "bz";
                content = "收到，外操员撤离现场，转移至安全区域；";
                break;
            case 11:
                role = "wc";
                content = "外操员收到！";
                break;
            case 12:
                role = "bz";
                content = "安全员，组织现场人员疏散，撤离至安全区域；在DOP装置区域拉起警戒线；";
                break;
            case 13:
                role = "aqy";
                content = "安全员收到！";
                break;
            case 20:
                role = "bz";
                content = "安全员注意，等待救护车和消防车；协助救护车实施救援，引导消防车进入装置区；";
                break;
            case 21:
                role = "aqy";
                content = "安全员收到！";
                break;
            case 22:
                role = "bz";
                content = "内操员、外操员注意，执行DOP装置紧急停车；";
                break;
            case 23:
                role = "nc";
                content = "内操员收到！！";
                break;
            case 24:
                role = "wc";
                content = "外操员收到！";
                break;
            case 25:
                role = "wc";
                content = "报告班长，外操停车完毕；";
                break;
            case 26:
                role = "nc";
                content = "报告班长，内操停车完毕；";
                break;
            case 27:
                role = "bz";
                content = "收到；";
                break;
            // An unknown index logs and returns before anything is instantiated, so no empty entry
            // appears.
            default:
                Debug.LogError("Unknown dialogue index: " + index);
                return;
        }
        
        // 根据角色和内容在场景中实例化对话内容
        InstantiateDialogue(role, content);

    }
    
    /// <summary>
    /// 指定不同发言者使用不同的预制体并获取要生成的父物体
    /// </summary>
    /// <param name="role"></param>
    /// <param name="content"></param>
    private void InstantiateDialogue(string role, string content)
    {
        // Picks a prefab by role: bz uses one chat prefab, while wc, aqy and nc share the other.
        GameObject dialoguePrefab = null;

        // Roles outside these four log and stop, so SetDialogueContent never sees an unknown role.
        switch (role)
        {
            case "bz":
                dialoguePrefab =
                    Resources.Load<GameObject>("DiaLogPre/Bz_Dialog");
                break;
            case "wc":
            case "aqy":
            case "nc":
                dialoguePrefab =
                    Resources.Load<GameObject>("DiaLogPre/Other_Dialog");
                break;
            default:
                Debug.LogError("Unknown role: " + role);
                return;
        }

        if (dialoguePrefab != null)
        {
            // Same content container that the Show_ methods deactivate and CanvasIdle destroys.
            var parent = _dialog.transform.GetChild(0).GetChild(1).GetChild(0);
            // 实例化新生成的对话Text

            GameObject dialogue = GameObject.Instantiate(dialoguePrefab, parent);

            // 设置文本内容
            SetDialogueContent(dialogue, role, content);
        }
        else
        {
            Debug.LogError("Dialogue prefab not found for role: " + role);
        }
    }
    
    /// <summary>
    /// 设置预制体指定的组件的赋值和重绘，直至重新得到新高度
    /// </summary>
    /// <param name="dialogue"></param>
    /// <param name="role"></param>
    /// <param name="content"></param>
    private void SetDialogueContent(GameObject dialogue, string role, string content)
    {
        // 获取新实例化的对话框中的文本组件
        Transform roleText = dialogue.transform.GetChild(1);
        // The prefab must have its role label at child 1 and its text at child 2's first child.
        Transform contentText = dialogue.transform.GetChild(2).GetChild(0);

        if (roleText != null)
        {
            // The nested condition names wc and bz, and any other role gets the aqy label; nc is
            // then overwritten on the next line.
            roleText.GetComponent<Text>().text = role == "wc" ? "外操" : role == "bz" ? "班长" : "安全员";
            if (role == "nc")
            {
                roleText.GetComponent<Text>().text = "内操";
            }
        }
        

        if (contentText != null)
        {
            contentText.GetComponent<Text>().text = content;
        }
        
        
        //强制更新子对象布局，用于计算预制体高度，以此确定父级对话框高度
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentText.GetComponent<RectTransform>());
        
        // Layouts are rebuilt from the innermost level outward, so each parent reads the size just
        // computed for its child and the container height includes the new entry.
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentText.parent.GetComponent<RectTransform>());

        // The outermost rebuild resizes the container that holds every entry, which keeps the
        // scroll content height current.
        LayoutRebuilder.ForceRebuildLayoutImmediate(dialogue.transform.parent.GetComponent<RectTransform>());
    }


    /// <summary>
    /// 显示图片文本提示
    /// </summary>
    /// <param name="imgPath"></param>
    /// <param name="content"></param>
    private void UpdateShowImgTex(string imgPath, string content)
    {
        // Loads the picture for the phone line, then clears the text for typing.
        _showImg.sprite = Resources.Load<Sprite>("textures/切图/ShowImg/" + imgPath);

        _showTex.text = "";
        //写一个协程，先清空，然后逐字显示content的内容
        if (typewriterCoroutine != null)
        {
            // Stops an earlier typewriter so two of them cannot append to the same Text.
            StopCoroutine(typewriterCoroutine);
        }
        // Keeps the handle so the next call can stop this typewriter.
        typewriterCoroutine = StartCoroutine(ShowText(_showTex, content));
    }
    
    /// <summary>
    /// 逐字增加文本
    /// </summary>
    /// <param name="showTex"></param>
    /// <param name="content"></param>
    /// <returns></returns>
    private IEnumerator ShowText(Text showTex, string content)
    {
        // Appends one character every 0.1 s, so a 40-character line takes 4 s to finish.
        for (int i = 0; i < content.Length; i++)
        {
            showTex.text += content[i].ToString();
            yield return new WaitForSeconds(0.1f);
        }
        //当协程执行完，就跳出置空
        typewriterCoroutine = null;
    }

    /// <summary>
    /// 播放音频，显示文字提示等
    /// </summary>
    /// <param name="index"></param>
    /// <param name="endIndex"></param>
    /// <param name="isToPhone"></param>
    /// <param name="path"></param>
    /// <param name="isToDia"></param>
    /// <returns></returns>
    private IEnumerator PlayAudioWithText(int index, int endIndex, bool isToPhone, string path, bool isToDia)
    {
        // Phone-line counterpart of PlayDialogue: it optionally plays an opening clip, plays each
        // line with picture and typed text, and acts after the last line.
        var audioSource = _dialog.GetComponent<AudioSource>(); // 获取AudioSource组件
        if (audioSource == null)
        {
            Debug.LogError("AudioSource component not found on _dialog object!");
            yield break; // 退出协程
        }

        // The opening runs once per chain, because the flag stays set for the recursive calls.
        if (isPlayIntro == false)
        {
            isPlayIntro = true;

            audioSource.clip = audList[29]; // 播放音效
            audioSource.Play(); // 播放音频
            
            _showImg.sprite = Resources.Load<Sprite>("textures/切图/ShowImg/" + path);
            _showTex.text = "";
            // Waits the opening clip's full length before the first line starts.
            yield return new WaitForSeconds(audioSource.clip.length);

        }
        
        // 播放对话的音频，并显示对话文本
        audioSource.clip = audList[index]; // 设置要播放的音频剪辑
        audioSource.Play(); // 播放音频
        // Starts the picture and the typewriter for this line while its audio plays.
        ShowTexContent(path, index);
        
        // 使用协程等待音频播放完成
        while (audioSource.isPlaying)
        {
            yield return null; // 等待一帧
        }
        Debug.LogWarning("Audio playback finished!");
        yield return new WaitForSeconds(1);
        
        var nextIndex = index + 1;
        // Phone chains end by setting the number, opening the gate and blinking the phone icon _3.
        if (isToPhone)
        {
            if (nextIndex > endIndex)
            {
                // nextIndex is one past the last index. Range 14 to 15 gives 16 and shows 120.
                // Range 16 to 17 gives 18 and shows 119. Range 18 to 19 gives 20, which matches no
                // case, so the number is left as it was.
                UpdatePhone(nextIndex);
                // The gate opens before the blink starts, so the first press after the call can
                // score.
                ChangeAllBoolState();
                praHotCoroutine = StartCoroutine(SetPracticeHighLightTask(_3, true));
            }
        }
        // A chat-bound chain sets the number, opens the gate and blinks the intercom icon _2.
        if (isToDia)
        {
            if (nextIndex > endIndex)
            {
                UpdatePhone(nextIndex);
                ChangeAllBoolState();
                praHotCoroutine = StartCoroutine(SetPracticeHighLightTask(_2, true));
            }
        }
        if (nextIndex <= endIndex)
        {
            // This call is not yielded, so the current coroutine ends here and the next line runs
            // as its own coroutine.
            StartCoroutine(PlayAudioWithText(nextIndex, endIndex, isToPhone, path, isToDia));
        }
    }

    /// <summary>
    /// 根据火灾的类型拨打不同的电话
    /// </summary>
    /// <param name="index"></param>
    private void UpdatePhone(int index)
    {
        // Receives the index one past a chain's last line: 16 gives 120 and 18 gives 119, while
        // other values leave the label unchanged.
        switch (index)
        {
            case 16:
                _phoneNum.text = "120";
                break;
            case 18:
                _phoneNum.text = "119";
                break;
        }
    }

    /// <summary>
    /// 哪个节点图片和文本对应显示
    /// </summary>
    /// <param name="path"></param>
    /// <param name="index"></param>
    private void ShowTexContent(string path, int index)
    {
        // Picks the text for a phone line; an unknown index logs, and an empty text is typed with
        // the picture.
        string texCo = "";
        switch (index)
        {
            case 14:
                texCo =
                    "班长：报告应急指挥中心，这里是滨江理工大学，第一实训楼DOP装置酯化反应釜R013底部法兰发生泄露着火，现场有人员受伤，已经尝试使用灭火器灭火，火未扑灭，已启动应急预案，请指示。";
                break;
            case 15:
                texCo = "应急指挥中心：应急指挥中心收到，请拨打120和119请求救护和支援，并立即执行紧急停车！";
                break;
            case 16:
                texCo = "班长：这里是滨江理工大学，第一实训楼DOP装置现场有人员受伤，请派救护车。";
                break;
            case 17:
                texCo = "120急救中心：急救中心收到，马上出发救援！";
                break;
            case 18:
                texCo = "班长：这里是滨江理工大学，第一实训楼DOP装置酯化反应釜R013底部法兰发生泄露着火，请求支援。";
                break;
            case 19:
                texCo = "119作战指挥中心：收到，马上出警！";
                break;
            default:
                Debug.LogError("图片文字显示功能未找到相应的显示索引！！");
                break;
        }
        // The picture name comes from the chain's path, so every line of a chain shares one
        // picture.
        UpdateShowImgTex(path, texCo);
    }

    #endregion

    #region 步骤1函数

    [AddListenerEvent]
    public void Step1Start()
    {
        // Runs the intro as a coroutine; the buttons it enables at the end are the ones CanvasIdle
        // disabled.
        StartCoroutine(PlayStep1AudioWithText());
    }

    private IEnumerator PlayStep1AudioWithText()
    {
        // The narration plays on the intro panel's source and the second clip on _audPlay's; both
        // are needed or the intro stops.
        var audioSource = _step_1.GetComponent<AudioSource>();
        var audioSource1 = _audPlay.GetComponent<AudioSource>();
        // 播放对话的音频，并显示对话文本
        if (audioSource == null || audioSource1 == null)
        {
            Debug.LogError("AudioSource component not found on _dialog object!");
            yield break; // 退出协程
        }

        // Stops an earlier intro typewriter so a restarted intro does not type twice into the same
        // Text.
        if (showTextCoroutine != null)
        {
            StopCoroutine(showTextCoroutine);
        }
        
        audioSource.clip = audList[0]; // 设置要播放的音频剪辑
        audioSource.Play(); 
        
        audioSource1.clip = audList[1];
        audioSource1.Play();
        // Typing runs beside the narration; the Sure instruction in parentheses comes last.
        showTextCoroutine = StartCoroutine(ShowText1(_step1ShowTe, "\u2003\u2003DOP装置现场酯化反应釜R013底部出料阀门下方连接法兰处发生泄露，现场地面弥散大面积的DOP粗酯，泄露的DOP粗酯因静电被点燃发生火灾，现场有人员受伤晕倒，被正在巡检的外操员发现。(请点击确认按钮开始安全演练)"));
    

        
        // Waits for the typing to finish and then for the narration, so the buttons appear only
        // after both are done.
        yield return new WaitUntil(() => isTextComplete == true);

        // 使用协程等待音频播放完成
        while (audioSource.isPlaying)
        {
            yield return null; // 等待一帧
        }
        
        // The second intro clip stops when the narration ends.
        audioSource1.Stop();
        
        // Enables Sure and Return only now, so the drill cannot start mid-intro.
        ShowBtn(true);
        
        //音频播放完后，检查循环逻辑
        Debug.LogWarning("Audio playback finished!"); 
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Types the intro one character every 0.145 s after clearing it.
    /// </summary>
    private IEnumerator ShowText1(Text showTex, string content)
    {
        showTex.text = "";
        for (int i = 0; i < content.Length; i++)
        {
            // At the opening parenthesis, a run of em spaces is added and typing pauses 1.45 s,
            // setting the instruction apart.
            if (content[i] == '(')
            {
                showTex.text += " \u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003\u2003";
                yield return new WaitForSeconds(1.45f);
            }

            showTex.text += content[i].ToString();
            yield return new WaitForSeconds(0.145f);
        }

        // Nothing here clears the flag; CanvasIdle does, and it has to run before each Step1Start
        // or the wait would pass at once.
        isTextComplete = true;
    }
    
    /// <summary>
    /// Enabling the NoSelect images and colliders together keeps the intro buttons both visible and
    /// pressable, or neither.
    /// </summary>
    private void ShowBtn(bool isEna)
    {
        _sureNoSelect.enabled = isEna;
        
        _returnNoSelect.enabled = isEna;

        DisPlayObj(isEna, _sureNoSelect);
        
        DisPlayObj(isEna, _returnNoSelect);

        _sure.GetComponent<BoxCollider>().enabled = isEna;
        
        _return.GetComponent<BoxCollider>().enabled = isEna;
    }

    #endregion
    
    #region 图标和对话框的初始化

    /// <summary>
    /// Resets panels, dialogue, counters, timer and highlights to the state at the start of a run;
    /// Init, OnReturnRelease, OnHintExitRelease and OnCompleteRelease call it.
    /// </summary>
    [AddListenerEvent]
    private void CanvasIdle()
    {
        _step1ShowTe.text = "";
        
        _step_1.SetActive(true);
        
        _dialog.SetActive(false);
        
        _scrollView.SetActive(true);
        
        
        
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and every entry is reached by index.
        for (int j = 0; j < _dialog.transform.GetChild(0).GetChild(1).GetChild(0).childCount; j++)
        {
            var old = _dialog.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(j); 
            Destroy(old.gameObject);
        }
        
        _showImgTex.SetActive(false);
        _showTex.text = "";
        _phone.SetActive(false);
        _phoneNum.text = "";
        _endProcess.SetActive(false);

        
        // Both step indexes and all scores return to zero, so the next run starts at the first
        // step.
        StepNum = 0;

        praStepNum = 0;
        _praScore.text = "得分：0";
        currentScore = 0;
        examCurrentScore = 0;
        finallyScore = 0;
        // The exam timer of the run being left stops here; the next Sure press starts a new one.
        CancelInvoke("UpdateTimer");
        
        // The intro buttons stay off until the next intro finishes.
        ShowBtn(false);

        // The next Sure release performs the one-time start again.
        isFirstClcik = true;

        isTextComplete = false;
        
        DisPlayObj(false, _iconManager);

        // Stops any blink and returns every icon to its resting look.
        ResetIconHighLightState();
    }

    /// <summary>
    /// Stops the current blink, then shows NoSelect and hides the other three images on every child
    /// of the icon group.
    /// </summary>
    private void ResetIconHighLightState()
    {
        if (praHotCoroutine != null)
        {
            StopCoroutine(praHotCoroutine);
        }

        for (int i = 0; i < _iconManager.transform.childCount; i++)
        {
            var icon = _iconManager.transform.GetChild(i);
            
            icon.GetChild(0).gameObject.SetActive(true);
        
            icon.GetChild(1).gameObject.SetActive(false);
        
            icon.GetChild(2).gameObject.SetActive(false);
        
            icon.GetChild(3).gameObject.SetActive(false);
        }
    }

    #endregion

    #region Update
    
    /// <summary>
    /// Runs each frame: it toggles canvas following by distance and refreshes the end label.
    /// </summary>
    private void Update()
    {
        DragOrFollw();
        
        GetJieguo();
    }

    /// <summary>
    /// Checks the camera's distance to the control canvas and to the chat canvas root every frame,
    /// looking each one up again each time.
    /// </summary>
    private void DragOrFollw()
    {
        // 获取摄像机对象到物体的距离
        float distance = Vector3.Distance(Camera.main.transform.position, GetEntity<Transform>("ControlCanvas").position);
        
        // 判断距离是否在指定范围内
        if (distance > 0 && distance < 5)
        {
            // Within 5 units the canvas stops following so the user can approach it; farther away,
            // or at exactly 0, Follow brings it back.
            GetEntity<Follow>("ControlCanvas").enabled = false;
        }
        else
        {
            GetEntity<Follow>("ControlCanvas").enabled = true;
        }
        
        
        
        // 获取世界操作画布到物体的距离
        float distance1 = Vector3.Distance(Camera.main.transform.position, GetCanvas().position);
        
        // 判断距离是否在指定范围内
        if (distance1 > 0 && distance1 < 5)
        {
            // Same rule for the chat canvas, applied through CanvasUseFollw.
            CanvasUseFollw(false);

        }
        else
        {
            CanvasUseFollw(true);
        }
    }

    #endregion
}
