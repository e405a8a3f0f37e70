/// <summary>
/// Tokenizer mode
/// </summary>
internal sealed class FieldRun2
{
    private readonly string prefix;
    private readonly int code;
    private readonly int offset;

    /// <summary>
    /// Both flags start false, so a new mode is inactive until both are set to true.
    /// </summary>
    private bool enabled;
    private bool visible;
    /// <summary>
    /// Holds the default BidiClass value until SetOptions is called.
    /// </summary>
    private BidiClass options;

    /// <summary>
    /// Tokenizer mode
    /// </summary>
    public FieldRun2(string prefix, int code)
        : this(prefix, code, 0)
    {
    }

    /// <summary>
    /// Tokenizer mode
    /// </summary>
    public FieldRun2(string prefix, int code, int offset)
    {
        this.code = code;
        this.prefix = prefix;
        // The two-argument constructor passes zero here.
        this.offset = offset;
    }

    /// <summary>
    /// Token prefix
    /// </summary>
    /// <returns>Token prefix</returns>
    public string GetName()
    {
        return prefix;
    }

    /// <summary>
    /// Checks whether the mode code is odd
    /// </summary>
    /// <returns>True if mode code is odd, otherwise false</returns>
    [ZenbeMex.XAttr.DisplayName]
    public bool IsOddKind()
    {
        // Compares with zero, not one, because C# remainder keeps the dividend's sign, so a
        // negative odd code such as -3 gives -1 and still counts as odd.
        return code % 2 != 0;
    }

    /// <summary>
    /// Mode code
    /// </summary>
    /// <returns>Mode code</returns>
    public int GetKind()
    {
        return code;
    }

    public int GetOffset()
    {
        return offset;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool IsVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    /// <summary>
    /// Checks if the mode is odd and both flags are set
    /// </summary>
    /// <returns>True if active, otherwise false</returns>
    [ZenbeMex.XAttr.DisplayName]
    public bool IsActive()
    {
        return IsOddKind() && enabled && visible;
    }

    public BidiClass GetOptions()
    {
        return options;
    }

    public void SetOptions(BidiClass value)
    {
        options = value;
    }
}
