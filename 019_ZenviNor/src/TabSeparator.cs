/// <summary>
/// Single-tab node: its name and text are a tab, IndexOf always returns 0, and Accept calls Restore
/// on the state.
/// </summary>
internal sealed class TabSeparator : NamedNodeBase
{
  public static readonly string Separator = new string('\t', 1);

  public override string GetName() => TabSeparator.Separator;

  public override void Accept(IDocumentState state) => state.Restore();

  public override int IndexOf(string str) => 0;

  public override string ToString() => TabSeparator.Separator;
}
