/*
 * Fades one Image's colour for scene changes: InScene tweens it to opaque black and OutScene to
 * transparent black, each over 0.5 seconds. Init must run first, since it builds the two reusable
 * sequences. The Image catches raycasts while a fade runs and releases them when it completes,
 * before the caller's callback runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 淡入淡出。
/// </summary>
public class SceneTransition_CrossFade : ISceneTranstion
{
    public Image _tweenImage;

    public UnityEvent onFadeIn;
    public UnityEvent onFadeOut;

    private Sequence _transitionTweener_FadeIn;
    private Sequence _transitionTweener_FadeOut;

    private Color m_fadeInColor = new Color(0f, 0f, 0f, 1f);
    private Color m_fadeOutColor = new Color(0f, 0f, 0f, 0f);
    private float m_fadeInTime = 0.5f;
    private float m_fadeOutTime = 0.5f;

    public SceneTransition_CrossFade(Image tweenImage)
    {
        _tweenImage = tweenImage;
    }

    public override void Init()
    {
        InitTweener();
    }

    public override void InScene(UnityAction onComplete)
    {
        _tweenImage.raycastTarget = true;
        // OnComplete replaces the sequence's earlier callback, so if a fade is restarted before it
        // ends, only the latest caller's onComplete runs.
        _transitionTweener_FadeIn.OnComplete(() =>
        {
            _tweenImage.raycastTarget = false;
            if (onComplete != null)
                onComplete();
        });
        _transitionTweener_FadeIn.Restart(true);
    }
    public override void OutScene(UnityAction onComplete)
    {
        _tweenImage.raycastTarget = true;
        _transitionTweener_FadeOut.OnComplete(() =>
        {
            _tweenImage.raycastTarget = false;
            if (onComplete != null)
                onComplete();
        });
        _transitionTweener_FadeOut.Restart(true);
    }

    private void InitTweener()
    {
        _transitionTweener_FadeIn = DOTween.Sequence();
        // Kept alive after finishing and paused at creation, so InScene and OutScene can replay it
        // with Restart.
        _transitionTweener_FadeIn.SetAutoKill(false).Pause();
        _transitionTweener_FadeIn.Append(_tweenImage.DOColor(m_fadeInColor, m_fadeInTime));

        _transitionTweener_FadeOut = DOTween.Sequence();
        _transitionTweener_FadeOut.SetAutoKill(false).Pause();
        _transitionTweener_FadeOut.Append(_tweenImage.DOColor(m_fadeOutColor, m_fadeOutTime));
    }
}
