/// <summary>
/// Sets up and steps a multi-pass row pipeline stored on a shared buffer. The constructor runs
/// Initialize, which checks the buffer's parameters, builds a clamp table, creates the copier and
/// row, frame, progress, line, finalize and block handlers and stores them on the buffer. Advance
/// is called before each output pass to pick the copier and switch handler modes, and NextRow after
/// it to finish the pass. The passNumber and isSecondPass fields carry state between these calls
/// and feed the progress counter.
/// </summary>
internal sealed class ScanlineProcessor
{
    private Buffer2 buffer;
    /// <summary>
    /// Counts finished passes: it starts at 0, is raised once in Initialize when the progress
    /// counter is set up, and is raised again by every NextRow.
    /// </summary>
    private int passNumber;
    /// <summary>
    /// Stays true from the Advance that selects the secondary copier until the next Advance, which
    /// clears it.
    /// </summary>
    private bool isSecondPass;
    private bool useCompositeHandler;
    /// <summary>
    /// Keep the copiers built in Initialize so that Advance can swap buffer.dvmy between them; each
    /// stays null if its branch did not run.
    /// </summary>
    private IArrayCopier primaryCopier;
    private IArrayCopier secondaryCopier;

    public ScanlineProcessor(Buffer2 buffer)
    {
        this.buffer = buffer;
        Initialize();
    }

    /// <summary>
    /// Prepares the handlers for the next output pass.
    /// </summary>
    public void Advance()
    {
        // The pass after a second pass does not choose a copier again: it calls yhr(false) and
        // puts the frame and block stages into CrankDest mode.
        if (isSecondPass)
        {
            isSecondPass = false;
            buffer.dvmy.yhr(false);
            buffer.dvmr.artp(pi.CrankDest);
            buffer.dvmp.chks(pi.CrankDest);
        }
        else
        {
            // A copier is chosen only when dvkc is set and dvkp is null; if neither the secondary
            // condition nor dvkg holds, a ModeChange error goes to bnnn.
            if (buffer.dvkc && buffer.dvkp == null)
            {
                if (buffer.dvke && buffer.dvki)
                {
                    buffer.dvmy = secondaryCopier;
                    isSecondPass = true;
                }
                else if (buffer.dvkg)
                    buffer.dvmy = primaryCopier;
                else
                    buffer.bnnn(ErrorCode.ModeChange);
            }

            buffer.dvmv.dmay();
            buffer.dvmq.bnzz();

            // When dvjy is set, Initialize never created the row handlers, frame buffer or block
            // handler, so they are skipped here.
            if (!buffer.dvjy)
            {
                buffer.dvmw.Flush();
                if (buffer.dvkc)
                    buffer.dvmy.yhr(isSecondPass);
                buffer.dvmr.artp(isSecondPass ? pi.SaveAndPass : pi.PassThrough);
                buffer.dvmp.chks(pi.PassThrough);
            }
        }

        // For example, with passNumber 1 and a second pass, dmfq gets 3; if dvjx is set and alyw
        // is false, dmfq is then set to dmfr's result plus 2 when dvki is set, else plus 1.
        if (buffer.bnnk != null)
        {
            buffer.bnnk.dmfp(passNumber);
            buffer.bnnk.dmfq(passNumber + (isSecondPass ? 2 : 1));
            if (buffer.dvjx && !buffer.dvms.alyw())
            {
                Counter2 counter = buffer.bnnk;
                counter.dmfq(counter.dmfr() + (buffer.dvki ? 2 : 1));
            }
        }
    }

    /// <summary>
    /// Finishes the current output pass.
    /// </summary>
    public void NextRow()
    {
        if (buffer.dvkc)
            buffer.dvmy.yhr();

        passNumber++;
    }

    public bool IsSecondPass()
    {
        return isSecondPass;
    }

