/*
 * Parses a fixed 40-byte header, reading in a loop because Read may return fewer bytes than asked.
 * It returns null when the stream is null, ends before 40 bytes, or has first 17 ASCII bytes that
 * differ from the stored signature. Bytes 32–35 hold a packed version, and bytes 36–39 hold flag
 * bits tested as compressed (1), encrypted (2) and signed (4).
 */
using System;
using System.IO;
using System.Text;

internal sealed class FileHeader2
{
	private readonly System.Version version;

	private readonly uint flags;

	private FileHeader2(System.Version d, uint e)
	{
		version = d;
		flags = e;
	}

	internal static FileHeader2 ReadHeader(System.IO.Stream d)
	{
		if (d == null)
		{
			return null;
		}
		byte[] e = new byte[40];
		int y = 0;
		int @as;
		while (y < e.Length)
		{
			@as = d.Read(e, y, e.Length - y);
			if (@as <= 0)
			{
				break;
			}
			y += @as;
		}
		if (y < 40)
		{
			return null;
		}
		string by = System.Text.Encoding.ASCII.GetString(e, 0, 17);
		if (by != StringTable2.Lookup(-2076261410))
		{
			return null;
		}
		// The highest byte becomes Major and the lowest Revision, so the value 0x01020304 yields
		// 1.2.3.4.
		uint @do = System.BitConverter.ToUInt32(e, 32);
		return new
			FileHeader2(new System.Version((int)(@do >> 24), (int)(@do >> 16 & 255), (int)(@do >> 8 & 255), (int)(@do & 255))
			, System.BitConverter.ToUInt32(e, 36));
	}

	internal System.Version GetVersion()
	{
		return version;
	}

	internal bool IsCompressed()
	{
		return (flags & 1u) != 0u;
	}

	internal bool IsEncrypted()
	{
		return (flags & 2u) != 0u;
	}

	internal bool IsSigned()
	{
		return (flags & 4u) != 0u;
	}
}
