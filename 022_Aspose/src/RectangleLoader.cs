/*
 * Decodes rows through a CcittDecoder built over the same source. Its changing elements are set to
 * { format, 0 } at construction and again on each cursor change.
 */
using Aspose.PSD;

internal sealed class RectangleLoader : RowDecoderBase
{
    private readonly CcittDecoder decoder;
    private readonly int format;

    public RectangleLoader(int ddsFormat, TiffStripReader dds, IRangeSetter source, LoadOptions loadOptions, Rectangle bounds) : base(dds, source, loadOptions, bounds)
    {
        decoder = new CcittDecoder(source, ddsFormat, dds, loadOptions);
        decoder.SetChangingElements(new[] { ddsFormat, 0 });
        format = ddsFormat;
    }

    public override void SetCursor(IRangeSetter source)
    {
        base.SetCursor(source);
        decoder.gtd(source);
        decoder.SetChangingElements(new[] { format, 0 });
    }

    protected override void DecodeRows()
    {
        while (GetCursor().IsSet)
        {
            if (GetCursor().HasRange())
            {
                // The range is taken before ocs is called. When TryReadSkipCode succeeds, that
                // range is replaced by { format, 0 }.
                int[] outScheme = GetCursor().GetRange();
                GetCursor().ocs();
                if (TryReadSkipCode())
                {
                    outScheme = new[] { format, 0 };
                }

                decoder.SetChangingElements(outScheme);
            }

            // One row is decoded on every pass of the loop, whether or not a new range was
            // applied.
            decoder.DecodeRow();
        }
    }
}
