/// <summary>
/// Holds a single hoa target with a plain getter and setter and does no checks.
/// </summary>
internal sealed class TargetReference : StyledObject
{
  private hoa target;

  public hoa GetTarget() => this.target;

  public void SetTarget(hoa a) => this.target = a;
}
