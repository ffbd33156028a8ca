// Stand-in for Unity's UnityEngine.AndroidJavaClass: there is no Java VM here; reaching it is a fault (engine stand-in, see README).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw NoJava(className); }
	}
}
