/*
 * Reads IFD tags at offset zero of a byte array, choosing BigEndianReader4 or TiffStreamReader by
 * the flag, and appends them to tags. Any exception, including one from a null list, yields false
 * instead.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataTypeReader : ITiffTagReader
{
	public TiffDataTypeReader()
	{
	}

	public bool TryParseTags(byte[] data, bool isBigEndian, ref List<TiffDataType> tags)
	{
		try
		{
			tags.AddRange(isBigEndian ? TiffStreamHelper.ReadIfdTags(new BigEndianReader4(data), 0L) : TiffStreamHelper.ReadIfdTags(new TiffStreamReader(data), 0L));
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
