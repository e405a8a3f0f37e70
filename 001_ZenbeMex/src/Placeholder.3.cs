/// <summary>
/// Holds no state or behavior and has only a parameterless constructor.
/// </summary>
internal sealed class Placeholder
{
  public Placeholder()
  {
  }
}
