/*
 * Reads the total sign-in days kept in the saved play state.
 */
namespace Sign
{
    /// <summary>
    /// 签到
    /// </summary>
    public class SignCtrl : Singleton<SignCtrl>
    {
        public int GetTotalSign()
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.TotalSignDays;
        }
    }
}
