/*
 * Runs the assembly-practice window, which drives the assembly scene component and has one return
 * button. Init scatters the devices and starts assembly at step 0. It then hooks the return
 * button's focus, press and release handlers and moves the label child of two tooltip objects. A
 * release that keeps focus or touch plays the unpress sound, waits 245 ms and returns to
 * PracticeMode. OnViewHide ends assembly, resets the split scene, unhooks the button and writes
 * other positions back to the tooltip labels.
 */
using System;
using Cysharp.Threading.Tasks;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class PracticeModeDeviceAssembly : BaseWindow
{
    GameObject _return;
    /// <summary>
    /// Return button parts, all bound from "Return" and its two image children; the images switch
    /// on focus.
    /// </summary>
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;

    public override void Init()
    {
        // Order matters: DeviceAssemblyInit turns off manipulation and outlines on every device,
        // so it must come before SetDeviceAssembly(0) enables the first one. It has no await, so
        // it finishes before the next line runs.
        ListenerFrameComponent.Instance.practiceModeDeviceAssemblySceneComponent.DeviceAssemblyInit();
        ListenerFrameComponent.Instance.practiceModeDeviceAssemblySceneComponent.SetDeviceAssembly(0);
        // Uses the window layout: focus receiver at event index 0, press receiver at index 1.
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.AddListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.AddListener(OnReturnExit);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.AddListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.AddListener(OnReturnRelease);
        // Release comes from the Interactable alone, so one press returns once.
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);


        // Each tooltip needs a first child that has at least two children; OnViewHide writes
        // different positions back to the same children.
        GetEntity<Transform>("hrq_jzToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(0f, 0.423f, 0f);
        GetEntity<Transform>("hrq_dzToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(0.00003159023f, 0.295f, -0.002719105f);
    }

    protected override void InitView()
    {
        // Binds the GameObject and both components from the "Return" child, and the two state
        // images from their own children.
        BindUi(ref _return, "Return");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
    }

    protected override void InitListener()
    {
    }

    private void OnReturnClick()
    {
        HideThisView();
        ShowView(typeof(PracticeMode));
    }

    /// <summary>
    /// 链接 进入
    /// </summary>
    private void OnReturnEnter()
    {
        // Focus gained: highlighted image on, plain image off; OnReturnExit reverses it.
        DisPlayObj(true, _returnSelect);
        DisPlayObj(false, _returnNoSelect);
    }

    /// <summary>
    /// 链接 退出
    /// </summary>
    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);
        DisPlayObj(true, _returnNoSelect);
    }

    /// <summary>
    /// 链接 按下事件
    /// </summary>
    private void OnReturnPressed()
    {
        //播放音效
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Returnbutten  释放
    /// </summary>
    private async void OnReturnRelease()
    {
        // Ignores a release once focus and touch have both left the button.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }

        //播放音效
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Waits 245 ms for the sound and button feedback, then swaps back to the PracticeMode
        // window.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(PracticeMode));
    }

    /// <summary>
    /// Ends assembly first, which unhooks the current device and hides all targets, and then resets
    /// the split scene through its own component.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        ListenerFrameComponent.Instance.practiceModeDeviceAssemblySceneComponent.EndSetDeviceAssembly();
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(OnReturnExit);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.RemoveListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);

        // Both tooltip labels get the same local position here, unlike the two separate values
        // Init set.
        GetEntity<Transform>("hrq_jzToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(0.00003159023f, 0.189f, -0.002719105f);
        GetEntity<Transform>("hrq_dzToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(0.00003159023f, 0.189f, -0.002719105f);
    }
}
