/*
 * Decodes the rows of a strip by walking a ChangeCursor. When a new segment starts, FinishRead
 * reads a code header and one mode bit. That bit picks the base class DecodeRow or a FaxRowDecoder
 * that works from a reference row. The choice holds for each later row until the next header.
 */
using SelneNo;

internal sealed class IncrementalDecoder : CcittDecoderBase
{
    private readonly FaxRowDecoder rowDecoder;

    private bool useBaseDecoder;

    private int[] referenceRow;

    public IncrementalDecoder(int layerIndex, TiffStripDecoder stripDecoder, ChangeCursor cursor, LoadOptions loadOptions, Rectangle fragRect)
        : base(layerIndex, stripDecoder, cursor, loadOptions, fragRect)
    {
        rowDecoder = new FaxRowDecoder(cursor, layerIndex, stripDecoder, loadOptions);
    }

    /// <summary>
    /// Both decoders must follow the same cursor, so each gets the new directory.
    /// </summary>
    public override void UpdateDirectory(ChangeCursor newCursor)
    {
        base.UpdateDirectory(newCursor);
        rowDecoder.UpdateDirectory(newCursor);
    }

    protected sealed override void FinishRead()
    {
        ChangeCursor workToProcess = GetDirectory();
        while (workToProcess.__ncc8b664786ad3211615126f3())
        {
            if (workToProcess.__n02e3b1153f1a4174357f2164())
            {
                // The cursor's current changes become the reference row, which is dropped again
                // when TryAdvance returns true.
                referenceRow = workToProcess.Changes;
                workToProcess.__n141773f8945d0d358216f0a9();
                if (TryAdvance())
                {
                    referenceRow = null;
                }
            }

            if (workToProcess.__nced5ef22b6b35ced6346b59b())
            {
                var header = TileReader.ReadCodeHeader(ThreadHelper);

                if (!header.IsSet)
                {
                    ReportError(header.Text);
                    // A bad header or a failed bit read is reported, and the loop moves on without
                    // decoding a row.
                    continue;
                }

                var bitResult = ThreadHelper.ReadBits(1, true);
                if (bitResult.Source != 0)
                {
                    ReportError(bitResult.FileName);
                    continue;
                }

                // Bit 1 selects the base decoder; bit 0 hands the saved reference row to
                // rowDecoder first.
                useBaseDecoder = bitResult.Offset != 0;
                ThreadHelper.Advance(1);
                if (!useBaseDecoder)
                {
                    rowDecoder.SetReferenceRow(referenceRow);
                }
            }

            if (useBaseDecoder)
            {
                DecodeRow();
            }
            else
            {
                rowDecoder.DecodeRow();
            }
        }
    }
}
