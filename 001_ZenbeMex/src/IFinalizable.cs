/*
 * Exposes one parameterless Refresh operation for implementers.
 */
#nullable disable
internal interface IFinalizable
{
  void Refresh();
}
