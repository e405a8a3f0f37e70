/// <summary>
/// Configures CharNamer with the flag set and '_' as its character.
/// </summary>
internal sealed class UnderscoreEncoder : CharNamer
{
    public UnderscoreEncoder()
        : base(true, '_')
    {
    }
}
