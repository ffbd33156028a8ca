// Stand-in for the kit's Particle2DUGUI (a 2D particle effect on a canvas; written from its callers), see README.
using UnityEngine;

// State only: whether it is playing.
public class Particle2DUGUI : MonoBehaviour
{
	public bool isPlaying { get; private set; }

	public void Play()
	{
		isPlaying = true;
	}
}
