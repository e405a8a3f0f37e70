/// <summary>
/// KEY value of a mapping.
/// </summary>
internal abstract class TaggedRecordBase
{
    /// <summary>
    /// Slot 0 holds the tag in records built by the parameterless constructor.
    /// </summary>
    private readonly object[] mParts;

    protected abstract string GetTag();
    protected abstract int GetLength();

    protected TaggedRecordBase()
    {
        // GetLength and GetTag run inside the base constructor, before any subclass constructor
        // body.
        mParts = new object[GetLength()];
        mParts[0] = GetTag();
    }

    protected TaggedRecordBase(object[] parts)
    {
        mParts = parts;
    }

    protected bool IsTagMatch()
    {
        // Parts from the array constructor match only if their length and first element agree with
        // this type.
        return mParts.Length == GetLength() && GetTag().Equals(mParts[0]);
    }

    internal object[] GetValues()
    {
        return mParts;
    }
}
