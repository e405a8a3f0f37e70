// abstract class
internal abstract partial class XB : UB {

    /// <summary>
    /// Width, from c(), of the first block given to v; -1 until then, and every later block must
    /// match it.
    /// </summary>
    private int loadedRaster;
    /// <summary>
    /// Negated origin of destPos, which kup adds to shift rectangles into destination-local
    /// coordinates.
    /// </summary>
    private aU destPosOffset;
    private dI destPos;
    private bool clipping;

    #region Constructor
    public XB(Bb gsImage, dI destPos, SG context, bool allowClipping = true): base(gsImage, destPos) {
        this.loadedRaster = -1;
        // Save dest pos
        this.destPosOffset = new aU(-destPos.lmm(), -destPos.lmp());
        this.destPos = destPos;

        // Clipping is on only when allowed and these bounds are narrower or shorter than destPos;
        // the non-short-circuit & evaluates both sides.
        dI bounds = dI.d(((tb)gsImage).dbiFd(), destPos);
        // do we need to clip?
        this.clipping = allowClipping & (bounds.c() < destPos.c() || bounds.t() < destPos.t());
    }
    #endregion

    // rows already processed in blocks
    protected int n;

    public int d() { return n; }
    protected void d(int d) { this.n = d; }

    public virtual void XBiFd() {
        dI destRows = this.destPos;;
        // For example, height 100 with 60 rows done leaves 40, passed as the full-width rect (0,
        // 60, width, 40).
        int remainingRows = destRows.t() - this.d();
        if(this.clipping && remainingRows > 0) {
            int l = 0;
            int t = this.d();
            destRows = this.destPos;
            dI missingRows = new dI(l, t, destRows.c(), remainingRows);
            this.XBiFd(missingRows);
        }
    }

    protected db kup() {
        dI destRows = dI.d(((tb)((VB)this).d()).dbiFd(), ((VB)this).dbiFd());
        destRows.v(destPosOffset);
        return new FU(destRows);
    }

    /// <summary>
    /// A mismatched width throws; otherwise rows between n and pixels.lmp(), e.g. n=10, lmp=25, go
    /// to XBiFd(dI) as (0, 10, width, 15).
    /// </summary>
    protected void v(dI pixels) {
        if(this.loadedRaster < 0)
            this.loadedRaster = pixels.c();
        else
            if(this.loadedRaster != pixels.c())
                throw new ta(VUt.d(1015199339));

        if(this.d() < pixels.lmp()) {
            dI rest = new dI(0, this.d(), destPos.c(), pixels.lmp() - this.d());
            this.XBiFd(rest);
        }
    }
}
