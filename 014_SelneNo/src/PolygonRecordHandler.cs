/*
 * Reads and writes the point list of a WMF polygon record. ProcessRecord reads a 16-bit count and
 * then that many points. SelectObjectHandle writes the array length as a short, followed by the
 * points. Both throw ArgumentException when the object is not a WmfPolygon.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PolygonRecordHandler : WmfRecordHandler
{
    public PolygonRecordHandler()
    {
    }
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        var polygon = wmfObject as WmfPolygon;
        if (polygon == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        polygon.NumberOfPoint = reader.ReadInt16();
        polygon.APoints = reader.ReadPoints(polygon.NumberOfPoint);
    }
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        var polygon = wmfObject as WmfPolygon;
        if (polygon == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        writer.cjgo((short) polygon.APoints.Length);
        writer.cjgz(polygon.APoints);
    }
}
