// Stand-in for Unity's UnityEngine.TextAsset (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}
}
