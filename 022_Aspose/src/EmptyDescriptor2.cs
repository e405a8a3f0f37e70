/// <summary>
/// A class with no state or members beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyDescriptor2
{
  public EmptyDescriptor2()
  {
  }
}
