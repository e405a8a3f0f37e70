/*
 * Recognizes and parses one layer resource block. CanLoad reads the first 8 bytes and accepts the
 * block only when the two ints are 0x3842494D and 0x536F436F. Load then seeks to absolute offset
 * 8, reads an int named version plus a second int that must be 16, and loads the descriptor
 * structures. It takes the color from the first structure whose class name is tintColor, then
 * seeks past the block using version as its length.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// The loader for SoCoResource.
/// </summary>
internal sealed class SoCoResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer stream, int resourceSize)
    {
        bool flag = false;
        byte[] buffer = new byte[8];
        // A short read leaves flag false, so a stream with fewer than 8 bytes is refused. CanLoad
        // also advances the stream, which Load does not depend on because it seeks absolutely.
        if (stream.Read(buffer) == 8)
        {
            int signature = ByteReader.ToInt32((IList<byte>)buffer, 0);
            int key = ByteReader.ToInt32((IList<byte>)buffer, 4);
            flag = signature == 0x3842494D && 0x536F436F == key;
        }
        return flag;
    }

    public LayerResource Load(StreamContainer stream, int resourceSize)
    {
        // Offsets here are absolute from the start of the container, skipping the two 8-byte
        // header ints that CanLoad checked.
        int num = 8;
        stream.Seek(num, SeekOrigin.Begin);
        byte[] bytesAtChecked = TextEncodingHolder2.ReadBytes(stream, 8L);
        int version = ByteReader.ToInt32((IList<byte>)bytesAtChecked, 0);

        // Any value other than 16 throws PsdImageException with an empty message before any
        // descriptor is read.
        if (ByteReader.ToInt32((IList<byte>)bytesAtChecked, 4) !=16)
        {
            throw new PsdImageException("");
        }

        string classID;
        ClassID keyID;
        OSTypeStructure[] oSTypeStructuresArr = OSTypeStructuresRegistry.Load(stream, out classID, out keyID);

        SoCoResource layerResource = new SoCoResource();
        // Only the first match is used. It is cast to DescriptorStructure, so a different runtime
        // type there throws InvalidCastException. With no match, Color keeps whatever SoCoResource
        // starts with.
        foreach (OSTypeStructure oSTypeStructure in oSTypeStructuresArr)
        {
            if (oSTypeStructure.KeyName.ClassName == "tintColor")
            {
                layerResource.Color =
                    DescriptorColorReader.GetSolidColorResourceInfo((DescriptorStructure) oSTypeStructure);
                break;
            }
        }
        // The stream is repositioned to 8 + 4 + version regardless of how far descriptor parsing
        // read, so the caller resumes just after the block. For example, version 40 leaves the
        // stream at 52.
        stream.Seek(num + 4 + version, SeekOrigin.Begin);
        return layerResource;
    }
}
