/// <summary>
/// Class with only a public parameterless constructor and no state or behaviour.
/// </summary>
internal sealed class Sentinel2
{
  public Sentinel2()
  {
  }
}
