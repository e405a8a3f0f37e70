/*
 * Handles a palette record: the object must be a WmfCreatePalette, otherwise an ArgumentException
 * naming both types is thrown. The record's log palette is stored in the renderer's object table
 * at the record's index.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreatePaletteRecordHandler : WmfRecordHandler
{
    public override void ProcessRecord(WmfObject wmfObject, bool isAbsolute, IPositionable context)
    {
        WmfCreatePalette createPalette = wmfObject as WmfCreatePalette;

        if (createPalette == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + wmfObject.GetType().Name);
        }

        context.GetRenderer().GetObjectTable().SetPalette(createPalette.Index, createPalette.LogPalette);
    }
}
