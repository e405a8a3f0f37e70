/// <summary>
/// Colour entry whose FormatName is always the fixed string "None".
/// </summary>
[TagAttribute]
internal class FormatNameHandler : ColorEntry
{
    public override string FormatName
    {
        get
        {
            return "None";
        }
    }
}
