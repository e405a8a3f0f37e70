/// <summary>
/// Forwards flag and source to tUD along with a new wUl(8, null).
/// </summary>
internal sealed class BUD : tUD
{
  public BUD(bool flag, TUL source)
    : base(flag, source, new wUl(8, null))
  {
  }
}
