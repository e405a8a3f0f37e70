using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

/// <summary>
/// Fills arrow specifications.
/// </summary>
internal sealed class ArrowSpecSerializer : CmxRecordReader2, IRecordWriter<CmxArrowSpec>
{
    /// <summary>
    /// Reads the arrow points and offset.
    /// </summary>
    /// <param name="reader">The context.</param>
    /// <param name="data">The CmxArrowSpec to work with</param>
    public void Write(NestedStreamContext reader, CmxArrowSpec data)
    {
        // Despite the name, this reads from the stream: points first, then the offset integer. The
        // plain form passes 5 to ReadPathPoints.
        data.Points = this.ReadPathPoints(reader, 5);
        data.ArrowOffset = reader.GetActiveWriter().ReadInteger();
    }

    /// <summary>
    /// Reads the arrow points and offset of a first-level node.
    /// </summary>
    /// <param name="reader">The context.</param>
    /// <param name="data">The CmxArrowSpec to work with</param>
    /// <param name="nodeLevel">The level of the node</param>
    /// <param name="nodeSize">The size of the node</param>
    public void WriteWithHeader(
        NestedStreamContext reader,
        CmxArrowSpec data,
        byte nodeLevel,
        int nodeSize)
    {
        // Only first-level nodes are read, passing 9. At other levels nothing is read and data is
        // left unchanged.
        if (nodeLevel == 1)
        {
            data.Points = this.ReadPathPoints(reader, 9);
            data.ArrowOffset = reader.GetActiveWriter().ReadInteger();
        }
    }

    /// <summary>
    /// Stores the arrow specification under the specified key.
    /// </summary>
    /// <param name="reader">The context.</param>
    /// <param name="data">The CmxArrowSpec to work with</param>
    /// <param name="key">The identifier</param>
    public void WriteWithTag(
        NestedStreamContext reader,
        CmxArrowSpec data,
        ushort key)
    {
        // Nothing is read from the stream here. The spec is only registered under key in the
        // buffer's arrow-spec table.
        OneBasedArray<CmxArrowSpec> seeker = reader.GetBuffer().GetArrowSpecs();
        CmxArrowSpec d = data;
        seeker[key] = d;
    }
}
