/*
 * Applies a WMF SetPalEntries record by copying its palette entries into the palette reached
 * through the current style, starting at the record's Start index.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetPalEntriesHandler : WmfObjectHandler
{
    public WmfSetPalEntriesHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
    {
        var record = wmfObject as WmfSetPalentries;
        if (record == null)
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        var palette = settings.GetStyle().bpbe().cigg();

        //refill EMF palette
        var start = record.Start;
        var entries = record.LogPalette.PaletteArgb32Entries;
        var target = palette.PaletteArgb32Entries;
        for (var index = 0; index < entries.Length; index++)
        {
            var position = start + index;
            // Out-of-range slots are skipped. Start 250 with 10 entries into a 256-entry palette
            // writes slots 250 to 255 and drops the last four entries.
            if (position < 0 || position >= target.Length)
                continue;
            target[position] = entries[index];
        }
    }
}
