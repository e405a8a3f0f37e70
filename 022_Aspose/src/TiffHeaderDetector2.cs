/*
 * Decodes a byte array as ASCII and compares the whole text with known headers. It then reads TIFF
 * IFD tags from a fixed offset into ifdOffsets, using BigEndianReader4 when endianess is true and
 * TiffStreamReader otherwise. Unknown headers and any failure return false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffHeaderDetector2 : ITiffTagReader
{
	public TiffHeaderDetector2()
	{
	}

	public bool TryParseTags(byte[] array, bool endianess, ref List<TiffDataType> ifdOffsets)
	{
		bool result;
		try
		{
			string header = Encoding.ASCII.GetString(array, 0, array.Length);
			int offset = 0;
			if (header == StringTable.DecodeString(2109628433))
			{
				offset = 6;
			}
			else if (header == StringTable.DecodeString(2109628614))
			{
				// For the second header, a further check of the first 8 bytes as UTF-8 sets offset
				// 10. If that check fails, the offset stays 0 and tags are read from the start.
				header = Encoding.UTF8.GetString(array, 0, 8);
				if (header == StringTable.DecodeString(2109628444))
				{
					offset = 10;
				}
			}
			else
			{
				return false;
			}
			ifdOffsets.AddRange(endianess ? TiffStreamHelper.ReadIfdTags(new BigEndianReader4(array, offset, array.Length - offset), 0L) : TiffStreamHelper.ReadIfdTags(new TiffStreamReader(array, offset, array.Length - offset), 0L));
			result = true;
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}
}
