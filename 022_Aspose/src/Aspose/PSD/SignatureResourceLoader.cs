/*
 * Recognizes a resource block by two 32-bit values at its start and loads it as a
 * SignatureBlockResource. CanLoad reads eight bytes from the current position and compares them.
 * Load then reads a 4-byte length at absolute offset 8 and reads that many bytes as the payload.
 */
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;

namespace Aspose.PSD
{
  internal sealed class SignatureResourceLoader : ILayerResourceLoader
  {
    public bool CanLoad(StreamContainer stream, int blockLength)
    {
      bool flag = false;
      byte[] buffer = new byte[8];
      // A short read of fewer than 8 bytes leaves the result false.
      if (stream.Read(buffer) == 8)
      {
        int val = ByteReader.ReadInt32((IList<byte>) buffer, 0);
        int num = ByteReader.ReadInt32((IList<byte>) buffer, 4);
        flag = val == 943868237 && num == 1953002099;
      }
      return flag;
    }

    public LayerResource Load(StreamContainer stream, int blockLength)
    {
      // The seek is absolute from the stream start, not relative to where CanLoad stopped.
      stream.Seek(8L, SeekOrigin.Begin);
      int count = ByteReader.ReadInt32((IList<byte>) TextEncodingHolder2.ReadBytes(stream, 4L), 0);
      // Negative lengths and lengths above blockLength throw. A length of 0 or exactly blockLength
      // passes.
      if (count < 0 || count > blockLength)
        throw new PsdImageException("Signature block data length is out of range.");
      return (LayerResource) new SignatureBlockResource(TextEncodingHolder2.ReadBytes(stream, (long) count));
    }
  }
}
