/*
 * Checks whether the bytes at a stream offset begin with a decoded ASCII signature and, if they
 * do, appends the tag array that follows the signature to the caller's list.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class BinarySignatureDetector : TiffReaderBase2
{
	public bool TryReadTags(TiffStreamReader reader, long offset, List<TiffDataType> tags)
	{
		try
		{
			byte[] bytes = reader.ReadBytes(offset, System.Math.Min(14L, reader.Length - offset));
			if (!Encoding.ASCII.GetString(bytes, 0, bytes.Length).StartsWith(StringDecoder.DecodeString(312534569)))
			{
				return false;
			}
			int num = 8;
			// Bytes 12 and 13 both 0xFF move the tag array from offset + 8 to offset + 18. A read
			// shorter than 13 bytes throws here, and the catch turns that into false.
			if (bytes[12] == byte.MaxValue)
			{
				if (bytes[13] == byte.MaxValue)
				{
					num = 18;
				}
			}
			tags.AddRange(TiffMetadataReader.ReadTagArray(reader, offset + num));
			return true;
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
