/*
 * Writes a decoded prefix string to the given writer, then writes the wrapped stream's bytes as
 * one Base64 string, using the stream's Length as the byte count.
 */
using System;
using System.IO;

internal sealed class Base64StreamWriter
{
  private readonly Stream _underlyingStream;

  public Base64StreamWriter(Stream underlyingStream)
  {
    this._underlyingStream = underlyingStream;
  }

  public void WriteBase64(StreamWriter svgContentWriter)
  {
    svgContentWriter.Write(StringDecoder.DecodeString(312987760));
    byte[] metaBlockData = ImageDataReader.ReadAllBytes(this._underlyingStream);
    string str = Convert.ToBase64String(metaBlockData, 0, (int) this._underlyingStream.Length);
    svgContentWriter.Write(str);
  }
}
