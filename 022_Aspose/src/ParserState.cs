/// <summary>
/// Carries the parser's current token, flag byte and position, together with a fixed ParseResult.
/// Create starts a successful state at end of line, FromText builds a failed state that carries
/// text, and FromArray unpacks a state from a flat table. Only token, flags and position change
/// after construction; the result is set once.
/// </summary>
internal sealed class ParserState
{
  private readonly ParseResult result;
  private TokenKind token;
  private byte flags;
  private int position;

  private ParserState(TokenKind token, byte flags, int position, ParseResult result)
  {
    this.token = token;
    this.flags = flags;
    this.position = position;
    this.result = result;
  }

  public static ParserState Create()
  {
    ParseResult result;
    result.Success = true;
    result.abke = (string) null;
    return new ParserState(TokenKind.EOL, (byte) 0, 0, result);
  }

  public ParseResult GetValue() => this.result;

  public TokenKind GetToken() => this.token;

  public void SetToken(TokenKind value) => this.token = value;

  public byte GetFlags() => this.flags;

  public void SetFlags(byte value) => this.flags = value;

  public int GetPosition() => this.position;

  public void SetPosition(int value) => this.position = value;

  public static ParserState FromText(string text)
  {
    return new ParserState(TokenKind.Null, (byte) 0, 0, new ParseResult()
    {
      abke = text,
      Success = false
    });
  }

  public static ParserState FromArray(int[] data, int entryIndex)
  {
    // Each entry takes three ints (token, flags, position), so entryIndex 2 reads data[6] to
    // data[8]. Token and flags keep only their low 8 bits.
    int index = entryIndex * 3;
    TokenKind token = (TokenKind) (byte) data[index];
    byte flags = (byte) data[index + 1];
    int position = data[index + 2];
    ParseResult result = default (ParseResult);
    result.Success = true;
    return new ParserState(token, flags, position, result);
  }

  /// <summary>
  /// Joins the token name and the position with no separator, so EOL at position 0 reads EOL0.
  /// </summary>
  public override string ToString() => this.token.ToString() + this.position;
}
