/*
 * WMF record handler whose Apply ignores its arguments and does nothing.
 */
#nullable disable
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class NoOpWmfObjectHandler : WmfRecordHandler
{
  public override void Apply(
    WmfObject obj,
    bool isSelected,
    IPositionable target)
  {
  }
}
