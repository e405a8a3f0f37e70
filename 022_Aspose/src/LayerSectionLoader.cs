/// <summary>
/// Reads a layer section resource from a big-endian stream. CanLoad tests an 8-byte header of
/// signature and key against the expected signature and two accepted keys. Load reads that same
/// header again, then a length and a data block, and picks the resource class from the key. It
/// fills the section type, blend mode and subtype from the data as far as the length allows.
/// </summary>
internal sealed class LayerSectionLoader : global::Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public LayerSectionLoader()
    {
    }

    public bool CanLoad(global::Aspose.PSD.StreamContainer stream, int version)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // With fewer than 8 readable bytes the resource is not recognized.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int key = BigEndianConverter.ReadInt32(header, 4);
            canLoad = signature == 943868237 && (1819501428 == key || 1819501675 == key);
        }
        return canLoad;
    }

    public global::Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(global::Aspose.PSD.StreamContainer stream, int version)
    {
        // Load expects the stream at the start of the header; only the key is used here, and the
        // leading signature is not checked again.
        byte[] data = PsdStringIO.ReadBytes(stream, 8);
        int key = BigEndianConverter.ReadInt32(data, 4);
        data = PsdStringIO.ReadBytes(stream, 4);
        int length = BigEndianConverter.ReadInt32(data, 0);
        // The declared length must cover at least the 4-byte section type and fit in the rest of
        // the stream.
        if (length < 4 || length > stream.Length - stream.Position)
        {
            throw new global::Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("Invalid layer section resource length.");
        }
        data = PsdStringIO.ReadBytes(stream, length);
        global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.BaseLayerSectionResource resource = CreateSectionResource(key);
        int sectionType = BigEndianConverter.ReadInt32(data, 0);
        resource.SectionType = (global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType)sectionType;
        // The optional fields depend on the length: 4 to 11 gives only the section type, 12 to 15
        // adds the signature check and blend mode, and 16 or more adds the subtype. Any later
        // bytes are ignored.
        if (length >= 12)
        {
            int signature = BigEndianConverter.ReadInt32(data, 4);
            if (signature != 943868237)
            {
                throw new global::Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109657807));
            }
            global::Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode = (global::Aspose.PSD.FileFormats.Core.Blending.BlendMode)BigEndianConverter.ReadUInt32(data, 8L);
            resource.BlendModeKey = blendMode;
            if (length >= 16)
            {
                int subtype = BigEndianConverter.ReadInt32(data, 12);
                resource.Subtype = (global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionSubtype)subtype;
            }
        }
        return resource;
    }

    private static global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.BaseLayerSectionResource CreateSectionResource(int key)
    {
        if (key == 1819501428)
        {
            return new global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionResource();
        }
        if (key == 1819501675)
        {
            return new global::Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LsdkResource();
        }
        // Any other key throws, after Load has already consumed the data block.
        throw new global::System.ArgumentException(string.Format(StringTable.DecodeString(2109657620), key));
    }
}
