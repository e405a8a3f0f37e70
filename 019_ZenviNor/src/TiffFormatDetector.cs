/*
 * Checks the bytes at the offset for a resource-string signature. On a match, it reads IFD entries
 * from a fixed distance past the offset into the list. Any exception makes it return false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffFormatDetector : IDirectoryReader
{
	public bool ReadEntries(TiffStreamReader reader, long offset, List<TiffDataType> entries)
	{
		try
		{
			byte[] array = reader.ReadBytes(offset, Math.Min(14L, reader.Length - offset));
			if (Encoding.ASCII.GetString(array, 0, array.Length).StartsWith(ResourceStrings2.GetString(-923693833)))
			{
				int num = 8;
				// When bytes 12 and 13 are both 0xFF, the entries start 18 bytes past the offset
				// instead of 8.
				if (array[12] == byte.MaxValue && array[13] == byte.MaxValue)
				{
					num = 18;
				}
				entries.AddRange(TiffDataReader.ReadIfdEntries(reader, offset + num));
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
