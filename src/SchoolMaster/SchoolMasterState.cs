using System;

namespace SchoolMaster
{
    /// <summary>
    /// Seconds remaining; the controller clamps it at zero.
    /// </summary>
    [Serializable]
    public class SchoolMasterState
    {
        /// <summary>
        /// 总计的倒计时 秒为单位
        /// </summary>
        public int TotalCountDown;
    }
}
