/*
 * Looks for one of two marker strings at an offset: a prefix match skips 6 header bytes, and an
 * exact match of the up to eight characters read skips 10. The IFD tags after that header are
 * appended to the buffer; unknown data or any exception gives false.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataTypeReader : DetectorBase
{
	public bool TryReadDataTypes(TiffStreamReader reader, long offset, List<TiffDataType> tiffDataTypeBuffer)
	{
		try
		{
			string text = reader.ReadString(offset, Math.Min(8L, reader.Length - offset));
			int headerSize;
			if (text.StartsWith(StringTable.GetString(1522906480)))
			{
				headerSize = 6;
			}
			else
			{
				if (!StringTable.GetString(1522906469).Equals(text))
				{
					return false;
				}
				headerSize = 10;
			}
			tiffDataTypeBuffer.AddRange(TiffExifReader.ReadIfdTagArray(reader, offset + headerSize));
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
