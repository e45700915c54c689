// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): a device with no Java
// behind it. Every Java call is recorded in AndroidJavaObject.Calls for the host; results are blank: numbers 0, bool
// false, string null, objects new stand-ins named after where they came from, unless the host set an answer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		// One recorded Java call. Kind is "new", "Call", "CallStatic", "Get", "GetStatic", "Set" or "SetStatic";
		// Name is the method or field ("<init>" for a constructor); Args are the arguments as passed (a Set's value).
		public sealed class JavaCall
		{
			public readonly string Kind;
			public readonly string ClassName;
			public readonly string Name;
			public readonly object[] Args;

			internal JavaCall(string kind, string className, string name, object[] args)
			{
				Kind = kind;
				ClassName = className;
				Name = name;
				Args = args;
			}

			public override string ToString()
			{
				return Kind + " " + ClassName + "." + Name + "(" + string.Join(", ", Args) + ")";
			}
		}

		// Every Java call so far, oldest first (host hook).
		public static readonly List<JavaCall> Calls = new List<JavaCall>();

		// What the device answers to a method or field of that name instead of the blank result, e.g. ["hasInstalledApp"] = 1
		// (host hook).
		public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

		public static void ClearCalls()
		{
			Calls.Clear();
		}

		// The Java class this object stands for, e.g. "android.content.Intent" or "<result of getSystemService>" (host hook).
		public string JavaClassName { get; }

		public AndroidJavaObject(string className, params object[] args)
			: this(className, false)
		{
			Record("new", "<init>", args);
		}

		// An object or class that Java already has: no constructor call.
		internal AndroidJavaObject(string className, bool existing)
		{
			JavaClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Record("Call", methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record("Call", methodName, args);
			return Result<T>(methodName, "<result of " + methodName + ">");
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record("CallStatic", methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record("CallStatic", methodName, args);
			return Result<T>(methodName, "<result of " + methodName + ">");
		}

		public T GetStatic<T>(string fieldName)
		{
			Record("GetStatic", fieldName, null);
			return Result<T>(fieldName, "<value of " + fieldName + ">");
		}

		public void Dispose()
		{
		}

		void Record(string kind, string name, object[] args)
		{
			args = args ?? new object[0];
			Calls.Add(new JavaCall(kind, JavaClassName, name, args));
			// The device's UI thread runs a posted runnable at once.
			if (name == "runOnUiThread")
			{
				foreach (object arg in args)
				{
					if (arg is AndroidJavaRunnable runnable)
					{
						runnable();
					}
				}
			}
		}

		static T Result<T>(string name, string className)
		{
			if (Answers.TryGetValue(name, out object answer))
			{
				return (T)answer;
			}
			if (typeof(T).IsAssignableFrom(typeof(AndroidJavaObject)))
			{
				return (T)(object)new AndroidJavaObject(className, true);
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className, true)
		{
		}
	}
}
