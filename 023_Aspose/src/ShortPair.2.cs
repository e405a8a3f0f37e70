/*
 * Holds two short values behind plain getters and setters, and hands the ParentState given at
 * construction to the base class. Both fields read as zero until SetFirst or SetSecond is called.
 */
#region ShortPair
internal sealed class ShortPair : ParentState
{
    #region first
    private short first;
    #endregion

    #region second
    private short second;
    #endregion

    #region ShortPair
    internal ShortPair(ParentState that)
        : base(that)
    {
    }
    #endregion

    #region GetFirst
    internal short GetFirst()
    {
        return first;
    }
    #endregion

    #region SetFirst
    internal void SetFirst(short nId)
    {
        first = nId;
    }
    #endregion
    #region GetSecond
    internal short GetSecond()
    {
        return second;
    }
    #endregion

    #region SetSecond
    internal void SetSecond(short nLength)
    {
        second = nLength;
    }

    #endregion
}
#endregion
