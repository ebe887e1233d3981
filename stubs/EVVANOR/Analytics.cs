// Stand-in for the EVVANOR SDK's analytics adapters (ByteDance and GDT action tracking): analytics is a
// service that is not rebuilt here; each call logs its name and arguments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EVVANOR
{
    public class BDTrackAdapter
    {
        static void Log(string method, params object[] args) => Debug.Log("BDTrackAdapter." + method + "(" + string.Join(", ", args) + ")");

        public static void InitBDTrack(string appId, string channel, bool showLog) => Log("InitBDTrack", appId, channel, showLog);
        public static void registerEvent(string method) => Log("registerEvent", method);
        public static void loginEventByMethod(string method) => Log("loginEventByMethod", method);
        public static void updateLevelEventWithLevel(int level) => Log("updateLevelEventWithLevel", level);
        public static void questEventWithQuestID(string id, string type, string name, int result, string desc) =>
            Log("questEventWithQuestID", id, type, name, result, desc);
        public static void checkoutEvent(string type, string name, string id, int count, int virtualCurrency) =>
            Log("checkoutEvent", type, name, id, count, virtualCurrency);
        public static void purchaseEvent(string type, string name, string id, int count, string channel, int success) =>
            Log("purchaseEvent", type, name, id, count, channel, success);
        public static void EventV3(string eventName, Dictionary<string, string> args) =>
            Log("EventV3", eventName, args == null ? "null" : "{" + string.Join(", ", args.Select(p => p.Key + "=" + p.Value)) + "}");
    }

    public class GDTActionTrackAdapter
    {
        static void Log(string method, params object[] args) => Debug.Log("GDTActionTrackAdapter." + method + "(" + string.Join(", ", args) + ")");

        public static void initGDTAction(string actionSetId, string secretKey, bool showLog) => Log("initGDTAction", actionSetId, secretKey, showLog);
        public static void registerEventByMethod(string method) => Log("registerEventByMethod", method);
        public static void loginEventByMethod(string method) => Log("loginEventByMethod", method);
        public static void reportBindSocialAccountEventByMethod(string method) => Log("reportBindSocialAccountEventByMethod", method);
        public static void reportFinishQuestActionWithQuestID(string id, string type, string name, int number, string desc) =>
            Log("reportFinishQuestActionWithQuestID", id, type, name, number, desc);
        public static void reportCreateRoleActionWithRole(string role) => Log("reportCreateRoleActionWithRole", role);
        public static void reportUpgradeLevelActionWithLevel(int level) => Log("reportUpgradeLevelActionWithLevel", level);
        public static void reportViewContentActionWithContentType(string type, string name, string id) =>
            Log("reportViewContentActionWithContentType", type, name, id);
        public static void reportAddingToCartActionWithContentType(string type, string name, string id, int count) =>
            Log("reportAddingToCartActionWithContentType", type, name, id, count);
        public static void reportCheckoutActionWithContentType(string type, string name, string id, int count, bool isVirtual, string virtualType, string currency) =>
            Log("reportCheckoutActionWithContentType", type, name, id, count, isVirtual, virtualType, currency);
        public static void reportPurchaseActionWithContentType(string type, string name, string id, int count, string channel, string currency, int value) =>
            Log("reportPurchaseActionWithContentType", type, name, id, count, channel, currency, value);
        public static void reportAddPaymentChannelActionWithChannel(string channel) => Log("reportAddPaymentChannelActionWithChannel", channel);
        public static void reportRateActionWithRate(float rate) => Log("reportRateActionWithRate", rate);
        public static void reportShareActionWithChannel(string channel) => Log("reportShareActionWithChannel", channel);
    }
}
