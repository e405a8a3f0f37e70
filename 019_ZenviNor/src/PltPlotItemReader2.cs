/*
 * A plot-settings command template identified by its format name and three keys. ParseObject never
 * produces a plot object and only updates settings properties whose eqah value is -1.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltPlotItemReader2 : EntityTemplate
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName() => @"Vs";

    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey() => CommandKind2.PlotSettings;

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey() => LineCap2.VelocitySelect;

    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey() => FamilyKind.Setting;

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObj)
    {
        if (properties == null)
            throw new ArgumentNullException(@"properties");

        // Assigned before the type test so the out parameter is null on every return.
        plotObj = null;
        PltPlotSettings psProps = properties as PltPlotSettings;
        if (psProps == null)
            return;

        if (psProps.eqah() != -1)
            return;

        // A NaN scale leaves 0; any other scale is truncated toward zero by the int cast, so 2.7
        // gives 2 and -2.7 gives -2.
        int val = 0;
        if (!double.IsNaN(this.GetScale()))
            val = (int)this.GetScale();
        psProps.eqaq(val);
    }

    protected override EntityTemplate CreateInstance(double d, bool f) => new PltPlotItemReader2(d, f);
}
