/*
 * Reads TIFF regions through the directory's BitPackedRowWriter and records, for each call,
 * whether the region starts at the reader's left offset. TryAdvance later reads that flag.
 * Subclasses complete each read in FinishRead.
 */
using SelneNo;

internal abstract class TileReader : TiffReaderBase
{
	private readonly int leftOffset;

	private bool isAligned;

	protected abstract void FinishRead();

	protected TileReader(TiffStripDecoder decoder, ChangeCursor cursor, LoadOptions options, Rectangle bounds)
		: base(decoder, cursor, options)
	{
		leftOffset = bounds.Left;
	}

	public byte[] ReadRegion(Rectangle rectangle)
	{
		// Set before reading so that FinishRead and TryAdvance see the current region's alignment.
		isAligned = leftOffset == rectangle.Left;
		byte[] result = ((BitPackedRowWriter)GetDirectory()).bpyg(rectangle);
		FinishRead();
		return result;
	}

	/// <summary>
	/// Runs three scans. It slides one bit at a time until the next 11 bits are zero, skips whole
	/// zero bytes, then skips zero bits up to and including the first 1 bit. A read status of 2
	/// stores its FileName in Text and clears IsSet; any other nonzero status stops with IsSet
	/// still true.
	/// </summary>
	protected static TextSetting ReadCodeHeader(TiffStripDecoder decoder)
	{
		bool flag = true;
		TextSetting result = default(TextSetting);
		result.IsSet = true;
		while (true)
		{
			RecoveryInfo2 info = decoder.ReadBits(11, false);
			if (info.Source == (ReadStatus)2)
			{
				flag = false;
				result.Text = info.FileName;
				result.IsSet = false;
				break;
			}
			if ((int)info.Source != 0)
			{
				flag = false;
				break;
			}
			if (decoder.PeekBits(11) == 0)
			{
				break;
			}
			decoder.Advance(1);
		}
		if (!flag)
		{
			return result;
		}
		while (true)
		{
			RecoveryInfo2 info2 = decoder.ReadBits(8, false);
			if (info2.Source == (ReadStatus)2)
			{
				flag = false;
				result.Text = info2.FileName;
				result.IsSet = false;
				break;
			}
			if ((int)info2.Source != 0)
			{
				flag = false;
				break;
			}
			if (decoder.PeekBits(8) != 0)
			{
				break;
			}
			decoder.Advance(8);
		}
		if (flag)
		{
			while (decoder.PeekBits(1) == 0)
			{
				decoder.Advance(1);
			}
			decoder.Advance(1);
			return result;
		}
		return result;
	}

	/// <summary>
	/// Returns true only when aligned and when the thread's current strip code equals the
	/// directory's current row, seeking that strip first.
	/// </summary>
	protected bool TryAdvance()
	{
		bool result = false;
		if (isAligned)
		{
			if (ThreadHelper.LookupCurrentStripCode() == GetDirectory().CurrentRow())
			{
				int num = GetDirectory().CurrentRow();
				ThreadHelper.SeekStripForValue(num);
				result = true;
			}
		}
		return result;
	}
}
