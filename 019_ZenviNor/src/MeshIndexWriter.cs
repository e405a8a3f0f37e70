/// <summary>
/// Maps mesh points to indices through an index table and a bucket array. It also checks that the
/// index table holds every expected entry before trimming it.
/// </summary>
internal sealed class MeshIndexWriter<T0> : IndexResultCollector where T0 : ValueSource2
{
	private IPool<T0> indexTable;

	private TriangleMesh mesh;

	private EncoderState state;

	private IntStack selection;

	public MeshIndexWriter(TriangleMesh mesh, EncoderState state)
	{
		this.mesh = mesh;
		this.state = state;
	}

	public void SetIndexTable(IPool<T0> table)
	{
		indexTable = table;
	}

	public void SetSelection(IntStack stack)
	{
		selection = stack;
	}

	public override bool IsSupported(DataAccessor accessor)
	{
		int triangle;
		int[] corners;
		int mappedIndex;
		T0 source = indexTable.__n0f114097feebe3755fb68b42();
		accessor.ResizeIndexMap(mesh.GetPointCount());
		int triangleCount = mesh.GetTriangleCount();
		int pointCount = mesh.GetPointCount();
		corners = new int[3];
		triangle = 0;
		while (triangle < triangleCount)
		{
			mesh.GetTriangle(triangle, corners);
			for (int i = 0; i < 3; i++)
			{
				int point = corners[i];
				// Each triangle corner has slot 3 * triangle + i, and its item is looked up in
				// state.Buckets. A point shared by several triangles keeps the value from its last
				// corner.
				int item = source.GetItemSize(3 * triangle + i);
				mappedIndex = state.Buckets[item];
				if (mappedIndex >= pointCount)
				{
					// A mapped index at or past the point count ends the walk at once, leaving the
					// accessor partly filled.
					return NumericHelpers.AlwaysFalse();
				}
				accessor.SetMappedIndex(point, mappedIndex);
			}
			triangle++;
		}
		return true;
	}

	protected override bool BuildIndices()
	{
		indexTable.Clear();
		// With a selection, every selected index must be present; without one, every multiple of
		// three below 3 * count must be. Any miss returns before Trim.
		if (selection != null)
		{
			for (int i = 0; i < selection.bwwa(); i++)
			{
				if (!ContainsIndex(selection[i]))
				{
					return false;
				}
			}
		}
		else
		{
			int count = indexTable.__n0f114097feebe3755fb68b42().GetCount();
			for (int j = 0; j < count; j++)
			{
				if (!ContainsIndex(3 * j))
				{
					return false;
				}
			}
		}
		indexTable.Trim();
		return true;
	}

	private bool ContainsIndex(int index)
	{
		return indexTable.Contains(index);
	}
}
