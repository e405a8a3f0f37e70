/*
 * Empty sealed class marked with MarkerAttribute3, having only a parameterless constructor.
 */
#nullable disable

[MarkerAttribute3]
internal sealed class Placeholder3
{
  public Placeholder3()
  {
  }
}
