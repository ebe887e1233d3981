/*
 * Hooks the required UIButton's onClick so that each click opens, through UrlHelper, both the link
 * for the chosen LinkType and the url string.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Url按钮帮助脚本
/// 打开LinkType类型的URL,并打开url指向的网址
/// </summary>
[RequireComponent(typeof(UIButton))]
public class UrlButtonHelper : MonoBehaviour
{
    public LinkType _LinkType;

    public string url;

    private UIButton _Button;
    private void Awake()
    {
        _Button = GetComponent<UIButton>();
        _Button.onClick.AddListener(OnClickUrlButton);
    }

    /// <summary>
    /// URL按钮点击事件
    /// </summary>
    void OnClickUrlButton()
    {
        UrlHelper.OpenURL(_LinkType);
        UrlHelper.OpenURL(url);       
    }
}
