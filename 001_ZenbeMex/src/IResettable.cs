/*
 * Exposes one parameterless Reset operation for implementers to call.
 */
#nullable disable
internal interface IResettable
{
  void Reset();
}
