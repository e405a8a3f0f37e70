/*
 * Decodes one row of two-dimensional fax-coded bilevel data, using the pass, horizontal and
 * vertical modes of CCITT T.4/T.6, against a reference row. The reference row is stored as
 * alternating run lengths. SetReferenceRow must be called before each row: it installs the
 * reference row and resets the cursors. DecodeRow then reads mode codes from BitStream and writes
 * run lengths to the coder from GetDirectory, which also tracks the current colour. Every error
 * path reports the problem and sets curPos to width, which ends the row loop.
 */
using SelneNo;

/// <summary>
/// Defines <see cref="FaxRowDecoder" />
/// </summary>
internal sealed class FaxRowDecoder : TiffReaderBase
{
    /// <summary>
    /// Defines the width
    /// </summary>
    private readonly int width;

    /// <summary>
    /// Defines the prevLine
    /// </summary>
    private int[] prevLine;

    /// <summary>
    /// Defines the i
    /// </summary>
    private int i;

    /// <summary>
    /// Defines the curX
    /// </summary>
    private int curX;

    /// <summary>
    /// Defines the curPos
    /// </summary>
    private int curPos;

    /// <summary>
    /// Initializes a new instance of the <see cref="FaxRowDecoder"/> class.
    /// </summary>
    /// <param name="bitStream">The bitStream<see cref="ChangeCursor"/></param>
    /// <param name="width">The width<see cref="int"/></param>
    /// <param name="helper">The helper<see cref="TiffStripDecoder"/></param>
    /// <param name="options">The options<see cref="LoadOptions"/></param>
    public FaxRowDecoder(ChangeCursor bitStream, int width, TiffStripDecoder helper, LoadOptions options)
        : base(helper, bitStream, options)
    {
        // The row width bounds curPos, which is the decoded position within the current row.
        this.width = width;
    }

    /// <summary>
    /// The SetReferenceRow
    /// </summary>
    /// <param name="line">The line<see cref="int[]"/></param>
    public void SetReferenceRow(int[] line)
    {
        // i indexes the next reference run, and curX is the absolute position reached by summing
        // reference runs up to i.
        this.prevLine = line;
        this.i = 0;
        this.curX = 0;
        this.curPos = 0;
    }

    /// <summary>
    /// The DecodeRow
    /// </summary>
    public void DecodeRow()
    {
        // No reference row means no vertical or pass mode can be resolved, so the row is
        // abandoned.
        if (this.prevLine == null)
        {
            this.ReportError(StringDecoder.DecodeString(312639980));
            this.curPos = this.width;

            return;
        }

        var bitsReader = this.BitStream;
        var currentCoder = this.GetDirectory();
        int[] workTable = LookupTables9.GetTableEleven();
        int curLinesLength = prevLine.Length;
        while (curPos < width)
        {
            // Seven bits are read as a lookup index. The stream then advances by the length the
            // decoded token reports, so only the bits the code used are consumed.
            RecoveryInfo2 readResult = bitsReader.ReadBits(7, true);

            // For an end-of-line status, a recovery mode other than the default goes to
            // HandleRecoveryError; otherwise a plain error is reported.
            if (readResult.Source == ReadStatus.Eol)
            {
                if (readResult.Mode != default(DataRecoveryMode))
                {
                    this.HandleRecoveryError(readResult.Mode, readResult.FileName);
                }
                else
                {
                    this.ReportError(readResult.FileName);
                }

                this.curPos = this.width;

                return;
            }

            Token deValue = Token.Parse(workTable, readResult.Offset);
            bitsReader.Advance(deValue.GetFlag());
            var res = deValue.GetKind();
            switch (res)
            {
                case ResultKind.Pass:
                    {
                        // Pass mode consumes two reference runs, so at least two must remain. The
                        // run written does not toggle the colour. With curX 0, curPos 0 and
                        // reference runs [5, 3, …], curX becomes 8 and a run of 8 is written.
                        if (this.i + 1 >= curLinesLength)
                        {
                            this.ReportError(StringDecoder.DecodeString(312639913));
                            this.curPos = this.width;
                        }
                        else
                        {
                            this.curX += prevLine[this.i++];
                            this.curX += prevLine[this.i++];
                            int b = curX - curPos;
                            currentCoder.WriteRunLength(b);
                            curPos += b;
                        }
                        break;
                    }
                case ResultKind.Horiz:
                    {
                        // The two run reads happen in an order that depends on the current colour
                        // index, and each ReadRunLength call toggles the colour after writing.
                        int runType = 13;
                        int otherType = 12;
                        if (currentCoder.CurrentColorIndex == 0)
                        {
                            runType = 12;
                            otherType = 13;
                        }

                        // && short-circuits, so a failed first run skips the second read and the
                        // reference catch-up.
                        if (ReadRunLength(runType) && ReadRunLength(otherType))
                        {
                            // The reference cursor advances in pairs, which keeps its colour
                            // parity, while the next changing element is at or before curPos.
                            while (this.i < curLinesLength - 1 && curX + prevLine[this.i] <= curPos)
                            {
                                curX += prevLine[this.i++];
                                curX += prevLine[this.i++];
                            }
                        }

                        break;
                    }

                case ResultKind.V0:
                    this.AddVerticalMode(0);
                    break;
                case ResultKind.VR:
                    // VR shifts the target right by the token's offset, and VL passes the same
                    // offset negated.
                    this.AddVerticalMode(deValue.GetOffset());
                    break;
                case ResultKind.VL:
                    this.AddVerticalMode(-deValue.GetOffset());
                    break;
                case ResultKind.EOL:
                    // An EOL code fills the rest of the row with one run. For example, width 100
                    // and curPos 60 give a run of 40.
                    int length = width - curPos;
                    if (length > 0)
                    {
                        currentCoder.WriteRunLength(length);
                        curPos += length;
                    }
                    break;
                default:
                    // Any other token kind ends the row without writing a run.
                    this.curPos = this.width;
                    break;
            }
        }
    }

