/// <summary>
/// A separator name style built with the asterisk character.
/// </summary>
internal sealed class WildcardToken : SeparatorNameStyle
{
    internal WildcardToken() : base('*')
    {
    }
}
