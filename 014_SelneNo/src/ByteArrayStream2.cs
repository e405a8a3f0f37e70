/*
 * Exposes a byte array as a stream source; each OpenStream call gives a fresh MemoryStream over
 * that same array.
 */
#nullable disable
using System.IO;

internal sealed class ByteArrayStream2 : StreamSource3
{
  private byte[] data;

  public ByteArrayStream2(byte[] data) => this.data = data;

  public override Stream OpenStream() => new MemoryStream(this.data);

  public override object GetValue() => new ByteArrayStream2(this.data);
}
