/// <summary>
/// Builds curve-based key parameters and remembers the key they came from. Each constructor passes
/// its curve pieces, or another key or content wrapper, to the base and stores the source.
/// ToPublicKey wraps that stored source in a FontSource3.
/// </summary>
internal class CurveFactory : FontSpecKey {
    private readonly ItemKey2 source;

    public CurveFactory(ItemKey2 source, FontSpecKey key)
        : base(key) {
        this.source = source;
    }

    public CurveFactory(ItemKey2 source, ContentWrapper content)
        : base(content) {
        this.source = source;
    }

    public CurveFactory(ItemKey2 source, CurveContext curve, TreeNode4 point, BigNumber2 order)
        : base(curve, point, order) {
        this.source = source;
    }

    public CurveFactory(ItemKey2 source, CurveContext curve, TreeNode4 point, BigNumber2 order, BigNumber2 cofactor)
        : base(curve, point, order, cofactor) {
        this.source = source;
    }

    public CurveFactory(ItemKey2 source, CurveContext curve, TreeNode4 point, BigNumber2 order, BigNumber2 cofactor, byte[] seed)
        : base(curve, point, order, cofactor, seed) {
        this.source = source;
    }

    /// <summary>
    /// A null key throws ArgumentNullException. A key whose FontLookup.FindFont result is not a
    /// ContentWrapper throws ArgumentException.
    /// </summary>
    public static CurveFactory CreateFor(ItemKey2 key) {
        if (key == null) {
            throw new System.ArgumentNullException(StringTable.cgza(1246148750));
        }
        ContentWrapper content = FontLookup.FindFont(key) as ContentWrapper;
        if (content == null) {
            throw new System.ArgumentException(StringTable.cgza(1246148731), StringTable.cgza(1246148681));
        }
        return new CurveFactory(key, content);
    }

    public ItemKey2 GetSource() {
        return source;
    }

    public override FontSource3 ToPublicKey() {
        return new FontSource3(GetSource());
    }
}
