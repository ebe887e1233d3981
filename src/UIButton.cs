/*
 * Adds DOTween feedback to a selectable button: a click or press animation, an idle loop and an
 * entry animation. All of them are built once on tweenNode and kept paused for reuse. Pointer
 * down, up and click each restart their tween and fire the matching UnityEvent when that tween
 * completes. The event fires at once when the chosen style has no tween for it. The entry tween
 * starts the idle loop when it ends, and the press-down tween pauses the idle loop until the
 * release tween finishes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class UIButton : Selectable, IPointerClickHandler
{
    public UIEventTriggerType triggerType;
    public UIStandby standbyEffect;
    public UIAppear appearEffect;
    public UIClickTweenType uiClickTweenType = UIClickTweenType.PressShrink;
    public string clickSound = "click"; // 按下音效名字
    public Vector3 scaleBase = Vector3.one;
    public float angleBase;

    public float scaleTime = 0.1f;
    public float pressShrinkTime = 0.1f;

    public Transform tweenNode;

    public UnityEvent onClick;
    public UnityEvent onDown;
    public UnityEvent onUp;

    Tween m_Tween_Click;
    Tween m_Tween_OnDown;               // 按下变大动画
    Tween m_Tween_OnUp;                 // 抬起变大动画
    Tween m_Tween_Standby;              // 按钮待机动画
    Tween m_Tween_Appear;               // 按钮开启的动画

    bool m_hasInited = false;

    protected override void Awake()
    {
        base.Awake();
        // Base scale and angle are read from the current transform, replacing inspector values,
        // before the tweens use them as targets.
        scaleBase = transform.localScale;
        angleBase = transform.rotation.eulerAngles.z;
        InitTweeners();
        TryPlayTweener(m_Tween_Standby);
    }

    /// <summary>
    /// 初始化所有动画组件
    /// 并设置组件的生命周期
    /// </summary>
    void InitTweeners()
    {
        if (tweenNode == null)
        {
            tweenNode = this.transform;
        }

        // Guarded so the tweens are built only once, even if this is called again.
        if (m_hasInited == true)
        {
            return;
        }
        m_hasInited = true;

        switch (uiClickTweenType)
        {
            case UIClickTweenType.ScalePingpong:
                // Relative tween: it grows by 5% of the base scale and yoyos back over two loops,
                // so a base of 1 goes to 1.05 and back.
                m_Tween_Click = tweenNode.DOScale(scaleBase * 0.05f, scaleTime).
                                SetRelative().
                                SetLoops(2, LoopType.Yoyo);
                break;
            case UIClickTweenType.PressShrink:
                // Shrinks to 95% of base while held; the release tween brings it back and resumes
                // the idle loop.
                m_Tween_OnDown = tweenNode.DOScale(scaleBase * 0.95f, pressShrinkTime). //按下缩小
                                OnPlay(() =>
                                {
                                    this.TryPauseTweener(m_Tween_Standby);
                                });
                m_Tween_OnUp = tweenNode.DOScale(scaleBase, pressShrinkTime).   //放开
                                OnStepComplete(() =>
                                {
                                    this.TryPlayTweener(m_Tween_Standby);
                                });
                break;
        }
        InitTweenerLife(m_Tween_Click);
        InitTweenerLife(m_Tween_OnDown);
        InitTweenerLife(m_Tween_OnUp);

        switch (standbyEffect)
        {
            case UIStandby.Breath:
                // Breathes between the current scale and 110% of base each second, forever.
                m_Tween_Standby = tweenNode.DOScale(scaleBase * 1.1f, 1f).
                                SetEase(Ease.InOutSine).
                                SetLoops(-1, LoopType.Yoyo);
                break;
            case UIStandby.ShakeRotate:
                Sequence seq = DOTween.Sequence();
                float shakeAngle = 30f;
                float time2point = 0.05f;
                float stopShakeTime = 2f;
                int shakeNum = 8;

                // One cycle tilts to +30 degrees, swings to -30 and back for 8 yoyo loops of 0.05
                // s each, returns to the base angle, then holds still for 2 s through a zero
                // relative rotation; the cycle repeats forever.
                seq.Append(tweenNode.DORotate(new Vector3(0, 0, shakeAngle), time2point, RotateMode.FastBeyond360));
                seq.Append(tweenNode.DORotate(new Vector3(0, 0, -shakeAngle), time2point, RotateMode.FastBeyond360).SetLoops(shakeNum, LoopType.Yoyo));
                seq.Append(tweenNode.DORotate(new Vector3(0, 0, angleBase), time2point, RotateMode.FastBeyond360));
                seq.Append(tweenNode.DORotate(Vector3.zero, stopShakeTime, RotateMode.Fast).SetRelative());
                seq.SetLoops(-1);
                
                m_Tween_Standby = seq;
                break;
        }
        InitTweenerLife(m_Tween_Standby);

        switch (appearEffect)
        {
            case UIAppear.Expand:
                // Expand starts the node at zero scale and grows it to base with an overshooting
                // ease over 0.5 s.
                tweenNode.localScale = Vector3.zero;
                m_Tween_Appear = tweenNode.DOScale(scaleBase, 0.5f).
                                 SetEase(Ease.OutBack);
                break;
        }

        m_Tween_Appear.OnComplete(() =>
        {
            TryPlayTweener(m_Tween_Standby);
        });

        InitTweenerLife(m_Tween_Appear);
    }

    /// <summary>
    /// 初始化动画的生命周期
    /// </summary>
    void InitTweenerLife(Tween tweener)
    {
        if (tweener!=null)
        {
            // Paused and with auto-kill off, each tween survives completion and can be restarted
            // on every press.
            tweener.Pause().SetAutoKill(false);
        }
    }

    /// <summary>
    /// 尝试播放动画，动画播放完成后不会消失
    /// </summary>
    /// <param name="tweener"></param>
    void TryPlayTweener(Tween tweener)
    {

        TryPlayTweener(tweener, null);
    }

    /// <summary>
    /// 尝试播放动画，播放完毕后回调并保持不消失
    /// </summary>
    /// <param name="tweener"></param>
    /// <param name="callOnComplete">动画播放完后回调</param>
    void TryPlayTweener(Tween tweener, UnityEvent callOnComplete)
    {
        if (tweener!=null)
        {
            // A tween that is already running is left alone and its callback is not invoked, so a
            // second click during a click ping-pong fires no onClick.
            if (!tweener.IsPlaying())
            {
                // Replaces any earlier OnComplete on this tween, so only the latest callback
                // fires; without a callback the tween keeps its own (appear restarts standby).
                if (callOnComplete != null)
                    tweener.OnComplete(() =>
                    {
                        if (callOnComplete != null)
                        {
                            callOnComplete.Invoke();
                        }
                    });
                tweener.Restart();
            }
        }
        else
        {
            // With no tween for this event the callback runs immediately, so events still fire
            // when the chosen style has no animation for them.
            if (callOnComplete != null)
            {
                callOnComplete.Invoke();
            }
        }
    }

    /// <summary>
    /// 尝试暂停动画
    /// </summary>
    /// <param name="tweener"></param>
    void TryPauseTweener(Tween tweener)
    {
        if (tweener!=null)
        {
            tweener.Pause();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Replays the entry animation every time the button is enabled.
        TryPlayTweener(m_Tween_Appear);
    }

    public void OnPointerClick(PointerEventData data)
    {
        TryPlayTweener(m_Tween_Click, onClick);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        // With ScalePingpong there is no down tween, so onDown fires right away.
        TryPlayTweener(m_Tween_OnDown, onDown);

        PlayClickSound();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        TryPlayTweener(m_Tween_OnUp, onUp);
    }

    void PlayClickSound()
    {
        // An empty name disables the sound; any other value plays the same SoundName.click effect.
        if (string.IsNullOrEmpty(clickSound))
        {
            return;
        }

        SoundManager.Instance.PlayEffect(SoundName.click);
    }
}
