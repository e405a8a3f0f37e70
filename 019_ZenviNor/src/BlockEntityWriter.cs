/*
 * Decodes a block line by line, switching each time between the inherited run-length decoding and
 * a Group 4 fax decoder that shares the same width, reader, bit state and appearance. FinishRead
 * loops while the bit state is filled. A closed state yields the reference line for the next fax
 * line. A visible state starts a new section whose header and one mode bit choose the decoder. The
 * chosen mode stays in effect for later lines until another section header is read. Bind must
 * rebind both decoders so they keep sharing one state.
 */
using System;
using ZenviNor;

internal sealed class BlockEntityWriter : RunLengthDecoder3
{
    private readonly FaxGroup4Decoder faxDecoder;
    private bool useRunLength;
    private int[] referenceLine;

    public BlockEntityWriter(int width, TiffStripReader2 reader, IBitState state, EntityAppearance appearance, Rectangle bounds)
        : base(width, reader, state, appearance, bounds)
    {
        faxDecoder = new FaxGroup4Decoder(state, width, reader, appearance);
    }

    public override void Bind(IBitState state)
    {
        base.Bind(state);
        faxDecoder.Bind(state);
    }

    protected sealed override void FinishRead()
    {
        while (GetBitState().IsFilled())
        {
            if (GetBitState().IsClosed())
            {
                // The counts are captured before Reset, because Reset clears the state they come
                // from.
                referenceLine = GetBitState().Counts();
                GetBitState().Reset();
                // When the flag is present, no reference line is passed on, so the fax decoder
                // gets null at the next section.
                if (TryConsumeFlag())
                {
                    referenceLine = null;
                }
            }
            if (GetBitState().IsVisible())
            {
                OptionalText header = RectangleCodec.ReadDataHeader(canvas);
                if (!header.IsValid)
                {
                    // A bad header or mode bit steps back and restarts the loop without decoding a
                    // line.
                    BackStep(header.ErrorInfo);
                    continue;
                }
                ParsedEntry c = canvas.ReadBits(1, true);
                if ((int)c.ErrorCode != 0)
                {
                    BackStep(c.Name);
                    continue;
                }
                // A mode bit of 1 selects run-length decoding and 0 selects fax decoding. The bit
                // is consumed only after its error code has been checked.
                useRunLength = c.Index != 0;
                canvas.Consume(1);
                if (!useRunLength)
                {
                    faxDecoder.SetReferenceLine(referenceLine);
                }
            }
            if (useRunLength)
            {
                DecodeRuns();
            }
            else
            {
                faxDecoder.DecodeLine();
            }
        }
    }
}
