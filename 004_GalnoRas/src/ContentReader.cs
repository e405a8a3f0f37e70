/*
 * Reads one content object from the given stream at construction and stores it as a DocumentPair.
 * It keeps the unbuffered stream so that CloseStream can close it afterwards.
 */
using System;
using System.IO;

internal class ContentReader
{
  protected DocumentPair Content;
  protected Stream Stream;

  protected ContentReader(Stream data)
  {
    if (data == null)
      throw new ArgumentNullException(nameof (data));
    this.Stream = data;
    try
    {
      BufferedStream buffered = new BufferedStream(data);
      // If the object read is not an IRowNode, the cast fails and is rethrown as a
      // ContentException that keeps the original as its inner exception.
      this.Content = new DocumentPair((IRowNode) buffered.__n6978a90d42441d96528f5a31());
    }
    catch (IOException ex)
    {
      throw new ContentException("IOException reading content.", (Exception) ex);
    }
    catch (InvalidCastException ex)
    {
      throw new ContentException("Unexpected object reading content.", (Exception) ex);
    }
  }

  public void CloseStream()
  {
    this.Stream.Close();
  }
}
