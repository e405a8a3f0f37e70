/// <summary>
/// Adds nothing to KnownNamesRegistry beyond a public parameterless constructor.
/// </summary>
internal sealed class ReservedRecord : KnownNamesRegistry
{
  public ReservedRecord()
  {
  }
}
