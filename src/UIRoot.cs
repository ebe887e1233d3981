/*
 * Central UI controller reached through the static Instance set in Awake. It holds the canvas
 * roots for windows, views and popups. After Init it has adapted the canvas scaler to the screen
 * and built the tip text tweens and the mouse effect. It offers helpers for hint messages, scene
 * transitions, screen shake, a hand pointer and pointer raycasts. Init must run before Update and
 * before the tip, position-conversion and mouse helpers, which use state it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Set true by ScreenAdapt for device models starting with "ipad" and for any screen narrower
    /// than the design aspect.
    /// </summary>
    public static bool IsPad;

    public static UIRoot Instance { get; private set; }
    /// <summary>
    /// 窗体根节点(进窗类型面板)
    /// </summary>
    public RectTransform[] m_WindowPanels;
    /// <summary>
    /// 场景根节点(游戏画面面板)
    /// </summary>
    public RectTransform[] m_GameViewPanels;
    /// <summary>
    /// 弹出窗体根节点(弹出类型面板)
    /// </summary>
    public RectTransform[] m_PopWindowPanels;

    [Space(10)]
    /// <summary>
    /// 鼠标特效
    /// </summary>
    public Transform m_MouseEffect;
    public MouseEffect m_mouseEffectTool;
    /// <summary>
    /// 手型特效
    /// </summary>
    public Transform m_HandTip;
    /// <summary>
    /// 弹出窗口遮罩
    /// </summary>
    public CanvasGroup m_popMask;
    /// <summary>
    /// 过渡遮罩
    /// </summary>
    public TransitionManager m_transManager;
    /// <summary>
    /// 顶部文字框(测试用)
    /// </summary>
    public Text m_TopText;
    private Sequence m_TopTextTweener;
    /// <summary>
    /// 中部焦点文字框
    /// </summary>
    public Text m_CenterFocusText;
    private Sequence m_CenterFocusTextTweener;

    public UIHints _UIHints;

    /// <summary>
    /// 依赖Canvas的范围
    /// </summary>
    public RectTransform m_RegionResolutionTran;

    public Canvas m_Canvas { get; private set; }

    #region Life Cycle
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    public void Init()
    {
        // MakeEffectAtFirst must run before ShowTopTestLog or ShowCenterFocusTxt, which restart
        // the sequences it builds, and the mouse effect must exist before the first Update.
        m_Canvas = GetComponent<Canvas>();
        m_transManager.Init();
        ScreenAdapt();
        MakeEffectAtFirst();
        //鼠标
        m_mouseEffectTool = new MouseEffect(m_MouseEffect, 0.1f, 2);
    }
    #endregion

    [Space(10)]
    internal Vector3 m_FullScreenScale;
    internal Vector2 m_FullScreenSize;

    [HideInInspector]
    public float m_ScreenAspect = 1;

    /// <summary>
    /// 屏幕适配
    /// </summary>
    void ScreenAdapt()
    {
        string model = SystemInfo.deviceModel.ToLower();//获取手机型号
        Debug.Log(model);
        if (model.StartsWith("ipad"))//判断手机型号
        {
            IsPad = true;
            Debug.Log("Screen adapt IPad");
        }

        CanvasScaler scaler = GetComponent<CanvasScaler>();
        // Compares the design aspect with the screen's. For a narrower screen, say a 1136x640
        // reference on 2048x1536, 1.775 > 1.333, so the scaler matches width, the full-screen
        // scale stays 1 and the size is the reference.
        float designAspect = scaler.referenceResolution.x / scaler.referenceResolution.y;
        float designScreen = (float)Screen.width / (float)Screen.height;
        m_ScreenAspect = designScreen;
        if (designAspect > designScreen)
        {
            scaler.matchWidthOrHeight = 0;
            m_FullScreenScale = Vector3.one;
            m_FullScreenSize = scaler.referenceResolution;
            IsPad = true;
        }
        else
        {
            // For a wider or equal screen the scaler matches height and the scale stretches 1136
            // units to the full width. For 2436x1125, mScaleH is 1125/640 = 1.758, mScale is
            // 2436/(1136*1.758) ≈ 1.22, and the size is about 1386x781.
            scaler.matchWidthOrHeight = 1;
            float mScaleH = Screen.height / 640f;
            float mScale = Screen.width / (1136f * mScaleH);
            m_FullScreenScale = new Vector3(mScale, mScale, 1);//全屏显示缩放比例
            m_FullScreenSize = new Vector2(1136 * mScale, 640 * mScale);//全屏显示实际像素范围
        }
    }

    /// <summary>
    /// 获取相应窗口的父节点
    /// </summary>
    public Transform GetBaseWindowDepth(object type)
    {
        return null;
    }

    #region Mouse Point Check
    /// <summary>
    /// 鼠标指向判定
    /// </summary>
    public List<RaycastResult> MousePointCheck_UGUI()
    {
        // Builds a pointer event at the current mouse position and raycasts it through every
        // raycaster of the current EventSystem; RaycastAll returns the hits sorted with the
        // topmost first.
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.pressPosition = Input.mousePosition;
        data.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        return results;
    }
    #endregion

    #region World to UGUI
    public static Vector2 InvertPos(Vector2 worldPos)
    {
        // Uses the canvas cached by Init, so Init must have run.
        return Instance.m_Canvas.WorldToCanvas(worldPos, null);
    }
    #endregion

    #region Pop UnReliable
    /// <summary>
    /// 是否需要弹出不可靠软件窗口
    /// </summary>
    public bool PopUnReliable()
    {
        // Opens the popup and returns true only when the app is flagged not reliable and the last
        // unlocked level ID is 1015 or more; otherwise nothing opens.
        if (GameManager.IsAppReliable == false && Singleton<GameView.RiddleCtrl>.Instance.GetLastUnlockLevelID() >= 1015)
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_UnReliable>(PopWindowName.Pop_UnReliable);
            return true;
        }
        return false;
    }
    #endregion

    #region Tip
    void MakeEffectAtFirst()
    {
        #region m_TopText
        float quickDelay = 0.2f;
        float delay = 2.0f;

        // Top text fades to white in 0.2 s, shifts to red over 2 s, then turns transparent in 0.2
        // s; it is kept paused and not auto-killed so each call can replay it.
        m_TopTextTweener = DOTween.Sequence();
        m_TopTextTweener.Append(m_TopText.DOColor(Color.white, quickDelay));
        m_TopTextTweener.Append(m_TopText.DOColor(Color.red, delay));
        m_TopTextTweener.Append(m_TopText.DOColor(new Color(1, 1, 1, 0), quickDelay));
        m_TopTextTweener.SetAutoKill(false);
        m_TopTextTweener.Pause();
        #endregion
        #region m_CenterFocusText
        float dealyA = 0.3f;
        float dealyB = 0.3f;
        float dealyC = 0.5f;

        m_CenterFocusTextTweener = DOTween.Sequence();
        m_CenterFocusTextTweener.Append(m_CenterFocusText.transform.DOScale(Vector3.one, dealyA).SetEase(Ease.OutCubic));
        // Inserted at time 0, the fade-in runs alongside the 0.3 s scale-up instead of after it,
        // and the fade-out appended next carries a 0.5 s delay.
        m_CenterFocusTextTweener.Insert(0, m_CenterFocusText.DOColor(new Color(1, 1, 1, 1), dealyA));
        m_CenterFocusTextTweener.Append(m_CenterFocusText.DOColor(new Color(1, 1, 1, 0), dealyB).SetDelay(dealyC));
        m_CenterFocusTextTweener.SetAutoKill(false);
        m_CenterFocusTextTweener.Pause();
        #endregion
    }

    /// <summary>
    /// Calls to this method are compiled out of builds where UNITY_EDITOR is not defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void ShowTopTestLog(string Text)
    {
        if (null == m_TopText)
            return;
        m_TopText.text = Text;
        m_TopText.gameObject.SetActive(true);
        m_TopTextTweener.Restart(true);
    }
    
    public void ShowCenterFocusTxt(string text)
    {
        if (null == m_CenterFocusText)
            return;
        m_CenterFocusText.text = text;
        m_CenterFocusText.gameObject.SetActive(true);
        m_CenterFocusTextTweener.Restart(true);
    }

    public void ShowMessageCenter(string textID)
    {
        if (string.IsNullOrEmpty(textID))
            return;

        _UIHints.ShowText(textID.ToLanguage());
    }

    public void ShowMessage_Student(string value)
    {
        // For value "5" this builds "[" + Emoji.EmojiID.Student + "] +5", which ShowMessageCenter
        // then passes through ToLanguage.
        string message = "+" + value;
        message = string.Format("[{0}] {1}", Emoji.EmojiID.Student, message);
        ShowMessageCenter(message);
    }

    /// <summary>
    /// 转场--黑屏
    /// </summary>
    public void ShowTransition(UnityAction inscene)
    {
        // Plays the in-transition, runs inscene from its completion callback, then starts the
        // out-transition with no callback.
        m_transManager._transition.InScene(delegate
        {
            if (inscene != null)
            {
                inscene();
            }
            m_transManager._transition.OutScene(null);
        });
    }

    /// <summary>
    /// 转场--动画进--可切画面
    /// </summary>
    public void ShowTransition_In(UnityAction inscece = null)
    {
        m_transManager._transition.InScene(inscece);
    }

    /// <summary>
    /// 转场--动画出
    /// </summary>
    public void ShowTransition_Out( UnityAction outScene = null)
    {
        m_transManager._transition.OutScene(outScene);
    }

    #endregion
    #region Shake
    Tweener shakeTweener;
    /// <summary>
    /// 抖动一次
    /// </summary>
    public void DoShake()
    {
        // Stopping first ends any running shake and resets the position, so shakes do not stack;
        // the shake moves only along X, up to 8 units, for 0.5 s.
        StopShake();
        shakeTweener = m_RegionResolutionTran.DOShakeAnchorPos(0.5f, new Vector2(8, 0), 50, 180, false, false).SetEase(Ease.Linear)
         .SetAutoKill(true).OnComplete(() =>
         {
             m_RegionResolutionTran.anchoredPosition = Vector2.zero;
         });
    }
    /// <summary>
    /// 抖动持续
    /// </summary>
    public void DoShakeLoop()
    {
        StopShake();
        // Loops forever, so only StopShake ends it.
        shakeTweener = m_RegionResolutionTran.DOShakeAnchorPos(0.5f, new Vector2(8, 0), 50, 180, false, false).SetEase(Ease.Linear).SetLoops(-1)
          .SetAutoKill(true).OnComplete(() =>
          {
              m_RegionResolutionTran.anchoredPosition = Vector2.zero;
          });
    }

    public void StopShake()
    {
        if (shakeTweener == null)
            return;

        // Complete triggers OnComplete of a single shake; Kill ends a looping one, which Complete
        // leaves alone, and position is reset again afterwards for both.
        shakeTweener.Pause();
        shakeTweener.Complete();
        shakeTweener.Kill();
        shakeTweener = null;
        m_RegionResolutionTran.anchoredPosition = Vector2.zero;
    }
    #endregion
    #region HandTip
    /// <summary>
    /// 手型特效
    /// </summary>
    public void ShowHandTipClick(Vector2 position, float duration)
    {
        m_HandTip.transform.position = position;
        m_HandTip.gameObject.SetActive(true);
        GameObject go = m_HandTip.gameObject;
        go.GetComponent<Animator>().Play("Start", 0,0);

        // A duration of zero or less leaves the pointer shown until HideHandTip is called;
        // otherwise a timer keyed "HandTipClick" hides it.
        if (duration > 0)
        {
            MonoSingleton<TimerManager>.Instance.AddTimer("HandTipClick", duration, delegate { HideHandTip(); });
        }
    }

    public void HideHandTip()
    {
        // When the pointer is already hidden this does nothing; WindowBase.Close calls it on each
        // close.
        if (!m_HandTip.gameObject.activeInHierarchy)
            return;
        m_HandTip.GetComponent<Animator>().Play("Null", 0,0);
        m_HandTip.gameObject.SetActive(false);
    }
    #endregion
    #region No Ad Fill
    public void NoAdFill()
    {
        ShowMessageCenter("没有获取到视频，请检查您的网络后重试。");
    }
	#endregion
	#region Mouse Effect
	public void MouseEffectDown()
    {
        m_mouseEffectTool.MouseDown();
    }

    public void MouseEffectUp()
    {
        m_mouseEffectTool.MouseUp();
    }

    void Update()
    {
        // m_mouseEffectTool is created in Init, so Init must run before the first Update.
        m_mouseEffectTool.Update();
    }
    #endregion

    public void SetPosOnMouse(Transform forSet)
    {
        // Input.mousePosition has z = 0, and z is forced to 0 afterwards so the object sits on the
        // world z = 0 plane.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        forSet.position = pos;
    }
}
