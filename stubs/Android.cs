// Stand-in for Unity's bridge to Android's Java runtime (AndroidJavaObject, AndroidJavaClass).
// It knows the share intent that the game builds: Intent's constants and setters, and the
// activity's startActivity, which prints what it shares.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "putExtra") fields[(string)args[0]] = args[1];
            else fields[methodName.Replace("set", "").ToLower()] = args[0];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            var intent = (AndroidJavaObject)args[0];
            System.Console.WriteLine("android: " + methodName + " " + string.Join(" ", intent.fields.Select(f => f.Key + "=" + f.Value)));
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer") return (T)(object)new AndroidJavaObject("android.app.Activity");
            string suffix = fieldName.Substring(fieldName.IndexOf('_') + 1);
            return (T)(object)("android.intent." + (fieldName.StartsWith("ACTION") ? "action." : "extra.") + suffix);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
