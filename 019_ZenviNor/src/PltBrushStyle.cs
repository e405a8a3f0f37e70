/*
 * Fill template keyed as Fill, Pattern and Brush. When parsed it writes a fill type into plot
 * settings only where none has been set yet, taking the value from the template's scale.
 */
using System;
using System.Text;
using System.Data;

internal sealed partial class PltBrushStyle:EntityTemplate {
    internal override System.String GetFormatName() {
        return ResourceStrings2.GetString(-923456717);
    }
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Fill;
    }
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Pattern;
    }
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.Brush;
    }
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        // Null properties throw before any output is assigned; properties that are not
        // PltPlotSettings simply return with a null object.
        if(properties == null) { throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456761)); }
        plotObject=null;
        PltPlotSettings settings=properties as PltPlotSettings;
        if(settings == null) {
            return;
        }
        // A fill type other than -1 counts as already set and is left untouched.
        if(settings.GetFillType() != -1) { return; }
        int fillType=0;
        // A NaN scale gives 0; otherwise the cast truncates toward zero, so a scale of 2.7 gives 2
        // and -1.5 gives -1.
        if(!double.IsNaN(GetScale())) {
            fillType=(int)GetScale();
        }
        settings.SetFillType(fillType);
    }
    protected override EntityTemplate CreateInstance(double scale,bool flag) {
        return new PltBrushStyle(scale,flag);
    }
}
