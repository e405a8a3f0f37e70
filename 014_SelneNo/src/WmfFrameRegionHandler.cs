/*
 * Reads and writes the four fields of a frame-region record: two unsigned 16-bit indices followed
 * by two signed 16-bit dimensions. ProcessRecord fills an existing WmfFrameRegion from the reader,
 * and SelectObjectHandle writes the same fields back in the same order, so the two methods must
 * change together.
 */
using System;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Defines <see cref="WmfFrameRegionHandler" />
/// </summary>
internal sealed class WmfFrameRegionHandler : WmfRecordHandler
{
    /// <summary>
    /// The ProcessRecord
    /// </summary>
    /// <param name="wmfObject">The wmfObject<see cref="WmfObject"/></param>
    /// <param name="binary">The binary<see cref="BinaryStreamReader"/></param>
    /// <param name="record">The record<see cref="WmfRecord"/></param>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader binary, WmfRecord record)
    {
        WmfFrameRegion frameRegion = wmfObject as WmfFrameRegion;
        // An object of any other type raises an ArgumentException that names this handler and the
        // object's actual type, before any bytes are read.
        if (!(wmfObject is WmfFrameRegion))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        frameRegion.RegionIndex = binary.ReadUInt16();
        frameRegion.BrushIndex = binary.ReadUInt16();
        frameRegion.Height = binary.ReadInt16();
        frameRegion.Width = binary.ReadInt16();
    }
    /// <summary>
    /// The SelectObjectHandle
    /// </summary>
    /// <param name="wmfObject">The wmfObject<see cref="WmfObject"/></param>
    /// <param name="bw">The bw<see cref="WmfWriter"/></param>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter bw)
    {
        WmfFrameRegion wmfFrameRegion = wmfObject as WmfFrameRegion;
        if (wmfFrameRegion == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The order here mirrors ProcessRecord (region, brush, height, width), so a written record
        // reads back with the same values.
        bw.WriteUInt16(wmfFrameRegion.RegionIndex);
        bw.WriteUInt16(wmfFrameRegion.BrushIndex);
        bw.WriteInt16(wmfFrameRegion.Height);
        bw.WriteInt16(wmfFrameRegion.Width);
    }
}
