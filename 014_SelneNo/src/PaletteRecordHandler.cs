/*
 * Applies a palette-entries record by copying its entries into the metafile's last logical
 * palette, starting at the record's start index.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class PaletteRecordHandler : WmfRecordHandler
{
    /// <summary>
    /// Plays the meta object.
    /// </summary>
    /// <param name="metaObject">The meta object.</param>
    /// <param name="select">if set to <c>true</c> [select].</param>
    /// <param name="renderer">The renderer.</param>
    public override void Play(WmfObject metaObject, bool select, IPositionable renderer)
    {
        WmfSetPalentries setPalentries = metaObject as WmfSetPalentries;
        if (setPalentries == null)
        {
            throw new ArgumentException(this.GetType().Name + " or derivatives can't process given meta object:" + metaObject.GetType().Name);
        }

        // The palette is changed in place, so later records see the new entries.
        EmfLogPalette palette = renderer.GetDrawingManager().GetMetafile().GetLastLogPalette();

        // set all entries to palette
        int startIndex = setPalentries.Start;
        for (int i = 0; i < setPalentries.LogPalette.PaletteArgb32Entries.Length; i++)
        {
            // Computed as long so that start plus i cannot overflow. Indices outside the palette
            // are skipped; for example, start 250 with 10 entries into 256 slots copies 6 and
            // drops 4.
            long targetIndex = (long)startIndex + i;
            if (targetIndex < 0 || targetIndex >= palette.PaletteArgb32Entries.Length)
            {
                continue;
            }

            palette.PaletteArgb32Entries[(int)targetIndex] = setPalentries.LogPalette.PaletteArgb32Entries[i];
        }
    }
}
