/*
 * Reads up to eight bytes at offset as a marker. A marker that starts with one id puts the tag
 * array six bytes later. A marker equal to another id puts it ten bytes later. An unknown marker
 * or any exception returns false.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataTypeReader2 : TiffReaderBase2
{
	public bool __nc1631c0bbf2beef213199b80(TiffStreamReader reader, long offset, List<TiffDataType> dataTypes)
	{
		try
		{
			// Min keeps the read within the stream: with Length 100 and offset 96, only 4 bytes
			// are requested.
			string text = reader.cvpu(offset, System.Math.Min(8L, reader.Length - offset));
			int num;
			if (text.StartsWith(StringDecoder.DecodeString(312535548)))
			{
				num = 6;
			}
			else if (StringDecoder.DecodeString(312535539).Equals(text))
			{
				num = 10;
			}
			else
			{
				return false;
			}
			dataTypes.AddRange((IEnumerable<TiffDataType>)TiffMetadataReader.ReadTagArray(reader, offset + num));
			return true;
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
