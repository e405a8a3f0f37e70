/*
 * Reads and writes a WMF set-stretch-blit-mode record: a 16-bit stretch mode, plus a reserved
 * 16-bit word when the record is large enough; other object types throw ArgumentException.
 */
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfStretchModeHandler : WmfRecordHandler
{
    public WmfStretchModeHandler()
    {
    }

    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfSetStretchbltMode mode = (wmfObject as WmfSetStretchbltMode);
        if (mode == null)
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        mode.StretchMode = (StretchMode) reader.ReadUInt16();
        // Reserved is read only when record.Size exceeds 4; otherwise it keeps its default value.
        if (record.Size > 4L)
        {
            mode.Reserved = reader.ReadUInt16();
        }
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfSetStretchbltMode mode = (wmfObject as WmfSetStretchbltMode);
        if (mode == null)
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        // Only the stretch mode, as an int, goes to cjgp; Reserved is not written.
        writer.cjgp((int) mode.StretchMode);
    }
}
