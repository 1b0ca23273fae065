// Stand-in for Unity's bridge to Android's Java classes, which needs a device: the calls that MyShare
// makes to send a share intent. startActivity prints the chooser's title and the intent's extras; the
// app loses its focus and gets it back on the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className) { }

        /// <summary>setAction, setType and putExtra keep their value and return the intent.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            values[methodName == "putExtra" ? (string)args[0] : methodName.Substring(3)] = args.Last();
            return (T)(object)this;
        }

        /// <summary>startActivity, with a chooser.</summary>
        public void Call(string methodName, params object[] args)
        {
            AndroidJavaObject chooser = (AndroidJavaObject)args[0];
            AndroidJavaObject intent = (AndroidJavaObject)chooser.values["intent"];
            Debug.Log("startActivity " + chooser.values["title"] + string.Concat(intent.values.Select(v => "\n  " + v.Key + ": " + v.Value)));
            Engine.Focus(false);
            Engine.Later(() => Engine.Focus(true));
        }

        /// <summary>A constant reads as its own name; currentActivity is the app's activity.</summary>
        public T GetStatic<T>(string fieldName) => (T)(fieldName == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : (object)fieldName);

        /// <summary>createChooser, for an intent and a title.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent");
            chooser.values["intent"] = args[0];
            chooser.values["title"] = args[1];
            return (T)(object)chooser;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
