/*
 * Classifies a stream as None, Probable or Confirmed by reading a header and then a second
 * structure through one shared cursor. Read failures in either helper are swallowed and count as
 * None. Confirmed comes from a sector size of 8 or from either of two header checks, and Probable
 * only from a sector size below 8.
 */
using System;
using System.IO;

internal static class StreamFormatDetector
{
  internal static DetectionResult Detect(Stream d)
  {
    StreamCursor h = new StreamCursor(d);
    FileHeader3 zlibHeader = TryReadHeader(h);
    if (zlibHeader == null || !zlibHeader.ebha())
    {
      return DetectionResult.None;
    }

    DocumentHeaderReader zlibFooter = TryReadFooter(h, zlibHeader);
    if ((zlibFooter == null))
    {
      return DetectionResult.None;
    }
    if (zlibFooter.GetSectorSize() == 8)
    {
      return DetectionResult.Confirmed;
    }
    // GetPrimaryIndex is checked with ebgz and then against the stream with ebhc; only both
    // together confirm.
    int checksum = zlibFooter.GetPrimaryIndex();
    if (zlibHeader.ebgz(checksum) && zlibHeader.ebhc(h, checksum))
    {
      return DetectionResult.Confirmed;
    }
    if ((zlibHeader.ebgz(h) != -1))
    {
      return DetectionResult.Confirmed;
    }
    if ((zlibFooter.GetSectorSize() < 8))
    {
      return DetectionResult.Probable;
    }
    return DetectionResult.None;
  }

  private static FileHeader3 TryReadHeader(StreamCursor d)
  {
    try
    {
      return new FileHeader3(d);
    }
    catch (Exception)
    {
      return null;
    }
  }

  private static DocumentHeaderReader TryReadFooter(StreamCursor d, FileHeader3 e)
  {
    try
    {
      // ebhb(d, 0) runs on the header before the reader is built, using the same cursor.
      e.ebhb(d, 0);
      return new DocumentHeaderReader(d, 0);
    }
    catch (Exception)
    {
      return null;
    }
  }
}
