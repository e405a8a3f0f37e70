/*
 * Parses resource block 1037 into a GlobalAngleResource by reading a big-endian 32-bit angle from
 * the first four bytes. Any bytes beyond the first four are ignored.
 */
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class GlobalAngleResourceFactory : IResourceReader
{
    public GlobalAngleResourceFactory()
    {
    }

    public int GetBlockCount()
    {
      return 1037;
    }

    public ResourceBlock ParseBlock(byte[] srcBytes)
    {
      GlobalAngleResource globalAngleResource = new GlobalAngleResource();
      // Fewer than 4 bytes throws, passing along the still-empty resource. For example, bytes 00
      // 00 00 1E read as 30.
      if (srcBytes.Length < 4)
        throw new PsdImageResourceException(StringTable.DecodeString(2109644326), (ResourceBlock) globalAngleResource);
      globalAngleResource.GlobalAngle = BigEndianConverter.ReadInt32((IList<byte>) srcBytes, 0);
      return (ResourceBlock) globalAngleResource;
    }
}
