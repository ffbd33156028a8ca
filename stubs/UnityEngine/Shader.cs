// Stand-in for Unity's UnityEngine.Shader: found by its name, state only (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		Shader() { }

		/// <summary>
		/// Never null here, unlike Unity, which gives null for unknown names.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}
}
