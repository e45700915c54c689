// Stand-in for Unity's AndroidJavaProxy: a C# object that implements a Java interface. The host plays the Java side by
// calling Invoke, which runs the proxy's C# method of that name (public or not), as Unity does.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = new AndroidJavaClass(javaInterface);
		}

		// Runs the nearest instance method named methodName whose parameters take args; its result if it is a Java
		// object, else null.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = GetType(); t != typeof(AndroidJavaProxy); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(flags))
				{
					if (method.Name == methodName && Accepts(method.GetParameters(), args))
					{
						return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as AndroidJavaObject;
					}
				}
			}
			throw new Exception("No such proxy method: " + javaInterface.JavaClassName + "." + methodName);
		}

		static bool Accepts(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < args.Length; i++)
			{
				Type p = parameters[i].ParameterType;
				bool fits = args[i] == null
					? !p.IsValueType || Nullable.GetUnderlyingType(p) != null
					: p.IsInstanceOfType(args[i]);
				if (!fits)
				{
					return false;
				}
			}
			return true;
		}
	}
}
