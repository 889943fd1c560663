/*
 * Drives one MRTK pressable icon: InitView binds four images and the ManIcon1 object with its
 * Interactable and PressableButtonHoloLens2, and Init hands those two components and four
 * callbacks to MRTKButtonListener. Init reads the fields as they are at call time, so InitView has
 * to run first. Entering passes true for the green image and false for the no-select image to
 * DisPlayObj, and leaving reverses both. A release plays the unpress sound, waits, saves the
 * environment-move data and then exits the scene.
 */
using Cysharp.Threading.Tasks;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// 由代码生成器 2023/6/2 19:23:38 生成 请勿直接修改此处代码
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class IconManStep : BaseWindow
{
	#region 所有UI元素
	
	private Image _manIcon1Select;
	private Image _manIcon1Select1;
	private Image _manIcon1NoSelect;
	private Image _manIcon1Green;
	private GameObject _manIcon1;
	private Interactable _manIcon1Interactable;
	private PressableButtonHoloLens2 _manIcon1PressableButtonHoloLens2;
	#endregion

	public override void Init()
    {
		MRTKButtonListener.AddListener(_manIcon1Interactable, _manIcon1PressableButtonHoloLens2, BgdEnter,
			BgdExit, BgdPressed, BgdReleased);
	}
	
	protected sealed override void InitView()
	{
		this.BindUi(ref _manIcon1Select,"ManIcon1Select");
		this.BindUi(ref _manIcon1Select1,"ManIcon1Select1");
		this.BindUi(ref _manIcon1NoSelect,"ManIcon1NoSelect");
		this.BindUi(ref _manIcon1Green,"ManIcon1Green");
		base.BindUi(ref _manIcon1,"ManIcon1");
		this.BindUi(ref _manIcon1Interactable,"ManIcon1");
		this.BindUi(ref _manIcon1PressableButtonHoloLens2,"ManIcon1");
	}

	protected override void InitListener()
	{
	}

	private void BgdEnter()
	{
		Debug.LogError("进入了此按钮！！！");
		DisPlayObj(true,_manIcon1Green);
		DisPlayObj(false,_manIcon1NoSelect);
	}
	private void BgdExit()
	{
		DisPlayObj(false,_manIcon1Green);
		DisPlayObj(true,_manIcon1NoSelect);
	}

	private void BgdPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	private async void BgdReleased()
	{
		// The release is dropped only when the finger is not touching and the button also lacks
		// focus; either one alone lets it through.
		if (!_manIcon1PressableButtonHoloLens2.IsTouching && !_manIcon1Interactable.HasFocus)
		{
			return; 
		}
		
		Debug.LogError("点击了此按钮！！！");
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		// UniTask.Delay counts milliseconds, so the save and scene exit start about a quarter
		// second after the unpress sound.
		await UniTask.Delay(245);  // 延迟
		ListenerFrameComponent.Instance.envMoveSceneComponent.SaveEnvMoveData();
		SceneLoadFrameComponent.Instance.SceneEsc();
	}
}
