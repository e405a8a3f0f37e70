internal sealed class TypeToolInfoLoader2 : OsTypeStructureLoaderBase
{
    public TypeToolInfoLoader2()
    {
    }

    /// <summary>
    /// Determines whether this instance can load the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    ///     <c>true</c>
    ///     if this instance can load the specified stream; otherwise,
    ///     <c>false</c>
    ///     .
    /// </returns>
    public override bool CanLoad(Aspose.PSD.StreamContainer stream)
    {
        return MatchesTypeId(stream, 0x74647461);
    }

    /// <summary>
    /// Loads the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public override Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure Load(
        Aspose.PSD.StreamContainer stream)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classId = ReadClassId(stream,
            typeof(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.RawDataStructure),
            0x74647461);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.RawDataStructure structure =
            new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.RawDataStructure(classId);

        byte[] lengthBytes = PsdStringIO.ReadBytes(stream, 4L);
        int length = BigEndianConverter.ReadInt32(lengthBytes, 0);
        if (length < 0 || (long)length > stream.Length - stream.Position)
        {
            throw new ParseException3("Invalid raw data length.");
        }

        structure.Data = PsdStringIO.ReadBytes(stream, (long)length);

        return structure;
    }
}
