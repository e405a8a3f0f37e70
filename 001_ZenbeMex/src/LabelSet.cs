/// <summary>
/// Holds three independent strings with plain getters and setters. Duplicate starts from a
/// memberwise copy, which shares the strings, then passes the clone's own cqbd() result to its
/// aybg(). That call is the only step that copies deeper than the fields.
/// </summary>
internal sealed class LabelSet : BaseEntity
{
    public LabelSet()
    {
    }

    /// <summary>
    /// Deep copies the current instance of the class.
    /// </summary>
    /// <returns>Returns a copy of the current instance.</returns>
    public LabelSet Duplicate()
    {
        LabelSet clone = (LabelSet)MemberwiseClone();
        clone.aybg(clone.cqbd());
        return clone;
    }

    public string GetPrimaryText()
    {
        return this.mPrimaryText;
    }

    public void SetPrimaryText(string value)
    {
        this.mPrimaryText = value;
    }

    public string GetSecondaryText()
    {
        return this.mSecondaryText;
    }

    public void SetSecondaryText(string value)
    {
        this.mSecondaryText = value;
    }

    public string GetTertiaryText()
    {
        return this.mTertiaryText;
    }

    public void SetTertiaryText(string value)
    {
        this.mTertiaryText = value;
    }


    private string mPrimaryText;
    private string mSecondaryText;
    private string mTertiaryText;
}
