/*
 * Turns a UIButton click into an on/off state: each click either flips isOn directly or, when a
 * group is set, hands the choice to that group. Each real change fires onValueChanged and updates
 * the synced objects, while the true/false callbacks run on every Toggle call and once at Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(UIButton))]
public class UIToggle : MonoBehaviour
{

    public bool isOn;
    public Transform[] syncVisible;
    public Transform[] syncInVisible;

    public UnityEvent_Bool onValueChanged = new UnityEvent_Bool();
    public UnityEvent onToggleTrue;
    public UnityEvent onToggleFalse;

    public UIToggleGroup togglGroup;

    private UIButton _Button;

    private void Awake()
    {
        _Button = GetComponent<UIButton>();
        _Button.onClick.AddListener(OnSelectToggle);
        // Registration happens only in Awake, so the group must be assigned before this object
        // wakes; assigning it later skips Add.
        if (null != togglGroup)
        {
            togglGroup.Add(this);
        }
    }

    private void Start()
    {
        UpdateSyncObjsVisible();
        UpdateCallBack();
    }

    private void OnSelectToggle()
    {
        if (null != togglGroup)
        {
            ToggleWithGroup();
            return;
        }
        Toggle();
    }

    public void Toggle()
    {
        Toggle(!isOn);
    }

    public void ToggleWithGroup()
    {
        if (null == togglGroup)
        {
            Debug.Log(string.Format("Please Set a ToggleGroup Component for {0}", name));
            return;
        }
        togglGroup.ToggleByGoup(this);
    }

    public void Toggle(bool isOn)
    {
        bool changed = false;
        if (this.isOn != isOn)
        {
            changed = true;
        }
        this.isOn = isOn;
        // onValueChanged and the visibility sync run only on an actual change, so Toggle(true) on
        // an already-on toggle skips them but still reaches UpdateCallBack below.
        if (changed)
        {
            if (null != onValueChanged)
            {
                onValueChanged.Invoke(isOn);
            }
            UpdateSyncObjsVisible();
        }
        UpdateCallBack();
    }

    private void UpdateCallBack()
    {
        if (isOn)
        {
            if (null != onToggleTrue)
            {
                onToggleTrue.Invoke();
            }
        }
        else
        {
            if (null != onToggleFalse)
            {
                onToggleFalse.Invoke();
            }
        }
    }

    /// <summary>
    /// Objects in syncVisible follow isOn and those in syncInVisible follow its inverse, so isOn
    /// true activates the first array and deactivates the second.
    /// </summary>
    private void UpdateSyncObjsVisible()
    {
        if (null != syncVisible)
        {
            foreach (var i in syncVisible)
            {
                i.gameObject.SetActive(isOn);
            }
        }
        if (null != syncInVisible)
        {
            foreach (var i in syncInVisible)
            {
                i.gameObject.SetActive(!isOn);
            }
        }
    }

}
