/*
 * Copies the colour entries of an animate-palette record into the logical palette of the currently
 * selected palette, beginning at the record's start index. Any other record type raises an
 * ArgumentException, and a negative start leaves the palette unchanged.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class AnimatePaletteRecord : WmfRecordHandler
{
    public override void Apply(WmfObject wmfObject, bool bReal, IPositionable wmfemf)
    {
        var value = wmfObject is WmfAnimatePalette ? (WmfAnimatePalette)wmfObject : null;
        if (value == null)
        {
            throw new ArgumentException(GetType().Name +
                                        " should have " +
                                        nameof(WmfAnimatePalette) + " as input parameter, but it has " +
                                        wmfObject.GetType().Name);
        }

        var target = wmfemf.GetContext().GetSelectedPalette().GetLogPalette();
        var targetStart = value.Start;
        if (targetStart < 0)
        {
            return;
        }

        // Copying stops when either palette runs out. For example, start 250 with 10 source
        // entries and 256 target entries copies only six.
        for (int i = 0;
             i < value.LogPalette.PaletteArgb32Entries.Length && targetStart + i < target.PaletteArgb32Entries.Length;
             i++)
        {
            target.PaletteArgb32Entries[targetStart + i] = value.LogPalette.PaletteArgb32Entries[i];
        }
    }
}
