/// <summary>
/// Writes the option flags as a bitmap with one bit per index from 0 to the last flag. A bit is set
/// where its index appears in the list.
/// </summary>
internal sealed class BitArrayWriter : BinaryBlockWriter
{
	private readonly ElementOptions options;

	public BitArrayWriter(ElementContext context, ElementOptions options)
        : base(context)
	{
		this.options = options;
	}

	public void WriteBits()
	{
		IndexedList2<int> flags = options.GetFlags();
		byte[] buffer;
		BitWriter writer;
		// The last flag is treated as the highest, so the list must be non-empty and ascending; a
		// last flag of 9 gives 2 bytes.
		int last = flags.GetAt(flags.Count() - 1);
		buffer = new byte[MathUtil.CeilDiv(last + 1, 8)];
		writer = new BitWriter(buffer);

		for (int i = 0; i <= last; i++)
		{
			if (flags.Contains(i))
			{
				writer.SetBit();
			}

			writer.Advance();
		}

		writer.Flush();
		Output().Write(buffer, 0, buffer.Length);
	}
}