    /// <summary>
    /// The ReadRunLength
    /// </summary>
    /// <param name="type">The type<see cref="int"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ReadRunLength(int type)
    {
        int length = 0;
        var currentCoder = this.GetDirectory();
        var bitReader = this.BitStream;
        // Colour index 1 selects table five, and any other index selects table six.
        int[] coder = currentCoder.CurrentColorIndex == 1 ? LookupTables9.GetTableFive() : LookupTables9.GetTableSix();
        bool b = false;
        bool result = true;
        // Make-up codes accumulate until a terminating code arrives. For example, a make-up of 64
        // followed by a terminating 5 writes one run of 69, toggles the colour and moves curPos by
        // 69.
        while (!b)
        {
            RecoveryInfo2 readResult = bitReader.ReadBits(type, true);
            int bits = readResult.Offset;
            // Zero or negative bits, or a read status other than Ok, abort the run.
            if (bits <= 0 || readResult.Source != ReadStatus.Ok)
            {
                this.ReportError(readResult.FileName);
                this.curPos = this.width;
                result = false;
                break;
            }

            Token deValue = Token.Parse(coder, bits);
            bitReader.Advance(deValue.GetFlag());

            ResultKind cgCode = deValue.GetKind();
            switch (cgCode)
            {
                case ResultKind.TermW:
                case ResultKind.TermB:
                    length += deValue.GetOffset();
                    currentCoder.WriteRunLength(length);
                    currentCoder.SetNextColor();
                    this.curPos += length;
                    b = true;
                    break;
                case ResultKind.MakeUpW:
                case ResultKind.MakeUpB:
                case ResultKind.MakeUp:
                    length += deValue.GetOffset();
                    break;
                // Null or EOL inside a run is an error, and the method returns false to the
                // horizontal-mode caller.
                case ResultKind.Null:
                case ResultKind.EOL:
                    ReportError(StringDecoder.DecodeString(312639827));
                    curPos = width;
                    b = true;
                    result = false;
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// The AddVerticalMode
    /// </summary>
    /// <param name="x">The x<see cref="int"/></param>
    private void AddVerticalMode(int x)
    {
        // v1 starts at the next changing element in the reference row, which is curX plus the run
        // at i, when such a run exists.
        int v1 = this.curX;
        if (this.i < this.prevLine.Length)
        {
            v1 += this.prevLine[this.i];
        }

        int b1 = 1;
        // Past the row start, or when the shifted target would be negative, v1 is advanced two
        // runs at a time. This continues until both v1 and v1 + x lie beyond curPos, or the
        // reference row runs out.
        if (this.curPos > 0 || v1 + x < 0)
        {
            while (this.i + b1 + 1 < this.prevLine.Length && (v1 <= this.curPos || v1 + x <= this.curPos))
            {
                v1 += this.prevLine[this.i + b1++];
                v1 += this.prevLine[this.i + b1++];
            }
        }

        // The new position is the reference element plus the vertical offset. With curX 10, run 4,
        // curPos 12 and x = -1, v1 becomes 13 and the run length is 1.
        v1 += x;
        int length = v1 - curPos;
        // A non-positive length is rejected only after the reference cursor has moved. With i == 0
        // it is written as is.
        if (length <= 0 && i > 0)
        {
            this.ReportError(StringDecoder.DecodeString(312639864));
            this.curPos = this.width;

            return;
        }

        this.GetDirectory().WriteRunLength(length);
        this.GetDirectory().SetNextColor();

        this.curPos = v1;
        // When the reference position has overshot the new curPos, the cursor steps back one run.
        // Otherwise it steps forward one run, which flips parity to match the toggled colour, and
        // then catches up in pairs.
        if (this.curX > this.curPos)
        {
            if (i == 0)
            {
                this.ReportError(StringDecoder.DecodeString(312639766));
                this.curPos = this.width;

                return;
            }

            this.curX -= this.prevLine[--i];
        }
        else if (this.i < this.prevLine.Length)
        {
            this.curX += this.prevLine[this.i++];
            while (this.curX < this.width && (this.i < this.prevLine.Length - 1 && this.curX + this.prevLine[this.i] <= this.curPos))
            {
                this.curX += this.prevLine[this.i++];
                this.curX += this.prevLine[this.i++];
            }
        }
    }
}
