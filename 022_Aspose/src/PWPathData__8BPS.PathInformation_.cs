using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class ClassIdTypeLoader : ResourceLoaderBase
{
    public ClassIdTypeLoader()
    {
    }

    /// <summary>
    /// Checks if this <see cref="ClassIdTypeLoader"/> can work with the stream object provided.
    /// </summary>
    /// <param name="stream">The stream with data to work with this data structure.</param>
    /// <returns><c>true</c> if can be loaded; otherwise, <c>false</c>.</returns>
    public override bool CanLoad(StreamContainer stream)
    {
        return ResourceLoaderBase.ewi(stream, 1383033964);
    }

    /// <summary>
    /// Loads an instance of <see cref="OSTypeStructure"/> from the given stream.
    /// </summary>
    /// <param name="stream">The stream to read from.</param>
    /// <returns>A loaded instance of the <see cref="OSTypeStructure"/>.</returns>
    public override OSTypeStructure Load(StreamContainer stream)
    {
        // Uses the same four-byte code as CanLoad, so both accept the same entries.
        ClassID classId = ResourceLoaderBase.ewi(stream, typeof(ClassId), 1383033964);

        // The three four-byte fields are read in stream order; dropping this read would shift
        // value1 and value2 by four bytes.
        var reserved = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
        var value1 = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
        var value2 = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);

        return new ClassId(classId) { Value1 = value1, Value2 = value2};
    }
}
