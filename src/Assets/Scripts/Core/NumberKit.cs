/*
 * Draws without repeats by removing each picked number from a list of the range.
 */
using System.Collections.Generic;

public static class NumberKit
{
	// n different numbers from min to max, both included
	public static List<int> GetNRandomFromZone(int n, int min, int max)
	{
		List<int> zone = new List<int>();
		for (int i = min; i <= max; i++)
		{
			zone.Add(i);
		}
		List<int> picked = new List<int>();
		// Stops early when the range runs out: n of 5 over 1 to 3 gives all three numbers,
		// shuffled.
		while (picked.Count < n && zone.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, zone.Count);
			picked.Add(zone[index]);
			zone.RemoveAt(index);
		}
		return picked;
	}
}
