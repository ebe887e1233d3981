/*
 * Runs the school master's work timer. The remaining seconds live in the saved SchoolMasterState
 * and are clamped at 0 on each decrease: one per second, plus the away time at game start and on
 * resume. While time remains he counts as working, and each second he advances the release
 * counters of every teacher instance listed by TeacherCharacterCtrl. Work start and end events go
 * out once per transition, latched by _IsSchoolMasterWorking. Ad rewards add time only while the
 * total stays under the one-hour limit.
 */
using UnityEngine;

namespace SchoolMaster
{
    /// <summary>
    /// 接管
    /// </summary>
    public class SchoolMasterCtrl : BaseCtrl<SchoolMasterCtrl>
    {
        public SchoolMasterState _State => Singleton<LocalDataCtrl>.Instance._PlayState.SchoolMasterState;

        /// <summary>
        /// Latch for the last broadcast state; callers read StillWork, not this flag.
        /// </summary>
        public bool _IsSchoolMasterWorking { get; private set; }

        protected override void Initialize()
        {
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs,PerSecond);
        }

        protected override void OnGameStart()
        {
            // Time spent away is subtracted at game start as well as on resume.
            ReleaseTimeFromFocus();

            EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
        }

        private void OnAppPause(OnAppPauseArgs args)
        {
            if(!args.isPause)
            {
                ReleaseTimeFromFocus();
            }
        }

        void ReleaseTimeFromFocus()
        {
            var leave_time = Singleton<LocalDataCtrl>.Instance._PlayerData.GetLeaveGameTime();
            // Clamped at 0: with 300 left and 500 away, the countdown becomes 0.
            _State.TotalCountDown = Mathf.Max(0, _State.TotalCountDown - leave_time);
        }

        void PerSecond()
        {
            // From 1 the countdown reaches 0, and this tick's CheckState broadcasts the end event;
            // from 0 it stays 0.
            _State.TotalCountDown = Mathf.Max(0, _State.TotalCountDown - 1);

            CheckState();
        }

        public float GetLevelUpCdReleaseMul()
        {
            var mul = 0.5f; // 固定50%

            return mul;
        }
        public float GetPrepareTimeReleaseMul()
        {
            var mul = 0.5f;

            return mul;
        }

        void CheckState()
        {
            var still = StillWork; 

            if (still)
            {
                // After the first call, repeated calls do nothing until work finishes.
                StartWork();

            
                DoOnWorking_Persecond();
            }
            else
            {
                FinishWork();
            }
        }

        void DoOnWorking_Persecond()
        {
            var teaCtrl = Singleton<Teacher.TeacherCharacterCtrl>.Instance;

            // 对老师进行操作
            foreach (var insId in teaCtrl._TeachersInstanceID)
            {
                // 改由校长释放的 factor
                teaCtrl.StartPrepare(insId, false, false);

                var state = teaCtrl.FindState(insId);
                // Each second credits one unit to the teacher's level-up release and, while a
                // preparation is in progress, to that preparation.
                state.ReleaseLevelUpTime ++;
                
                if (state.HandingPrepareInfos != null)
                {
                    state.HandingPrepareInfos.CurPrepareReleaseTime ++;
                }
            }
        }

        /// <summary>
        /// 看广告 加多少工作时间
        /// </summary>
        public int GetRewardAddMasterDuration()
        {
            return Singleton<LocalConfigsCtrl>.Instance._GameConfig.SchoolMasterRewardDuration;
        }

        public int LimitSchoolMasterTime()
        {
            return 3600;    // 一个小时
        }

        /// <summary>
        /// 是否能加工作时间
        /// </summary>
        public bool CanAddWorkTime(int willAdd)
        {
            var nowTotal = _State.TotalCountDown + willAdd;
            var limit = LimitSchoolMasterTime();

            // Strictly below the limit: with 3500 left, adding 100 reaches 3600 and is refused,
            // while adding 99 is allowed.
            return nowTotal < limit;
        }

        /// <summary>
        /// 关于 看广告工作超限：菊部长不接受那么多广告商送来的时间呢～(>▽<)
        /// </summary>
        public void MsgAddWorkTimeLimited()
        {
            UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_AddSchoolMasterTime_TimeLimited"));
        }

        public void AddWorkdTime(int append)
        {
            // A refused addition changes nothing and raises no event; showing
            // MsgAddWorkTimeLimited is left to the caller.
            if (!CanAddWorkTime(append)) return;

            _State.TotalCountDown += append;

            EventCentre.Broadcast(GameEventType.SchoolMasterAddTime,new SchoolMasterAddTimeArgs());

            // Re-evaluates at once, so adding time at a countdown of 0 starts work and broadcasts
            // the start event without waiting for a tick.
            CheckState();
        }

        void StartWork()
        {
            if (_IsSchoolMasterWorking) return;
            _IsSchoolMasterWorking = true;

            EventCentre.Broadcast(GameEventType.SchoolMasterWorkStart, new SchoolMasterWorkStartArgs());
        }
        void FinishWork()
        {
            if (!_IsSchoolMasterWorking) return;
            _IsSchoolMasterWorking = false;

            EventCentre.Broadcast(GameEventType.SchoolMasterWorkEnd, new SchoolMasterWorkEndArgs());
        }

        public bool StillWork => GetCountDown() > 0;

        public int GetCountDown() => _State.TotalCountDown;

        #region Utility / LogOut
        [System.Diagnostics.Conditional("Verbose")]
        public static void Log(object message, Color? color = null)
        {
            message = "校长==>" + message;
        }
        #endregion
    }
}
