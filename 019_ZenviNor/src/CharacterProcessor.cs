/// <summary>
/// Reads one version character. A '2' turns extended format off, a '3' turns it on, and any other
/// character throws. After a valid character it switches the source to a HexCharDecoder, and
/// IsAtEnd always reports false.
/// </summary>
internal sealed class CharacterProcessor : StreamHandlerBase2
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsAtEnd()
    {
        return false;
    }

    internal override void Accept(char symbol)
    {
        switch (symbol)
        {
            case '2':
                {
                    GetSource().SetExtendedFormat(false);
                    break;
                }
            case '3':
                {
                    GetSource().SetExtendedFormat(true);
                    break;
                }
            default:
                throw new System.Exception("Unknown version.");
        }
        GetSource().SetHandler(new HexCharDecoder(GetSource()));
    }
}
