/// <summary>
/// Stores rgbQuant in d. On each WriteRow call, repeats the base row write d.J2iFd() times when ent
/// and the appz.d check both hold, and otherwise writes it once. A zero byte goes between
/// consecutive copies.
/// </summary>
internal sealed class RepeatedRowWriter : IntArrayCodec {
    public RepeatedRowWriter(TiffReadContext module, TiffFieldSet appz, G2 rgbQuant, EncoderBase options)
        : base(module, appz, rgbQuant, options, true, 1) {
        this.d = rgbQuant;
    }

    protected override void WriteRow(TiffFieldSet appz, int[] palette) {
        bool isPalette = appz.d(this.RFiFd());
        d.J2iFd(!isPalette);

        int stripsCnt  = ent & isPalette ? d.J2iFd() : 1;
        for (int i = 0; i < stripsCnt; i++) {
            base.WriteRow(appz, palette);
            if (i < stripsCnt - 1) // ReSharper disable once RedundantCast
                this.d((byte) 0);
        }
    }
}
