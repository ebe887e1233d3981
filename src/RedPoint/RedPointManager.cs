/*
 * Routes red-point updates between the saved data and on-screen receivers. Game events and callers
 * add unseen records through AddUncheckedPoint, which saves the data and broadcasts to every
 * receiver registered under the record's type. Each receiver then asks IfChecked whether to show.
 * Receivers register on enable and unregister on disable through the static methods, and
 * OnCheckNotice marks a record seen. Init must run before any registration, because it creates the
 * receiver table and hooks the game events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RedPoint
{
    public class RedPointManager : Singleton<RedPointManager>, IRedPointManager
    {
        public RedPointData _RedPointData => Singleton<LocalDataCtrl>.Instance._RedPointData;
        /// <summary>
        /// Static and shared by every receiver. It is keyed only by type, so receivers of one type
        /// with different messages all get each broadcast of that type.
        /// </summary>
        public static Dictionary<RedPointType, List<IRedPointReceiver>> _RedPointInstance;

        public void Init()
        {
            _RedPointInstance = new Dictionary<RedPointType, List<IRedPointReceiver>>();

            InitLsns();
        }

        public static void RegisteInstance(IRedPointReceiver instance)
        {
            List<IRedPointReceiver> receivers;
            if (!_RedPointInstance.TryGetValue(instance.NoticeType, out receivers))
            {
                receivers = new List<IRedPointReceiver>();
                _RedPointInstance[instance.NoticeType] = receivers;
            }

            receivers.Add(instance);

            // 当红点显示的时候检查
            if (!Singleton<RedPointManager>.Instance.IfChecked(instance.GetCondition()))
            {
                // Registration refreshes the new receiver at once: the unseen branch broadcasts to
                // the whole type, while the seen branch notifies only this receiver.
                Singleton<RedPointManager>.Instance.Boradcast(instance.GetCondition());
            }
            else
            {
                // 已查看过的红点也要刷新，否则离开时留下的红点不会消失
                instance.Notice(instance.GetCondition());
            }
        }
        public static void UnRegisteInstance(IRedPointReceiver instance)
        {
            List<IRedPointReceiver> receivers;
            if (_RedPointInstance.TryGetValue(instance.NoticeType, out receivers))
            {
                // Removing a receiver that was never added, or was already removed, does nothing.
                receivers.Remove(instance);
            }
        }

        /// <summary>
        /// 被检查查看过了
        /// </summary>
        public void OnCheckNotice(IRedPointReceiver instance)
        {
            var condition = instance.GetCondition();
            var pass = _RedPointData.Find(condition);
            // If the condition has no record, nothing is saved or broadcast.
            if (pass != null)
            {
                // Saves only when the flag actually changes from unseen to seen.
                if (!pass._HasCheck)
                {
                    pass._HasCheck = true;
                    LocalDataManager.Save(_RedPointData);
                }

                // 由于红点情况是附带的，那就直接来检测本身的红点即可
                Boradcast(instance.GetCondition());
            }
        }

        private void Boradcast(RedPointDataCheck args)
        {
            var type = args._Type;

            List<IRedPointReceiver> receivers;
            if (_RedPointInstance.TryGetValue(type, out receivers))
            {
                for (int i = 0, instanceLength = receivers.Count; i < instanceLength; i++)
                {
                    receivers[i].Notice(args);
                }
            }
        }

        /// <summary>
        /// 以消息确保是否已经检查过了 类型和消息体都需要
        /// </summary>
        public bool IfChecked(RedPointDataCheck condition)
        {
            RedPointDataArgs data;

            // 如果没有消息体信息，就返回第一个
            if (string.IsNullOrEmpty(condition._Message))
            {
                var TheList = _RedPointData.Find(condition._Type);

                var has = true;
                for (int i = 0, length = TheList.Count; i < length; i++)
                {
                    has &= TheList[i]._Args._HasCheck;
                }

                return has;
            }
            else
            {
                data = _RedPointData.Find(condition);
                // With no record for this type and message there is nothing to flag, so it counts
                // as seen.
                if (data == null) return true;

                return data._HasCheck;
            }
        }

        /// <summary>
        /// 添加一个 没有检查过的 红点
        /// </summary>
        public void AddUncheckedPoint(RedPointType redPointType, string message)
        {
            // The record is added and saved before the broadcast, so receivers that call IfChecked
            // inside Notice already find it unseen.
            var args = new RedPointDataCheck(redPointType, message);
            _RedPointData.AddUnCheck(args);

            LocalDataManager.Save(_RedPointData);

            Boradcast(args);
        }

        /// <summary>
        /// 对需要自动加红点的红点类型进行监听
        /// </summary>
        private void InitLsns()
        {
            // Each listener turns a game event into an unseen record keyed by the event's ID: a
            // character ID, mission config ID, achievement config ID or item ID.
            EventCentre.AddListener<OnUnlockCharacterArgs>(GameEventType.OnUnlockCharacter, (OnUnlockCharacterArgs args) =>
            {
                AddUncheckedPoint(RedPointType.NewCharacter, args.characterID);
            });

            EventCentre.AddListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, (OnMissionProgressUpdateArgs args) =>
            {
                // Only a mission whose progress check passes and that is not yet marked complete
                // gets a red point.
                if (args._Info.CheckMissionProgress() && !args._Info._MissionProgress.IsComplete)
                {
                    AddUncheckedPoint(RedPointType.MissionComplete, args._Info._Config.ID);
                }
            });

            EventCentre.AddListener<AchieveCompleteArgs>(GameEventType.AchieveComplete, (AchieveCompleteArgs args) =>
            {
                AddUncheckedPoint(RedPointType.AchieveBonus, args._CompletedAchieve._AchieveConfig.ID);
            });

            EventCentre.AddListener<OnItemFragFullCollectedArgs>(GameEventType.OnItemFragFullCollected, (args) =>
            {
                AddUncheckedPoint(RedPointType.RecallItemFragFullCollect, args._ItemID);
            });
        }
    }
}
