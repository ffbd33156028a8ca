// Stand-in for Unity's UnityEngine.LayerMask; the layer names come from the host's project settings (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		internal static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

		public int value;

		public static int NameToLayer(string name)
		{
			int layer;
			return s_layers.TryGetValue(name, out layer) ? layer : -1;
		}

		public static int GetMask(params string[] names)
		{
			int mask = 0;
			foreach (string n in names)
			{
				int layer = NameToLayer(n);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
	}
}
