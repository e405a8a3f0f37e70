/// <summary>
/// Provides nine name keys, title through comments, each read from StringTable by its own fixed id.
/// Each override looks its string up afresh on every call, and the class holds no fields or state
/// of its own.
/// </summary>
internal sealed class NamedResourceStrings : NameGenerator
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public NamedResourceStrings()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTitleKey()
    {
        // Each getter uses a distinct id, so changing one id changes only which table entry that
        // key reads.
        return StringTable.GetString(1247206934);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDescriptionKey()
    {
        return StringTable.GetString(1247207290);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetAuthorKey()
    {
        return StringTable.GetString(1247205650);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLicenseKey()
    {
        return StringTable.GetString(1247205587);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetVersionKey()
    {
        return StringTable.GetString(1247206834);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetCopyrightKey()
    {
        return StringTable.GetString(1247206783);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetCategoryKey()
    {
        return StringTable.GetString(1247206718);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetKeywordsKey()
    {
        return StringTable.GetString(1247206655);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetCommentsKey()
    {
        return StringTable.GetString(1247206588);
    }
}
