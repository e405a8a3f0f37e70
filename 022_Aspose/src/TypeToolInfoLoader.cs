using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Loader class for typetool info structure.
/// </summary>
internal sealed class TypeToolInfoLoader : OsTypeStructureLoaderBase
{
    /// <summary>
    /// Determines whether this loader can load structure.
    /// </summary>
    /// <param name="stream">The stream to load from.</param>
    /// <returns>
    /// <c>true</c> if this instance can load the specified stream; otherwise, <c>false</c>.
    /// </returns>
    public override bool CanLoad(StreamContainer stream)
    {
        // The type id checked here is the same one passed when the class id is read.
        return OsTypeStructureLoaderBase.MatchesTypeId(stream, 0x566C4C73); // VlLs
    }

    /// <summary>
    /// Loads structure from given stream.
    /// </summary>
    /// <param name="container">The stream to load from.</param>
    /// <returns>Loaded <see cref="OSTypeStructure" />.</returns>
    public override OSTypeStructure Load(StreamContainer container)
    {
        var classID = OsTypeStructureLoaderBase.ReadClassId(container, typeof(TypeToolInfoStructures.ListStructure), 0x566C4C73);

        var listStructure = new TypeToolInfoStructures.ListStructure(classID);

        // Get types now
        var types = OSTypeStructuresRegistry.ReadStructures(container);
        listStructure.Types = types;

        return listStructure;
    }
}
