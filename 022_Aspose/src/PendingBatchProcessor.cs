/*
 * Decodes rows while the row state is set. When alignment is pending, it first clears the flag,
 * tries to read a skip code and aligns the bit reader to a byte boundary.
 */
using Aspose.PSD;

internal sealed class PendingBatchProcessor : CcittRowDecoder
{
  public PendingBatchProcessor(int columns, TiffStripReader stripReader, IRangeSetter rangeSetter, LoadOptions loadOptions, Rectangle bounds)
    : base(columns, stripReader, rangeSetter, loadOptions, bounds)
  {
  }

  protected override void DecodeRows()
  {
    while (this.GetRowState().IsSet())
    {
      if (this.GetRowState().IsAlignmentPending())
      {
        this.GetRowState().ClearAlignment();
        this.TryReadSkipCode();
        this.bitReader.AlignToByte();
      }
      this.DecodeRows2();
    }
  }
}
