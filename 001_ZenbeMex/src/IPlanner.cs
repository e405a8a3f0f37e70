/*
 * Stream writer that also exposes its underlying ITextStream to callers.
 */
#nullable disable
internal interface IPlanner : IStreamWriter
{
  ITextStream BaseStream();
}
