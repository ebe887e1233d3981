/*
 * Abstract scene transition: Init prepares it, then InScene or OutScene run it, each taking a
 * completion callback.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ISceneTranstion
{
    public abstract void Init();

    public abstract void InScene(UnityAction onComplete);
    public abstract void OutScene(UnityAction onComplete);
}
