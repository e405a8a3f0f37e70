/// <summary>
/// Sealed LabelBaseType subclass that holds one private text string.
/// </summary>
internal sealed class LabelBase : LabelBaseType
{
    private string text;
}
