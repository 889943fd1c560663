/*
 * Runs the window where the run mode is chosen. InitView binds the images, objects and button
 * components by child name. Init attaches focus, press and release handlers to both buttons, and
 * OnViewHide removes the same handlers. Focus swaps a button's unselected image for its selected
 * one, and pressing plays a sound. A release that still has focus or touch plays a second sound,
 * waits 245 ms, stores the mode, applies the placement, hides this window and shows NormalRun.
 * Other code reads the stored mode through GetOperationModel.
 */
using System;
using Cysharp.Threading.Tasks;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 运行模式：练习（离线）或考核（实装）
/// </summary>
public enum OperationModel
{
    None,
    Offline,
    InKind
}

/// <summary>
/// Mode choice window: Offline or InKind sets the mode, applies that mode's placement and shows
/// NormalRun.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class ModelSelect : BaseWindow
{
    #region 字段定义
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
    #endregion

    /// <summary>
    /// Stays None until a release selects a mode, so GetOperationModel returns None before that.
    /// </summary>
    private OperationModel operationModel = OperationModel.None;

    public override void Init()
    {
        // Both buttons share OnButtonPressed, so a press on either plays the same sound.
        MRTKButtonListener.AddListener(_offlineInteractable, _offlinePressableButtonHoloLens2, OnOfflineEnter,
            OnOfflineExit, OnButtonPressed, OnOfflineRelease);
        MRTKButtonListener.AddListener(_inKindInteractable, _inKindPressableButtonHoloLens2, OnInKindEnter,
            OnInKindExit, OnButtonPressed, OnInKindRelease);
    }

    protected override void InitView()
    {
        BindUi(ref _offlineUnSelect, "OfflineUnSelect");
        BindUi(ref _offlineSelect, "OfflineSelect");
        BindUi(ref _offline, "Offline");
        // One child name binds three fields of different types: the object, its Interactable and
        // its pressable button.
        BindUi(ref _offlineInteractable, "Offline");
        BindUi(ref _offlinePressableButtonHoloLens2, "Offline");
        BindUi(ref _inKindUnSelect, "InKindUnSelect");
        BindUi(ref _inKindSelect, "InKindSelect");
        BindUi(ref _inKind, "InKind");
        BindUi(ref _inKindInteractable, "InKind");
        BindUi(ref _inKindPressableButtonHoloLens2, "InKind");
    }

    protected override void InitListener()
    {
    }

    /// <summary>
    /// 当前选择的运行模式
    /// </summary>
    [AddListenerEvent]
    public OperationModel GetOperationModel()
    {
        return operationModel;
    }

    private void OnOfflineEnter()
    {
        DisPlayObj(true, _offlineSelect);
        DisPlayObj(false, _offlineUnSelect);
    }

    private void OnOfflineExit()
    {
        DisPlayObj(false, _offlineSelect);
        DisPlayObj(true, _offlineUnSelect);
    }

    private void OnInKindEnter()
    {
        DisPlayObj(true, _inKindSelect);
        DisPlayObj(false, _inKindUnSelect);
    }

    private void OnInKindExit()
    {
        DisPlayObj(false, _inKindSelect);
        DisPlayObj(true, _inKindUnSelect);
    }

    private void OnButtonPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnOfflineRelease()
    {
        // The release is ignored only when the button has neither focus nor touch, for example
        // when the pointer has already left it.
        if (!_offlineInteractable.HasFocus && !_offlinePressableButtonHoloLens2.IsTouching)
        {
            return;
        }

        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The handler returns to the event at this await. The mode changes only 245 ms later, and
        // until then GetOperationModel still returns the old value.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        SelectModel(OperationModel.Offline);
    }

    private async void OnInKindRelease()
    {
        if (!_inKindInteractable.HasFocus && !_inKindPressableButtonHoloLens2.IsTouching)
        {
            return;
        }

        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        SelectModel(OperationModel.InKind);
    }

    /// <summary>
    /// The mode is set before NormalRun is shown, since its Init reads it.
    /// </summary>
    private void SelectModel(OperationModel model)
    {
        operationModel = model;
        // This call follows the assignment, so the placement it applies belongs to the newly
        // chosen mode.
        ListenerFrameComponent.Instance.envMoveSceneComponent.SetEnvMoveData();
        HideThisView();
        ShowView(typeof(NormalRun));
    }

    public override void OnViewHide()
    {
        base.OnViewHide();
        // The same method groups that Init attached are passed here, so each delegate matches and
        // is removed.
        MRTKButtonListener.RemoveListener(_offlineInteractable, _offlinePressableButtonHoloLens2, OnOfflineEnter,
            OnOfflineExit, OnButtonPressed, OnOfflineRelease);
        MRTKButtonListener.RemoveListener(_inKindInteractable, _inKindPressableButtonHoloLens2, OnInKindEnter,
            OnInKindExit, OnButtonPressed, OnInKindRelease);
    }
}
