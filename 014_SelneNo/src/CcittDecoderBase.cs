/*
 * Decodes one row of run-length codes into colour changes on a ChangeCursor, reading
 * variable-length codes from the strip decoder. Each pass looks a code up in the white or black
 * table and consumes its bits. It then finishes a run, adds to a pending make-up run, or stops.
 * currentPixelIndex and pendingRun are fields, so a row can span several calls, and only a line
 * start resets the pixel index.
 */
using SelneNo;

internal abstract class CcittDecoderBase : TileReader
{
    private readonly int width;
    private int pendingRun;
    private int currentPixelIndex;

    protected CcittDecoderBase(int width, TiffStripDecoder decoder, ChangeCursor cursor, LoadOptions loadOptions, Rectangle frame) : base(decoder, cursor, loadOptions, frame)
    {
        this.width = width;
    }

    protected void DecodeRow()
    {
        ChangeCursor reader = GetDirectory();

        if (reader.IsLineStart())
        {
            currentPixelIndex = 0;
        }
        RecoveryInfo2 lastNode;
        TiffStripDecoder container = StripDecoder;

        bool flag = true;
        bool removeGhosted = true;
        int colorIndex = reader.CurrentColorIndex;
        int[] codeTable;
        int codeLength;
        int runLength;
        int[] whiteCodes = LookupTables9.GetTableSix();
        int[] blackCodes = LookupTables9.GetTableFive();
        while (currentPixelIndex < width && flag)
        {
            if (colorIndex == 0)
            {
                codeTable = whiteCodes;
                // White codes are looked up from a 12-bit read and black ones from a 13-bit read.
                // Advance then consumes only as many bits as the token's GetFlag value gives.
                codeLength = 12;
            }
            else
            {
                codeTable = blackCodes;
                codeLength = 13;
            }
            lastNode = container.ReadBits(codeLength, true);
            if (lastNode.Source == ReadStatus.Error)
            {
                ReportError(lastNode.FileName);
                // Setting the index to the width ends the row. Clearing removeGhosted skips the
                // padding and fill steps below.
                currentPixelIndex = width;
                removeGhosted = false;
                break;
            }

            Token quad;
            if (lastNode.Source == ReadStatus.Success)
            {
                quad = Token.Parse(codeTable, lastNode.Offset);
            }
            else
            {
                quad = Token.CreateEmpty();
            }
            container.Advance(quad.GetFlag());
            switch (quad.GetKind())
            {
                case ResultKind.TermW:
                case ResultKind.TermB:
                    // Make-up lengths gathered earlier are added to the terminating one: a make-up
                    // of 64 followed by a terminating 5 advances the cursor 69 pixels before the
                    // colour flips.
                    runLength = pendingRun + quad.GetOffset();
                    currentPixelIndex += runLength;
                    pendingRun = 0;
                    reader.Advance(runLength);
                    reader.SwitchColor();
                    colorIndex = reader.CurrentColorIndex;
                    break;
                case ResultKind.MakeUpW:
                case ResultKind.MakeUpB:
                case ResultKind.MakeUp:
                    pendingRun += quad.GetOffset();
                    break;
                case ResultKind.EOL:
                    // End of line
                    flag = false;
                    break;
                case ResultKind.Null:
                    flag = false;
                    break;
            }
        }

        if (removeGhosted)
        {
            // Pixels the codes did not cover, for example after an early end-of-line, are skipped
            // on the cursor so the row still spans the full width.
            int remainingWidth = width - currentPixelIndex;
            if (GetValid())
            {
                int pad = (StripDecoder.BitShift % 8);
                StripDecoder.Advance(pad);
            }
            if (remainingWidth > 0)
            {
                reader.Advance(remainingWidth);
            }
        }
    }
}
