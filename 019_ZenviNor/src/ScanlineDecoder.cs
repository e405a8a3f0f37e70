internal sealed partial class ScanlineDecoder
{
	/// <summary>
	/// Each row is one filter-type byte followed by rowLength data bytes; for example an offset of
	/// 12 gives a stride of 13.
	/// </summary>
	private readonly int stride;
	private readonly int rowLength;
	/// <summary>
	/// With bpp of 8 or more this is bpp / 8 times rowBuffSize (24 bpp and size 4 give 12); below 8
	/// it is just rowBuffSize.
	/// </summary>
	private readonly int bytesPerRow;
	private byte[] buffer;

	public ScanlineDecoder(int offset, int bpp, int rowBuffSize)
	{
		bytesPerRow = (bpp >= 8 ? bpp >> 3 : 1) * rowBuffSize;
		rowLength = offset;
		stride = offset + 1;
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	private void SetBuffer(byte[] value)
	{
		buffer = value;
	}

	public void ApplyFilter(byte[] decodedBuff, int i)
	{
		// The filter type is read from the first byte of the second row, and the filter is applied
		// at that position, not at row i.
		switch (decodedBuff[stride])
		{
			case 0:
				break;

			case 1:
				ApplySubFilter(decodedBuff, stride, stride);
				break;
			case 2:
				ApplyUpFilter(decodedBuff, i, stride, stride);
				break;
			case 3:
				ApplyAverageFilter(decodedBuff, i, stride, stride);
				break;
			case 4:
				ApplyPaethFilter(decodedBuff, i, stride, stride);
				break;
			default:
				throw new System.ArgumentException();
		}
	}

	/// <summary>
	/// Only whole strides count as rows, and each row is unfiltered in order because the Up,
	/// Average and Paeth filters read the row before it. Rows below skipRows are therefore still
	/// decoded but not copied. Example: input of 100 bytes, start 9 and stride 13 give 7 rows; with
	/// skipRows 2 the output holds 5 * 12 = 60 bytes.
	/// </summary>
	public byte[] DecodeScanlines(byte[] input, int skipRows, int start)
	{
		int position, row;
		int step = stride;
		int length = rowLength;
		int outputOffset = 0;
		int rowCount = (input.Length - start) / stride;
		byte[] output = new byte[length * (rowCount - skipRows)];

		position = start;

		IToggleable context = AmbientContextHolder.GetCurrent();
		for (row = 0; row < rowCount; row++, position += step)
		{
			// The ambient context is checked once per row, so a long decode can be cut short with
			// OperationInterruptedException.
			if (context != null && context.IsInterrupted())
			{
				throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
			}

			switch (input[position])
			{
				// A row tagged 0xFF is neither unfiltered nor copied, so the output's final
				// rowLength bytes stay zero for each such row at or past skipRows.
				case 0xFF:
					continue;
				case 0:
					break;
				case 1:
					ApplySubFilter(input, position, step);
					break;
				case 2:
					ApplyUpFilter(input, row, position, step);
					break;
				case 3:
					ApplyAverageFilter(input, row, position, step);
					break;
				case 4:
					ApplyPaethFilter(input, row, position, step);
					break;
				default:
					throw new System.ArgumentException();
			}

			if (row >= skipRows)
			{
				System.Array.Copy(input, position + 1, output, outputOffset, length);
				outputOffset += length;
			}
		}

		// After the loop, position is one stride past the last row, so this points at the last
		// row's data bytes. In the example above, position 100 gives tailStart 88 and a 12-byte
		// buffer.
		int tailStart = position + 1 - step;
		SetBuffer(new byte[input.Length - tailStart]);
		System.Array.Copy(input, tailStart, GetBuffer(), 0, GetBuffer().Length);
		return output;
	}
}
