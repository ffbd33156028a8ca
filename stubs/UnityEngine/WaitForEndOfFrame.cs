// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
