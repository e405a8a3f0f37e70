/*
 * Recognises and reads a type-tool layer resource. CanLoad matches an eight-byte signature and key
 * against two constants. Load expects the stream at those eight bytes and skips them. It then
 * reads a fixed header, a text descriptor, a warp header and descriptor, and four bounds in stream
 * order, so the order of the reads must not change.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class TypeToolInfoResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer streamContainer, int length)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (streamContainer.Read(header) == 8)
        {
            int signature = ByteReader.ReadInt32(header, 0);
            int key = ByteReader.ReadInt32(header, 4);
            result = (signature == 0x3842494D) && 0x54795368 == key;
        }
        return result;
    }

    public LayerResource Load(StreamContainer streamContainer, int length)
    {
        streamContainer.Seek(8, SeekOrigin.Current);

        byte[] data = TextEncodingHolder2.ReadBytes(streamContainer, 4);
        TypeToolInfo6Resource resource = new TypeToolInfo6Resource(new ClassID(0), new ClassID(0));
        // This 56-byte block holds an int16 version at 0, six doubles at 2 to 49, an int16 text
        // version at 50 and an int32 descriptor version at 52.
        data = TextEncodingHolder2.ReadBytes(streamContainer, 56);
        resource.Version = ByteReader.ReadInt16(data, 0);
        double[] matrix = new double[6];
        for (int i = 0; i < 6; i++)
        {
            // Each double takes eight bytes after the two-byte version, so i = 5 starts at 2 + 40
            // = 42.
            matrix[i] = ByteReader.ReadDouble(data, 2 + i * 8);
        }
        resource.TransformMatrix = matrix;
        resource.TextVersion = ByteReader.ReadInt16(data, 50);
        resource.DescriptorVersion = ByteReader.ReadInt32(data, 52);
        string className;
        ClassID classId;
        // The structures reader consumes a variable-length descriptor and returns its class name
        // and ID through out parameters.
        resource.Items = OSTypeStructuresRegistry.ReadStructures(streamContainer,  out  className,  out  classId);
        resource.ClassName = className;
        resource.ClassID = classId;

        // The six bytes hold an int16 warp version followed by an int32 warp descriptor version.
        data = TextEncodingHolder2.ReadBytes(streamContainer, 6);

        resource.WarpVersion = ByteReader.ReadInt16(data, 0);
        resource.WarpDescriptorVersion = ByteReader.ReadInt32(data, 2);
        resource.WarpItems = OSTypeStructuresRegistry.ReadStructures(streamContainer,  out  className,  out  classId);
        resource.WarpClassName = className;
        resource.WarpClassID = classId;
        // The sixteen bytes are four int32 values in the order left, top, right, bottom.
        data = TextEncodingHolder2.ReadBytes(streamContainer, 16);
        resource.Left = ByteReader.ReadInt32(data, 0);
        resource.Top = ByteReader.ReadInt32(data, 4);
        resource.Right = ByteReader.ReadInt32(data, 8);
        resource.Bottom = ByteReader.ReadInt32(data, 12);

        return resource;
    }
}
