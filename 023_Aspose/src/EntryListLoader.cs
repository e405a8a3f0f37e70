/*
 * Appends the TIFF directory entries read at pos to the caller's list and returns true; any
 * exception yields false instead.
 */
using System;
using System.Collections.Generic;

internal sealed class EntryListLoader : IRecordReader
{
	public bool ReadRecord(ArrayReader reader, long pos, List<IfdEntry> entries)
	{
		bool result;
		try
		{
			entries.AddRange(TiffReader.ReadDirectory(reader, pos));
			result = true;
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}
}
