/*
 * Reads from a stack of byte frames whose bottom frame is the record data given to the
 * constructor; symbols and bytes always come from the top frame. The push methods add frames taken
 * from one of two segment tables, and PopFrame returns to the frame below but leaves the bottom
 * frame in place. The read and push failure paths call MarkFailed, which sets both the exhausted
 * and error flags. SetCopy instead stores its two values and sets only the exhausted flag.
 */
using System.Collections.Generic;

internal sealed class StreamInflater
{
	private readonly ByteSegmentTable firstSource;

	private readonly ByteSegmentTable secondSource;

	private int pendingCount;

	private bool isFinalBlock;

	private bool isExhausted;

	private int copyLength;

	private int copyDistance;

	private bool hasCopy;

	private bool hasError;

	private readonly Stack<InflateFrame> frames = new Stack<InflateFrame>(17);

	private readonly IntStack bitBuffer = new IntStack(48);

	private readonly int[] lengthTable = new int[32];

	public StreamInflater(byte[] recordData, ByteSegmentTable sheetLabels, ByteSegmentTable labelsRecordList)
	{
		firstSource = sheetLabels;
		secondSource = labelsRecordList;
		frames.Push(new InflateFrame(recordData));
	}

	public int BitsAvailable()
	{
		return bitBuffer.Count();
	}

	public int PendingCount()
	{
		return pendingCount;
	}

	public void SetPendingCount(int value)
	{
		pendingCount = value;
	}

	public bool IsFinalBlock()
	{
		return isFinalBlock;
	}

	public void SetFinalBlock(bool value)
	{
		isFinalBlock = value;
	}

	public int[] LengthTable()
	{
		return lengthTable;
	}

	public bool IsExhausted()
	{
		return isExhausted;
	}

	public int CopyLength()
	{
		return copyLength;
	}

	public int CopyDistance()
	{
		return copyDistance;
	}

	public bool HasCopy()
	{
		return hasCopy;
	}

	public bool HasError()
	{
		return hasError;
	}

	/// <summary>
	/// Returns the next symbol of the current frame, or null when reading it failed.
	/// </summary>
	/// <returns>the next symbol</returns>
	public InflateSymbol NextSymbol()
	{
		// An empty top frame yields a StackOperation when only the bottom frame is left, or a
		// StateResetter when nested frames remain, in place of a read symbol.
		if (!CurrentFrame().HasRemaining())
		{
			if (!HasNestedFrames())
			{
				return new StackOperation();
			}
			return new StateResetter();
		}
		InflateSymbol symbol = CurrentFrame().ReadSymbol();
		// The failure check comes after the read, so a failed read returns null and sets both
		// flags.
		if (CurrentFrame().HasFailed())
		{
			MarkFailed();
			return null;
		}
		return symbol;
	}

	public void MarkFailed()
	{
		isExhausted = true;
		hasError = true;
	}

	/// <summary>
	/// Reads the next byte of the current frame.
	/// </summary>
	public byte ReadByte()
	{
		if (!CurrentFrame().HasRemaining())
		{
			MarkFailed();
		}
		return CurrentFrame().ReadByte();
	}

	public void PushBits(int nBytes)
	{
		bitBuffer.Push(nBytes);
	}

	/// <summary>
	/// Takes the last buffered value, or fails when the buffer is empty.
	/// </summary>
	public int ReadBufferedBits()
	{
		// An empty buffer gives 0 together with the error flag, so callers need HasError to tell
		// this apart from a buffered 0.
		if (bitBuffer.Count() == 0)
		{
			MarkFailed();
			return 0;
		}
		return bitBuffer.Pop();
	}

	public void FlushBitBuffer()
	{
		bitBuffer.Clear();
	}

	public void PushFromFirstSource(int idx)
	{
		PushFrom(firstSource, idx);
	}

	public void PushFromSecondSource(int idx)
	{
		PushFrom(secondSource, idx);
	}

	private void PushFrom(ByteSegmentTable table, int idx)
	{
		// A push is allowed while the count is at most 17, so the stack can reach 18 frames; a
		// push beyond that marks failure.
		if (frames.Count <= 17)
		{
			// With 500 entries and idx 3, the index is 110, which is out of range, so no frame is
			// pushed and no failure is marked.
			int index = ComputeBiasedIndex(table.GetCount(), idx);
			if (index >= 0 && index < table.GetCount())
			{
				byte[] data = table.GetItem(index);
				frames.Push(new InflateFrame(data));
			}
		}
		else
		{
			MarkFailed();
		}
	}

	private int ComputeBiasedIndex(int count, int idx)
	{
		if (count < 1240)
		{
			return idx + 107;
		}
		if (count < 33900)
		{
			return idx + 1131;
		}
		return idx + 32768;
	}

	public void PopFrame()
	{
		// Keeping the bottom frame means CurrentFrame always has a frame to peek.
		if (frames.Count > 1)
		{
			frames.Pop();
		}
	}

	public void MarkExhausted()
	{
		isExhausted = true;
	}

	public void SetCopy(int frFirstCol, int frLastCol)
	{
		hasCopy = true;
		copyLength = frFirstCol;
		copyDistance = frLastCol;
		MarkExhausted();
	}

	private InflateFrame CurrentFrame()
	{
		return frames.Peek();
	}

	private bool HasNestedFrames()
	{
		return frames.Count > 1;
	}
}
