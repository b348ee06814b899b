// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM here,
// so each call is printed and answers the default value of its type.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Print("new", args);
		}

		public void Call(string methodName, params object[] args) { Print(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Print(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Print(fieldName, null); return default(T); }
		public void Dispose() { }

		protected void Print(string member, object[] args)
		{
			string list = args == null ? "" : "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a ?? "null")) + ")";
			Debug.Log("[java, no VM] " + className + "." + member + list);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
