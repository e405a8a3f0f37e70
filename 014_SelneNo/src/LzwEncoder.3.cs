/*
 * LZW-compresses bytes and passes the packed codes to an IAdvancedBufferProcessor. ProcessBuffer
 * feeds each byte to AddByte, which looks up the current string in a dictionary linked by
 * first-child and next-sibling indices. Each miss writes the prefix code, adds an entry, and then
 * widens the code or resets at 12 bits. Finish writes the pending prefix and EoiCode, flushes,
 * reports the rows and resets, so it must follow the last ProcessBuffer.
 */
using System.Runtime.CompilerServices;
internal sealed partial class LzwEncoder : EncoderBase
{
	public LzwEncoder(SelneNo.IAdvancedBufferProcessor processor, int bitsPerSymbol = 8)
		: base(bitsPerSymbol, BitOrder.MsbFirst)
	{
		// 4096 entries cover every 12-bit code.
		this.entries = new LzwEntry[4096];
		if (processor == null)
		{
			throw new System.ArgumentNullException(ResourceStrings.GetString(37571582));
		}

		this.bufferProcessor = processor;
		this.OutputBuffer = new byte[8192];
		this.OutputCapacity = this.OutputBuffer.Length;
	}
	public sealed override int IndexShift
	{
		get
		{
			return 1;
		}
	}
	public sealed override void ProcessBuffer(byte[] data, int length)
	{
		if (length == 0)
		{
			return;
		}

		var start = 0;
		// CurrentCode -1 means no string is pending. A ClearCode opens the stream, and the first
		// byte becomes the prefix without any output.
		if (this.CurrentCode == -1)
		{
			this.WriteBits(this.ClearCode);
			this.CurrentCode = data[0];
			start++;
		}

		for (var i = start; i < length; i++)
		{
			var value = data[i];
			this.AddByte(value);
		}
	}
	public sealed override void Finish(int rows)
	{
		if (this.CurrentCode >= 0)
		{
			this.WriteBits(this.CurrentCode);
		}

		this.WriteBits(this.EoiCode);
		// Writing a zero code pushes the leftover bits out in a final zero-padded byte.
		if (this.BitCount > 0)
		{
			this.WriteBits(0);
		}

		this.FlushOutput(0);
		this.bufferProcessor.FinishRows(rows);
		this.ResetEncoder();
	}
	protected sealed override void ResetCodeTable()
	{
		// Only codes below NextCode can be in use, so clearing that range empties the dictionary.
		ArrayHelper.Clear(this.entries, 0, this.NextCode);
		this.NextCode = this.EoiCode + 1;
	}
	protected sealed override void WriteCode(int code)
	{
		this.WriteBits(code);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private void WriteBits(int code)
	{
		var width = this.GetCodeWidth();
		// Pending bits stay high in BitBuffer, and each full byte is taken from the top. For
		// example, 3 pending bits plus a 9-bit code make 12 bits: one byte is written and 4 bits
		// remain.
		var bits = (this.BitBuffer << width) | code;
		this.BitCount += width;
		while (this.BitCount >= 8)
		{
			var remaining = this.BitCount - 8;
			this.OutputBuffer[this.OutputPosition++] = (byte)(bits >> remaining);
			if (this.OutputPosition == this.OutputCapacity)
			{
				// Flushing as soon as the buffer fills keeps OutputPosition inside OutputBuffer.
				this.FlushOutput(0);
			}

			this.BitCount = remaining;
		}

		this.BitBuffer = bits;
	}
	private void FlushOutput(int threshold)
	{
		if (this.OutputPosition > threshold)
		{
			this.bufferProcessor.ProcessBuffer(this.OutputBuffer, this.OutputPosition);
			this.OutputPosition = 0;
		}
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private void AddByte(byte value)
	{
		int child;
		var table = this.entries;
		var prefix = this.CurrentCode;
		var nextCode = this.NextCode;
		// A code's children form a list that starts at FirstChild and continues through
		// NextSibling, where 0 ends the list.
		ref var entry = ref table[prefix];
		child = entry.FirstChild;
		if (child == 0)
		{
			entry.FirstChild = (ushort)nextCode;
			table[nextCode] = new LzwEntry
			{
				Value = value
			};
		}
		else
		{
			var last = 0;
			while (child != 0)
			{
				ref var candidate = ref table[child];
				if (candidate.Value == value)
				{
					// On a hit the string grows: the child becomes the prefix and nothing is
					// written.
					this.CurrentCode = child;
					return;
				}

				last = child;
				child = candidate.NextSibling;
			}

			table[last].NextSibling = (ushort)nextCode;
			table[nextCode] = new LzwEntry
			{
				Value = value
			};
		}

		// The prefix is written before NextCode grows, so it uses the width that was in effect
		// before this entry.
		this.WriteBits(prefix);
		this.CurrentCode = value;
		this.NextCode++;
		this.CheckCodeWidth();
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private void CheckCodeWidth()
	{
		if (this.NextCode > this.GetMaxCode())
		{
			// At 12 bits no wider code exists, so a ClearCode is sent and the dictionary restarts.
			if (this.GetCodeWidth() == 12)
			{
				this.WriteBits(this.ClearCode);
				this.ResetDictionary();
			}
			else
			{
				this.IncreaseCodeWidth();
			}
		}
	}
}
