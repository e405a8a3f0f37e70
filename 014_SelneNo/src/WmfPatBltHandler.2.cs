/*
 * Reads and writes the body of a WMF PatBlt record. ProcessRecord fills a WmfPatBlt with a 32-bit
 * raster operation, then a 16-bit height and width, then a point read Y first. SelectObjectHandle
 * writes the raster operation, height, width and point back in that order. Both throw
 * ArgumentException for any other object type.
 */
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfPatBltHandler : WmfRecordHandler
{
    #region Methods

    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord record)
    {
        WmfPatBlt instance = obj as WmfPatBlt;
        if ((obj is WmfPatBlt) == false)
        {
            throw new System.ArgumentException(this.GetType().Name + " processor cannot initialize passed object type: " + obj.GetType().Name);
        }

        instance.RasterOperation = (WmfTernaryRasterOperation)reader.ReadUInt32();
        instance.Height = reader.ReadInt16();
        instance.Width = reader.ReadInt16();
        instance.Point = reader.ReadPointYX();
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        WmfPatBlt instance = obj as WmfPatBlt;
        if (instance == null)
        {
            throw new System.ArgumentException(this.GetType().Name + " processor cannot save passed object type: " + obj.GetType().Name);
        }

        // Casting to int keeps the same 32 bits that were read as an unsigned value.
        writer.WriteInt32((int)instance.RasterOperation);
        writer.WriteInt16(instance.Height);
        writer.WriteInt16(instance.Width);
        writer.WritePoint(instance.Point);
    }

    #endregion
}
