/// <summary>
/// Packs bits, most significant first, into bytes that go to Output.dvta, with a stuffing rule: a
/// finished byte of 255 is held back in pendingMarker, and the next byte carries only seven bits,
/// so its top bit is zero. The held 255 is written just before that next byte, and byteCount counts
/// every byte sent. WriteBit and WriteBits share this logic, Flush pads and emits the partial byte,
/// and FinishAndCount flushes, returns the count and then resets for reuse.
/// </summary>
internal sealed class BitStreamWriter
{
	internal BitStreamWriter(rzj output)
	{
		Output = output;
	}
	
	internal void SetFinal(bool value)
	{
		isFinal = value;
	}
	
	internal void WriteBits(int[] bits, int count)
	{
		int value = currentByte;
		int position = bitPosition;
		for (int i = 0; i < count; i++)
		{
			// Only the low bit of each entry is used; the fields are copied to locals for the loop
			// and stored back afterwards.
			value |= (bits[i] & 1) << position--;
			if (position < 0)
			{
				if (value != 255)
				{
					if (pendingMarker)
					{
						Output.dvta(255);
						byteCount++;
						pendingMarker = false;
					}
					Output.dvta(value);
					byteCount++;
					position = 7;
				}
				else
				{
					pendingMarker = true;
					// Starting the next byte at position 6 caps it at 127, so it can never be 255
					// and a second held marker can't follow the first.
					position = 6;
				}
				value = 0;
			}
		}
		currentByte = value;
		bitPosition = position;
	}
	
	internal void WriteBit(int bit)
	{
		currentByte |= (bit & 1) << bitPosition--;
		if (bitPosition < 0)
		{
			if (currentByte != 255)
			{
				if (pendingMarker)
				{
					Output.dvta(255);
					byteCount++;
					pendingMarker = false;
				}
				Output.dvta(currentByte);
				byteCount++;
				bitPosition = 7;
			}
			else
			{
				pendingMarker = true;
				bitPosition = 6;
			}
			currentByte = 0;
		}
	}
	
	internal void Flush()
	{
		if (pendingMarker)
		{
			// If bits have entered the byte after the held 255, both bytes go out with padding; if
			// none have and isFinal is false, the 255 stays pending.
			if (bitPosition != 6)
			{
				Output.dvta(255);
				byteCount++;
				pendingMarker = false;
				currentByte |= ByteConverter.adbl(42, 6 - bitPosition);
				Output.dvta(currentByte);
				byteCount++;
				bitPosition = 7;
				currentByte = 0;
			}
			else
			{
				if (isFinal)
				{
					Output.dvta(255);
					byteCount++;
					Output.dvta(42);
					byteCount++;
					bitPosition = 7;
					currentByte = 0;
					pendingMarker = false;
				}
			}
		}
		else
		{
			if (bitPosition != 7)
			{
				currentByte |= ByteConverter.adbl(42, 6 - bitPosition);
				Output.dvta(currentByte);
				byteCount++;
				bitPosition = 7;
				currentByte = 0;
			}
		}
	}
	
	public int FinishAndCount()
	{
		Flush();
		int count = byteCount;
		Reset();
		return count;
	}
	
	internal void Reset()
	{
		pendingMarker = false;
		bitPosition = 7;
		currentByte = 0;
		byteCount = 0;
	}
	
	internal int GetLength()
	{
		if (pendingMarker)
		{
			// Counts the held 255 plus the byte after it, even when no bits have entered that byte
			// yet.
			return byteCount + 2;
		}
		else
		{
			return byteCount + ((bitPosition == 7) ? 0 : 1);
		}
	}
	
	private bool isFinal;
	internal bool pendingMarker;
	internal rzj Output;
	internal int currentByte;
	internal int byteCount;
	internal int bitPosition = 7;
}
