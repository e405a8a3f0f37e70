/*
 * Reads polygon faces from an index array and a flat xyz position array, then merges them into
 * shared output lists. TryReadFace advances a caller-owned offset. In non-flat mode a face is a
 * count followed by that many vertex indices. In flat mode each call builds one triangle from the
 * current entry and earlier ones. AppendLoop then writes each face as count-prefixed vertex ids
 * into a shared vertex map, index list and undirected edge set.
 */
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

internal sealed class VertexLoop2

{
	private readonly List<IndexedPoint> points;

	private VertexLoop2(List<IndexedPoint> face)
	{
		this.points = face;
	}

	internal static bool TryReadFace(float[] meshPositions, int[] gltfIndices, bool flat, ref int offset, out VertexLoop2 face)
	{
		// Any exception, such as a negative vertex or an offset too small for the look-back in
		// flat mode, turns into false with face null. The offset may already have moved by then.
		face = null;
		try
		{
			if (!flat)
			{
				if (offset >= (int)gltfIndices.Length)
				{
					return false;
				}
				else
				{
					int countPosition = offset;
					offset = countPosition + 1;
					// The sign of the count is dropped. For indices {3, 0, 1, 2} at offset 0, the
					// count is 3, vertices 0, 1 and 2 are read, and offset ends at 4.
					int count = Math.Abs(gltfIndices[countPosition]);
					if (offset + count - 1 >= (int)gltfIndices.Length)
					{
						return false;
					}
					else
					{
						List<IndexedPoint> loop = new List<IndexedPoint>();
						for (int i = 0; i < count; i++)
						{
							int[] indices = gltfIndices;
							int position = offset;
							offset = position + 1;
							int vertex = indices[position];
							// Vertex v occupies positions 3v to 3v + 2 in meshPositions.
							if (vertex * 3 + 2 >= (int)meshPositions.Length)
							{
								return false;
							}
							float x = meshPositions[vertex * 3];
							float y = meshPositions[vertex * 3 + 1];
							float z = meshPositions[vertex * 3 + 2];
							loop.Add(new IndexedPoint(vertex, new Point3D((double)x, (double)y, (double)z)));
						}
						face = new VertexLoop2(loop);
					}
				}
			}
			else if (offset >= (int)gltfIndices.Length)
			{
				return false;
			}
			else
			{
				int current = gltfIndices[offset];
				int first = 0;
				int second = 0;
				int third = 0;
				// A non-positive entry makes a triangle with the very first index and the previous
				// entry, taking its negation as the third vertex. A positive entry uses the two
				// preceding entries. For {0, 1, 2, -3} at offset 3 the triangle is 0, 2, 3.
				if (current <= 0)
				{
					first = gltfIndices[0];
					second = gltfIndices[offset - 1];
					third = -current;
				}
				else
				{
					first = gltfIndices[offset - 2];
					second = gltfIndices[offset - 1];
					third = current;
				}
				if (first * 3 + 2 >= (int)meshPositions.Length || second * 3 + 2 >= (int)meshPositions.Length || third * 3 + 2 >= (int)meshPositions.Length)
				{
					return false;
				}
				else
				{
					List<IndexedPoint> triangle = new List<IndexedPoint>()
					{
						new IndexedPoint(first, new Point3D((double)meshPositions[first * 3], (double)meshPositions[first * 3 + 1], (double)meshPositions[first * 3 + 2])),
						new IndexedPoint(second, new Point3D((double)meshPositions[second * 3], (double)meshPositions[second * 3 + 1], (double)meshPositions[second * 3 + 2])),
						new IndexedPoint(third, new Point3D((double)meshPositions[third * 3], (double)meshPositions[third * 3 + 1], (double)meshPositions[third * 3 + 2]))
					};
					face = new VertexLoop2(triangle);
					// Flat mode consumes exactly one entry per triangle.
					offset = offset + 1;
				}
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Removes consecutive repeats and closes the loop by repeating the first point. Loops with
	/// fewer than three distinct points are skipped. It writes the distinct count, then the ids of
	/// loop[1] onward, ending with loop[0]. For triangle a, b, c it writes 3, b, c, a. New points
	/// get the next id in first-seen order.
	/// </summary>
	internal void AppendLoop(List<int> indicesList, Dictionary<string, Tuple<int, int>> validEdges, Dictionary<IndexedPoint, int> verMap)
	{
		List<IndexedPoint> loop = new List<IndexedPoint>();
		foreach (IndexedPoint point in this.points)
		{
			if (loop.Count <= 0 || !(loop[loop.Count - 1] == point))
			{
				loop.Add(point);
			}
		}
		if (loop.Count > 0 && loop[0] != loop[loop.Count - 1])
		{
			loop.Add(loop[0]);
		}
		if (loop.Count <= 3)
		{
			return;
		}
		indicesList.Add(loop.Count - 1);
		// loop[0] needs an id before the loop, because the first edge key reads it.
		if (!verMap.ContainsKey(loop[0]))
		{
			verMap.Add(loop[0], verMap.Count);
		}
		for (int i = 1; i < loop.Count; i++)
		{
			if (!verMap.TryGetValue(loop[i], out int value))
			{
				indicesList.Add(verMap.Count);
				verMap.Add(loop[i], verMap.Count);
			}
			else
			{
				indicesList.Add(value);
			}
			string edgeKey = string.Format("{0}|{1}", verMap[loop[i - 1]], verMap[loop[i]]);
			// The swapped key lets an edge already stored in either direction be recognised, so
			// each undirected edge is added once.
			string reverseKey = string.Format("{1}|{0}", verMap[loop[i - 1]], verMap[loop[i]]);
			if (!validEdges.ContainsKey(edgeKey) && !validEdges.ContainsKey(reverseKey))
			{
				validEdges.Add(edgeKey, new Tuple<int, int>(verMap[loop[i - 1]], verMap[loop[i]]));
			}
		}
	}
}
