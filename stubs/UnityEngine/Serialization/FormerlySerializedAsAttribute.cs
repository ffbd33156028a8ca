// Stand-in for Unity's UnityEngine.Serialization namespace, which SpriteCollisionTriggerTool imports and uses nothing from (engine stand-in, see README).
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
	}
}
