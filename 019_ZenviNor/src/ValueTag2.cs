/*
 * Holds an integer tag value that defaults to 1 and is parsed from text. It is written back as the
 * resource name, the value and a semicolon, and it is passed to the document body's layout engine
 * when applied.
 */
using System.Text;

#nullable disable
internal sealed class ValueTag2 : NumericFormatBase
{
  private int tagValue = 1;

  public override string GetName() => ResourceStrings2.GetString(-923661569);

  public int TagValue() => this.tagValue;

  public void SetTagValue(int value) => this.tagValue = value;

  public override int IndexOf(string text)
  {
    // The first token after the two leading characters must be an integer, or int.Parse throws.
    // Text of two characters or fewer leaves the value and the enabled flag unchanged, and the
    // result is always 0.
    if (text.Length > 2)
    {
      StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
      this.tagValue = int.Parse(tokenizer.NextToken());
      this.IsEnabled = true;
    }
    return 0;
  }

  public override void Accept(IDocumentState state)
  {
    TextLayoutEngine2 layoutEngine = state.GetBody().GetLayoutEngine();
    layoutEngine.ApplyTagValue(this.tagValue);
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923661569));
    // When disabled, only the name and ';' are written. When enabled with 5, the name is followed
    // by "5;".
    if (this.IsEnabled)
      stringBuilder.Append(this.tagValue);
    stringBuilder.Append(';');
    return stringBuilder.ToString();
  }
}
