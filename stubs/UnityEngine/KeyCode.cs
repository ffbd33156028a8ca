// Stand-in for Unity's UnityEngine.KeyCode (engine stand-in, see README).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}
}
