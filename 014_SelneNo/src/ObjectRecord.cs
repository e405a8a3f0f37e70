/// <summary>
/// Abstract base for records read from a BigEndianReader3; Create lets ObjectFactory11 choose the
/// subclass for a BoxType3.
/// </summary>
internal abstract class ObjectRecord
{
    protected BoxType3 source;
    protected uint offset;

    public abstract void ProcessRecord(BigEndianReader3 p0);

    protected abstract void ResetState();

    public static ObjectRecord Create(BoxType3 a)
    {
        return ObjectFactory11.CreateForTypeCode(a);
    }
}
