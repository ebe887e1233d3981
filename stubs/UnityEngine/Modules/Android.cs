// Stand-in for UnityEngine's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException).
// The "device" is a small explicit table: UnityPlayer.currentActivity, the activity's getPackageManager(),
// and a package manager that knows no other installed app, so getPackageInfo throws NameNotFoundException.
// Any other class, field or method throws AndroidJavaException as a missing one would on a device.
using System;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        const string Activity = "com.unity3d.player.UnityPlayerActivity";
        const string PackageManager = "android.content.pm.PackageManager";

        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className != UnityPlayer)
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            m_ClassName = className;
        }

        private AndroidJavaObject(string className, bool known)
        {
            m_ClassName = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_ClassName == UnityPlayer && fieldName == "currentActivity")
                return As<FieldType>(new AndroidJavaObject(Activity, true));
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (m_ClassName == Activity && methodName == "getPackageManager")
                return As<ReturnType>(new AndroidJavaObject(PackageManager, true));
            if (m_ClassName == PackageManager && methodName == "getPackageInfo" && args.Length == 2)
                throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
        }

        static T As<T>(object value)
        {
            if (value is T result)
                return result;
            throw new AndroidJavaException("java.lang.ClassCastException: " + value.GetType().Name + " is not " + typeof(T).Name);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
