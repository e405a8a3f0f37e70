/// <summary>
/// Byte transform base: Transform consumes table views into output arrays, advancing both indices;
/// subclasses set isFinished.
/// </summary>
internal abstract class TransformBase
{
    protected bool isFinished;

    public abstract void Flush();

    public abstract void Transform(ByteTableView[] tables, ref int tableIndex, int tableCount, byte[][] outputs, ref int outputIndex, int outputCount);

    public bool IsFinished()
    {
        return isFinished;
    }
}
