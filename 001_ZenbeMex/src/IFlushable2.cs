/*
 * Exposes a single parameterless Flush operation for implementers.
 */
#nullable disable
internal interface IFlushable2
{
  void Flush();
}
