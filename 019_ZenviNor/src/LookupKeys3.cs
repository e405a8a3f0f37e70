/// <summary>
/// Defines Dxf Consts
/// </summary>
[StringValue]
internal sealed class LookupKeys3
{
    /// <summary>
    /// Dxf version value
    /// </summary>
    public static readonly string PrimaryKey = "$ACADVER";
    /// <summary>
    /// This has the same key text as PrimaryKey.
    /// </summary>
    public static readonly string SecondaryKey = "$ACADVER";
    public static readonly string TertiaryKey = "$PROJECTNAME";
}
