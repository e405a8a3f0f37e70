using global::System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// Represent task for reading <see cref="EnumeratedDescriptorStructure" /> structure.
/// </summary>
internal sealed class EnumeratedDescriptorLoader : OsTypeStructureLoaderBase
{
    #region Public members

    /// <summary>
    /// Returns true if tas can process structure.
    /// </summary>
    /// <param name="data">Stream container.</param>
    /// <returns>true if the block can process structure.</returns>
    public override bool CanLoad(StreamContainer data)
    {
        return MatchesTypeId(data, 0x656E756D);
    }

    /// <summary>
    /// Loads resource from the OSType structures.
    /// </summary>
    /// <param name="data">Structure data.</param>
    /// <returns><see cref="OSTypeStructure"/> object.</returns>
    public override OSTypeStructure Load(StreamContainer data)
    {
        var ovAndType = ReadClassId(data,
            typeof (EnumeratedDescriptorStructure),
            0x656E756D);

        var fktor = new ClassID(PsdStringIO.ReadLengthPrefixedBytes(data));

        var enum_ = new ClassID(PsdStringIO.ReadLengthPrefixedBytes(data));

        return new EnumeratedDescriptorStructure(ovAndType, fktor, enum_);
    }

    #endregion
}
