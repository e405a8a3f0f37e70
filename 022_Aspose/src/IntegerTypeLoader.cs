using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class IntegerTypeLoader : ResourceLoaderBase
{
    public IntegerTypeLoader()
    {
    }

    /// <summary>
    /// Checks if this <see cref="IntegerTypeLoader"/> can work with the stream object provided
    /// </summary>
    /// 
    /// <param name="stream">The stream with data to work with this data structure</param>
    /// 
    /// <returns><c>true</c> if can be loaded, otherwise <c>false</c></returns>
    public override bool CanLoad(StreamContainer stream)
    {
        // The same four-byte code is passed in Load, so CanLoad and Load accept the same entries.
        return ResourceLoaderBase.ewi(stream, 1819242087);
    }

    /// <summary>
    /// Loads an instance of <see cref="OSTypeStructure"/> from the given stream
    /// </summary>
    /// 
    /// <param name="stream">The stream to read from</param>
    /// 
    /// <returns>A loaded instance of the <see cref="OSTypeStructure"/></returns>
    public override OSTypeStructure Load(StreamContainer stream)
    {
        var osTypeStructure = new IntegerStructure(ResourceLoaderBase.ewi(stream, typeof(IntegerStructure), 1819242087));
        // The value comes from a 4-byte span read after the header, taken as one integer from
        // offset zero.
        var valueData = TextEncodingHolder2.ypc(stream, 4L);
        osTypeStructure.Value = ByteReader.ReadInt32(valueData, 0);

        return osTypeStructure;
    }
}
