/*
 * Base for full-screen game views: Init stores the view's name, Open activates the object and
 * moves it to the end of its parent's children so it draws above its siblings, and Close
 * deactivates it, with IsOpen tracking both.
 */
using UnityEngine;

public class GameViewBase : GameBase
{
    public GameViewDepth m_Depth;
    [HideInInspector]
    public bool IsOpen;

    protected override void OnAwake()
    {

    }

    public virtual void Init(GameViewName Name)
    {
        m_WindowName = Name;
    }

    public GameViewName m_WindowName { get; private set; }

    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        transform.SetAsLastSibling();
        IsOpen = true;
    }

    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        IsOpen = false;
    }
}
