/// <summary>
/// Parses, stores and writes out an object index, and applies it to a document style when it is in
/// range.
/// </summary>
internal sealed class ObjectIndex : NumericFormatBase
{
  private int index;

  public override string GetName()
  {
    return ResourceStrings2.GetString(-922796807);
  }

  public int GetIndex()
  {
    return this.index;
  }

  public void SetIndex(int value)
  {
    this.index = value;
  }

  public override int IndexOf(string text)
  {
    // Drops the first two characters and the last one before parsing; for a six-character text the
    // middle three are read.
    this.index = int.Parse(text.Substring(2, text.Length - 1 - 2));
    return 0;
  }

  public override void Accept(IDocumentState state)
  {
    // Indices outside 0 to 32767 are ignored and leave the style unchanged.
    if (this.index < 0)
    {
      return;
    }
    if (this.index > 32767)
    {
      return;
    }
    state.GetStyle().SetObjectIndex(this.index);
  }

  public override string ToString()
  {
    string separator = NumericFormatBase.TextSeparator;
    string template = ResourceStrings2.GetString(-922796849);
    string placeholder = ResourceStrings2.GetString(-923331296);
    return string.Concat(separator, template.Replace(placeholder, this.index.ToString()));
  }
}
