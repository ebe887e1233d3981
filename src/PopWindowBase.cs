/*
 * Base for popup windows that the PopWindowManager opens and closes by name. Init binds the
 * optional close button to the manager and builds the show and hide tweens. Open shows the popup
 * with its effect. Close plays the hide effect and only then runs OnClose, which hides the object,
 * fires the one-shot close event and reports back to the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopWindowBase : GameBase
{
    /// <summary>
    /// 用于判断弹窗是否可存在多个.单例
    /// </summary>
    public bool isSinglePop = true;

    public PopDepth m_Depth;
    public PopWindowBaseEffect _popEffect;

    public PopWindowName m_PopWindowName { get; private set; }

    public UIButton defaultCloseButton;
    public UnityEvent onCloseDoOnce;
    [HideInInspector]
    public bool IsOpen = false; //窗口弹出中

    protected override void OnAwake()
    {

    }

    public virtual void Init(PopWindowName Name)
    {
        m_PopWindowName = Name;
        if (defaultCloseButton != null)
        {
            defaultCloseButton.onClick.AddListener(delegate ()
            {
                MonoSingleton<PopWindowManager>.Instance.CloseWindow(m_PopWindowName);
            });
        }

        // Falls back to a default effect (SlightExpand) when none is assigned, and CreateEffect
        // must run before Open or Close play its sequences.
        if (_popEffect == null)
        {
            _popEffect = new PopWindowBaseEffect();
        }
        _popEffect.CreateEffect(transform.GetComponent<RectTransform>());
    }

    //是否能打开当前Pop
    public virtual bool CanOpen()
    {
        return true;
    }

    public virtual void Open()
    {
        // IsOpen is set before the CanOpen check so that CloseImmediate, which returns early when
        // IsOpen is false, still runs OnClose and the manager is told the popup closed.
        IsOpen = true;
        if (!CanOpen())
        {
            CloseImmediate();
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        transform.SetAsLastSibling();
        _popEffect.Open();
    }

    public void Close()
    {
        if (!IsOpen)
            return;
        _popEffect.Close(OnClose);
    }

    protected void CloseSelf()
    {
        MonoSingleton<PopWindowManager>.Instance.CloseWindow(m_PopWindowName);
    }

    protected void CloseImmediate()
    {
        if (!IsOpen)
            return;
        OnClose();
    }

    protected virtual void OnClose()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        IsOpen = false;

        if (onCloseDoOnce != null)
        {
            onCloseDoOnce.Invoke();
            // Clearing after invoking makes each runtime-added listener fire on one close only;
            // listeners set in the Inspector are not removed by RemoveAllListeners.
            onCloseDoOnce.RemoveAllListeners();
        }
        //PopManager通知
        MonoSingleton<PopWindowManager>.Instance.OnPopClosed(this);
    }

}
