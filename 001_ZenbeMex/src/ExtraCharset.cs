/// <summary>
/// Uses the base alphabet with its last two entries and its padding replaced, then rebuilds the
/// lookup.
/// </summary>
internal sealed class ExtraCharset : CharsetBase
{
    public ExtraCharset()
        : base()
    {
        Alphabet[Alphabet.Length - 2] = 45;
        Alphabet[Alphabet.Length - 1] = 95;
        PaddingChar = 46;
        BuildLookup();
    }
}
