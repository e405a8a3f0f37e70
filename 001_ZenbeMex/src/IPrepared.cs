/*
 * Exposes one parameterless Commit operation for implementers to call.
 */
#nullable disable
internal interface IPrepared
{
  void Commit();
}
