/// <summary>
/// Quantizes fixed-length float vectors to integers, using one minimum per component and a single
/// range shared by all components. ComputeRange derives these settings from the data once, or
/// Assign or TryProcess supplies them. Encode then subtracts each minimum and scales the result
/// into 0 to 2^BitCount − 1. Initialize and TryProcess write and read the settings in a store as
/// bit count, minimums, range. WriteData emits minimums, range, then the bit count as a byte.
/// </summary>
internal sealed class VertexQuantizer : RecordBuilder
{
	public float[] Minimums;

	public float Range;

	/// <summary>
	/// -1 means no settings yet: ComputeRange proceeds only in that state, and WriteData writes
	/// only once it has changed.
	/// </summary>
	public int BitCount = -1;

	public override DataKind2 CreateStream()
	{
		return DataKind2.Quantized;
	}

	public override bool TryProcess(DataAccessor accessor)
	{
		TrackedValueStore store = accessor.GetOwner();
		if (store == null || store.Kind != DataKind2.Quantized)
		{
			return NumericHelpers.AlwaysFalse();
		}
		// Fields sit at 4-byte steps: with 3 components, the bit count is at 0, the minimums at 4,
		// 8 and 12, and the range at 16.
		int offset = 0;
		BitCount = store.GetIndex(offset);
		offset += 4;
		Minimums = new float[accessor.Index()];
		for (int i = 0; i < accessor.Index(); i++)
		{
			Minimums[i] = store.GetValue(offset);
			offset += 4;
		}
		Range = store.GetValue(offset);
		return true;
	}

	/// <summary>
	/// Minimums must already be set, by ComputeRange, Assign or TryProcess, before this runs.
	/// </summary>
	public override void Initialize(TrackedValueStore store)
	{
		store.Kind = DataKind2.Quantized;
		store.SetInteger(BitCount);
		int index = 0;
		while (true)
		{
			if (index < Minimums.Length)
			{
				store.SetFloat(Minimums[index]);
				index++;
				continue;
			}
			store.SetFloat(Range);
			break;
		}
	}

	public void Assign(int bitCount, float[] minimums, int count, float range)
	{
		BitCount = bitCount;
		// Cloned so later changes to the caller's array do not alter the stored minimums.
		Minimums = (float[])minimums.Clone();
		Range = range;
	}

	public bool ComputeRange(DataAccessor accessor, int bitCount)
	{
		if (BitCount != -1)
		{
			return NumericHelpers.AlwaysFalse();
		}
		BitCount = bitCount;
		int dimension = accessor.Index();
		Range = 0f;
		Minimums = new float[dimension];
		int row;
		float[] maximums = new float[dimension];
		float[] values = new float[dimension];
		// Row 0 is read without a count check to seed the minimums and maximums, so the accessor
		// is expected to hold at least one row.
		accessor.ReadElements(0, values);
		accessor.ReadElements(0, Minimums);
		accessor.ReadElements(0, maximums);
		for (row = 1; row < accessor.GetCount(); row++)
		{
			accessor.ReadElements(row, values);
			for (int i = 0; i < dimension; i++)
			{
				if (Minimums[i] > values[i])
				{
					Minimums[i] = values[i];
				}
				if (maximums[i] < values[i])
				{
					maximums[i] = values[i];
				}
			}
		}
		// Range is the widest component extent: rows (0,5) and (4,6) give extents 4 and 1, so
		// Range is 4.
		for (int j = 0; j < dimension; j++)
		{
			float extent = maximums[j] - Minimums[j];
			if (extent > Range)
			{
				Range = extent;
			}
		}
		// Data with no spread gets Range 1 instead of 0.
		if (NumericHelpers.IsZero(Range))
		{
			Range = 1f;
		}
		return true;
	}

	public bool WriteData(BitWriter9 writer)
	{
		if (BitCount != -1)
		{
			writer.Write(Minimums);
			writer.Write(Range);
			writer.Write((byte)BitCount);
			return true;
		}
		return NumericHelpers.AlwaysFalse();
	}

	public DataAccessor Encode(DataAccessor accessor, int count)
	{
		int dimension = accessor.Index();
		DataAccessor result = CreateDescriptor(count, dimension, 0, accessor, true);
		int offset = result.Order();
		// For example, BitCount 10 gives a maxValue of 1023.
		int maxValue = (1 << BitCount) - 1;
		PixelScale scale = new PixelScale(Range, maxValue);
		float[] values = new float[dimension];
		for (int i = 0; i < count; i++)
		{
			int index = accessor.MapIndex(i);
			accessor.ReadElements(index, values);
			for (int component = 0; component < dimension; component++)
			{
				int value = scale.ToPixels(values[component] - Minimums[component]);
				result.GetBuffer().WriteInt32(offset, value);
				offset += 4;
			}
		}
		return result;
	}

	/// <summary>
	/// Works like the count overload, but reads only the rows listed in indices and passes start on
	/// to the descriptor.
	/// </summary>
	public DataAccessor Encode(DataAccessor accessor, int[] indices, int start)
	{
		int count = indices.Length;
		int dimension = accessor.Index();
		DataAccessor result = CreateDescriptor(count, dimension, start, accessor, true);
		int offset = result.Order();
		int maxValue = (1 << BitCount) - 1;
		PixelScale scale = new PixelScale(Range, maxValue);
		float[] values = new float[dimension];
		for (int i = 0; i < indices.Length; i++)
		{
			int index = accessor.MapIndex(indices[i]);
			accessor.ReadElements(index, values);
			for (int component = 0; component < dimension; component++)
			{
				int value = scale.ToPixels(values[component] - Minimums[component]);
				result.GetBuffer().WriteInt32(offset, value);
				offset += 4;
			}
		}
		return result;
	}
}
