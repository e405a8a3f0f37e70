/// <summary>
/// Holds three CAD properties, a double, a short and a string, built in the constructor with group
/// codes Cad049, Cad062 and Cad006. Each one is exposed through a get and set method pair. The
/// setters replace the whole property object with the one passed in, so the group code of a
/// property can change after construction.
/// </summary>
[Tag]
internal sealed class ImportOptionSet
{
    private DoubleProperty primaryOptions;

    private ShortProperty secondaryOptions;

    private StringProperty tertiaryOptions;

    public ImportOptionSet()
    {
        primaryOptions = new DoubleProperty(CadGroupCode.Cad049);
        secondaryOptions = new ShortProperty(CadGroupCode.Cad062);
        tertiaryOptions = new StringProperty(CadGroupCode.Cad006);
    }

    /// <summary>
    /// Gets the tertiary options.
    /// </summary>
    public StringProperty GetTertiaryOptions()
    {
        return this.tertiaryOptions;
    }

    public void SetTertiaryOptions(StringProperty value)
    {
        this.tertiaryOptions = value;
    }

    /// <summary>
    /// Gets the secondary options.
    /// </summary>
    public ShortProperty GetSecondaryOptions()
    {
        return this.secondaryOptions;
    }

    public void SetSecondaryOptions(ShortProperty value)
    {
        this.secondaryOptions = value;
    }

    /// <summary>
    /// Gets the primary options.
    /// </summary>
    public DoubleProperty GetPrimaryOptions()
    {
        return this.primaryOptions;
    }

    public void SetPrimaryOptions(DoubleProperty value)
    {
        this.primaryOptions = value;
    }
}
