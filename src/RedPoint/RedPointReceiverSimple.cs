/*
 * Red point bound to a button: it shows while its type-and-message record is unseen, and a click
 * marks the record seen through SetMakeSure. The click listener is added on enable and removed on
 * disable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RedPoint
{
    /// <summary>
    /// 简单的红点，检测到红点的时候显示，红点被点击后即消失~适用于与交互无关的~
    /// </summary>
    public class RedPointReceiverSimple : RedPointReceiver
    {
        [SerializeField]
        private string _NeedMessage;
        public Transform _Notice;
        public UIButton _Button;

        protected override void OnEnable()
        {
            base.OnEnable();
            _Button.onClick.AddListener(SetMakeSure);

            UpdateState();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _Button.onClick.RemoveListener(SetMakeSure);
        }

        /// <summary>
        /// 对消息体进行修改，需要 OnEnabled时调用
        /// </summary>
        public void SetMessage(string needMessage)
        {
            // Registration uses only the type, so a new message needs no re-registration;
            // UpdateState re-evaluates with the new message.
            _NeedMessage = needMessage;
            UpdateState();
        }

        protected override void OnNoticeOn()
        {
            _Notice.gameObject.SetActive(true);
        }

        protected override void OnNoticeOff()
        {
            _Notice.gameObject.SetActive(false);
        }

        #region RedPointUI abstract
        public override RedPointDataCheck GetCondition()
        {
            return new RedPointDataCheck(_NoticeType, _NeedMessage);
        }
        #endregion
    }
}
