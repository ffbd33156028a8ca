// Stand-in for Unity's UnityEngine.Assertions namespace, which GradePopupController imports and uses nothing from (engine stand-in, see README).
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
