internal sealed partial class TransformConfig : CipherBase {
    /// <summary>
    /// One of eight static tables shared by all instances; the constructor hands each table to
    /// exactly one PixelGridInfo.
    /// </summary>
    private static readonly uint[] ekjb;
    private static readonly uint[] ekjc;
    private static readonly uint[] ekjd;
    private static readonly uint[] ekje;
    private static readonly uint[] ekjf;
    private static readonly uint[] ekjg;
    private static readonly uint[] ekjh;
    private static readonly uint[] ekji;
    /// <summary>
    /// Pairs three integers with one table per field; tables aren't in field order, so ekjd goes to
    /// bmvl and ekjc to bmvm.
    /// </summary>
    public TransformConfig() {
        this.bmvk = new PixelGridInfo(20, 128, 4, ekjb);
        this.bmvl = new PixelGridInfo(21, 128, 4, ekjd);
        this.bmvm = new PixelGridInfo(0, 1, 4, ekjc);
        // bmvn and bmvo share arguments 4, 129, 5 and differ only by table, ekje versus ekjh.
        this.bmvn = new PixelGridInfo(4, 129, 5, ekje);
        this.bmvo = new PixelGridInfo(4, 129, 5, ekjh);
        this.bmvp = new PixelGridInfo(5, 129, 5, ekjf);
        this.bmvq = new PixelGridInfo(1, 129, 5, ekjg);
        this.bmvr = new PixelGridInfo(4, 1, 5, ekji);
    }
}
