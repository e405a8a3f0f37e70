/*
 * Collects bytes as ASCII text after a fixed prefix and ends the match when a single byte fits a
 * compiled end-character pattern; text gathered through AdvanceIndex is published by Complete and
 * cleared by ResetState.
 */
using System.Text;
using System.Text.RegularExpressions;

internal sealed class TextDecoder2 : PatternNode
{
  private string text;
  private StringBuilder textBuffer;
  private static Regex endCharPattern = new Regex(ResourceStrings2.GetString(-923714025), RegexOptions.Compiled);

  public TextDecoder2(PatternNode prevParser, byte[] buffer) : base(prevParser, buffer)
  {
    this.suffixes = new byte[0][];
    this.prefixes = new byte[1][]
    {
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923334665))
    };
    this.textBuffer = new StringBuilder();
  }

  public string GetText() => this.text;

  public void SetText(string value) => this.text = value;

  public override void ResetState()
  {
    this.text = (string) null;
    this.textBuffer = new StringBuilder();
    base.ResetState();
  }

  protected override bool TryMatchSuffix(int index, out byte[] remaining, out int txtlen)
  {
    byte[] current = new byte[1];
    current[0] = this.data[index];
    // Each byte is tested on its own, so the pattern only ever sees a one-character string.
    if (TextDecoder2.endCharPattern.IsMatch(Encoding.ASCII.GetString(current)))
    {
      // The end position is the current index and nothing is left over; any other byte falls back
      // to the base check, and the constructor gives that check no suffixes.
      txtlen = index;
      remaining = new byte[0];
      return true;
    }
    return base.TryMatchSuffix(index, out remaining, out txtlen);
  }

  protected override void AdvanceIndex(int index)
  {
    this.textBuffer.Append(Encoding.ASCII.GetString(new byte[1]
    {
      this.data[index]
    }));
    base.AdvanceIndex(index);
  }

  protected override void Complete()
  {
    this.text = this.textBuffer.ToString();
    base.Complete();
  }
}
