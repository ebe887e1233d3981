/*
 * Keeps a set of UIToggles in which at most one is on: selecting one turns all the others off.
 * allowSwitchOff decides whether selecting the active toggle turns it off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIToggleGroup : MonoBehaviour {

    private List<UIToggle> toggles = new List<UIToggle>();

    // 是否允许切到全关闭状态
    public bool allowSwitchOff = false;

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// 添加开关
    /// </summary>
    /// <param name="toggle"></param>
    public void Add(UIToggle toggle)
    {
        if (toggles.Contains(toggle))
        {
            Debug.Log("You try to add same toggle in the group");
            return;
        }
        toggles.Add(toggle);
        return;
    }

    /// <summary>
    /// 切换开关
    /// </summary>
    public void ToggleByGoup(UIToggle curSelectToggle)
    {
        if (!toggles.Contains(curSelectToggle))
        {
            return;
        }

        // The new state is the inverse of the current one, but it is forced on when allowSwitchOff
        // is false; when it is true, tapping the active toggle leaves all toggles off.
        bool curSelectIsOn = !curSelectToggle.isOn;

        if (!allowSwitchOff)
        {
            curSelectIsOn = true;
        }

        // 设置其他开关为false
        // 设置该开关成功
        foreach (var item in toggles)
        {
            item.Toggle(item.Equals(curSelectToggle) && curSelectIsOn);
        }
    }
}
