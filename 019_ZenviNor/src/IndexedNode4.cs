/// <summary>
/// Exception type that carries an index along with the table passed to its base. Its text puts the
/// base's line number and the index between three resource strings.
/// </summary>
internal sealed class IndexedNode4 : ReferenceResolutionException
{
  public int Index;

  public IndexedNode4(int index, IObjectTable table)
    : base((ICounterState) table)
  {
    this.Index = index;
  }

  public override string ToString()
  {
    int num = this.GetLineNumberValue();
    return string.Concat(new string[5]
    {
      ResourceStrings2.GetString(-923329391),
      num.ToString(),
      ResourceStrings2.GetString(-923329295),
      this.Index.ToString(),
      ResourceStrings2.GetString(-923333629)
    });
  }
}
