/// <summary>
/// A class with no state or members beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyContext8
{
  public EmptyContext8()
  {
  }
}
