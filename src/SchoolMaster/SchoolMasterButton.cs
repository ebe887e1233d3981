/*
 * Clock button for the school master. It shows an on indicator while work time remains, shows the
 * remaining countdown as text, and opens the school master popup when clicked. The display
 * refreshes on enable, every second, and on work start, work end and added time. The event
 * subscriptions are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using TMPro;

namespace SchoolMaster
{
    /// <summary>
    /// 建筑的时钟按钮
    /// </summary>
    public class SchoolMasterButton : MonoBehaviour
    {
        public UIButton _ButtonTrigger;
        public Transform _ShownIsOn;
        public TextMeshProUGUI _CountDown;

        private void Awake()
        {
            // Added once in Awake, so disable and enable cycles neither drop nor double the click
            // handler.
            _ButtonTrigger.onClick.AddListener(OnClickButton);
        }

        private void OnEnable()
        {
            UpdateState();

            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, OnSchoolMasterWorkStart);
            EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, OnSchoolMasterWorkEnd);
            EventCentre.AddListener<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime,OnSchoolMasterAddTime);

            // The per-second refresh keeps the countdown text ticking while the button is enabled.
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateState);
        }

        private void OnDisable()
        {
            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, OnSchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, OnSchoolMasterWorkEnd);
            EventCentre.RemoveListener<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime, OnSchoolMasterAddTime);

            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateState);
        }

        void OnSchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            UpdateState();
        }

        void OnSchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            UpdateState();
        }

        void OnSchoolMasterAddTime(SchoolMasterAddTimeArgs args)
        {
            UpdateState();
        }

        void OnClickButton()
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_OpenSchoolMaster>(PopWindowName.Pop_OpenSchoolMaster);
        }

        void UpdateState()
        {
            // Both values come from SchoolMasterCtrl's countdown in seconds, so the indicator
            // turns off on the tick that reaches 0.
            _ShownIsOn.gameObject.SetActive(Singleton<SchoolMasterCtrl>.Instance.StillWork);
            // 更新倒计时
            _CountDown.text = Singleton<SchoolMasterCtrl>.Instance.GetCountDown().ToMinSecond();
        }
    }
}
