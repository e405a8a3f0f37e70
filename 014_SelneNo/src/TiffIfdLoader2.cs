/*
 * Checks whether the stream holds a known marker string at the given offset and, if so, appends
 * the tag array read 14 bytes past it; any exception yields false.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffIfdLoader2 : TiffReaderBase2
{
	public bool TestThumbnail(TiffStreamReader reader, long dicmOffset, List<TiffDataType> metaData)
	{
		try
		{
			// At most 9 bytes are compared, fewer near the stream's end.
			if (reader.ReadString(dicmOffset, Math.Min(9L, reader.Length - dicmOffset)) == StringDecoder.DecodeString(312534647))
			{
				metaData.AddRange(TiffMetadataReader.ReadTagArray(reader, dicmOffset + 14));
				return true;
			}
		}
		catch
		{
		}
		return false;
	}
}
