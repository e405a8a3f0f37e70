/*
 * Static helpers that copy streams and read text from a StreamContainer up to a marker string.
 * ReadChunks decodes fixed-size byte blocks through one stateful Decoder. ReadUntil and
 * ReadUntilAny append those chunks and search them for markers. They then cut the text and set the
 * stream position from the encoded byte length of what was consumed. ContainsAny runs ReadUntilAny
 * and always puts the position back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenviNor;

#nullable disable
internal sealed class StreamTextUtils
{
  public StreamTextUtils()
  {
  }

  /// <summary>
  /// Rewinds the source and copies exactly source.Length bytes in pieces of up to 1 MiB, whatever
  /// the source position was on entry.
  /// </summary>
  public static void CopyStream(Stream source, StreamContainer destination)
  {
    if (source == null)
      throw new ArgumentNullException(StringTable.vpv(1544074314));
    if (destination == null)
      throw new ArgumentNullException(StringTable.vpv(1544074311));
    long length = source.Length;
    byte[] buffer = new byte[1048576];
    long remaining = length;
    long offset = 0;
    source.Position = 0L;
    while (remaining > 0L)
    {
      int count = (int) Math.Min(remaining, 1048576L);
      // Position is set explicitly before each read, so every piece starts at its running offset.
      source.Position = (long) offset;
      int bytesRead = source.Read(buffer, 0, count);
      // A short read throws ImageSaveException carrying the requested and actual counts instead of
      // copying fewer bytes.
      if (bytesRead != count)
        throw new ZenviNor.CadExceptions.ImageSaveException(string.Format(StringTable.vpv(1544425020), (object) count, (object) bytesRead));
      destination.Write(buffer, 0, bytesRead);
      remaining -= (long) bytesRead;
      offset += bytesRead;
    }
  }

  public static IEnumerable<string> ReadChunks(StreamContainer stream, int chunkSize, Encoding encoding)
  {
    byte[] buffer = new byte[chunkSize];
    // One decoder serves every chunk, so a multi-byte character split across two reads is held
    // back and completed by the next call.
    Decoder decoder = encoding.GetDecoder();
    char[] chars = new char[encoding.GetMaxCharCount(chunkSize)];
    int bytesRead;
    while ((bytesRead = stream.Read(buffer, 0, chunkSize)) > 0)
      yield return new string(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
    // The final flush emits any characters still buffered once the stream is exhausted.
    int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
    if (charsLeft > 0)
      yield return new string(chars, 0, charsLeft);
  }

  public static string ReadUntil(StreamContainer stream, string marker, bool includeMarker, Encoding encoding)
  {
    StringBuilder builder = new StringBuilder();
    // Chunks are at least as long as the marker, so a marker never spans more than two chunks.
    int chunkSize = Math.Max(64, marker.Length);
    long position = stream.Position;
    foreach (string chunk in StreamTextUtils.ReadChunks(stream, chunkSize, encoding))
    {
      builder.Append(chunk);
      // Only the last two windows of text are searched. For example, with 64-char chunks and 200
      // chars built up, the search covers indexes 72 to 199. That still catches a marker
      // straddling the previous chunk boundary.
      int windowSize = Math.Max(chunk.Length, chunkSize);
      int startIndex = Math.Max(0, builder.Length - windowSize * 2);
      int length = Math.Min(builder.Length, windowSize * 2);
      int matchIndex = builder.ToString(startIndex, length).IndexOf(marker, StringComparison.InvariantCulture);
      if (matchIndex >= 0)
      {
        if (!includeMarker)
          builder.Remove(startIndex + matchIndex, builder.Length - (startIndex + matchIndex));
        else
          builder.Remove(startIndex + matchIndex + marker.Length, builder.Length - (startIndex + matchIndex + marker.Length));
        // The stream is rewound to just past the kept text, by its byte count in the encoding.
        string result = builder.ToString();
        stream.Position = position + (long) encoding.GetByteCount(result);
        return result;
      }
    }
    // With no marker found, all remaining text is returned and the stream is left where reading
    // stopped.
    return builder.ToString();
  }

  /// <summary>
  /// Uses the encoding that ipi.bpbx returns for a string-table entry.
  /// </summary>
  public static string ReadUntil(StreamContainer stream, string marker, bool includeMarker) => StreamTextUtils.ReadUntil(stream, marker, includeMarker, ipi.bpbx(StringTable.vpv(1544074428)));

  public static string ReadUntilAny(StreamContainer stream, string[] markers, bool includeMarker, Encoding encoding)
  {
    int maxMarkerLength = StreamTextUtils.GetMaxMarkerLength(markers);
    StringBuilder stringBuilder = new StringBuilder();
    // Each chunk is no longer than the longest marker and no longer than what remains in the
    // stream.
    int bytesToRead = (int) Math.Min(stream.Length - stream.Position, (long) maxMarkerLength);
    long position = stream.Position;
    foreach (string chunk in StreamTextUtils.ReadChunks(stream, bytesToRead, encoding))
    {
      stringBuilder.Append(chunk);
      string text = stringBuilder.ToString();
      int startIndex = -1;
      bool found = false;
      // Markers are tried in array order. Once one matches, later markers search only the
      // shortened text. For example, with markers "b" and "a" over "xaxb", "b" first cuts the text
      // to "xax", then "a" cuts it to "x". The result therefore ends at the earliest match.
      foreach (string marker in markers)
      {
        if ((startIndex = text.IndexOf(marker, StringComparison.InvariantCulture)) >= 0)
        {
          found = true;
          if (!includeMarker)
          {
            stringBuilder.Remove(startIndex, stringBuilder.Length - startIndex);
          }
          else
          {
            stringBuilder.Remove(startIndex + marker.Length, stringBuilder.Length - (startIndex + marker.Length));
          }
          // The stream moves past the marker either way, though without includeMarker the marker
          // is cut from the result.
          stream.Position = position + (long) encoding.GetByteCount(text.Substring(0, startIndex + marker.Length));
          // A match at index zero leaves nothing earlier to find, so the remaining markers are
          // skipped.
          if (startIndex != 0)
            text = stringBuilder.ToString();
          else
            break;
        }
      }
      if (found)
        break;
    }
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Throws when the array is empty or any marker is empty; otherwise returns the greatest marker
  /// length.
  /// </summary>
  private static int GetMaxMarkerLength(string[] markers)
  {
    if (markers.Length == 0)
      throw new Exception(StringTable.vpv(1544074401));
    int maxLength = -1;
    foreach (string marker in markers)
    {
      if (marker.Length == 0)
        throw new Exception();
      if (marker.Length > maxLength)
        maxLength = marker.Length;
    }
    return maxLength;
  }

  public static bool ContainsAny(StreamContainer stream, string[] markers, Encoding encoding)
  {
    long position = stream.Position;
    try
    {
      string text = StreamTextUtils.ReadUntilAny(stream, markers, true, encoding);
      // With the marker kept, the text ends with a marker only when one was found, including one
      // that ends exactly at the end of the stream.
      return markers.Any(marker => text.EndsWith(marker, StringComparison.InvariantCulture));
    }
    finally
    {
      stream.Position = position;
    }
  }

  /// <summary>
  /// Copies from the current source position in 4096-byte pieces until Read returns zero, without
  /// rewinding either stream.
  /// </summary>
  public static void CopyAll(StreamContainer source, StreamContainer destination)
  {
    if (source == null)
      throw new ArgumentNullException(StringTable.vpv(1544074371));
    if (destination == null)
      throw new ArgumentNullException(StringTable.vpv(1544074488));
    byte[] buffer = new byte[4096];
    int count;
    while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
      destination.Write(buffer, 0, count);
  }

  public static string ReadUntilAny(StreamContainer stream, string[] markers, bool includeMarker) => StreamTextUtils.ReadUntilAny(stream, markers, includeMarker, ipi.bpbx(StringTable.vpv(1544074428)));
}
