/// <summary>
/// Selects the processing modules and controls the passes of the output.
/// </summary>
internal sealed class PageLayoutController
{
    /// <summary>
    /// Modules are created on this shared settings object and read back from it, so the controller
    /// and the modules communicate through its fields.
    /// </summary>
    private ChunkSettings settings;
    /// <summary>
    /// Counts finished passes; Advance reports it as the progress start and derives the end from
    /// it.
    /// </summary>
    private int passNumber;
    /// <summary>
    /// Set when Advance picks the two-pass handler. The next Advance clears it and moves the
    /// handler and both modules to CrankDest.
    /// </summary>
    private bool isDummyPass;
    private bool useDirectScaling;
    private jmk singlePassHandler;
    private jmk twoPassHandler;

    public PageLayoutController(ChunkSettings settings)
    {
        this.settings = settings;
        Initialize();
    }

    // Prepares the modules for the next output pass.
    public void Advance()
    {
        // The call after a first two-pass pass only switches modes; nothing is rebuilt or reset.
        if (isDummyPass)
        {
            isDummyPass = false;
            settings.cmzh.chem(false);
            settings.cmza.cinx(ChunkMode.CrankDest);
            settings.cmyy.blsu(ChunkMode.CrankDest);
        }
        else
        {
            // The handler is chosen only when cmwl is set and cmwy is null. Two-pass needs both
            // cmwn and cmwr, single-pass needs cmwp, and anything else goes to daxj with
            // ModeChange.
            if (settings.cmwl && settings.cmwy == null)
            {
                if (settings.cmwn && settings.cmwr)
                {
                    settings.cmzh = twoPassHandler;
                    isDummyPass = true;
                }
                else if (settings.cmwp)
                {
                    settings.cmzh = singlePassHandler;
                }
                else
                {
                    settings.daxj(ErrorCode4.ModeChange);
                }
            }

            settings.cmze.fbzx();
            settings.cmyz.dbhx();

            if (!settings.cmwh)
            {
                settings.cmzf.yhz();
                if (settings.cmwl)
                    settings.cmzh.chem(isDummyPass);
                // cinx gets SaveAndPass on the first of two passes and PassThrough otherwise.
                settings.cmza.cinx(isDummyPass ? ChunkMode.SaveAndPass : ChunkMode.PassThrough);
                settings.cmyy.blsu(ChunkMode.PassThrough);
            }
        }

        if (settings.daxg != null)
        {
            settings.daxg.SetRight(passNumber);
            // The end lies one pass ahead, or two when another pass will follow. passNumber 1 with
            // isDummyPass gives right 1 and bottom 3.
            settings.daxg.SetBottom(passNumber + (isDummyPass ? 2 : 1));
            if (settings.cmwg && !settings.cmzb.ekix())
            {
                StateNotifier notifier = settings.daxg;
                // Under cmwg with ekix false, 2 more are added when cmwr is set, otherwise 1.
                notifier.SetBottom(notifier.GetBottom() + (settings.cmwr ? 2 : 1));
            }
        }
    }

    // Finishes the current output pass.
    public void AdvancePass()
    {
        if (settings.cmwl)
            settings.cmzh.chem();
        // Incremented after chem, so the next Advance sees the number of completed passes.
        passNumber++;
    }

    public bool IsSwitchPending()
    {
        // True between the Advance that chose two-pass and the Advance after it.
        return isDummyPass;
    }

