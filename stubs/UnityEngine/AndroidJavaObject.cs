// Stand-in for Unity's UnityEngine.AndroidJavaObject: there is no Java VM here; reaching it is a fault (engine stand-in, see README).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw NoJava(className); }
		internal AndroidJavaObject() { }

		internal static Exception NoJava(string what) { return new PlatformNotSupportedException("No Android here: " + what); }

		public void Call(string methodName, params object[] args) { throw NoJava(methodName); }
		public T Call<T>(string methodName, params object[] args) { throw NoJava(methodName); }
		public T GetStatic<T>(string fieldName) { throw NoJava(fieldName); }
		public void Dispose() { }
	}
}
