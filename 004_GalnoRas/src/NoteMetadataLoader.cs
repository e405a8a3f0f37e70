/*
 * Loads metadata for Note files. LoadPackage opens the stream as an Aspose.Note document as a
 * test. If the password is rejected, it returns a NoteRootPackage built with true; if the document
 * opens, it passes false. Any other failure returns null.
 */
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Options;

internal sealed class NoteMetadataLoader : MetadataPackageLoader
{
  internal override FileFormat GetFileFormat()
  {
    return FileFormat.Note;
  }

  protected override RootMetadataPackage LoadPackage(
    Stream stream,
    LoadOptions loadOptions)
  {
    try
    {
      new Aspose.Note.Document(stream);
    }
    catch (Aspose.Note.IncorrectPasswordException)
    {
      return new NoteRootPackage(stream, loadOptions, true);
    }
    catch
    {
      return null;
    }
    return new NoteRootPackage(stream, loadOptions, false);
  }
}
