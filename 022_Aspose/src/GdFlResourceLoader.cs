/*
 * Recognises and reads one layer resource marked by an 8-byte header of two fixed Int32 values.
 * CanLoad reads eight bytes and compares both values. Load seeks to offset 8, reads a length and a
 * version that must be 16, parses OS-type structures, lets wvv fill a new GdFlResource from them,
 * then seeks past the block.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed partial class GdFlResourceLoader: ILayerResourceLoader
{
    public GdFlResourceLoader()
    {
    }
    public bool CanLoad(StreamContainer container, int bufferLength)
    {
        bool flag = false;
        byte[] array = new byte[8];
        if (container.Read(array) == 8)
        {
            int signature = ByteReader.ReadInt32((IList<byte>)array, 0);
            int key = ByteReader.ReadInt32((IList<byte>)array, 4);
            // Both values must match; a read shorter than eight bytes leaves the result false.
            flag = (((signature == 943868237) && (1197753964 == key)));
        }
        return flag;
    }
    public LayerResource Load(StreamContainer container, int bufferLength)
    {
        int offset = 8;
        container.Seek((long)offset, SeekOrigin.Begin);
        byte[] array = TextEncodingHolder2.ypc(container, 8L);
        int length = ByteReader.ReadInt32((IList<byte>)array, 0);
        // Any version value other than 16 throws, so only that layout is parsed.
        if (ByteReader.ReadInt32((IList<byte>)array, 4) != 16)
        {
            throw new PsdImageException(StringTable.szd(1625622333));
        }
        string name;
        ClassID classId;
        OSTypeStructure[] oSTypeStructures = OSTypeStructuresRegistry.zwa(container, out name, out classId);
        GdFlResource gdFlResource = new GdFlResource();
        this.wvv(gdFlResource, oSTypeStructures);
        // Position is set to just after the length field plus length bytes; a length of 100 lands
        // at 8 + 4 + 100 = 112.
        container.Seek((long)(offset + 4 + length), SeekOrigin.Begin);
        return gdFlResource;
    }
}