    private void Initialize()
    {
        // Any cmxi other than 8 goes to daxj with BadPrecision and the value.
        if (settings.cmxi != 8)
            settings.daxj(ErrorCode4.BadPrecision, new object[] { settings.cmxi });

        settings.cmzj();
        BuildClampTable();

        if (settings.cmwt <= 0 || settings.cmws <= 0 || settings.cmwu <= 0)
            settings.daxj(ErrorCode4.EmptyImage);

        // The product is computed in 64 bits and compared with its unchecked 32-bit cast. 100000 ×
        // 30000 = 3,000,000,000 is above int.MaxValue, so the two differ and WidthOverflow is
        // reported.
        long samplesPerRow = (long)settings.cmws * settings.cmwu;
        if ((int)samplesPerRow != samplesPerRow)
            settings.daxj(ErrorCode4.WidthOverflow);

        passNumber = 0;
        useDirectScaling = settings.cnbk();
        singlePassHandler = null;
        twoPassHandler = null;

        // Unless both cmwl and cmwg are set, the three mode flags are cleared first, so only the
        // branch below can set them.
        if (!settings.cmwl || !settings.cmwg)
        {
            settings.cmwp = false;
            settings.cmwq = false;
            settings.cmwr = false;
        }

        if (settings.cmwl)
        {
            if (settings.cmwh)
                settings.daxj(ErrorCode4.NotImplemented);

            // When cmwu is not 3, single-pass is forced and cmwy is cleared. When it is 3, cmwy
            // selects cmwq, otherwise cmwn selects cmwr, otherwise single-pass.
            if (settings.cmwu != 3)
            {
                settings.cmwp = true;
                settings.cmwq = false;
                settings.cmwr = false;
                settings.cmwy = null;
            }
            else if (settings.cmwy != null)
            {
                settings.cmwq = true;
            }
            else if (settings.cmwn)
            {
                settings.cmwr = true;
            }
            else
            {
                settings.cmwp = true;
            }

            if (settings.cmwp)
            {
                settings.cmzh = new rgp(settings);
                singlePassHandler = settings.cmzh;
            }

            // If cmwp is also set, this later assignment leaves cmzh on the uuh instance, while
            // each handler field keeps its own instance.
            if (settings.cmwr || settings.cmwq)
            {
                settings.cmzh = new uuh(settings);
                twoPassHandler = settings.cmzh;
            }
        }

        if (!settings.cmwh)
        {
            if (useDirectScaling)
            {
                settings.cmzf = new bpr(settings);
            }
            else
            {
                settings.cmzg = new qqz(settings);
                settings.cmzf = new TileScaler(settings);
            }
            settings.cmza = new TileCache(settings, settings.cmwr);
        }

        settings.cmze = new xsa(settings);

        if (settings.cmxm)
            settings.cmzd = new PlaceholderNode(settings);
        else
            settings.cmzd = new jgp(settings);

        // Multi-scan layout is requested when ekiw is true or cmwg is set.
        bool multiScan = settings.cmzb.ekiw() || settings.cmwg;
        settings.cmyz = new RunLayoutEngine(settings, multiScan);

        if (!settings.cmwh)
            settings.cmyy = new TileBufferBuilder(settings);

        settings.cmzb.ekiu();

        // Sets progress up for one pass before any output and raises passNumber to 1, so the first
        // Advance reports from 1.
        if (settings.daxg != null && !settings.cmwg && settings.cmzb.ekiw())
        {
            int scanCount;
            // With cmxl the scan count is 2 + 3 × cmwb, so cmwb = 4 gives 14, and the top is cmyg
            // times that.
            if (settings.cmxl)
                scanCount = 2 + 3 * settings.cmwb;
            else
                scanCount = settings.cmwb;

            settings.daxg.SetLeft(0);
            settings.daxg.SetTop(settings.cmyg * scanCount);
            settings.daxg.SetRight(0);
            settings.daxg.SetBottom(settings.cmwr ? 3 : 2);
            passNumber++;
        }
    }

    // Builds the table that clamps sample values to the byte range.
    private void BuildClampTable()
    {
        // Entries 0 to 511 stay zero, 512 to 767 hold 0 to 255, and 768 to 1279 hold 255. Indexed
        // at offset + v, this gives 0 for v from −512 to −1, v itself for 0 to 255, and 255 up to
        // v = 767.
        byte[] table = new byte[1280];
        int offset = 512;
        settings.cmyh = table;
        settings.cmyi = offset;

        int i = 0;
        for (; i <= 255; i++)
            table[offset + i] = (byte)i;
        for (; i < 768; i++)
            table[offset + i] = 255;
    }
}
