// Stand-in for the kit's Particle2DSystem (a 2D particle effect; written from its callers), see README.
using UnityEngine;

// State only: whether it is playing.
public class Particle2DSystem : MonoBehaviour
{
	public bool isPlaying { get; private set; }

	public void Play()
	{
		isPlaying = true;
	}
}
