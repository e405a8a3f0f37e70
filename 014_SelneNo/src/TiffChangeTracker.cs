/// <summary>
/// Decodes rows through a FaxRowDecoder and keeps it on the same directory as the base reader.
/// Construction and UpdateDirectory both give the decoder the reference row { stride, 0 }, and
/// FinishRead keeps decoding rows while the directory reports more.
/// </summary>
sealed class TiffChangeTracker : TileReader
{
    readonly FaxRowDecoder rowDecoder;
    readonly int stride;

    /// <inheritdoc />
    public TiffChangeTracker(int newWidth, TiffStripDecoder decoder, ChangeCursor cursor, SelneNo.LoadOptions o, SelneNo.Rectangle r) : base(decoder, cursor, o, r)
    {
        rowDecoder = new FaxRowDecoder(cursor, newWidth, decoder, o);
        rowDecoder.SetReferenceRow(new int[] { newWidth, 0 });
        this.stride = newWidth;
    }
    /// <inheritdoc />
    public override void UpdateDirectory(ChangeCursor cursor)
    {
        base.UpdateDirectory(cursor);
        rowDecoder.UpdateDirectory(cursor);
        rowDecoder.SetReferenceRow(new int[] { this.stride, 0 });
    }
    /// <summary>
    /// Decodes the remaining rows.
    /// </summary>
    protected override void FinishRead()
    {
        while (GetDirectory().__ncc8b664786ad3211615126f3())
        {
            if (GetDirectory().__n02e3b1153f1a4174357f2164())
            {
                // Changes is captured before __n141773f8945d0d358216f0a9 runs on the directory.
                var changes = GetDirectory().Changes;
                GetDirectory().__n141773f8945d0d358216f0a9();
                // When TryAdvance succeeds the captured row is discarded and the reference row
                // resets to { stride, 0 }, as at the start; otherwise the captured Changes become
                // the reference.
                if (TryAdvance())
                    changes = new int[] { this.stride, 0 };

                rowDecoder.SetReferenceRow(changes);
            }

            rowDecoder.DecodeRow();
        }
    }
}
