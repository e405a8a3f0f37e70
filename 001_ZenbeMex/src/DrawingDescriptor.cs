/// <summary>
/// Stores the seven wrapping and placement values of a drawing and hands them on unchanged as a
/// TreeParameters.Settings table. Its count is the top space.
/// </summary>
internal sealed class DrawingDescriptor : ITableCounter
{
    private readonly bool mSurroundFromText;
    private readonly int mTopSpace;
    private readonly uint mLeftRange;
    private readonly uint mRightRange;
    private readonly int mZOrderPosition;
    private readonly int mREntryN;
    private readonly uint mAllowOverlap;

    #region Private Constructors
    internal DrawingDescriptor(bool surroundFromText, int topSpace, uint leftRange, uint rightRange,
        int zOrderPosition, int rEntryN, uint allowOverlap)
    {

        mSurroundFromText = surroundFromText;
        mTopSpace = topSpace;
        mLeftRange = leftRange;
        mRightRange = rightRange;
        mZOrderPosition = zOrderPosition;
        mREntryN = rEntryN;
        mAllowOverlap = allowOverlap;
    }
    #endregion

    /// <summary>
    /// The count reported through ITableCounter is the top space value, not a tally of entries.
    /// </summary>
    public int GetCount()
    {
        return mTopSpace;
    }

    public TreeParameters GetTable()
    {
        // A new settings object is built on each call, so separate calls never return the same
        // instance.
        return new TreeParameters.Settings(mSurroundFromText, mTopSpace, mLeftRange, mRightRange,
                mZOrderPosition, mREntryN, mAllowOverlap);
    }
}
