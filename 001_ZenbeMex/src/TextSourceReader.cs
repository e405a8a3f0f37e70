/// <summary>
/// Reader built from chars plus bytes and a count, or chars plus a Binding; CreateToken sets up a
/// new mak with BlockCipherBase.enpb(aowl), aowm and aown, then builds the token from text and
/// PartResolver.dtuj(text).
/// </summary>
internal sealed class TextSourceReader : ceb
{
    public TextSourceReader(char[] chars, byte[] bytes, int count)
        : base(chars, bytes, count)
    {
    }

    public TextSourceReader(char[] chars, Binding binding)
        : base(chars, binding)
    {
    }

    internal override KeyMaterial6 CreateToken(string text)
    {
        mak generator = new mak();
        generator.akpp(BlockCipherBase.enpb(aowl), aowm, aown);
        return (KeyMaterial6)(object)generator.akpp(text, PartResolver.dtuj(text));
    }
}
