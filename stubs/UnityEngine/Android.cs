// Stand-in for the device (UnityEngine's AndroidJavaClass and AndroidJavaObject). The
// com.unity3d.player.UnityPlayer currentActivity stands for the payment SDK's activity: its calls
// are logged and never answered, so nothing is ever paid; the channel id comes from GAME_CHANNEL_ID.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) => Debug.Log("Java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (typeof(T) == typeof(string) && className == "currentActivity" && methodName == "GetGameChannelId")
                return (T)(object)(Environment.GetEnvironmentVariable("GAME_CHANNEL_ID") ?? "0");
            return default;
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("currentActivity");
            Debug.Log("Java " + className + "." + fieldName);
            return null;
        }
    }
}
