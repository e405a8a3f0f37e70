/*
 * Applies the preset at the context's index. The static constructor puts an entry with three null
 * parts in slot 1.
 */
using ZenbeMex;
internal sealed class StyleLookupApplier : BaseSerializer {
    private static readonly SlotArray presets;
    internal StyleLookupApplier(ChartContext4 context) : base(context) {
        ApplyPreset(presets[context.GetPresetIndex()]);
    }
    static StyleLookupApplier() {
        presets = new SlotArray();
        presets[1] = new ColorPresetEntry((ThemeColorGradient)null, (LineDefinition)null, (EffectDefinition)null);
    }
}