    private void Initialize()
    {
        // Only a dvkz of 8 is accepted; any other value is reported as BadPrecision, with the
        // value passed along.
        if (buffer.dvkz != 8)
            buffer.bnnn(ErrorCode.BadPrecision, new object[] { buffer.dvkz });

        buffer.dvna();
        PrepareRangeLimitTable();

        // A zero or negative value in any of dvkk, dvkj or dvkl is reported as EmptyImage.
        if (buffer.dvkk <= 0 || buffer.dvkj <= 0 || buffer.dvkl <= 0)
            buffer.bnnn(ErrorCode.EmptyImage);

        long samplesPerRow = buffer.dvkj * buffer.dvkl;
        if ((int)samplesPerRow != samplesPerRow)
            buffer.bnnn(ErrorCode.WidthOverflow);

        passNumber = 0;
        useCompositeHandler = buffer.dvpb();
        primaryCopier = null;
        secondaryCopier = null;

        // Unless both dvkc and dvjx are set, the three route flags are cleared before the dvkc
        // block chooses among them.
        if (!buffer.dvkc || !buffer.dvjx)
        {
            buffer.dvkg = false;
            buffer.dvkh = false;
            buffer.dvki = false;
        }

        if (buffer.dvkc)
        {
            if (buffer.dvjy)
                buffer.bnnn(ErrorCode.NotCompiled);

            // A dvkl other than 3 forces dvkg and clears dvkp; otherwise dvkp, then dvke, then the
            // dvkg fallback decide the route.
            if (buffer.dvkl != 3)
            {
                buffer.dvkg = true;
                buffer.dvkh = false;
                buffer.dvki = false;
                buffer.dvkp = null;
            }
            else if (buffer.dvkp != null)
                buffer.dvkh = true;
            else if (buffer.dvke)
                buffer.dvki = true;
            else
                buffer.dvkg = true;

            // When both handler kinds apply, buffer.dvmy ends up as the secondary handler, because
            // it is assigned last.
            if (buffer.dvkg)
            {
                buffer.dvmy = new PrimaryRowHandler(buffer);
                primaryCopier = buffer.dvmy;
            }

            if (buffer.dvki || buffer.dvkh)
            {
                buffer.dvmy = new SecondaryRowHandler(buffer);
                secondaryCopier = buffer.dvmy;
            }
        }

        if (!buffer.dvjy)
        {
            if (useCompositeHandler)
                buffer.dvmw = new CompositeRowHandler(buffer);
            else
            {
                buffer.dvmx = new SimpleRowHandler(buffer);
                buffer.dvmw = new NestedRowHandler(buffer);
            }

            buffer.dvmr = new FrameBuffer(buffer, buffer.dvki);
        }

        buffer.dvmv = new ProgressHandler(buffer);

        if (buffer.dvld)
            buffer.dvmu = new FirstLineHandler(buffer);
        else
            buffer.dvmu = new DefaultLineHandler(buffer);

        bool needsFullBuffer = buffer.dvms.alyv() || buffer.dvjx;
        buffer.dvmq = new FinalizeHandler(buffer, needsFullBuffer);

        if (!buffer.dvjy)
            buffer.dvmp = new BlockHandler(buffer);

        buffer.dvms.alyt();

        // Progress totals: with dvlc set and dvjs = 4, passCount is 2 + 3 * 4 = 14, so dmfo gets
        // dvlx * 14, and dmfq gets 3 if dvki is set, else 2.
        if (buffer.bnnk != null && !buffer.dvjx && buffer.dvms.alyv())
        {
            int passCount;
            if (buffer.dvlc)
                passCount = 2 + 3 * buffer.dvjs;
            else
                passCount = buffer.dvjs;

            buffer.bnnk.dmfn(0);
            buffer.bnnk.dmfo(buffer.dvlx * passCount);
            buffer.bnnk.dmfp(0);
            buffer.bnnk.dmfq(buffer.dvki ? 3 : 2);
            passNumber++;
        }
    }

    /// <summary>
    /// Builds a clamp lookup read from offset dvlz. Indices offset+0 through offset+255 map to
    /// themselves, and offset+256 through offset+767 map to 255, while the 512 entries before the
    /// offset stay 0. For example, table[offset + 300] is 255 and table[offset - 1] is 0.
    /// </summary>
    private void PrepareRangeLimitTable()
    {
        byte[] table = new byte[1280];
        int offset = 512;
        buffer.dvly = table;
        buffer.dvlz = offset;

        int i = 0;
        for (; i <= 255; i++)
            table[offset + i] = (byte)i;

        for (; i < 768; i++)
            table[offset + i] = 255;
    }
}
