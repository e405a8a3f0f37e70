/// <summary>
/// Decodes one line of two-dimensionally coded fax data against a reference line given as run
/// lengths, choosing pass, horizontal or vertical mode for each code read from canvas.
/// referencePosition and referenceIndex track the reference line's next changing element, while
/// currentPosition tracks how far the coding line has been decoded. Each decoded run length is
/// handed to bxnb().RemoveAt. SetReferenceLine must be called before each DecodeLine, because it
/// alone resets currentPosition. Any decoding error is reported through bxnd and ends the line by
/// setting currentPosition to lineWidth.
/// </summary>
internal sealed class FaxGroup4Decoder : RasterLayerBase
{
    private readonly int lineWidth;
    /// <summary>
    /// Run lengths of the reference line; positions are found by summing entries from the start,
    /// mostly two at a time.
    /// </summary>
    private int[] referenceLine;
    private int referenceIndex;
    /// <summary>
    /// Sum of the reference run lengths consumed so far, that is, the position reached by
    /// referenceIndex.
    /// </summary>
    private int referencePosition;
    private int currentPosition;

    public FaxGroup4Decoder(IBitState a, int b, TiffStripReader2 c, EntityAppearance g)
        : base(c, a, g)
    {
        lineWidth = b;
    }

    public void SetReferenceLine(int[] a)
    {
        referenceLine = a;
        referenceIndex = 0;
        referencePosition = 0;
        currentPosition = 0;
    }

