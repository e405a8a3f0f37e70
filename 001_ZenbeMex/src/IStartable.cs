/*
 * Exposes one parameterless Snapshot operation for implementers to call.
 */
#nullable disable
internal interface IStartable
{
  void Snapshot();
}
