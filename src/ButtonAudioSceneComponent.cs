/*
 * Plays a click sound through one shared audio source: each listener method first sets that
 * source's clip to the press or the release clip, then plays it.
 */
using DltFramework;
using UnityEngine;

/// <summary>
/// 按钮音效：按下与抬起
/// </summary>
public class ButtonAudioSceneComponent : SceneComponent
{
    public AudioSource audioSource;
    public AudioClip buttonPressClip;
    public AudioClip buttonUnpressClip;

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }

    [AddListenerEvent]
    public void PlayButtonPressAudio()
    {
        audioSource.clip = buttonPressClip;
        audioSource.Play();
    }

    [AddListenerEvent]
    public void PlayButtonUnpressAudio()
    {
        audioSource.clip = buttonUnpressClip;
        audioSource.Play();
    }
}
