// Stand-in for the EVVANOR SDK's billing and local notifications: billing is a service that is not
// rebuilt here and always answers unpaid; only a test's own call may set AnswerPaidForTest. No
// notification is ever clicked on this stand-in device.
using System;
using UnityEngine;

namespace EVVANOR
{
    public class IAPResult
    {
        public string ID;
    }

    public class IAPManager
    {
        static IAPManager instance;
        public static IAPManager Instance => instance ??= new IAPManager();

        public Action<bool, IAPResult> OnExtraGameData;

        public bool AnswerPaidForTest;

        public void BuyProduct(int productId, Action<bool, IAPResult> callback)
        {
            Debug.Log("IAPManager.BuyProduct(" + productId + "): " + (AnswerPaidForTest ? "paid" : "unpaid"));
            callback?.Invoke(AnswerPaidForTest, new IAPResult { ID = productId.ToString() });
        }
    }

    public class LocalNotification
    {
        public static Action<int> OnNotificationClick;
    }
}
