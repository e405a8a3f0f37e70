/*
 * Reads and writes a record holding several polygons: a polygon count, then one point count per
 * polygon, then the points of every polygon back to back. ProcessRecord fills a WmfPolyPolygon
 * from that layout, and SelectObjectHandle rebuilds the layout from the point arrays alone.
 */
using System;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Defines <see cref="WmfPolyPolygonHandler" />
/// </summary>
internal sealed class WmfPolyPolygonHandler : WmfRecordHandler
{
    /// <summary>
    /// The ProcessRecord
    /// </summary>
    /// <param name="wmfObject">The wmfObject<see cref="WmfObject"/></param>
    /// <param name="binary">The binary<see cref="BinaryStreamReader"/></param>
    /// <param name="record">The record<see cref="WmfRecord"/></param>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader binary, WmfRecord record)
    {
        WmfPolyPolygon obj = wmfObject as WmfPolyPolygon;
        if (obj == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        obj.NumberOfPolygons = binary.ReadUInt16();
        // Example: a count of 2 followed by point counts 3 and 4 yields two arrays, where the
        // first takes the next 3 points and the second the 4 after them.
        obj.APointsPerPolygon = binary.ReadUInt16Array(obj.NumberOfPolygons);
        obj.APoints = new Point[obj.NumberOfPolygons][];
        for (int i = 0; i < obj.APoints.Length; i++)
        {
            obj.APoints[i] = binary.ReadPoints(obj.APointsPerPolygon[i]);
        }
    }
    /// <summary>
    /// The SelectObjectHandle
    /// </summary>
    /// <param name="wmfObject">The wmfObject<see cref="WmfObject"/></param>
    /// <param name="bw">The bw<see cref="WmfWriter"/></param>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter bw)
    {
        WmfPolyPolygon obj = wmfObject as WmfPolyPolygon;
        if (obj == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        // The counts written are taken from the lengths in APoints rather than from
        // NumberOfPolygons or APointsPerPolygon, so they always match the points written; a null
        // APoints raises an ArgumentException instead.
        if (obj.APoints != null)
        {
            bw.WriteUInt16(obj.APoints.Length);
            for (int i = 0; i < obj.APoints.Length; i++)
            {
                bw.WriteUInt16(obj.APoints[i].Length);
            }

            for (int i = 0; i < obj.APoints.Length; i++)
            {
                bw.WritePoints(obj.APoints[i]);
            }
        }
        else
        {
            throw new ArgumentException(StringTable.GetString(1522765774));
        }
    }
}
