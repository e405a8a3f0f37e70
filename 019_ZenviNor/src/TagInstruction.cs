/// <summary>
/// Keeps a numeric code that is -1 until it is set or parsed by IndexOf. Accept hands the data to a
/// lookup-table reader only for codes 0 and 770.
/// </summary>
internal sealed class TagInstruction : NumericFormatBase
{
  private int _counter = -1;

  public TagInstruction()
  {
  }

  public override string GetName()
  {
    return ResourceStrings2.GetString(-922803144);
  }

  public int GetCode()
  {
    return this._counter;
  }

  public void SetCode(int value) => this._counter = value;

  public override int IndexOf(string dxfCode)
  {
    // Drops two leading characters and one trailing character: 'xx770y' gives 770.
    this._counter = int.Parse(dxfCode.Substring(2, dxfCode.Length - 1 - 2));
    return this._counter;
  }

  public override void Accept(IDocumentState state)
  {
    if (this._counter != 0 && this._counter != 770)
      return;
    ColorMapCodec.ReadLookupTable(this.GetData(), state.GetCurrentFrame());
  }

  public override string ToString()
  {
    return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922803186).Replace(ResourceStrings2.GetString(-923331296), this._counter.ToString());
  }
}
