/*
 * Handles a WMF resize-palette record by growing or shrinking the current logical palette's ARGB
 * entries to the record's entry count, filling added slots with opaque black.
 */
using System;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ResizePaletteHandler2 : WmfObjectHandler
{
    public ResizePaletteHandler2()
    {
    }

    public override void ProcessObject(WmfObject graphObj, bool objIsCreated, IBorderSettings metafile)
    {
        var resizePalette = graphObj as WmfResizePalette;
        if (resizePalette == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + graphObj.GetType().Name);
        }

        var emfLogPalette = metafile.GetStyle().bpbe().cigg();
        int oldCount = emfLogPalette.PaletteArgb32Entries.Length;

        if (emfLogPalette.PaletteArgb32Entries.Length != resizePalette.NumberOfEntries)
        {
            var argbPalette = emfLogPalette.PaletteArgb32Entries;
            // Array.Resize returns a new array that keeps the leading entries, so it must be
            // stored back; e.g. 4 entries resized to 6 keep 0–3 and gain 4–5.
            Array.Resize<int>(ref argbPalette, resizePalette.NumberOfEntries);
            emfLogPalette.PaletteArgb32Entries = argbPalette;

            if (oldCount < emfLogPalette.PaletteArgb32Entries.Length)
            {
                for (int i = oldCount; i < emfLogPalette.PaletteArgb32Entries.Length; i++)
                    emfLogPalette.PaletteArgb32Entries[i] = unchecked((int) 0xFF000000);
            }
        }
    }
}
