/// <summary>
/// Chart series style built from a ChartItem, with kind ChartKind.Default set when it is
/// constructed. Width, Height, Spacing and Margin read and write through base accessors, and each
/// setter drops values outside 0 to 4000. GetView builds a FormattedItem once and caches it in kfc.
/// A separate level value is held here, and Attach hands a source series and copy context to kfm.
/// </summary>
internal sealed class ChartSeries : CellStyle2 {
    /// <summary>
    /// Stays -1 until SetLevel is called, and SetLevel takes any value without a range check.
    /// </summary>
    private int level = -1;

    internal ChartSeries(ChartItem item) : base(item)
    {
        kfm(ChartKind.Default);
    }

    public override int Width
    {
        get
        {
            return kgw();
        }
        set
        {
            // An out-of-range value is ignored with no exception, so setting 4001 or -1 leaves the
            // current width as it was; Height, Spacing and Margin behave the same way.
            if (value >= 0 && value <= 4000)
            {
                kfo(value);
            }
        }
    }

    public override int Height
    {
        get
        {
            return kgz();
        }
        set
        {
            if (value >= 0 && value <= 4000)
            {
                kfq(value);
            }
        }
    }

    public override int Spacing
    {
        get
        {
            return khb();
        }
        set
        {
            if (value >= 0 && value <= 4000)
            {
                kfs(value);
            }
        }
    }

    public override int Margin
    {
        get
        {
            return khd();
        }
        set
        {
            if (value >= 0 && value <= 4000)
            {
                kgf(value);
            }
        }
    }

    public override FontSpec GetView
    {
        get
        {
            // Built on first access only. Later calls return the same object even if caption, kfd
            // or kfe change afterwards.
            if (kfc == null)
            {
                string caption = kft().bwsu().aekl.bsdz(kft().bwqe().bcwg().apni().bsnq(), false);
                kfc = new FormattedItem(kft().bwqe(), this);
                if (caption != null)
                {
                    // The caption is applied only when the lookup returns one; otherwise the
                    // FormattedItem keeps its own default.
                    kfc.tib = caption;
                }
                kfc.tit(10d);
                // A kfd of -1 means no font index, so only the kfe fallback region can be
                // attached.
                if (kfd != -1)
                {
                    FontSpec font = kft().bwqe().bcxb().bgfc(kfd);
                    font.thv = this;
                    kfc.CopyFrom(font, null);
                    kfc.tjk(true);
                    ChartRegion region = kft().bwpa(kfd);
                    if (region != null)
                    {
                        // A new ChartRegion is built from region.bdod and filled through
                        // bdoe(region), instead of handing the stored region to the view itself.
                        ChartRegion copy = new ChartRegion(region.bdod, 0, false);
                        copy.bdoe(region);
                        kfc.tig(copy);
                    }
                    else if (kfe)
                    {
                        kfc.tig(new ChartRegion(kft(), 10, true));
                    }
                }
                else if (kfe)
                {
                    kfc.tig(new ChartRegion(kft(), 10, true));
                }
            }

            return kfc;
        }
    }

    internal int GetLevel()
    {
        return level;
    }

    internal void SetLevel(int value)
    {
        level = value;
    }

    internal void Attach(ChartSeries source, CopyContext context)
    {
        kfm(source, context);
    }
}
