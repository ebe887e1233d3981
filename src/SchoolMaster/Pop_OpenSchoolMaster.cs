/*
 * A pop-up whose ad button adds school master work time: the duration is checked against the limit
 * first, and the add is handed to PlayReward as its callback.
 */
namespace SchoolMaster
{
    public enum SchoolMasterAnim_MoveDirection
    {
        None,
        Left,
        Right,
    }

    /// <summary>
    /// 校长工作: a rewarded ad adds work time, up to the limit.
    /// </summary>
    public class Pop_OpenSchoolMaster : PopWindowBase
    {
        public UIButton _AdButton;

        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            _AdButton.onClick.AddListener(OnClickAd);
        }

        void OnClickAd()
        {
            var ctrl = Singleton<SchoolMasterCtrl>.Instance;
            int duration = ctrl.GetRewardAddMasterDuration();
            // Checked before the ad plays, so a player at the limit gets the limit message instead
            // of an ad.
            if (!ctrl.CanAddWorkTime(duration))
            {
                ctrl.MsgAddWorkTimeLimited();
                return;
            }
            Singleton<AdPlayManager>.Instance.PlayReward(() => ctrl.AddWorkdTime(duration), new PlayRewardArgs() { _EventValueID_Format = "Ad_AddSchoolMasterTime" });
        }
    }
}
