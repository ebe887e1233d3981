/*
 * Builds a reusable pair of DOTween sequences, one to show and one to hide a popup's
 * RectTransform, chosen by _popEffectType. CreateEffect must run once first. Open and Close then
 * set the start pose where needed, replay the matching sequence from the beginning and run the
 * given callback when it completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening.Core;

[System.Serializable]
public class PopWindowBaseEffect
{
    private RectTransform _rectTransform;
    public PopEffectType _popEffectType = PopEffectType.SlightExpand;

    private Sequence _popOpen;
    private Sequence _popClose;
    private UnityAction _onOpenComplete;
    private UnityAction _onCloseComplete;

    Vector2 _screenSize
    {
        get
        {
            return new Vector2(Screen.width, Screen.height);
        }
    }

    public enum PopEffectType
    {
        Scale,
        Top2Center,
        SlightExpand
    }

    public void CreateEffect(RectTransform _rectTransform)
    {
        this._rectTransform = _rectTransform;

        //弹窗进入效果
        _popOpen = DOTween.Sequence().SetAutoKill(false).Pause();

        //弹窗退出效果
        _popClose = DOTween.Sequence().SetAutoKill(false).Pause();

        // Both sequences are kept paused with auto-kill off so they survive completion and Restart
        // can replay them on every open or close. SlightExpand adds only an open tween, so its
        // close sequence stays empty.
        switch (_popEffectType)
        {
            case PopEffectType.Scale:
                _popOpen.Append(_rectTransform.DOScale(Vector3.one, 0.5f));
                _popClose.Append(_rectTransform.DOScale(Vector3.zero, 0.5f));
                break;
            case PopEffectType.Top2Center:
                _popOpen.Append(_rectTransform.DOAnchorPosY(0f, 0.5f));
                // The off-screen Y is read from Screen.height once, when this tween is built,
                // whereas Open reads it again on each call.
                _popClose.Append(_rectTransform.DOAnchorPosY(_screenSize.y, 0.5f));
                break;
            case PopEffectType.SlightExpand:
                // Two Yoyo loops of 0.1 s give a 0.2 s pulse: the scale goes to 1.05 and back to
                // its starting value, which Open does not reset for this type.
                _popOpen.Append(_rectTransform.DOScale(Vector3.one * 1.05f, 0.1f).SetLoops(2, LoopType.Yoyo));
                break;
        }

        _popOpen.OnStart(CommonStartOpen);
        _popOpen.OnComplete(CommonFinishOpen);

        _popClose.OnStart(CommonStartClose);
        _popClose.OnComplete(CommonFinishClose);
    }

    public void Open(UnityAction onOpenComplete = null)
    {
        _onOpenComplete = onOpenComplete;
        switch (_popEffectType)
        {
            case PopEffectType.Scale:
                _rectTransform.localScale = Vector3.zero;
                break;
            case PopEffectType.Top2Center:
                _rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x, _screenSize.y);
                break;
        }
        // Restart(true) also replays any delay, and the callback stored above runs from
        // CommonFinishOpen when the sequence completes.
        _popOpen.Restart(true);
    }

    public void Close(UnityAction onCloseComplete = null)
    {
        _onCloseComplete = onCloseComplete;
        _popClose.Restart(true);
    }

    void CommonStartOpen()
    {
    }

    void CommonStartClose()
    {
    }

    void CommonFinishOpen()
    {
        _onOpenComplete?.Invoke();
    }

    void CommonFinishClose()
    {
        _onCloseComplete?.Invoke();
    }

}
