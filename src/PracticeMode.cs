/*
 * Runs a practice-mode menu window with two MRTK buttons, offline and entity, which both lead to
 * the same run. InitView binds each button's GameObject, Interactable, HoloLens 2 button and its
 * two state images by child name, and Init then hooks focus, press and release handlers onto those
 * bound fields. Focus swaps the select and no-select images, and press plays a sound. A release
 * that still has focus or touch plays the unpress sound and waits 245 ms, then hides this window,
 * shows NormalRun and starts its first step. OnViewHide unhooks what Init hooked.
 */
using System;
using Cysharp.Threading.Tasks;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class PracticeMode : BaseWindow
{
    #region  字段定义
    GameObject _offLine;
    /// <summary>
    /// Interactable and HoloLens 2 button are bound from the same "OffLine" object; the Select and
    /// NoSelect images are toggled as a pair so one of them is visible.
    /// </summary>
    private Interactable _offLineInteractable;
    private PressableButtonHoloLens2 _offLinePressableButtonHoloLens2;
    private Image _offLineSelect;
    private Image _offLineNoSelect;

    GameObject _entity;
    /// <summary>
    /// Same layout as the offline fields, bound from the "Entity" object and its two images.
    /// </summary>
    private Interactable _entityInteractable;
    private PressableButtonHoloLens2 _entityPressableButtonHoloLens2;
    private Image _entitySelect;
    private Image _entityNoSelect;
    #endregion


    #region 重载函数
    /// <summary>
    /// Reads fields bound in InitView, so it needs InitView to have run first; the receivers must
    /// be set up with a focus receiver at event index 0 and a press receiver at index 1.
    /// </summary>
    public override void Init()
    {
        _offLineInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.AddListener(OnOffLineEnter);
        _offLineInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.AddListener(OnOffLineExit);
        _offLineInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.AddListener(OnOffLinePressed);
        _offLineInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.AddListener(OnOffLineRelease);
        // Press is wired both through the Interactable and through the HoloLens 2 button, so one
        // physical press can fire the press sound twice. Release comes from the Interactable alone,
        // so one press starts the run once.
        _offLinePressableButtonHoloLens2.ButtonPressed.AddListener(OnOffLinePressed);


        _entityInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.AddListener(OnEntityEnter);
        _entityInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.AddListener(OnEntityExit);
        _entityInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.AddListener(OnEntityPressed);
        _entityInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.AddListener(OnEntityRelease);
        _entityPressableButtonHoloLens2.ButtonPressed.AddListener(OnEntityPressed);
    }
    /// <summary>
    /// The same child name "OffLine" is bound three times to get the GameObject and its two
    /// components; the images come from separate children.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _offLine, "OffLine");
        BindUi(ref _offLineInteractable, "OffLine");
        BindUi(ref _offLinePressableButtonHoloLens2, "OffLine");
        BindUi(ref _offLineSelect, "OffLineSelect");
        BindUi(ref _offLineNoSelect, "OffLineNoSelect");

        BindUi(ref _entity, "Entity");
        BindUi(ref _entityInteractable, "Entity");
        BindUi(ref _entityPressableButtonHoloLens2, "Entity");
        BindUi(ref _entitySelect, "EntitySelect");
        BindUi(ref _entityNoSelect, "EntityNoSelect");
    }

    protected override void InitListener()
    {
    }
    #endregion

    /// <summary>
    /// 离线链接 进入
    /// </summary>
    private void OnOffLineEnter()
    {
        // Focus gained: show the highlighted image and hide the plain one; OnOffLineExit does the
        // reverse.
        DisPlayObj(true, _offLineSelect);
        DisPlayObj(false, _offLineNoSelect);
    }

    /// <summary>
    /// 离线链接 退出
    /// </summary>
    private void OnOffLineExit()
    {
        DisPlayObj(false, _offLineSelect);
        DisPlayObj(true, _offLineNoSelect);
    }

    /// <summary>
    /// offline链接  释放
    /// </summary>
    private async void OnOffLineRelease()
    {
        // A release only counts if the pointer still focuses or touches the button; a press that
        // slides off and ends elsewhere returns here with no sound and no view change.
        if (!_offLineInteractable.HasFocus && !_offLinePressableButtonHoloLens2.IsTouching)
        {
            return;
        }

        //播放音效
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // The 245 ms wait lets the unpress sound and button feedback play while this window is
        // still shown; as async void nothing awaits this handler.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        // Hides this window, shows NormalRun and then calls Step1Start on the shared normalRun
        // component, in that order.
        HideThisView();
        ShowView(typeof(NormalRun));
        ListenerFrameComponent.Instance.normalRun.Step1Start();
    }

    /// <summary>
    /// offline链接  按下
    /// </summary>
    private void OnOffLinePressed()
    {
        //播放音效
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// 器械拆分按钮
    /// </summary>
    private void OnDeviceSplitClick()
    {
        HideThisView();
        ShowView(typeof(DeviceSplit));
    }

    /// <summary>
    /// 器械组装按钮
    /// </summary>
    private void OnDeviceAssemblyClick()
    {
        HideThisView();
        ShowView(typeof(PracticeModeDeviceAssembly));
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnReturnClick()
    {
        HideThisView();
        ShowView(typeof(ModelSelect));
    }


    /// <summary>
    /// 器械链接 进入
    /// </summary>
    private void OnEntityEnter()
    {
        // Focus gained on the entity button: highlighted image on, plain image off.
        DisPlayObj(true, _entitySelect);
        DisPlayObj(false, _entityNoSelect);
    }

    /// <summary>
    /// 器械链接 退出
    /// </summary>
    private void OnEntityExit()
    {
        DisPlayObj(false, _entitySelect);
        DisPlayObj(true, _entityNoSelect);
    }

    /// <summary>
    /// 器械链接 释放
    /// </summary>
    private async void OnEntityRelease()
    {
        // Same guard as the offline release: no focus and no touch means the release is ignored.
        if (!_entityInteractable.HasFocus && !_entityPressableButtonHoloLens2.IsTouching)
        {
            return;
        }

        //播放音效
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // After the same 245 ms wait, the entity button goes to the same NormalRun view and
        // Step1Start as the offline button.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(NormalRun));
        ListenerFrameComponent.Instance.normalRun.Step1Start();
    }

    /// <summary>
    /// 器械链接 按下
    /// </summary>
    private void OnEntityPressed()
    {
        //播放音效
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Runs the base hide first, then removes each handler Init added; UnityEvent keeps duplicate
    /// listeners, so without this a later Init would fire every handler twice.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        _offLineInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(OnOffLineEnter);
        _offLineInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(OnOffLineExit);
        _offLineInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.RemoveListener(OnOffLinePressed);
        _offLineInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnOffLineRelease);
        _offLinePressableButtonHoloLens2.ButtonPressed.RemoveListener(OnOffLinePressed);
        _offLinePressableButtonHoloLens2.ButtonReleased.RemoveListener(OnOffLineRelease);


        _entityInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(OnEntityEnter);
        _entityInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(OnEntityExit);
        _entityInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.RemoveListener(OnEntityPressed);
        _entityInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnEntityRelease);
        _entityPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnEntityPressed);
        _entityPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnEntityRelease);
    }
}
