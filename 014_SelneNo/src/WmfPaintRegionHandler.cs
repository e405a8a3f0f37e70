/*
 * Reads and writes the WMF paint-region record body, one 16-bit region index, after checking that
 * the target is a WmfPaintRegion.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfPaintRegionHandler : WmfRecordHandler
{
    public WmfPaintRegionHandler()
    {
    }

    public override void ProcessRecord(WmfObject targetObject, BinaryStreamReader objectReader, WmfRecord record)
    {
        var obj = targetObject as WmfPaintRegion;
        if (obj == null)
        {
            // Any other object type raises ArgumentException, with a message naming this handler
            // and the actual type.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + targetObject.GetType().Name);
        }

        obj.RegionIndex = objectReader.ReadUInt16();
    }

    public override void SelectObjectHandle(WmfObject targetObject, WmfWriter objectWriter)
    {
        var obj = targetObject as WmfPaintRegion;
        if (obj == null)
        {
            // The write path makes the same type check before writing the index.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + targetObject.GetType().Name);
        }

        objectWriter.Write(obj.RegionIndex);
    }
}
