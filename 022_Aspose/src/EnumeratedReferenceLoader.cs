/*
 * Recognizes one kind of descriptor item in a stream and reads it. CanLoad checks the stream
 * against a fixed integer tag. Load reads that same tag into a key, then a class name and three
 * class IDs, and builds an EnumeratedReferenceStructure from them.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class EnumeratedReferenceLoader : ResourceLoaderBase
{
    /// <summary>
    /// Check the ability to upload resources
    /// </summary>
    /// <param name="descriptorDataStream">Stream of resources</param>
    /// <returns>true - if it possible to load resource</returns>
    public override bool CanLoad(StreamContainer descriptorDataStream)
    {
        // Uses the same tag that Load reads into the key.
        return ResourceLoaderBase.ewi(descriptorDataStream, 1164864882);
    }

    /// <summary>
    /// Download resources
    /// </summary>
    /// <param name="descriptorDataStream">Descriptor data stream</param>
    /// <returns>resource of this type</returns>
    public override OSTypeStructure Load(StreamContainer descriptorDataStream)
    {
        ClassID key = ResourceLoaderBase.ewi(descriptorDataStream, typeof(EnumeratedReferenceStructure), 1164864882);
        // The name, then the class, type and value IDs, follow in this exact order in the stream.
        // Reordering these reads would assign the values to the wrong fields.
        string className = TextEncodingHolder2.ypg(descriptorDataStream);
        var classId = new ClassID(TextEncodingHolder2.agqb(descriptorDataStream));
        var typeId = new ClassID(TextEncodingHolder2.agqb(descriptorDataStream));
        var valueId = new ClassID(TextEncodingHolder2.agqb(descriptorDataStream));
        var result = new EnumeratedReferenceStructure(key, classId, typeId, valueId)
        {
            ClassName = className
        };
        return result;
    }
}
