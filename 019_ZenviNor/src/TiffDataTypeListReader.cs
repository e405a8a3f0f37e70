/*
 * Appends the TIFF entries read at the given offset to the caller's list, reporting success as
 * true and any exception as false.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataTypeListReader : IDirectoryReader
{
  public bool ReadEntries(TiffStreamReader reader, long offset, List<TiffDataType> entries)
  {
    try
    {
      entries.AddRange(TiffDataReader.ReadIfdEntries(reader, offset));
      return true;
    }
    catch (Exception)
    {
      return false;
    }
  }
}
