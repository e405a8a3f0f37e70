/// <summary>
/// Handler for a case with no vertex data: it reports no vertices and ignores any write.
/// </summary>
internal sealed class DefaultShortHandler : ExtendedEntityBase
{
    /// <summary>
    /// Overrides and returns 0
    /// </summary>
    /// <param name="returnHeap">Id</param>
    /// <returns>Integer value 0</returns>	
    protected override int ReadVertexCount(short returnHeap)
    {
        // Zero vertices, so callers read nothing further for this id.
        return 0;
    }

    /// <summary>
    /// Overrides and does nothing
    /// </summary>
    /// <param name="returnHeap">Id</param>
    /// <param name="taskHead">The integer value</param>
    protected override void __nbf5fabde722de3f80cef1cad(short returnHeap, int taskHead)
    {
    }
}
