/// <summary>
/// FilterBase2 subclass with only an empty public parameterless constructor.
/// </summary>
internal sealed class ResourceBlock2 : FilterBase2
{
  public ResourceBlock2()
  {
  }
}
