/*
 * Loads a layer resource as raw bytes after a 4-byte signature and a 4-byte key; one accepted
 * signature uses an 8-byte length, the other a 4-byte length. CanLoad always reports false.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class UnknownResourceLoader : ILayerResourceLoader
{
  public bool CanLoad(StreamContainer stream, int resourceKey) => false;

  public LayerResource Load(StreamContainer stream, int resourceKey)
  {
    long position = stream.Position;
    int signature = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) PsdStringIO.ReadBytes(stream, 4L), 0);
    // On any other signature the stream is rewound to where it was and null is returned.
    if (signature != 943868237 && signature != 943863348)
    {
      stream.Seek(position, SeekOrigin.Begin);
      return null;
    }
    int key = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) PsdStringIO.ReadBytes(stream, 4L), 0);
    UnknownResource unknownResource = new UnknownResource(signature, key);
    long length;
    if (signature == 943863348)
    {
      byte[] data = PsdStringIO.ReadBytes(stream, 8L);
      length = BigEndianConverter.ReadInt64(data, 0);
    }
    else
    {
      byte[] data = PsdStringIO.ReadBytes(stream, 4L);
      length = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) data, 0);
    }
    // A negative length, or one larger than what remains in the stream, throws before any data is
    // read.
    if (length < 0L || length > stream.Stream.Length - stream.Stream.Position)
      throw new System.IO.EndOfStreamException("Resource length exceeds the remaining stream data.");
    unknownResource.Data = PsdStringIO.ReadBytes(stream, length);
    return unknownResource;
  }
}
