/// <summary>
/// A CharNamer whose base constructor receives false and the '-' character.
/// </summary>
internal sealed class HyphenCharacter : CharNamer
{
    public HyphenCharacter() : base(false, '-')
    {
    }
}
