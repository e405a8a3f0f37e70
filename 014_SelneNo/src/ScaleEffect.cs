/// <summary>
/// Raster export options with a scale limited to 0.1 through 1000. BuildElements adds a group to
/// the base element tree that holds this scale as a pixel-unit number property.
/// </summary>
[Label]
internal sealed class ScaleEffect : RasterExportOptions {
    private double scale = 0.1;

    public ScaleEffect() {
    }

    internal ScaleEffect(NamedGroupRecord record) : base(record) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetFormatName() {
        return StringTable.GetString(1522731060);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDefaultBitDepth() {
        return 1198747202;
    }

    public double GetScale() {
        return scale;
    }

    public void SetScale(double value) {
        // Bounds are inclusive. An out-of-range value throws and leaves the previous scale, which
        // is 0.1 by default.
        if (value < 0.1 || value > 1000d) {
            throw new System.ArgumentException(StringTable.GetString(1522731052));
        }

        scale = value;
    }

    internal override NamedGroupRecord BuildElements() {
        NamedGroupRecord record = base.BuildElements();
        // Children are copied into a list so ReplaceOrAdd can change them, then stored back with
        // SetChildren.
        System.Collections.Generic.List<WmfObjectBase> children = new System.Collections.Generic.List<WmfObjectBase>((System.Collections.Generic.IEnumerable<WmfObjectBase>)record.GetChildren());
        WmfObjectBase.ReplaceOrAdd(new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522731402)), new PrefixedValue(StringTable.GetString(1522731244)), GetFormatName(), new WmfObjectBase[]{new NumberProperty(new PrefixedValue(StringTable.GetString(1522731259)), GetScale(), LengthUnit.Pixels)}), children);
        record.SetChildren(children.ToArray());
        return record;
    }
}
