/*
 * Recognises a directory block by its opening text and, on a match, appends the IFD entries read
 * from twelve bytes past the start of the block. Unmatched text or any read error returns false
 * without adding entries.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.Tiff;

internal sealed class TiffDataTypeReader : IDirectoryReader
{
	public bool ReadEntries(TiffStreamReader reader, long offset, List<TiffDataType> entries)
	{
		string text;
		int num;
		try
		{
			// At most 15 characters are read, and fewer near the end of the stream.
			if ((text = reader.ReadString(offset, Math.Min(15L, reader.Length - offset))).StartsWith(ResourceStrings2.GetString(-923693934)) || text.StartsWith(ResourceStrings2.GetString(-923693984)) || text.StartsWith(ResourceStrings2.GetString(-923693954)) || text.StartsWith(ResourceStrings2.GetString(-923694005)))
			{
				num = 12;
			}
			else
			{
				return false;
			}
			entries.AddRange(TiffDataReader.ReadIfdEntries(reader, offset + num));
			return true;
		}
		catch (Exception)
		{
			bool result = false;
			return result;
		}
	}
}
