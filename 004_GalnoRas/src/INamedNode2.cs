/// <summary>
/// Styled change with a settable label string and a Copy method.
/// </summary>
internal interface INamedNode2 : IStyledChange
{
  string Label2();

  void SetLabel2(string p0);

  INamedNode2 Copy();
}
