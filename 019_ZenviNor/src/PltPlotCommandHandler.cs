/*
 * Handles the PM plot command. It reads at most one numeric argument as a mode and applies it to
 * the scale settings of the plot properties. Mode 0 clears and resets them, mode 1 replays the
 * stored entries, and mode 2 replays then clears. A non-numeric argument, any other mode, or more
 * than one argument is reported through ApplyTitle with a formatted message and changes nothing.
 * The out object is set to null on every path that returns.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotCommandHandler : KindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind() {
        return OperationCode.Pm;
    }
    internal override void ParseObject(ref PltPlotProperties a, out PltPlotObject b) {
        CacheDescriptorBase pltc = default;
        if (a == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462011));
        }
        b = null;
        int i1;
        IEnumerator<PltPlotObject> col;
        int mo = 0;
        i1 = 0;
        // Every argument is counted, but only the first is read. A first argument that is not a
        // NumericValue ends the call at once, with a message formatted from its index and value.
        foreach (CacheDescriptorBase p1 in GetObjects()) {
            pltc = p1;
            i1++;
            if (i1 != 1) {
                continue;
            }
            NumericValue pm = pltc as NumericValue;
            if (pm == null) {
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), i1, pltc));
                return;
            }
            mo = (int)pm.GetValue();
        }
        // With no argument, i1 is 0 and mo keeps its initial 0, so the call acts as mode 0.
        if (i1 == 1 || i1 == 0) {
            if (mo == 0) {
                a.GetScaleSettings().Clear();
                a.GetScaleSettings().Reset();
                return;
            }
            if (mo == 1 || mo == 2) {
                if (a.GetScaleSettings().GetCount() > 0) {
                    col = a.GetScaleSettings().GetItems().GetEnumerator();
                    // Replay calls Start only on the first entry before applying it. A null first
                    // entry ends the call, so mode 2 then skips its clear; later null entries are
                    // only passed over.
                    col.MoveNext();
                    if (col.Current == null) {
                        return;
                    }
                    col.Current.Start();
                    col.Current.Apply();
                    while (col.MoveNext()) {
                        if (col.Current != null) {
                            col.Current.Apply();
                        }
                    }
                }
                if (mo == 2) {
                    a.GetScaleSettings().Clear();
                    return;
                }
            }
            else {
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923462006), mo));
                return;
            }
        }
        else {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), i1));
        }
    }
}
