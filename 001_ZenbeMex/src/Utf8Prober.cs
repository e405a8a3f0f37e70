/// <summary>
/// Scores how likely the data is UTF-8 by counting complete and broken multi-byte sequences, then
/// turns those counts and a byte order mark check into a confidence, or null when broken sequences
/// are too common.
/// </summary>
internal sealed class Utf8Prober : NamedItemBase
{
	public Utf8Prober()
	{
	}

	public override string GetName()
	{
		return StringTable2.Lookup(-2076873717);
	}

	public override DetectionResult FindDescriptor(ByteSource4 source)
	{
		int invalidCount = 0;
		int validCount = 0;
		byte[] buffer = source.GetData();
		for (int i = 0; i < source.GetDataLength(); i++)
		{
			byte b = buffer[i];
			// ASCII bytes change neither count.
			if ((b & 0x80u) == 0)
			{
				continue;
			}
			int remaining;
			// Lead bytes of the forms 110xxxxx, 1110xxxx and 11110xxx expect 1, 2 or 3
			// continuation bytes. Any other high-bit byte, such as a stray continuation byte, is
			// invalid.
			if ((b & 0xE0u) == 192)
			{
				remaining = 1;
			}
			else if ((b & 0xF0u) == 224)
			{
				remaining = 2;
			}
			else if ((b & 0xF8u) == 240)
			{
				remaining = 3;
			}
			else
			{
				invalidCount++;
				continue;
			}
			bool complete = false;
			// A sequence cut off by the end of the data counts as neither valid nor invalid.
			while (true)
			{
				i++;
				if (i >= source.GetDataLength())
				{
					break;
				}
				b = buffer[i];
				// The breaking byte is skipped by the outer loop's increment, so it is never
				// re-read as a lead byte.
				if ((b & 0xC0u) != 128)
				{
					invalidCount++;
					break;
				}
				remaining--;
				if (remaining == 0)
				{
					complete = true;
					break;
				}
			}
			if (complete)
			{
				validCount++;
			}
		}
		byte[] start = source.GetStartBytes();
		// Checks for the UTF-8 byte order mark EF BB BF.
		bool hasBom = source.GetStartLength() >= 3 && start[0] == 239 && start[1] == 187 && start[2] == 191;
		int confidence;
		if (hasBom && invalidCount == 0)
		{
			confidence = 100;
		}
		else if (hasBom && validCount > invalidCount * 10)
		{
			confidence = 80;
		}
		else if (validCount > 3 && invalidCount == 0)
		{
			confidence = 100;
		}
		else if (validCount > 0 && invalidCount == 0)
		{
			confidence = 80;
		}
		else if (validCount == 0 && invalidCount == 0)
		{
			// Data with no multi-byte sequences, such as pure ASCII, gets a low score.
			confidence = 15;
		}
		else
		{
			// With 3 invalid sequences, 30 valid ones return null and 31 give 25.
			if (validCount <= invalidCount * 10)
			{
				return null;
			}
			confidence = 25;
		}
		return new DetectionResult(this, confidence);
	}
}
