/*
 * Checks for one of two expected signatures at an offset. On a match, it appends the directory
 * entries read from 12 bytes past the offset. Any exception, or no match, returns false, and then
 * nothing is added.
 */
using System;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffTagSetReader : IDirectoryReader
{
	public bool ReadEntries(TiffStreamReader tiffStreamReader, long offset, System.Collections.Generic.List<TiffDataType> tiffDataTypeList)
	{
		try
		{
			// Math.Min limits the read to the end of the stream. Example: with 5 bytes left, only
			// 5 characters are read.
			string signature = tiffStreamReader.ReadString(offset, Math.Min(8L, tiffStreamReader.Length - offset));
			if (ResourceStrings2.GetString(-923694315).Equals(signature) || ResourceStrings2.GetString(-923693850).Equals(signature))
			{
				tiffDataTypeList.AddRange(TiffDataReader.ReadIfdEntries(tiffStreamReader, offset + 12));
				return true;
			}
			return false;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
