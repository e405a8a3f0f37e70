/*
 * Checks that the characters at offset, up to 12 and fewer near the end, equal a resource string,
 * then appends the IFD entries read after them; any mismatch or exception returns false.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffMagicReader : IDirectoryReader
{
	public bool ReadEntries(TiffStreamReader reader, long offset, List<TiffDataType> entries)
	{

		try
		{
			if (!reader.ReadString(offset, Math.Min(12, reader.Length - offset)).Equals(ResourceStrings2.GetString(-923693905)))
			{
				return false;
			}
			entries.AddRange(TiffDataReader.ReadIfdEntries(reader, offset + 12));
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
