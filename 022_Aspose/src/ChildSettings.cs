/// <summary>
/// Stores one integer; both constructors pass 1 to the ValueNode2 base.
/// </summary>
internal sealed class ChildSettings : ValueNode2
{
  int value;

  public ChildSettings()
    : base(1)
  {
  }

  public ChildSettings(int a)
    : this()
  {
    this.value = a;
  }
}
