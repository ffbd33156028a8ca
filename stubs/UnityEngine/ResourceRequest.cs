// Stand-in for Unity's UnityEngine.ResourceRequest: done on the next frame (engine stand-in, see README).
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;

		public Object asset { get { return m_asset; } }
	}
}
