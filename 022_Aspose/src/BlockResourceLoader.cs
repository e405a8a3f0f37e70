/*
 * Recognises a layer resource block by an 8-byte big-endian header holding two fixed 32-bit
 * values, then reads its length-prefixed payload into a LayerOpacityResource. CanLoad consumes the
 * header, and Load seeks to offset 8 itself, so Load does not depend on where CanLoad left the
 * stream.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class BlockResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer container, int length)
    {
        bool canLoad = false;
        byte[] compositeGroupHeader = new byte[8];
        if (container.Read(compositeGroupHeader) == 8)
        {
            int iSignature = BigEndianConverter.ReadInt32((IList<byte>)compositeGroupHeader, 0);
            int cgeType = BigEndianConverter.ReadInt32((IList<byte>)compositeGroupHeader, 4);
            canLoad = iSignature == 943868237 && cgeType == 1953002099;
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer container, int length)
    {
        container.Seek(8, SeekOrigin.Begin);
        var iBuffer = PsdStringIO.ReadBytes(container, 4);
        var cgLength = BigEndianConverter.ReadInt32((IList<byte>)iBuffer, 0);
        // 12 covers the 8-byte header plus this 4-byte length field, so a block length of 100
        // allows at most 88 payload bytes.
        if (cgLength < 0 || cgLength > length - 12)
        {
            throw new System.IO.InvalidDataException("Layer resource data length is out of range.");
        }

        var cgBuffer = PsdStringIO.ReadBytes(container, cgLength);
        LayerOpacityResource resource = new LayerOpacityResource(cgBuffer);
        return resource;
    }

    public LayerResource CreateResource(byte[] buffer)
    {
        LayerOpacityResource resource = new LayerOpacityResource(buffer);
        return resource;
    }
}
