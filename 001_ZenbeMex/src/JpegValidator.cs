/*
 * Decides whether bytes look like a complete JPEG by walking marker segments up to the first
 * start-of-scan, then checking the scan data through to the end-of-image marker with simple
 * statistics. Any exception while reading counts as false.
 */
using System.IO;

internal static class JpegValidator
{
	public static bool IsJpeg(byte[] data)
	{
		if (data == null || data.Length < 4)
		{
			return false;
		}
		try
		{
			using (MemoryStream input = new MemoryStream(data))
			{
				EndianBinaryReader reader = new EndianBinaryReader(input);
				if (reader.ReadUInt16() != 65496)
				{
					return false;
				}
				while (!reader.AtEnd())
				{
					if (reader.ReadUInt8() != byte.MaxValue)
					{
						return false;
					}
					byte b = reader.ReadUInt8();
					// Repeated 0xFF fill bytes before a marker code are skipped.
					while (b == byte.MaxValue)
					{
						if (reader.AtEnd())
						{
							return false;
						}
						b = reader.ReadUInt8();
					}
					ushort marker = (ushort)(0xFF00 | b);
					if (marker == 65497)
					{
						return false;
					}
					if (marker == 65498)
					{
						return IsScanValid(reader);
					}
					// Restart markers and 65281 have no length field; other segments' lengths
					// include their own two bytes, hence the - 2 when skipping.
					if (marker >= 65488 && marker <= 65495)
					{
						continue;
					}
					if (marker != 65281)
					{
						ushort segmentLength = reader.ReadUInt16();
						if (segmentLength < 2)
						{
							return false;
						}
						long nextPosition = input.Position + (segmentLength - 2);
						if (nextPosition > input.Length)
						{
							return false;
						}
						input.Position = nextPosition;
					}
				}
			}
		}
		catch
		{
			return false;
		}
		// Running out of data before a start-of-scan marker fails.
		return false;
	}

	private static bool IsScanValid(EndianBinaryReader reader)
	{
		Stream stream = reader.BaseStream;
		ushort headerLength = reader.ReadUInt16();
		if (headerLength < 2)
		{
			return false;
		}
		long dataStart = stream.Position + (headerLength - 2);
		if (dataStart > stream.Length)
		{
			return false;
		}
		stream.Position = dataStart;
		int zeroRun = 0;
		int longestZeroRun = 0;
		int[] histogram = new int[256];
		int byteCount = 0;
		byte marker = 0;
		while (true)
		{
			if (reader.AtEnd())
			{
				return false;
			}
			byte b = reader.ReadUInt8();
			byteCount++;
			histogram[b]++;
			if (b == 0)
			{
				zeroRun++;
				if (zeroRun > longestZeroRun)
				{
					longestZeroRun = zeroRun;
				}
			}
			else
			{
				zeroRun = 0;
			}
			if (b != byte.MaxValue)
			{
				continue;
			}
			if (reader.AtEnd())
			{
				return false;
			}
			// 0xFF followed by 0 is a stuffed data byte counted as a zero, and restart markers
			// 208–215 continue the scan. Any other marker ends the scan and must be 217 (end of
			// image).
			marker = reader.ReadUInt8();
			if (marker == 0)
			{
				byteCount++;
				histogram[0]++;
			}
			else if (marker < 208 || marker > 215)
			{
				break;
			}
		}
		if (marker != 217)
		{
			return false;
		}
		// More than 128 zeros in a row fails. Past 1024 bytes, no single byte value may exceed 35%
		// of the bytes; for example, 800 of 2000 gives 0.4 and fails.
		if (longestZeroRun > 128)
		{
			return false;
		}
		if (byteCount > 1024)
		{
			int maxFrequency = 0;
			for (int i = 0; i < 256; i++)
			{
				if (histogram[i] > maxFrequency)
				{
					maxFrequency = histogram[i];
				}
			}
			if ((double)maxFrequency / (double)byteCount > 0.35)
			{
				return false;
			}
		}
		return true;
	}
}
