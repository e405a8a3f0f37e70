/*
 * A Blob that holds one Stream reference, which starts out null.
 */
using System.IO;

internal sealed class StreamSource3 : Blob
{
  private Stream stream;

  public StreamSource3()
  {
  }

  public Stream GetStream() => this.stream;

  public void SetStream(Stream stream) => this.stream = stream;
}
