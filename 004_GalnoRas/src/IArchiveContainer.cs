/*
 * Archive wrapper contract: the Aspose.Zip archive, a format header, its entries as a read-only
 * collection, and four save paths to a stream or file, with or without ArchiveSaveOptions.
 */
using Aspose.Zip;
using Aspose.Zip.Saving;
using System.Collections.ObjectModel;
using System.IO;

internal interface IArchiveContainer
{
  IArchive Archive();

  DocumentFormat Header();

  ReadOnlyCollection<ArchiveEntryBase> Items();

  void SaveToStream(string p0, Stream p1);

  void SaveToFile(string p0, string p1);

  void SaveToStreamWithOptions(Stream p0, ArchiveSaveOptions p1);

  void SaveToFileWithOptions(string p0, ArchiveSaveOptions p1);
}
