/// <summary>
/// Empty class with only a public parameterless constructor.
/// </summary>
internal sealed class NullPlaceholder
{
  public NullPlaceholder()
  {
  }
}
