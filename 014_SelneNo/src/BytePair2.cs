// ReSharper disable once CheckNamespace
internal sealed class BytePair2
{
    #region Constructors

    public BytePair2()
    {
    }

    #endregion

    #region Fields

    /// <summary>
    /// Public fields with no checks; isSet starts false and only code outside this class changes
    /// it.
    /// </summary>
    public byte first;

    public byte second;

    public bool isSet;

    #endregion
}
