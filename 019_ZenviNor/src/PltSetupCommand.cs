/*
 * Defines a PLT setup command keyed as a configuration entry. Its parsing produces no plot object
 * but may reset the current plot settings to their defaults. CreateInstance returns a new command
 * carrying the given scale and flag.
 */
using System;
partial class PltSetupCommand : EntityTemplate {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923456178);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Configuration;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Configuration;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.Setup;
    }
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923456161));
        }
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        if (settings == null) {
            return;
        }
        // NaN counts as 0 and the scale is truncated, so 0.7 or -0.5 resets the defaults while 1
        // or 2.5 leaves the settings alone. Properties that are not PltPlotSettings are ignored.
        int num = 0;
        if (!double.IsNaN(GetScale())) {
            num = (int)GetScale();
        }
        if (num != 0) {
            return;
        }
        settings.SetDefaults(true);
    }
    protected override EntityTemplate CreateInstance(double scale, bool flag) {
        return new PltSetupCommand(scale, flag);
    }
}
