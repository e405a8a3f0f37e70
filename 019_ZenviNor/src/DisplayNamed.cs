/// <summary>
/// IndexOf stores the given value as the name and always returns 0. ToString inserts that name into
/// a resource format string, or inserts the same resource text GetName returns when the name is
/// null or empty.
/// </summary>
internal sealed class DisplayNamed : NumericFormatBase
{
    #region Fields

    private string name;

    #endregion

    #region Methods

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922800835);

    public override int IndexOf(string value)
    {
        name = value;
        return 0;
    }

    public override void Accept(IDocumentState Writer)
    {
        //empty
    }
    #endregion

    #region Overrides

    public override string ToString() => string.Format(ResourceStrings2.GetString(-922801591), string.IsNullOrEmpty(name) ? ResourceStrings2.GetString(-922800835) : name);
    
    #endregion
}
