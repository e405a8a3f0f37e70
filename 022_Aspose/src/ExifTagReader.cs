/*
 * Parses TIFF IFD tags out of a byte block. When the whole block, read as ASCII, equals a fixed
 * string, reading starts at byte 8, or at byte 18 when bytes 12 and 13 are both 0xFF. It then
 * reads with the big-endian or the other reader, depending on the flag.
 */
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ExifTagReader : ITiffTagReader
{
	public ExifTagReader()
	{
	}

	public bool TryParseTags(byte[] data, bool bigEndian, ref List<TiffDataType> tags)
	{
		try
		{
			// The entire array is decoded, so the comparison below succeeds only when the whole
			// block matches the string, not just a prefix of it.
			string text = Encoding.ASCII.GetString(data, 0, data.Length);
			int offset = 0;
			if (text == StringTable.DecodeString(2109628584L))
			{
				offset = 8;
				if (data[12] == byte.MaxValue && data[13] == byte.MaxValue)
				{
					offset = 18;
				}
			}
			// ReadIfdTags runs to completion before AddRange, so a parse that throws leaves the
			// caller's list unchanged. The reader covers the bytes from offset to the end of the
			// array, and the IFD is read from position 0 of that window.
			tags.AddRange((!bigEndian) ? TiffStreamHelper.ReadIfdTags(new TiffStreamReader(data, offset, data.Length - offset), 0L) : TiffStreamHelper.ReadIfdTags(new BigEndianReader4(data, offset, data.Length - offset), 0L));
			return true;
		}
		catch (Exception)
		{
			// Any failure, including null data or an array too short to index bytes 12 and 13, is
			// reported as false rather than thrown.
			return false;
		}
	}
}
