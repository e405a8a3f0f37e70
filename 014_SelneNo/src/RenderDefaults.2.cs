/// <summary>
/// Holds fixed label strings and a default width and height as static read-only values. The private
/// constructor stops instances from being created.
/// </summary>
[LabelAttribute]
internal sealed class RenderDefaults
{
    private RenderDefaults() {}

    public static readonly string PrimaryLabel = "Cloth";
    public static readonly string SecondaryLabel = "Cloth";    
    public static readonly string TertiaryLabel = "DivaVector2";

    public static readonly int DefaultWidth = 26;
    public static readonly int DefaultHeight = 10;
}
