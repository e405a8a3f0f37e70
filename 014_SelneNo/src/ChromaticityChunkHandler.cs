/// <summary>
/// Reads the PNG chromaticities chunk.
/// </summary>
internal sealed class ChromaticityChunkHandler : PngChunk
{
    /// <summary>
    /// Gets the value that represents type of the chunk.
    /// </summary>
    public override ChunkName ChunkType()
    {
        return ChunkName.cHRM;
    }

    /// <summary>
    /// Fills and returns the chromaticities record.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="chunkLength">The length of chunk.</param>
    /// <returns>Returns the read record.</returns>
    protected override ChecksummedBlock LoadCore(BigEndianStream data, int chunkLength)
    {
        var retVal = new PointQuadRecord();

        retVal.SetFirstPoint(new SelneNo.Point(data.ReadInt32(), data.ReadInt32()));
        retVal.SetSecondPoint(new SelneNo.Point(data.ReadInt32(), data.ReadInt32()));
        retVal.SetThirdPoint(new SelneNo.Point(data.ReadInt32(), data.ReadInt32()));
        retVal.SetFourthPoint(new SelneNo.Point(data.ReadInt32(), data.ReadInt32()));

        return retVal;
    }
}
