namespace AnswerGameSystem
{
    /// <summary>
    /// 答题未解锁
    /// </summary>
    public class Pop_AnswerUnlock : PopWindowBase
    {
    }

    /// <summary>
    /// 答题次数不足, more students give more plays
    /// </summary>
    public class Pop_AnswerSupplementByStudent : PopWindowBase
    {
    }

    /// <summary>
    /// 答题次数不足, a rewarded ad gives one more play today
    /// </summary>
    public class Pop_AnswerSupplement : PopWindowBase
    {
        public UIButton _AdButton;

        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            _AdButton.onClick.AddListener(OnClickAd);
        }

        void OnClickAd()
        {
            Singleton<AdPlayManager>.Instance.PlayReward(OnReward, new PlayRewardArgs() { _EventValueID_Format = "Ad_AnswerSupplement" });
        }

        void OnReward()
        {
            Singleton<AnswerGameCtrl>.Instance._State.TodayBonusLimitTimes++;
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
            EventCentre.Broadcast(GameEventType.AnswerSupplement_NoArgs);
            CloseSelf();
        }
    }
}
