/// <summary>
/// Abstract base that exposes a stored degree and index array; subclasses build new instances from
/// three ints and an int array.
/// </summary>
internal abstract class IndexedSegmentBase : RasterCodec2
{
    protected int degree;

    protected int[] indices;

    public abstract IndexedSegmentBase CreateWithIndices(int value1, int value2, int value3, int[] values);

    public int GetDegree()
    {
        return degree;
    }

    internal int[] GetIndices()
    {
        return indices;
    }
}