    public void DecodeLine()
    {
        // With no reference line, the error is reported and the line is marked complete without
        // reading any bits.
        if (referenceLine == null)
        {
            bxnd(ResourceStrings2.GetString(-923663582));
            {
                currentPosition = lineWidth;
                return;
            }
        }

        while (currentPosition < lineWidth)
        {
            // Peeks up to 7 bits to identify the mode code; only the code's actual length is
            // consumed afterward.
            var b = canvas.ReadBits(7, true);
            if (b.dhte == (ChunkStatus) 2)
            {
                if ((int) b.Owner != 0)
                    bxnd(b.Owner, b.Name);
                else
                    bxnd(b.Name);
                {
                    currentPosition = lineWidth;
                    return;
                }
            }

            var num = b.Index;
            var c = SymbolEntry.FromTriplet(alk.amdy(), num);
            canvas.Consume(c.GetFlags());
            var g = c.GetKind();
            switch (g)
            {
                case FaxCode.Pass:
                {
                    // Pass mode needs two more reference runs; without them the line ends with an
                    // error.
                    if (referenceIndex + 1 >= referenceLine.Length)
                    {
                        bxnd(ResourceStrings2.GetString(-923663123));
                        {
                            currentPosition = lineWidth;
                            continue;
                        }
                    }

                    // Jumps two runs ahead on the reference line and decodes a run reaching that
                    // position.
                    referencePosition += referenceLine[referenceIndex++];
                    referencePosition += referenceLine[referenceIndex++];
                    var j = referencePosition - currentPosition;
                    bxnb().RemoveAt(j);
                    currentPosition += j;
                    continue;
                }
                case FaxCode.Horiz:
                {
                    // Read widths are 12 then 13 bits when CurrentIndex is 0, and 13 then 12
                    // otherwise, one width for each of the two runs.
                    int i = 13;
                    var num2 = 12;
                    if (bxnb().CurrentIndex() == 0)
                    {
                        i = 12;
                        num2 = 13;
                    }

                    // A failed run has already ended the line inside DecodeRun, so the loop simply
                    // exits.
                    if (!DecodeRun(i) || !DecodeRun(num2))
                        continue;
                    // Skips reference run pairs that end at or before the new position, so the
                    // next vertical code measures from an element to the right.
                    while (referenceIndex < referenceLine.Length - 1 && referencePosition + referenceLine[referenceIndex] <= currentPosition)
                    {
                        referencePosition += referenceLine[referenceIndex++];
                        referencePosition += referenceLine[referenceIndex++];
                    }

                    continue;
                }
                case FaxCode.Vertical0:
                {
                    DecodeVertical(0);
                    continue;
                }
                case FaxCode.VerticalRight:
                {
                    DecodeVertical(c.GetCount());
                    continue;
                }
                case FaxCode.VerticalLeft:
                {
                    DecodeVertical(-c.GetCount());
                    continue;
                }
                default:
                {
                    // Any code other than end of line stops the line. End of line fills the rest
                    // of the width with one run: at position 1700 of 1728, that is a run of 28.
                    if (g != FaxCode.EndOfLine)
                    {
                        currentPosition = lineWidth;
                        break;
                    }
                    var j = lineWidth - currentPosition;
                    if (j <= 0) continue;
                    bxnb().RemoveAt(j);
                    currentPosition += j;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Decodes one run as make-up codes summed until a terminating code, using table amds, or amdr
    /// when CurrentIndex is 1; for example, 64 then 5 gives a run of 69. Returns false when a read
    /// fails or when a null or end-of-line code appears mid-run.
    /// </summary>
    private bool DecodeRun(int a)
    {
        var num = 0;
        var c = alk.amds();
        if (bxnb().CurrentIndex() == 1) c = alk.amdr();
        var g = false;
        var i = true;
        while (!g)
        {
            var j = canvas.ReadBits(a, true);
            var num2 = j.Index;
            var dhte = j.dhte;
            // A non-positive index or a non-zero status means no valid code could be read.
            if (num2 <= 0 || dhte != (ChunkStatus) 0)
            {
                bxnd(j.Name);
                {
                    currentPosition = lineWidth;
                    i = false;
                    break;
                }
            }

            var c2 = SymbolEntry.FromTriplet(c, num2);
            canvas.Consume(c2.GetFlags());
            switch (c2.GetKind())
            {
                case FaxCode.TermW:
                case FaxCode.TermB:
                {
                    num += c2.GetCount();
                    bxnb().RemoveAt(num);
                    bxnb().Advance();
                    {
                        currentPosition += num;
                        g = true;
                        break;
                    }
                }
                case FaxCode.MakeUpW:
                case FaxCode.MakeUpB:
                case FaxCode.MakeUp:
                {
                    num += c2.GetCount();
                    break;
                }
                case FaxCode.Null:
                case FaxCode.EndOfLine:
                {
                    bxnd(ResourceStrings2.GetString(-923663193));
                    currentPosition = lineWidth;
                    g = true;
                    i = false;
                    break;
                }
            }
        }

        return i;
    }

    /// <summary>
    /// Places the next change at the reference element plus offset a, decodes the run up to it,
    /// then realigns the reference cursors. Example: referencePosition 10, next run 5,
    /// currentPosition 12 and a of -1 put the element at 15 and the change at 14. A run of 2 is
    /// decoded, and referencePosition moves to 15.
    /// </summary>
    private void DecodeVertical(int a)
    {
        var num = referencePosition;
        if (referenceIndex < referenceLine.Length) num += referenceLine[referenceIndex];
        var c = 1;
        // At line start the look-ahead is skipped unless the shifted element would be negative;
        // otherwise it walks pairs until the element lies right of currentPosition. This walk
        // changes only the local num, and the cursors are realigned below.
        if (currentPosition > 0 || num + a < 0)
        {
            while (referenceIndex + c + 1 < referenceLine.Length && (num <= currentPosition || num + a <= currentPosition))
            {
                num += referenceLine[referenceIndex + c++];
                num += referenceLine[referenceIndex + c++];
            }
        }

        num += a;
        var g = num - currentPosition;
        // A run of zero or negative length is an error, except at the very first reference
        // element.
        if (g <= 0 && referenceIndex > 0)
        {
            bxnd(ResourceStrings2.GetString(-923663170));
            {
                currentPosition = lineWidth;
                return;
            }
        }

        bxnb().RemoveAt(g);
        bxnb().Advance();
        currentPosition = num;
        // If the reference has passed the new position, step back one run; otherwise advance one
        // run, then catch up in pairs.
        if (referencePosition > currentPosition)
        {
            if (referenceIndex == 0)
            {
                bxnd(ResourceStrings2.GetString(-923663204));
                currentPosition = lineWidth;
            }
            else
            {
                referencePosition -= referenceLine[--referenceIndex];
            }
        }
        else
        {
            if (referenceIndex >= referenceLine.Length)
                return;
            referencePosition += referenceLine[referenceIndex++];
            while (referencePosition < lineWidth && referenceIndex < referenceLine.Length - 1 && referencePosition + referenceLine[referenceIndex] <= currentPosition)
            {
                referencePosition += referenceLine[referenceIndex++];
                referencePosition += referenceLine[referenceIndex++];
            }
        }
    }
}
