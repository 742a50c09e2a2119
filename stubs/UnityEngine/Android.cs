// Stand-in for the game's Android activity and the ad SDK behind it. Nothing runs on a device: the
// activity keeps each call, answers what the host set for a method, and never calls back by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        #region 变量
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
        public readonly Dictionary<string, object> answers = new Dictionary<string, object>();
        #endregion

        #region 方法
        public void Call(string methodName, params object[] args)
        {
            calls.Add(new KeyValuePair<string, object[]>(methodName, args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            object answer;
            return answers.TryGetValue(methodName, out answer) ? (T)answer : default(T);
        }

        public void Dispose()
        {
        }
        #endregion
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>
        /// The current activity, there only on Android.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return Application.platform == RuntimePlatform.Android ? (T)(object)Host.activity : default(T);
        }
    }
}
