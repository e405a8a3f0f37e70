/*
 * Copies a source stream into a destination in bufferSize chunks. A seekable source is first
 * rewound to position zero.
 */
using System.IO;

internal static class StreamCopier
{
  public static void Copy(Stream source, Stream destination, int bufferSize)
  {
    if (source.CanSeek)
    {
      source.Flush();
      source.Position = 0L;
    }
    byte[] buffer = new byte[bufferSize];
    int count;
    while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
      destination.Write(buffer, 0, count);
  }
}
