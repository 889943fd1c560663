/*
 * Binds fifteen UI elements across three buttons, Offline, InKind and Exit, each with a GameObject
 * plus Interactable and PressableButtonHoloLens2 bound from one shared child name, and a selected
 * and an unselected image. Init wires callbacks for the Offline button alone: entering passes true
 * for OfflineSelect and false for OfflineUnSelect to DisPlayObj, exiting reverses that pair,
 * pressing plays the shared press sound, and releasing runs an empty body.
 */
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

// 由代码生成器 2023/6/5 11:49:57 生成 请勿直接修改此处代码
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class IconManager : BaseWindow
{
	#region 所有UI元素
	
	private Image _offlineUnSelect;
	private Image _offlineSelect;
	private GameObject _offline;
	private Interactable _offlineInteractable;
	private PressableButtonHoloLens2 _offlinePressableButtonHoloLens2;
	private Image _inKindUnSelect;
	private Image _inKindSelect;
	private GameObject _inKind;
	private Interactable _inKindInteractable;
	private PressableButtonHoloLens2 _inKindPressableButtonHoloLens2;
	private GameObject _exit;
	private Interactable _exitInteractable;
	private PressableButtonHoloLens2 _exitPressableButtonHoloLens2;
	private Image _exitNoSelect;
	private Image _exitSelect;
	#endregion

	public override void Init()
    {
		// The components handed over are whatever InitView stored in these fields, so they are
		// still null if Init runs before InitView.
		MRTKButtonListener.AddListener(_offlineInteractable, _offlinePressableButtonHoloLens2, OnOfflineEnter,
				OnOfflineExit, OnOfflinePressed, OnOfflineRelease);
	}

	private void OnOfflineEnter()
	{
		DisPlayObj(true,_offlineSelect);
		DisPlayObj(false,_offlineUnSelect);
	}
	private void OnOfflineExit()
	{
		DisPlayObj(false,_offlineSelect);
		DisPlayObj(true,_offlineUnSelect);
	}
	private void OnOfflinePressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}
	private async void OnOfflineRelease()
	{
		
	}
	protected sealed override void InitView()
	{
		this.BindUi(ref _offlineUnSelect,"OfflineUnSelect");
		this.BindUi(ref _offlineSelect,"OfflineSelect");
		// Offline's GameObject goes through base.BindUi while its two MRTK components use
		// this.BindUi with the same name "Offline".
		base.BindUi(ref _offline,"Offline");
		this.BindUi(ref _offlineInteractable,"Offline");
		this.BindUi(ref _offlinePressableButtonHoloLens2,"Offline");
		this.BindUi(ref _inKindUnSelect,"InKindUnSelect");
		this.BindUi(ref _inKindSelect,"InKindSelect");
		base.BindUi(ref _inKind,"InKind");
		this.BindUi(ref _inKindInteractable,"InKind");
		this.BindUi(ref _inKindPressableButtonHoloLens2,"InKind");
		base.BindUi(ref _exit,"Exit");
		this.BindUi(ref _exitInteractable,"Exit");
		this.BindUi(ref _exitPressableButtonHoloLens2,"Exit");
		this.BindUi(ref _exitNoSelect,"ExitNoSelect");
		this.BindUi(ref _exitSelect,"ExitSelect");
	}

	protected override void InitListener()
	{
	}
}
