/*
 * Holds several small internal helpers. GrayRowExpander widens rows of two-byte samples into three
 * equal bytes per pixel, and BufferCloner builds a new ImageBuffer from an existing one.
 * BicubicKernel supplies a cubic weight function with support 2, and IndexedLink keeps a target
 * and a sort key on top of a parent state. EntrySerializer, RecordSerializer2 and
 * HeaderStreamWriter each cast the incoming record to one concrete type and write its fields in a
 * fixed order, which readers must follow.
 */
#region	|| class GrayRowExpander ||

internal sealed class GrayRowExpander : BitPackedCodecBase
{
	#region || constructor GrayRowExpander ||

	public GrayRowExpander()
	{
	} // Ctor GrayRowExpander

	#endregion

	#region || Protected methods ||

	/// <summary>
	/// Only the first byte of every two-byte source sample is read, and it is written three times.
	/// For example, with width 2 and a row of bytes 10, a, 20, b, the target gets
	/// 10,10,10,20,20,20.
	/// </summary>
	protected override void ProcessBlock(byte[] source, int sourceOffset, int c, int width, int rows, byte[] target, int targetOffset, int targetStride)
	{
		for (int row = 0; row < rows; row++)
		{
			// Each source row starts RowBytes apart, while target rows are targetStride apart, so
			// the two buffers may use different row padding.
			int rowStart = sourceOffset + this.RowBytes * row;
			int targetIndex = row * targetStride + targetOffset;
			int sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte gray = source[sourceIndex];
				target[targetIndex++] = gray;
				target[targetIndex++] = gray;
				target[targetIndex++] = gray;
				sourceIndex += 2;
			}
		}
	}

	#endregion

} // class GrayRowExpander

#endregion

#region	|| class BufferCloner ||

internal static class BufferCloner
{
	#region || Internal methods ||

	public static ImageBuffer Clone(ImageBuffer source)
	{
		ImageBuffer copy = new ImageBuffer();
		// The values pass through ValueNormalizer before being stored in the copy.
		copy.SetValues(ValueNormalizer.NormalizeAll(source.GetValues()));
		// The weights go into a fresh array of the same length, so changing the clone's weights
		// leaves the source untouched.
		float[] weights = new float[source.GetWeights().Length];
		System.Array.Copy((System.Array)source.GetWeights(), (System.Array)weights, source.GetWeights().Length);
		copy.SetWeights(weights);

		return copy;
	}

	#endregion

} // class BufferCloner

#endregion

#region	|| class BicubicKernel ||

internal sealed class BicubicKernel : ResampleFilter2
{
	#region || constructor BicubicKernel ||

	public BicubicKernel()
	{
		// The kernel is zero for |x| >= 2, so sampling needs two neighbours on each side.
		this.SetSupport(2.0);
	} // Ctor BicubicKernel

	#endregion

	#region || Overriden methods ResampleFilter2 ||

	/// <summary>
	/// The coefficients match the Mitchell–Netravali cubic with B = C = 1/3. For example, x = 0
	/// gives 5.333/6 ≈ 0.889. At x = 1 both branches give 0.333/6 ≈ 0.056, so the curve is
	/// continuous there.
	/// </summary>
	public override double Evaluate(double x)
	{
		if (x < 0.0)
		{
			x = -x;
		}
		double squared = x * x;
		if (x < 1.0)
		{
			x = (7.0 * (x * squared)) + (-12.0 * squared) + 5.333333333333333;

			return x / 6.0;
		}
		else if (x < 2.0)
		{
			x = (-2.3333333333333335 * (x * squared)) + (12.0 * squared) + (-20.0 * x) + 10.666666666666666;

			return x / 6.0;
		}

		return 0.0;
	}

	#endregion

} // class BicubicKernel

#endregion

#region	|| class EntrySerializer ||

internal sealed class EntrySerializer : RecordWriterBase
{
	#region || constructor EntrySerializer ||

	public EntrySerializer()
	{
	} // Ctor EntrySerializer

	#endregion

	#region || Overriden methods EntrySerializer ||

	internal override void Serialize(Record3 record, System.IO.BinaryWriter writer)
	{
		EntityRecord entity = (EntityRecord)(object)record;

		// Kind and mode are written as 32-bit unsigned values before the value. The same kind then
		// sets up the FlagsWriter that writes the content.
		writer.Write((uint)entity.GetKind());
		writer.Write((uint)(int)entity.GetMode());
		writer.Write(entity.GetValue());

		new FlagsWriter(entity.GetKind()).WriteFields(entity.GetContent(), writer);
	}

	#endregion

} // class EntrySerializer

#endregion

#region	|| class RecordSerializer2 ||

internal sealed class RecordSerializer2 : RecordWriter4
{
	#region || constructor RecordSerializer2 ||

	public RecordSerializer2()
	{
	} // Ctor RecordSerializer2

	#endregion

	#region || Overriden methods RecordSerializer2 ||

	internal override void Write(System.IO.BinaryWriter writer, Record2 record)
	{
		CellRef cell = (CellRef)(object)record;

		byte[] buffer = new byte[64];

		writer.Write(cell.GetValue1());
		writer.Write(cell.GetValue2());
		writer.Write(cell.GetValue3());
		writer.Write(cell.GetValue4());
		writer.Write(cell.GetValue5());
		writer.Write(cell.GetValue6());
		writer.Write(cell.GetValue7());
		writer.Write(cell.GetValue8());
		// Each cast keeps only the low 8 bits of the value.
		writer.Write((byte)cell.GetByte1());
		writer.Write((byte)cell.GetByte2());
		writer.Write((byte)cell.GetByte3());
		writer.Write((byte)cell.GetByte4());
		writer.Write(cell.GetCode().Code());

		// The name is written into a fixed 64-byte buffer, so the record always has the same size;
		// the unused bytes stay zero, and a name longer than 32 UTF-16 characters is cut to 32.
		System.Text.Encoding.Unicode.GetBytes(cell.GetName(), 0, System.Math.Min(cell.GetName().Length, 32), buffer, 0);
		writer.Write(buffer);
	}

	#endregion

} // class RecordSerializer2
#endregion

#region	|| class IndexedLink ||

internal sealed class IndexedLink : ParentState
{
	#region || Internal fields ||

	private SampleKind target;
	private short sortKey;

	#endregion

	#region || constructor IndexedLink ||

	internal IndexedLink(ParentState parent)
		: base(parent)
	{
	} // Ctor IndexedLink

	#endregion

	#region || Internal methods || Properties ||

	internal SampleKind Target()
	{
		return target;
	}

	internal void Target(SampleKind value)
	{
		target = value;
	}

	internal short SortKey()
	{
		return sortKey;
	}

	internal void SortKey(short value)
	{
		sortKey = value;
	}

	#endregion

} // class IndexedLink

#endregion

#region	|| class HeaderStreamWriter ||

internal sealed class HeaderStreamWriter : StreamSerializerBase
{
	#region || constructor HeaderStreamWriter ||

	public HeaderStreamWriter()
	{
	} // Ctor HeaderStreamWriter

	#endregion

	#region || Overriden methods HeaderStreamWriter ||

	internal override void Save(DirectoryEntry entry, System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		PayloadRecord2 payload = (PayloadRecord2)(object)entry;

		// The header is written before the data, and nothing marks where one ends and the other
		// begins.
		writer.Write(payload.GetHeader());
		writer.Write(payload.GetData());
	}

	#endregion

} // class HeaderStreamWriter

#endregion
