// Stand-in for Unity's UnityEngine.YieldInstruction (engine stand-in, see README).
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
