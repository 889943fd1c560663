// 由代码生成器 2025/2/7 11:37:22 生成 请勿直接修改此处代码
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// RequireComponent makes Unity add a BaseWindowGenerateScripts component when this window is added
/// to a GameObject, and blocks removing it while this window remains.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class test : BaseWindow
{
	#region 所有UI元素
	
	/// <summary>
	/// Fields come in per-button groups: a Select image, an UnSelect image, a TextMeshPro label,
	/// and an Interactable plus PressableButtonHoloLens2 bound from one shared path; panel images
	/// such as this one stand alone.
	/// </summary>
	private Image _framePanel;
	private Image _showFrameSelect;
	private Image _showFrameUnSelect;
	private TMPro.TextMeshProUGUI _showFrameLabel;
	private Interactable _showFrameInteractable;
	private PressableButtonHoloLens2 _showFramePressableButtonHoloLens2;
	private Image _hideFrameSelect;
	private Image _hideFrameUnSelect;
	private TMPro.TextMeshProUGUI _hideFrameLabel;
	private Interactable _hideFrameInteractable;
	private PressableButtonHoloLens2 _hideFramePressableButtonHoloLens2;
	/// <summary>
	/// The second frame panel repeats the first panel's groups with a 2 suffix on each child name;
	/// only its ShowFrame2 pair is wired in Init.
	/// </summary>
	private Image _framePanel2;
	private Image _showFrameSelect2;
	private Image _showFrameUnSelect2;
	private TMPro.TextMeshProUGUI _showFrameLabel2;
	private Interactable _showFrame2Interactable;
	private PressableButtonHoloLens2 _showFrame2PressableButtonHoloLens2;
	private Image _hideFrameSelect2;
	private Image _hideFrameUnSelect2;
	private TMPro.TextMeshProUGUI _hideFrameLabel2;
	private Interactable _hideFrame2Interactable;
	private PressableButtonHoloLens2 _hideFrame2PressableButtonHoloLens2;
	/// <summary>
	/// Device and pipeline groups sit under OperationPanel, and some label and button names carry
	/// an extra Device word, as in DeviceTransparentDeviceLabel, matching their child paths as
	/// written.
	/// </summary>
	private Image _devicePanel;
	private Image _showDeviceSelect;
	private Image _showDeviceUnSelect;
	private TMPro.TextMeshProUGUI _showDeviceLabel;
	private Interactable _showDeviceInteractable;
	private PressableButtonHoloLens2 _showDevicePressableButtonHoloLens2;
	private Image _deviceTransparentSelect;
	private Image _deviceTransparentUnSelect;
	private TMPro.TextMeshProUGUI _deviceTransparentDeviceLabel;
	private Interactable _deviceTransparentDeviceInteractable;
	private PressableButtonHoloLens2 _deviceTransparentDevicePressableButtonHoloLens2;
	private Image _hotPipeline;
	private Image _showPipelineSelect;
	private Image _showPipelineUnSelect;
	private TMPro.TextMeshProUGUI _showPipelineLabel;
	private Interactable _showPipelineInteractable;
	private PressableButtonHoloLens2 _showPipelinePressableButtonHoloLens2;
	/// <summary>
	/// In the logistics group the UnSelect image is declared after the button fields; each field is
	/// bound by its own path, so declaration order has no effect on binding.
	/// </summary>
	private Image _showLogisticsSelect;
	private TMPro.TextMeshProUGUI _showLogisticsDeviceLabel;
	private Interactable _showLogisticsDeviceInteractable;
	private PressableButtonHoloLens2 _showLogisticsDevicePressableButtonHoloLens2;
	private Image _showLogisticsUnSelect;
	private Image _title;
	private TMPro.TextMeshProUGUI _titleLabel;
	#endregion

	public override void Init()
    {
		// Hover, press and release callbacks attach to the ShowFrame2 button only; both components
		// handed over are the ones InitView binds from FramePanel2/ShowFrame2, so InitView must
		// have filled them first.
		MRTKButtonListener.AddListener(_showFrame2Interactable, _showFrame2PressableButtonHoloLens2, TestEnter,
				TestExit, TestPressed, TestRelease);
	}

	/// <summary>
	/// Entering passes true for ShowFrameSelect2 and false for ShowFrameUnSelect2; TestExit below
	/// passes the opposite pair, so the two images flip together.
	/// </summary>
	private void TestEnter()
	{
		DisPlayObj(true,_showFrameSelect2);
		DisPlayObj(false,_showFrameUnSelect2);
	}
	private void TestExit()
	{
		DisPlayObj(false,_showFrameSelect2);
		DisPlayObj(true,_showFrameUnSelect2);
	}
	/// <summary>
	/// Pressing only plays the shared press sound through ListenerFrameComponent.Instance; visual
	/// changes come from the enter and exit handlers.
	/// </summary>
	private void TestPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}
	private async void TestRelease()
	{
		
	}
	protected sealed override void InitView()
	{
		// Each string names its element by a '/'-separated path, so FramePanel/ShowFrameSelect is
		// ShowFrameSelect under FramePanel; renaming or moving a child means changing the matching
		// string here.
		this.BindUi(ref _framePanel,"FramePanel");
		this.BindUi(ref _showFrameSelect,"FramePanel/ShowFrameSelect");
		this.BindUi(ref _showFrameUnSelect,"FramePanel/ShowFrameUnSelect");
		this.BindUi(ref _showFrameLabel,"FramePanel/ShowFrameLabel");
		// The Interactable and PressableButtonHoloLens2 of one button come from the same path,
		// FramePanel/ShowFrame, while its Select, UnSelect and Label images are bound from sibling
		// paths beside it.
		this.BindUi(ref _showFrameInteractable,"FramePanel/ShowFrame");
		this.BindUi(ref _showFramePressableButtonHoloLens2,"FramePanel/ShowFrame");
		this.BindUi(ref _hideFrameSelect,"FramePanel/HideFrameSelect");
		this.BindUi(ref _hideFrameUnSelect,"FramePanel/HideFrameUnSelect");
		this.BindUi(ref _hideFrameLabel,"FramePanel/HideFrameLabel");
		this.BindUi(ref _hideFrameInteractable,"FramePanel/HideFrame");
		this.BindUi(ref _hideFramePressableButtonHoloLens2,"FramePanel/HideFrame");
		this.BindUi(ref _framePanel2,"FramePanel2");
		this.BindUi(ref _showFrameSelect2,"FramePanel2/ShowFrameSelect2");
		this.BindUi(ref _showFrameUnSelect2,"FramePanel2/ShowFrameUnSelect2");
		this.BindUi(ref _showFrameLabel2,"FramePanel2/ShowFrameLabel2");
		this.BindUi(ref _showFrame2Interactable,"FramePanel2/ShowFrame2");
		this.BindUi(ref _showFrame2PressableButtonHoloLens2,"FramePanel2/ShowFrame2");
		this.BindUi(ref _hideFrameSelect2,"FramePanel2/HideFrameSelect2");
		this.BindUi(ref _hideFrameUnSelect2,"FramePanel2/HideFrameUnSelect2");
		this.BindUi(ref _hideFrameLabel2,"FramePanel2/HideFrameLabel2");
		this.BindUi(ref _hideFrame2Interactable,"FramePanel2/HideFrame2");
		this.BindUi(ref _hideFrame2PressableButtonHoloLens2,"FramePanel2/HideFrame2");
		// Unlike the two frame panels, the device panel lies under OperationPanel, so its paths
		// and those of its buttons start with OperationPanel/DevicePanel.
		this.BindUi(ref _devicePanel,"OperationPanel/DevicePanel");
		this.BindUi(ref _showDeviceSelect,"OperationPanel/DevicePanel/ShowDeviceSelect");
		this.BindUi(ref _showDeviceUnSelect,"OperationPanel/DevicePanel/ShowDeviceUnSelect");
		this.BindUi(ref _showDeviceLabel,"OperationPanel/DevicePanel/ShowDeviceLabel");
		this.BindUi(ref _showDeviceInteractable,"OperationPanel/DevicePanel/ShowDevice");
		this.BindUi(ref _showDevicePressableButtonHoloLens2,"OperationPanel/DevicePanel/ShowDevice");
		this.BindUi(ref _deviceTransparentSelect,"OperationPanel/DevicePanel/DeviceTransparentSelect");
		this.BindUi(ref _deviceTransparentUnSelect,"OperationPanel/DevicePanel/DeviceTransparentUnSelect");
		this.BindUi(ref _deviceTransparentDeviceLabel,"OperationPanel/DevicePanel/DeviceTransparentDeviceLabel");
		this.BindUi(ref _deviceTransparentDeviceInteractable,"OperationPanel/DevicePanel/DeviceTransparentDevice");
		this.BindUi(ref _deviceTransparentDevicePressableButtonHoloLens2,"OperationPanel/DevicePanel/DeviceTransparentDevice");
		// HotPipeline holds two button groups, ShowPipeline and ShowLogisticsDevice, both bound
		// with the OperationPanel/HotPipeline prefix.
		this.BindUi(ref _hotPipeline,"OperationPanel/HotPipeline");
		this.BindUi(ref _showPipelineSelect,"OperationPanel/HotPipeline/ShowPipelineSelect");
		this.BindUi(ref _showPipelineUnSelect,"OperationPanel/HotPipeline/ShowPipelineUnSelect");
		this.BindUi(ref _showPipelineLabel,"OperationPanel/HotPipeline/ShowPipelineLabel");
		this.BindUi(ref _showPipelineInteractable,"OperationPanel/HotPipeline/ShowPipeline");
		this.BindUi(ref _showPipelinePressableButtonHoloLens2,"OperationPanel/HotPipeline/ShowPipeline");
		this.BindUi(ref _showLogisticsSelect,"OperationPanel/HotPipeline/ShowLogisticsSelect");
		this.BindUi(ref _showLogisticsDeviceLabel,"OperationPanel/HotPipeline/ShowLogisticsDeviceLabel");
		this.BindUi(ref _showLogisticsDeviceInteractable,"OperationPanel/HotPipeline/ShowLogisticsDevice");
		this.BindUi(ref _showLogisticsDevicePressableButtonHoloLens2,"OperationPanel/HotPipeline/ShowLogisticsDevice");
		this.BindUi(ref _showLogisticsUnSelect,"OperationPanel/HotPipeline/ShowLogisticsUnSelect");
		this.BindUi(ref _title,"OperationPanel/Title");
		this.BindUi(ref _titleLabel,"OperationPanel/Title/TitleLabel");
	}

	protected override void InitListener()
	{
	}
}
