/// <summary>
/// Collects one byte per AdvanceCounter call into a buffer while tracking square-bracket nesting.
/// FindPattern reports the primary pattern only when the nesting depth is zero, so the pattern
/// inside brackets is not matched. NotifyOwner publishes the buffered text as the captured text.
/// ResetState clears the text, buffer and depth before reuse.
/// </summary>
internal sealed class TextSpanScanner : BytePatternNode
{
    private string capturedText;
    private System.Text.StringBuilder buffer;
    private int depth;

    public TextSpanScanner(BytePatternNode parent, byte[] data)
      : base(parent, data)
    {
      this.SetRepeating(true);
      this.secondaryPatterns = new byte[1][]
      {
        System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522945202))
      };
      this.primaryPatterns = new byte[1][]
      {
        System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522929931))
      };
      this.buffer = new System.Text.StringBuilder();
    }

    public string GetCapturedText() => this.capturedText;

    public void SetCapturedText(string text) => this.capturedText = text;

    public override void ResetState()
    {
      this.capturedText = (string) null;
      this.buffer = new System.Text.StringBuilder();
      this.depth = 0;
      base.ResetState();
    }

    protected override byte[] FindPattern(int position, out int matchPosition)
    {
      matchPosition = -1;
      byte[] bytes = System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522929931));
      // A pattern found while depth is nonzero is ignored. For example, after "[" the pattern is
      // skipped until the matching "]" is consumed.
      if (!ScannerUtils.bmnq(this.input, position, bytes) || this.depth != 0)
        return (byte[]) null;
      matchPosition = position;
      return bytes;
    }

    protected override void AdvanceCounter(int position)
    {
      if ((int) this.input[position] == 91 /*0x5B*/)
        ++this.depth;
      else if ((int) this.input[position] == 93 /*0x5D*/)
        --this.depth;
      // Every consumed byte is buffered, brackets included.
      this.buffer.Append(System.Text.Encoding.ASCII.GetString(new byte[1]
      {
        this.input[position]
      }));
      base.AdvanceCounter(position);
    }

    protected override void NotifyOwner()
    {
      this.capturedText = this.buffer.ToString();
      base.NotifyOwner();
    }
}
