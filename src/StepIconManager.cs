/*
 * Binds eight elements for one icon: the Icon1 GameObject plus its PressableButtonHoloLens2 and
 * Interactable components under the shared name "Icon1", then four images and a Unity UI Button.
 * Its hover handlers pass opposite flags to DisPlayObj for Icon1Selectaaa and Icon1NoSelectaaa,
 * and its press handler plays the shared press sound.
 */
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

// 由代码生成器 2023/6/5 14:10:22 生成 请勿直接修改此处代码
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class StepIconManager : BaseWindow
{
	#region 所有UI元素
	
	private GameObject _icon1;
	private PressableButtonHoloLens2 _icon1PressableButtonHoloLens2;
	private Interactable _icon1Interactable;
	private Image _icon1Selectaaa;
	private Image _icon1Select1;
	private Image _icon1NoSelectaaa;
	private Image _icon1Green;
	private Button _icon1aaa;
	#endregion

	public override void Init()
    {
		
	}
	
	protected sealed override void InitView()
	{
		base.BindUi(ref _icon1,"Icon1");
		this.BindUi(ref _icon1PressableButtonHoloLens2,"Icon1");
		this.BindUi(ref _icon1Interactable,"Icon1");
		this.BindUi(ref _icon1Selectaaa,"Icon1Selectaaa");
		this.BindUi(ref _icon1Select1,"Icon1Select1");
		this.BindUi(ref _icon1NoSelectaaa,"Icon1NoSelectaaa");
		this.BindUi(ref _icon1Green,"Icon1Green");
		this.BindUi(ref _icon1aaa,"Icon1aaa");
	}

	protected override void InitListener()
	{
	}

	/// <summary>
	/// Entering passes true for Icon1Selectaaa and false for Icon1NoSelectaaa; BgdExit below
	/// mirrors both calls, so the two images end each hover in opposite states.
	/// </summary>
	private void BgdEnter()
	{
		Debug.LogError("进入了此按钮！！！");
		DisPlayObj(true,_icon1Selectaaa);
		DisPlayObj(false,_icon1NoSelectaaa);
	}
	private void BgdExit()
	{
		DisPlayObj(false,_icon1Selectaaa);
		DisPlayObj(true,_icon1NoSelectaaa);
	}

	private void BgdPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	private async void BgdReleased()
	{
		
	}

}
