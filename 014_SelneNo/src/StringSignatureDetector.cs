/*
 * Checks whether the string read at a stream offset starts with any of four decoded prefixes. If
 * it does, the tag array 12 bytes past the offset is appended to the caller's list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class StringSignatureDetector : TiffReaderBase2
{
	public bool TryReadTags(TiffStreamReader reader, long offset, List<TiffDataType> tags)
	{
		try
		{
			// The read is capped at 15 and shortened near the end of the stream. Any exception
			// from reading or parsing returns false.
			string text = reader.ReadString(offset, System.Math.Min(15L, reader.Length - offset));
			if (!text.StartsWith(StringDecoder.DecodeString(312535426)) && !text.StartsWith(StringDecoder.DecodeString(312535440)) && !text.StartsWith(StringDecoder.DecodeString(312535486)) && !text.StartsWith(StringDecoder.DecodeString(312535373)))
			{
				return false;
			}
			int num = 12;
			tags.AddRange(TiffMetadataReader.ReadTagArray(reader, offset + num));
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
