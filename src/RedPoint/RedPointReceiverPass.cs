/*
 * Aggregate red point over several types. Each RedPointReceiverPassInfo registers as its own
 * receiver, and a notice to any one of them re-evaluates the whole pass. The red point shows while
 * any listed type has an unseen record and hides once all of them are seen.
 */
using System;
using UnityEngine;

namespace RedPoint
{
    /// <summary>
    /// 红点通道，可不断添加红点状态，检查全部通知目标，全部查看过之后就消失了
    /// </summary>
    public class RedPointReceiverPass : MonoBehaviour
    {
        /// <summary>
        /// 通知节点
        /// </summary>
        public Transform _RedPoint;

        [Space(10)]
        public RedPointReceiverPassInfo[] _NoticeConditions = new RedPointReceiverPassInfo[0];

        private void OnEnable()
        {
            foreach (var item in _NoticeConditions)
            {
                RedPointManager.RegisteInstance(item);
            }

            if(_NoticeConditions.Length == 0)
            {
                Debug.LogWarning(name + " RpRecPass Noti Condition leng =0");
            }

            // Refreshes after registering, so the node is right even when no broadcast follows.
            UpdateState();
        }

        private void OnDisable()
        {
            foreach (var item in _NoticeConditions)
            {
                RedPointManager.UnRegisteInstance(item); 
            }
        }

        public void UpdateState()
        {
            RedPointDataCheck condition;
            // With two types, one fully seen and one holding an unseen record, this ends false and
            // the red point shows. An empty array leaves it true, so the red point stays hidden.
            var weAreAllChecked = true;

            for (int i = 0, NoticeConditionsLength = _NoticeConditions.Length; i < NoticeConditionsLength; i++)
            {
                condition = _NoticeConditions[i].GetCondition();
                weAreAllChecked &= Singleton<RedPointManager>.Instance.IfChecked(condition);
            }

            _RedPoint.gameObject.SetActive(!weAreAllChecked);
        }
    }

    [Serializable]
    public class RedPointReceiverPassInfo : IRedPointReceiver
    {
        public RedPointReceiverPass _Pass;
        public RedPointType _NoticeType;

        public RedPointType NoticeType { get { return _NoticeType; } }

        public RedPointDataCheck GetCondition()
        {
            // An empty message makes IfChecked weigh every record of this type.
            return new RedPointDataCheck(NoticeType, "");
        }

        public void Notice(RedPointDataCheck args)
        {
            _Pass.UpdateState();
        }
    }
}
