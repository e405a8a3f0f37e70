/*
 * A FormatDescriptorBase whose only content is a fixed string-table name passed to its base
 * constructor.
 */
#nullable disable
internal sealed class FallbackTypeMarker : FormatDescriptorBase
{
  internal FallbackTypeMarker()
    : base(StringTable2.Lookup(-2076442209))
  {
  }
}
