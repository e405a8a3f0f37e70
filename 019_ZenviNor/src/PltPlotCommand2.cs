/*
 * Plot-file select-pen setting command. When parsing, it assigns a pen index to plot settings
 * whose index is -1, taking that index from the command's scale.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltPlotCommand2 : EntityTemplate {
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923456291);
    }

    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Setting;
    }

    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Pen;
    }

    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.SelectPen;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject) {
        if (properties == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923456330));
        }
        // No plot object is ever produced; the command only updates the settings.
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        if (settings == null) {
            return;
        }
        // Only a pen index of -1 is overwritten; any other index is left as it is.
        if (settings.GetPenIndex() != -1) {
            return;
        }
        int pen = 0;
        // A NaN scale falls back to pen 0. Otherwise the scale is truncated, so 3.7 gives pen 3.
        if (!double.IsNaN(GetScale())) {
            pen = (int)GetScale();
        }
        settings.GetLineProperties().GetPen().SetIndex(pen);
    }

    /// <summary>
    /// Creates a new command of this type with the given scale and relative flag.
    /// </summary>
    protected override EntityTemplate CreateInstance(double scale, bool relative) {
        return new PltPlotCommand2(scale, relative);
    }
};
