/*
 * Base for windows opened through WindowManager. Open activates the object, brings it in front of
 * its siblings and counts the opening in OpenTimes. Close deactivates it and also hides UIRoot's
 * hand pointer.
 */
using UnityEngine;

public class WindowBase : GameBase
{
    public Depth m_Depth;
    [HideInInspector]
    public bool IsOpen;

    protected override void OnAwake()
    {

    }
    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }

    public WindowName m_WindowName { get; private set; }
    /// <summary>
    /// 打开次数
    /// </summary>
    public int OpenTimes { get; private set; }

    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        transform.SetAsLastSibling();
        IsOpen = true;
        // Counts every Open call, including calls on a window that is already open.
        OpenTimes++;
    }

    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        IsOpen = false;
        UIRoot.Instance.HideHandTip();
    }

    /// <summary>
    /// 关闭窗口，由按钮调用
    /// </summary>
    public void Btn_CloseWindow()
    {
        Close();
    }
}
