/*
 * Reports alpha only when the base reader does and HFiFd() on the wrapped ImageBase is at least 8;
 * every constructor works out this flag once, after base construction.
 */
using System.Runtime.CompilerServices;
internal sealed class AlphaAwareReader : AlphaReaderBase {
    private bool supportsAlpha;

    public AlphaAwareReader(System.IO.Stream stream) : base(stream) {
        this.supportsAlpha = ((ImageBase)this.d()).HFiFd() >= 8;
    }

    public AlphaAwareReader(string path) : base(path) {
        this.supportsAlpha = ((ImageBase)this.d()).HFiFd() >= 8;
    }

    public AlphaAwareReader(ColorSpace3 colorSpace) : base(colorSpace) {
        this.supportsAlpha = ((ImageBase)this.d()).HFiFd() >= 8;
    }

    [SpecialName]
    public override bool HasAlpha() {
        return this.supportsAlpha && base.HasAlpha();
    }
}
