/*
 * Reads a resource that a document refers to into a byte array. Relative references are resolved
 * against the folder of the document's original file before the stream is opened.
 */
using ZenbeMex;
using System.IO;

#nullable enable
internal sealed class DocumentBytesLoader
{
  internal static byte[] ConvertToBytes(string sourceUrlString, DocumentBase documentBase)
  {
    byte[] buffer = null;
    // Any failure while opening or reading is swallowed, so the caller gets null instead of an
    // exception.
    try
    {
      using (Stream sourceStream = DocumentBytesLoader.OpenSource(sourceUrlString, documentBase as Document))
        buffer = StreamUtils.ReadAllBytes(sourceStream);
    }
    catch
    {
    }
    return buffer;
  }

  private static Stream OpenSource(string sourceUrlString, Document sourceDocument)
  {
    // Resolution happens only when the base is a Document and the path has no drive letter. For
    // example, an original file C:\docs\a.doc and the reference img.png give C:\docs\img.png.
    if (sourceDocument != null && !UriPathHelper.HasDriveLetter(sourceUrlString))
      sourceUrlString = DocumentBytesLoader.ResolveRelativePath(UriPathHelper.UnescapePercent(sourceUrlString), sourceDocument);
    return EmbeddedResources.OpenStream(sourceUrlString);
  }

  private static string ResolveRelativePath(string fileName, Document sourceDocument)
  {
    string directoryName = Path.GetDirectoryName(sourceDocument.OriginalFileName);
    return Path.GetFullPath(Path.Combine(directoryName != null ? directoryName : "", fileName));
  }
}
