/*
 * Recognises and reads one layer resource: an 8-byte signature, a 4-byte big-endian length, two
 * 4-byte versions and a descriptor structure list.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class VogkResourceLoader : ILayerResourceLoader
{
    public VogkResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer stream, int version)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // Fewer than 8 bytes available means the resource is not recognised.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32((IList<byte>)header, 0);
            int key = BigEndianConverter.ReadInt32((IList<byte>)header, 4);
            canLoad = signature == 943868237 && 1987012459 == key;
        }
        return canLoad;
    }

    public LayerResource Load(StreamContainer stream, int version)
    {
        // Seeks past the 8 signature bytes itself, so it does not rely on where CanLoad left the
        // stream.
        stream.Seek(8L, SeekOrigin.Begin);
        VogkResource resource;
        int length = BigEndianConverter.ReadInt32((IList<byte>)PsdStringIO.ReadBytes(stream, 4L), 0);
        long start = stream.Position;
        byte[] versionBytes = PsdStringIO.ReadBytes(stream, 8L);
        int resourceVersion = BigEndianConverter.ReadInt32((IList<byte>)versionBytes, 0);
        int descriptorVersion = BigEndianConverter.ReadInt32((IList<byte>)versionBytes, 4);
        // Only descriptor version 16 is read; any other value throws.
        if (descriptorVersion != 16)
        {
            throw new PsdImageException(StringTable.DecodeString(2109658635));
        }

        string className;
        ClassID classId;
        OSTypeStructure[] structures = OSTypeStructuresRegistry.ReadStructures(stream, out className, out classId);
        resource = new VogkResource();
        resource.Version = resourceVersion;
        resource.SetStructures(structures);

        // Bytes left inside the declared length are read and dropped, so the stream ends at start
        // + length. A read that went past that point is not rewound.
        if (start + length > stream.Position)
        {
            long remaining = start + length - stream.Position;
            PsdStringIO.ReadBytes(stream, remaining);
        }
        return resource;
    }
}
