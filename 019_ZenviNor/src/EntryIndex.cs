/*
 * Indexes the triangles of every node in a connection graph two ways, by mesh-index key and by
 * position. The constructor walks the graph once and fills both dictionaries, and nothing else
 * here writes them. Dispatch and Update look a key up, then forward to the item each recorded node
 * returns for the stored mesh id, passing the triangle's slot. DispatchAt goes from position to
 * keys to Dispatch, and the IIndexSource members return the same keys as IVectorTransform values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

internal sealed class EntryIndex<TMesh, TTriangleMeshIndex, TItemIndex, TTriangleVertexIndex> : IIndexSource where TTriangleMeshIndex : struct, IVectorTransform where TItemIndex : struct, ISkinWeights where TTriangleVertexIndex : struct, IVertexBuffer
{
	private readonly ConnectionGraph<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> _mapOfTriangleMeshesToItems;

	private readonly int _meshId;

	/// <summary>
	/// Each key maps to every (node, triangle slot) pair that uses it, so the same key found in two
	/// nodes gives two entries.
	/// </summary>
	private readonly Dictionary<TTriangleMeshIndex, List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>>> _trIndicesToItems = new Dictionary<TTriangleMeshIndex, List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>>>();

	/// <summary>
	/// Groups the distinct keys by their position. Vector3 keys must match exactly, so positions
	/// that differ only by float rounding end up in separate lists.
	/// </summary>
	private readonly Dictionary<Vector3, List<TTriangleMeshIndex>> _positionToTrIndices = new Dictionary<Vector3, List<TTriangleMeshIndex>>();

	internal EntryIndex(ConnectionGraph<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> mapOfTriangleMeshesToItems, int meshId)
	{
		_mapOfTriangleMeshesToItems = mapOfTriangleMeshesToItems;
		_meshId = meshId;
		// A key appears once in the position list however many triangles use it, so a key shared
		// by three triangles is visited once by DispatchAt.
		foreach (ConnectionNodeBase<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> item in _mapOfTriangleMeshesToItems.GetNodes())
		{
			for (int j = 0; j < item.GetTriangles().Count; j++)
			{
				// The slot j is stored with the node so that later calls reach this exact triangle
				// again.
				TTriangleMeshIndex meshIndex = item.GetTriangles()[j].MeshIndex;
				if (!_trIndicesToItems.TryGetValue(meshIndex, out List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>> value))
				{
					_trIndicesToItems[meshIndex] = value = new List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>>();
				}
				value.Add(new IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>(item, j));
				if (!_positionToTrIndices.TryGetValue(meshIndex.GetPosition(), out List<TTriangleMeshIndex> value2))
				{
					_positionToTrIndices[meshIndex.GetPosition()] = value2 = new List<TTriangleMeshIndex>();
				}
				// Contains is a linear scan over the keys already filed at this position.
				if (!value2.Contains(meshIndex))
				{
					value2.Add(meshIndex);
				}
			}
		}
	}

	/// <summary>
	/// Returns the dictionary's live key view, not a copy.
	/// </summary>
	public IReadOnlyCollection<TTriangleMeshIndex> GetKeys()
	{
		return _trIndicesToItems.Keys;
	}

	public IReadOnlyList<TTriangleMeshIndex> GetKeysAt(Vector3 position)
	{
		if (!_positionToTrIndices.TryGetValue(position, out List<TTriangleMeshIndex> value))
		{
			// An unknown position gives an empty array rather than null.
			return Array.Empty<TTriangleMeshIndex>();
		}
		return value;
	}

	/// <summary>
	/// Behaves like the three-argument overload with an identity delta; an unknown key does
	/// nothing.
	/// </summary>
	public void Dispatch(TTriangleMeshIndex key, IVisitor visitor)
	{
		if (!_trIndicesToItems.TryGetValue(key, out List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>> value))
		{
			return;
		}
		foreach (IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> item in value)
		{
			item.source.GetItem(_meshId).Accept(item.index, visitor, VertexDelta.Identity());
		}
	}

	public void Dispatch(TTriangleMeshIndex key, IVisitor visitor, VertexDelta delta)
	{
		if (!_trIndicesToItems.TryGetValue(key, out List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>> value))
		{
			return;
		}
		foreach (IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> item in value)
		{
			item.source.GetItem(_meshId).Accept(item.index, visitor, delta);
		}
	}

	public void Update(TTriangleMeshIndex key, Change<TTriangleMeshIndex, TTriangleVertexIndex, EmptyAccessor> change)
	{
		if (!_trIndicesToItems.TryGetValue(key, out List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>> value))
		{
			return;
		}
		foreach (IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> item in value)
		{
			item.source.GetItem(_meshId).Apply(item.index, change);
		}
	}

	/// <summary>
	/// This never re-keys the dictionaries, so the triangles stay filed under key. Each change
	/// pairs newKey with that triangle's current vertex index, which keeps the vertex part and
	/// replaces only the mesh index.
	/// </summary>
	public void Update(TTriangleMeshIndex key, TTriangleMeshIndex newKey)
	{
		if (!_trIndicesToItems.TryGetValue(key, out List<IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex>> value))
		{
			return;
		}
		foreach (IndexedSource<TMesh, TTriangleMeshIndex, TTriangleVertexIndex, TItemIndex> item in value)
		{
			TTriangleVertexIndex vertexIndex = item.source.GetTriangles()[item.index].VertexIndex;
			item.source.GetItem(_meshId).Apply(item.index, new Change<TTriangleMeshIndex, TTriangleVertexIndex, EmptyAccessor>(in newKey, in vertexIndex));
		}
	}

	public IReadOnlyCollection<Vector3> GetPositions()
	{
		return _positionToTrIndices.Keys;
	}

	IReadOnlyCollection<IVectorTransform> IIndexSource.GetTransforms()
	{
		// Casting each struct key to the interface boxes it, and every call builds a new list.
		return _trIndicesToItems.Keys.Cast<IVectorTransform>().ToList();
	}

	IReadOnlyList<IVectorTransform> IIndexSource.GetTransformsAt(Vector3 position)
	{
		if (!_positionToTrIndices.TryGetValue(position, out List<TTriangleMeshIndex> value))
		{
			return Array.Empty<IVectorTransform>();
		}
		return value.Cast<IVectorTransform>().ToList();
	}

	/// <summary>
	/// Keys are visited in the order the constructor first met them, each with an identity delta.
	/// </summary>
	public void DispatchAt(Vector3 position, IVisitor visitor)
	{
		if (!_positionToTrIndices.TryGetValue(position, out List<TTriangleMeshIndex> value))
		{
			return;
		}
		foreach (TTriangleMeshIndex item in value)
		{
			Dispatch(item, visitor, VertexDelta.Identity());
		}
	}

	public void DispatchAt(Vector3 position, IVisitor visitor, VertexDelta delta)
	{
		if (!_positionToTrIndices.TryGetValue(position, out List<TTriangleMeshIndex> value))
		{
			return;
		}
		foreach (TTriangleMeshIndex item in value)
		{
			Dispatch(item, visitor, delta);
		}
	}
}
