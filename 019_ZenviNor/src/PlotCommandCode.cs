/// <summary>
/// Number decoder for type code 7, with base 32 and the underscore as its limit byte; TryMatch
/// gives a new instance only for code 7 and returns false otherwise.
/// </summary>
internal sealed class PlotCommandCode : NumberDecoder
{
    internal override int GetTypeCode() => 7;

    protected override int GetBase() => 32;

    /// <summary>
    /// ASCII end character.
    /// </summary>
    protected override byte GetLimit() => (byte)'_';

    protected override bool TryMatch(int code, out NumberDecoder decoder)
    {
        decoder = null;

        switch (code)
        {
            case 7:
                decoder = new PlotCommandCode();
                return true;
        }

        return false;
    }
}
