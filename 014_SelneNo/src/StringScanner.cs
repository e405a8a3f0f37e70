/*
 * Base class for character scanners. It reads the source one character at a time into a growable
 * buffer and can skip runs of spaces. The lookahead is kept in CurrentChar. Subclasses implement
 * the abstract step, which reads one token and sets TokenKind. Scan records where that token
 * starts and ends in the buffer so GetTokenText can slice it out. The constructor primes the first
 * character, so the buffer already holds it before the first Scan.
 */
#nullable disable
using System;
using System.IO;

internal abstract class StringScanner : IDisposable
{
  /// <summary>
  /// Holds every character read so far, not just the current token; token bounds are indexes into
  /// it.
  /// </summary>
  private char[] buffer = new char[128];
  private StringReader reader;
  private string source;
  private bool trimWhiteSpaces;
  protected int CurrentChar;
  private int length;
  protected int TokenKind;
  private int tokenStart;
  private int tokenEnd;

  protected abstract void __nded4472f73a09cf96bd37555();

  protected StringScanner(string text, bool trimWhiteSpaces)
  {
    this.source = text;
    this.trimWhiteSpaces = trimWhiteSpaces;
    this.reader = new StringReader(this.GetSource());
    this.CurrentChar = this.ReadChar();
  }

  public string GetSource() => this.source;

  public static StringScanner Create(ITreeNode a) => (StringScanner) new TokenScanner2(a);

  public char[] GetBuffer() => this.buffer;

  public string GetTokenText()
  {
    return new string(this.buffer, this.tokenStart, this.tokenEnd - this.tokenStart);
  }

  public int Scan()
  {
    // Starts at the last buffered character, which is the current lookahead, or at the end once
    // input is exhausted.
    this.tokenStart = this.CurrentChar == -1 ? this.length : this.length - 1;
    this.__nded4472f73a09cf96bd37555();
    // Subclasses can leave trailing characters, such as a consumed lookahead, out of the token by
    // overriding GetTrailingLength.
    this.tokenEnd = this.length - this.GetTrailingLength();
    return this.TokenKind;
  }

  public void Dispose()
  {
    // A second Dispose call returns here without doing anything.
    if (this.reader == null)
      return;
    this.reader.Dispose();
    this.reader = (StringReader) null;
  }

  protected int ReadChar()
  {
    this.CurrentChar = this.reader.Read();
    // Only the space character (32) is skipped, not tabs or newlines. Skipped spaces are never
    // buffered.
    if (this.trimWhiteSpaces && this.CurrentChar == 32)
    {
      do
      {
        this.CurrentChar = this.reader.Read();
      }
      while (this.CurrentChar == 32);
    }
    // End of input (−1) is returned but never stored in the buffer.
    if (this.CurrentChar == -1)
      return this.CurrentChar;
    if (this.length == this.buffer.Length)
      Array.Resize<char>(ref this.buffer, this.buffer.Length + this.buffer.Length);
    this.buffer[this.length++] = (char) this.CurrentChar;
    return this.CurrentChar;
  }

  protected virtual int GetTrailingLength() => 0;

  protected void ConsumeRemaining()
  {
    // Reads to the end of input, buffering every remaining character.
    do
      ;
    while (this.ReadChar() != -1);
  }
}
