/*
 * Pen template keyed as Pen, None and Pen. When parsed with mode 1 it replaces the settings' line
 * properties with a clone of themselves.
 */
using System;
using System.Text;
using System.Data;

internal sealed partial class PltPenStyle:EntityTemplate {
    internal override System.String GetFormatName() {
        return ResourceStrings2.GetString(-923456239);
    }
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Pen;
    }
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.None;
    }
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.Pen;
    }
    /// <summary>
    /// Null or non-settings properties return quietly with a null object, since the as-cast yields
    /// null.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        plotObject=null;
        PltPlotSettings settings=properties as PltPlotSettings;
        if(settings == null) {
            return;
        }
        // A NaN scale leaves the mode at -1. Otherwise the scale is truncated, so 1.9 becomes 1
        // and triggers the clone, while 2.0 does nothing.
        int mode=-1;
        if(!double.IsNaN(GetScale())) {
            mode=(int)GetScale();
        }
        if(mode == 1) {
            // After this, changes to the settings' line properties no longer reach the object that
            // was previously shared.
            settings.SetLineProperties(settings.GetLineProperties().Clone());
        }
    }
    protected override EntityTemplate CreateInstance(double scale,bool flag) {
        return new PltPenStyle(scale,flag);
    }
}
