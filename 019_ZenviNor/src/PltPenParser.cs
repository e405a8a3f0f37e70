/*
 * Turns the Dv command's numeric parameters into a ValuePair for the brush settings' dgom, then
 * passes the line properties' auas result to dgnw. APlotObject is always null, and nothing changes
 * when the scale settings' edrt returns true.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPenParser : KindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind() {
        return OperationCode.Dv;
    }

    internal override void ParseObject(ref PltPlotProperties abcPlotProperties, out PltPlotObject APlotObject) {
        // A null properties object throws ArgumentNullException before the out parameter is
        // assigned.
        if (abcPlotProperties == null) {
            throw (new ArgumentNullException(ResourceStrings2.GetString(-923462535)));
        }

        APlotObject = null;
        if (abcPlotProperties.GetScaleSettings().edrt()) {
            return;
        }
        // With no parameters the pair resets to (0, 0).
        if (GetObjectCount() == 0) {
            abcPlotProperties.GetBrushSettings().dgom(new ValuePair(0, 0));
            abcPlotProperties.GetBrushSettings().dgnw(abcPlotProperties.GetLineProperties().auas());
            return;
        }
        int num;
        int num2 = 0;
        int num3 = 0;
        num = 0;
        foreach (CacheDescriptorBase current in GetObjects()) {
            num++;
            if (num == 1) {
                // The first two parameters must be numbers. A non-number passes a message with its
                // position and value to ApplyTitle and leaves the settings untouched. The (int)
                // cast drops any fraction, so 2.9 becomes 2.
                if (!(current is NumericValue numericValue)) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, current));
                    return;
                }

                num2 = (int)numericValue.GetValue();
            }
            if (num == 2) {
                if (!(current is NumericValue numericValue2)) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, current));
                    return;
                }

                num3 = (int)numericValue2.GetValue();
            }
        }
        // One parameter keeps the current second value, so 7 gives (7, old second), and 7,3 gives
        // (7, 3). Three or more parameters send a count message to ApplyTitle instead, after the
        // first two have still been checked.
        if (num == 1 || num == 2) {
            if (num == 1) {
                abcPlotProperties.GetBrushSettings().dgom(new ValuePair(num2, abcPlotProperties.GetBrushSettings().dgol().Second()));
            } else {
                abcPlotProperties.GetBrushSettings().dgom(new ValuePair(num2, num3));
            }

            abcPlotProperties.GetBrushSettings().dgnw(abcPlotProperties.GetLineProperties().auas());
        } else {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), num));
        }
    }
}
