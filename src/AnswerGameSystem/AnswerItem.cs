/*
 * Acts as the entry button for the quiz mode. It shows the lock state, the remaining and total
 * daily attempts, and the cooldown before the next run, and it starts a run when all checks pass.
 * The lock flag, remaining attempts and cooldown are cached in fields and refreshed by event
 * listeners registered while the item is enabled. OnClick acts on those cached values and opens a
 * popup or message when a check fails.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace AnswerGameSystem
{
    public class AnswerItem : GameBase
    {
        public TextMeshProUGUI TimeLimit;
        public Text lockText;
        public Transform lockShow;
        public Transform unlockShow;
        public DisplayChildSwitchTool DifIconStyle;
        public Transform _CD_Node;
        public Image _CD_Fill;
        public Text _CD_Text;
        public Animator _ShinyAnim;
        /// <summary>
        /// Seconds of cooldown left, refreshed on each PerSecond event by UpdateCD.
        /// </summary>
        int CD;
        UIButton _Button;
        bool isLocked = true;

        int remain;
        int limit;

        int CDMax
        {
            get { return Singleton<LocalConfigsCtrl>.Instance._GameConfig.PerAnserCD; }
        }

        protected override void OnAwake()
        {
            _Button = GetComponent<UIButton>();
            _Button.onClick.AddListener(OnClick);
        }

        /// <summary>
        /// Checks run in priority order: lock first, then no attempts left, then cooldown, so a
        /// locked item never opens the supplement popup. Starting closes the hang-up window before
        /// AnswerGameCtrl opens the quiz view.
        /// </summary>
        void OnClick()
        {
            if (isLocked)
            {
                PopStudentUnlock();
                return;
            }
            if (remain <= 0)
            {
                PopSupplement();
                return;
            }
            if (CD > 0)
            {
                UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Answer.1001"));
                return;
            }
            MonoSingleton<GameViewManager>.Instance.CloseWindow(GameViewName.GameView_HangUp);
            Singleton<AnswerGameCtrl>.Instance.StartGame();
        }

        void PopStudentUnlock()
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerUnlock>(PopWindowName.Pop_AnswerUnlock);
        }

        void PopSupplement()
        {
            // The plain supplement popup opens once every student-count bonus has been earned;
            // before that, the popup about collecting students opens.
            if (hasGetAllStudentLimitTimesBonus)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerSupplement>(PopWindowName.Pop_AnswerSupplement);
            }
            else
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerSupplementByStudent>(PopWindowName.Pop_AnswerSupplementByStudent);
            }
                
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Refreshes right away because events fired while the item was disabled were missed.
            // Each listener added here has a matching removal in OnDisable, and the two lists must
            // stay in step.
            UpdateItem();
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.AddListener(GameEventType.AnswerSupplement_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateCD);
            EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, UpdateItem);
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.RemoveListener(GameEventType.AnswerSupplement_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateCD);
            EventCentre.RemoveListener(GameEventType.OnGetAnswerBonus_NoArgs, UpdateItem);
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            RefreshAnswerLimitTimes();
        }

        private void UpdateItem()
        {
            // RefreshAnswerLimitTimes must run before UpdateCD, which reads the remain value that
            // it sets.
            UpdateLockState();
            RefreshAnswerLimitTimes();
            UpdateCD();
        }

        /// <summary>
        /// 刷新答题开放次数
        /// </summary>
        public void RefreshAnswerLimitTimes()
        {
            limit = Singleton<AnswerGameCtrl>.Instance.GetTimesLimitTotal();
            // True when the number of student thresholds met equals the number of thresholds in
            // config, which means all of them are met.
            hasGetAllStudentLimitTimesBonus = Singleton<AnswerGameCtrl>.Instance.GetTimesLimitBonusFromCollectStudent() == Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitPerday_OverStudentBonus.Length;
            // Not clamped, unlike AnswerGameCtrl.GetAnswerTimesRemain, so it can be negative on
            // screen; OnClick only tests remain <= 0.
            remain = limit - Singleton<AnswerGameCtrl>.Instance.GetTimesUsed();
            TimeLimit.text = string.Format("{0}/{1}", remain, limit);
            DifIconStyle.Display(remain > 0 ? 0 : 1);
        }
        bool hasGetAllStudentLimitTimesBonus;

        /// <summary>
        /// 更新解锁状态
        /// </summary>
        private void UpdateLockState()
        {
            int unlock = Singleton<GameDataManager>.Instance._GameConfig.AnswerNeedStudent;
            int count = Singleton<GameDataManager>.Instance._PlayerData.studentTotal.Count;
            // Example: 5 students needed and 3 owned leaves 2, shown in lockText; a value of zero
            // or less unlocks the item.
            int diff = unlock - count;
            if (diff > 0)
            {
                lockText.text = $"还需{diff}人解锁";
                isLocked = true;
            }
            else
            {
                isLocked = false;
            }
            lockShow.gameObject.SetActive(isLocked);
            unlockShow.gameObject.SetActive(!isLocked);
        }

        private void UpdateCD()
        {
            CD = Singleton<AnswerGameCtrl>.Instance.GetColdTimeRemain();
            // The countdown node stays hidden when no attempts remain, even during a cooldown.
            if (CD > 0 && remain > 0)
            {
                _CD_Node.gameObject.SetActive(true);
                _CD_Text.text = string.Format("正在收作业\n{0}", ConvertStrSecond2Minu(CD));
            }
            else
            {
                _CD_Node.gameObject.SetActive(false);
            }
            // Fraction of the cooldown left: 90 of 300 seconds gives a fill of 0.3. The Shiny flag
            // turns on once the cooldown is over.
            _CD_Fill.fillAmount = (float)CD / CDMax;
            _ShinyAnim.SetBool("Shiny", CD <= 0);
        }

        static string ConvertStrSecond2Minu(int second)
        {
            // Example: 125 seconds gives "02:05"; minutes are not capped at two digits, so 6000
            // gives "100:00".
            string strMinu = (second / 60).ToString().PadLeft(2, '0');
            string strSec = (second % 60).ToString().PadLeft(2, '0');
            return string.Format("{0}:{1}", strMinu, strSec);
        }
    }
}
