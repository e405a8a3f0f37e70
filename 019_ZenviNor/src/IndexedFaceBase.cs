/// <summary>
/// Base for indexed resamplers. It keeps a MeshIndexHolder context and reports IsIndexed as true.
/// </summary>
internal abstract class IndexedFaceBase : ResamplerBase2
{
    protected MeshIndexHolder renderContext;

    protected IndexedFaceBase(DataAccessor accessor, VectorOps vectorOps, MeshIndexHolder context) : base(accessor, vectorOps)
    {
        renderContext = context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsIndexed()
    {
        return true;
    }

    /// <summary>
    /// Reads a face's three corner indices from the index array. Each array position comes from
    /// source.GetItemSize, applied to the face directly for the first corner and to
    /// AdjustToMultipleOfThree and ComputeOffset results for the other two.
    /// </summary>
    protected static void GetTriangleIndices(int face, ValueSource2 source, int[] indices, ref int first, ref int second, ref int third)
    {
        first = indices[source.GetItemSize(face)];
        second = indices[source.GetItemSize(source.AdjustToMultipleOfThree(face))];
        third = indices[source.GetItemSize(source.ComputeOffset(face))];
    }
}
