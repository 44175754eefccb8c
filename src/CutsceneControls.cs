/*
 * Base behaviour for cutscene controls: Enable activates the GameObject, while DoUpdate and Stop
 * are empty hooks for subclasses.
 */
using System;
using UnityEngine;

public class CutsceneControls : MonoBehaviour
{
    public Action<EAudioClip> onSoundPlayed;

    public virtual void Enable()
    {
        gameObject.SetActive(true);
    }

    public virtual void DoUpdate(float dt)
    {

    }

    public virtual void Stop()
    {

    }

    protected void PlayAudio(EAudioClip clip)
    {
        // With no subscriber, the clip is silently dropped.
        if (onSoundPlayed != null)
        {
            onSoundPlayed(clip);
        }
    }
}
