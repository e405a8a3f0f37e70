/*
 * Writes a CadRasterImageDef as an IMAGEDEF object record. Close emits the xdata, reactor count
 * and flags, then the image fields. CollectReferences converts the soft owner and the reactors,
 * which are held as hexadecimal handle strings, into handle entries in clix.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;

internal class RasterImageDefEntity : EntityHandlerBase
{
    protected readonly CadRasterImageDef rasterImageDef;

    public RasterImageDefEntity(BitWriter5 writer, CadRasterImageDef imageDef, DimensionData data)
      : base(writer, null, AcDbObjectType.IMAGEDEF, data)
    {
        rasterImageDef = imageDef;
    }

    public override void Close()
    {
        WriteXData(rasterImageDef.XdataContainer);
        GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
        WriteInteger(rasterImageDef.Numreactors);
        GetObjectReader().__n235b4e91d08112807962a08f(true);
        // This class's HasExtraData always returns true, so OnInitialize always runs after the
        // image fields are written.
        if (HasExtraData())
            OnInitialize();
    }

    protected override bool HasExtraData()
    {
        // The fields are a leading zero integer, the U and V image sizes, the file name, the
        // loaded flag, and the resolution units as a byte.
        WriteInteger(0);
        WriteReal(rasterImageDef.ImageSizeU);
        WriteReal(rasterImageDef.ImageSizeV);
        WriteString(rasterImageDef.FileName);
        WriteFlag(rasterImageDef.IsLoaded);
        WriteByte((byte)rasterImageDef.ResolutionUnits);
        // A missing default pixel size is written as 0.
        WriteReal(rasterImageDef.DefaultSize1PixelU.GetValueOrDefault());
        WriteReal(rasterImageDef.DefaultSize1PixelV.GetValueOrDefault());
        return true;
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(rasterImageDef.SoftOwner))
        {
            // The soft owner must be a hexadecimal handle string, or Convert throws.
            long ownerHandle = Convert.ToInt64(rasterImageDef.SoftOwner, 16);
            long offset = GetStartPosition() - ownerHandle;
            // When the owner is exactly one below this object's position (for example owner 0x29,
            // position 0x2A), a bare code-8 entry is enough.
            if (offset == 1L)
            {
                HandleEntry entry = new HandleEntry();
                entry.SetCode(8);
                clix.Add(entry);
            }
            else if (CountSignificantBytes(offset) == 1)
            {
                HandleEntry entry = new HandleEntry();
                entry.SetCode(12);
                entry.SetIndex(CountSignificantBytes(offset));
                entry.SetHandle(offset);
                clix.Add(entry);
            }
            else
            {
                // Otherwise the absolute owner handle is stored with code 4.
                HandleEntry entry = new HandleEntry();
                entry.SetCode(4);
                entry.SetIndex(CountSignificantBytes(ownerHandle));
                entry.SetHandle(ownerHandle);
                clix.Add(entry);
            }
        }
        // Each reactor is stored as an absolute code-4 handle.
        foreach (string reactor in rasterImageDef.Reactors)
        {
            long handle = Convert.ToInt64(reactor, 16);
            HandleEntry entry = new HandleEntry();
            entry.SetCode(4);
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            clix.Add(entry);
        }
    }

    /// <summary>
    /// All string output from this record goes through WriteStringField.
    /// </summary>
    public override void WriteString(string value) => WriteStringField(value);
}
