/*
 * Wires a button so that each click shows its url in a web view through a singleton; Init first
 * clears the button's other listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

///
/// 包含一个webview的按钮; 点击后打开url指向的网页
/// 
[Serializable]
public class WebviewObject {
    public Button button;
    public String url;

    UserAgreementTool tool;
    public void Init(UserAgreementTool tool)
    {
        this.tool = tool;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClickBtn);
    }

    void OnClickBtn()
    {

        EVVANOR.EVVANOR.Instance.ShowWeb(url);
    }

    public void Hide()
    {
    }
}
