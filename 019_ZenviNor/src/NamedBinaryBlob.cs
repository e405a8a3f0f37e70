/// <seealso cref="NamedBinaryBlob" />
internal sealed class NamedBinaryBlob
{
    #region Fields

    /// <summary>
    /// Both fields stay null until they are set.
    /// </summary>
    private string name;

    private byte[] data;

    #endregion Fields

    #region Methods

    #region Public Methods

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    /// <summary>
    /// Stores the array reference itself, so later changes to the caller's array show through
    /// GetData.
    /// </summary>
    public void SetData(byte[] value)
    {
        this.data = value;
    }

    #endregion Public Methods

    #endregion Methods
}
