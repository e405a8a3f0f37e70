/// <summary>
/// Pairs an identifier with a signature record
/// </summary>
internal sealed class SignatureEntry
{
    #region Fields

    /// <summary>
    /// Plain holder with no validation, so any Id and a null Signature are accepted.
    /// </summary>
    private long id;
    private SignatureRecord signature;

    #endregion

    public SignatureEntry()
    {
    }

    #region Properties

    /// <summary>
    /// Identifier of the entry
    /// </summary>
    public long Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// Signature record of the entry
    /// </summary>
    public SignatureRecord Signature
    {
        get { return signature; }
        set { signature = value; }
    }

    #endregion
}
