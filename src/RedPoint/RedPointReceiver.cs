/*
 * Base for on-screen red points. Enabling registers it with RedPointManager and disabling
 * unregisters it. On each notice, UpdateState asks IfChecked about GetCondition, calls the
 * subclass's show or hide hook and records the result in _IsOn. SetMakeSure hands the receiver to
 * the manager so its record is marked seen. RedPointReceiverMeet shows a transform while its
 * message is unseen, and marks the message seen when disabled.
 */
using UnityEngine;

namespace RedPoint
{
    /// <summary>
    /// 红点接收器，做类似邮件对话的红点控件，在文件里添加类型，将通知与条件逻辑分类
    /// </summary>
    public abstract class RedPointReceiver : MonoBehaviour, IRedPointReceiver
    {
        /// <summary>
        /// Registration key; the manager groups receivers by this type.
        /// </summary>
        public RedPointType _NoticeType;

        [SerializeField]
        private bool _IsOn;

        #region RedPointUI abstract
        /// <summary>
        /// 红点检测条件
        /// </summary>
        public abstract RedPointDataCheck GetCondition();

        protected abstract void OnNoticeOn();

        protected abstract void OnNoticeOff();
        #endregion

        #region Interface
        public RedPointType NoticeType => _NoticeType;
        public bool IsOn => _IsOn;
        #endregion

        #region Receiver custom

        /// <summary>
        /// The broadcast's condition is ignored; the state is recomputed from this receiver's own
        /// condition.
        /// </summary>
        public virtual void Notice(RedPointDataCheck args)
        {
            UpdateState();
        }

        /// <summary>
        /// 根据情况 去更新红点状态
        /// </summary>
        public virtual void UpdateState()
        {
            // An unseen record turns the hook on; a seen or missing record turns it off.
            if (!Singleton<RedPointManager>.Instance.IfChecked(GetCondition()))
            {
                OnNoticeOn();
                _IsOn = true;
            }
            else
            {
                OnNoticeOff();
                _IsOn = false;
            }
        }

        /// <summary>
        /// 确保被查看过
        /// </summary>
        public void SetMakeSure()
        {
            Singleton<RedPointManager>.Instance.OnCheckNotice(this);
        }

        #endregion

        #region Monobehaviour
        protected virtual void Awake(){ }
        protected virtual void Start(){ }

        protected virtual void OnEnable()
        {
            RedPointManager.RegisteInstance(this);
        }
        protected virtual void OnDisable()
        {
            RedPointManager.UnRegisteInstance(this);
        }

        protected virtual void Update(){ }

        #endregion
    }

    /// <summary>
    /// 用于角色交互的红点
    /// 仅有消息的时候问好
    /// </summary>
    public class RedPointReceiverMeet : RedPointReceiver
    {
        public string _NeedMessage;
        public Transform _Notice;

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // This runs after unregistering, so the record is saved as seen but the manager's
            // broadcast no longer reaches this instance. Its display is refreshed by registration
            // on the next OnEnable.
            SetMakeSure();
        }

        protected override void OnNoticeOn()
        {
            _Notice.gameObject.SetActive(true);
        }

        protected override void OnNoticeOff()
        {
            _Notice.gameObject.SetActive(false);
        }

        public override RedPointDataCheck GetCondition()
        {
            return new RedPointDataCheck(_NoticeType, _NeedMessage);
        }
    }
}
