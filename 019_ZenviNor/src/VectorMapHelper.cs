/*
 * Sums vector deltas into a dictionary keyed by vector and also declares an indexed vector
 * collection interface.
 */
using System.Collections.Generic;
using System.Numerics;

internal static class VectorMapHelper
{
	private static void Accumulate(Dictionary<Vector3, Vector3> map, Vector3 key, Vector3 delta)
	{
		// A delta that fails the FloatChecker test is dropped and leaves the map untouched.
		if (!FloatChecker.dmcc(delta))
		{
			return;
		}
		// A missing key starts from zero.
		if (!map.TryGetValue(key, out var value))
		{
			value = Vector3.Zero;
		}
		map[key] = value + delta;
	}

	public interface IVectorCollection
	{
		int GetCount();

		Vector3 GetVector(int index);

		void SetVector(int index, Vector3 vector);

		IEnumerable<TriangleIndex> GetItems();
	}
}
