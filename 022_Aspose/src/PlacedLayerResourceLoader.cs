using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Class PlLdResourceLoader.
/// </summary>
internal sealed class PlacedLayerResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Determines whether this instance can load the specified stream.
    /// </summary>
    /// <param name="streamContainer">The stream.</param>
    /// <param name="dataLength">Length of the data.</param>
    /// <returns>
    ///   <see langword="true" /> if this instance can load the specified stream; otherwise, <see langword="false" />.
    /// </returns>
    public bool CanLoad(StreamContainer streamContainer, int dataLength)
    {
        // Use combination with type and Id as a magic
        bool ret = false;
        var magicBytes = new byte[8];
        // Four bytes of type followed by four bytes of id must be read; a shorter read means the
        // loader cannot load it.
        if (streamContainer.Read(magicBytes) == 8)
        {
            var type = BigEndianConverter.ReadInt32(magicBytes, 0);
            var id = BigEndianConverter.ReadInt32(magicBytes, 4);

            // The stream position is moved by this read, and it is not set back here.
            ret = type == 0x3842494D &&
                  0x506C4C64 == id;
        }

        return ret;
    }

    /// <summary>
    /// Loads a layer resource from given stream.
    /// </summary>
    /// <param name="streamContainer">Stream to load resource from.</param>
    /// <param name="dataLength">The length of current info.</param>
    /// <returns>Layer resource.</returns>
    public LayerResource Load(StreamContainer streamContainer, int dataLength)
    {
        // Skip start bytes
        streamContainer.Seek(8, SeekOrigin.Current);

        // get 4 bytes
        byte[] tmp = PsdStringIO.ReadBytes(streamContainer, 4L);

        // Now start parsing using builder
        var build = new PlacedLayerInfo();

        // get 8 bytes of type + flags
        tmp = PsdStringIO.ReadBytes(streamContainer, 8L);

        // The first four bytes give the type text, and the next four give the flags.
        var type = PsdStringIO.DecodeText(tmp, 0, 4);

        PlacedResource.AssertEqual(type, StringTable.DecodeString(2109656000), StringTable.DecodeString(2109657241));

        build.Flags(BigEndianConverter.ReadInt32(tmp, 4));

        // should be 3
        PlacedResource.AssertEqual(build.Flags(), 3, StringTable.DecodeString(2109657263));

        // Get unique ID string
        var uniqueIdString = PsdStringIO.ReadPascalStringNoPad(streamContainer);

        // assign GUID
        build.UniqueId(new Guid(uniqueIdString));

        // This reads four 32-bit integers followed by eight doubles, which is 16 + 64 = 80 bytes.
        tmp = PsdStringIO.ReadBytes(streamContainer, 4 * sizeof(int) + 8 * sizeof(double));
        build.PageNumber(BigEndianConverter.ReadInt32(tmp, 0));

        build.TotalPages(BigEndianConverter.ReadInt32(tmp, 4));

        build.DepthIndex(BigEndianConverter.ReadInt32(tmp, 8));

        // Placed Type
        build.PlacedType((PlacedLayerType)BigEndianConverter.ReadInt32(tmp, 12));

        // Four corner points
        double[] points = new double[8];
        // The array is handed over before it is filled, so the stored transform depends on the
        // same array being kept.
        build.Transform(points);
        for (int i = 0; i < 8; ++i)
        {
            // The eight doubles begin after the four integers, at byte 16.
            points[i] = BigEndianConverter.ReadDouble(tmp, 16 + i * sizeof(double));
        }

        tmp = PsdStringIO.ReadBytes(streamContainer, 8L);
        build.OriginX(BigEndianConverter.ReadInt32(tmp, 0));
        PlacedResource.AssertEqual(build.OriginX(), 0, StringTable.DecodeString(2109657336));

        // should be 16
        build.OriginY(BigEndianConverter.ReadInt32(tmp, 4));
        // The second value of the final 8-byte read is checked to be 16.
        PlacedResource.AssertEqual(build.OriginY(), 16, StringTable.DecodeString(2109657136));

        // Read descriptor structures
        var type2 = OSTypeStructuresRegistry.ReadStructures(streamContainer, out var name, out var classID);
        build.ObjectTypes(type2);
        build.Name(name);
        build.ClassId(classID);

        var load = new PlLdResource(build);
        return load;
    }
}
