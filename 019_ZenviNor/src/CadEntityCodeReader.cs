/// <summary>
/// Reads one byte from the stream and passes the next handler to femg. A listed letter or
/// parenthesis creates a CharacterCommand from the byte that follows it. '@', 'H', 'I', 'M', 'N' or
/// 'P' creates a ColonScanner, and any other byte creates a FailureResponse.
/// </summary>
internal sealed class CadEntityCodeReader : CodecBase3
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead()
    {
        return false;
    }
    public override void Serialize(System.IO.BufferedStream a)
    {
        switch ((char)a.ReadByte())
        {
            case '(':
            case ')':
            case 'B':
            case 'E':
            case 'J':
            case 'K':
            case 'L':
            case 'O':
            case 'R':
            case 'Y':
            case 'Z':
                {
                    this.GetHandle().femg(new CharacterCommand(this.GetHandle(), a.ReadByte()));
                    return;
                }
            case '@':
            case 'H':
            case 'I':
            case 'M':
            case 'N':
            case 'P':
                {
                    this.GetHandle().femg(new ColonScanner(this.GetHandle()));
                    return;
                }
            default:
                {
                    this.GetHandle().femg(new FailureResponse(this.GetHandle(), true));
                    return;
                }
        }
    }
}
