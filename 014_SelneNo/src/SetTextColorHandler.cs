/*
 * Reads and writes the color reference of a text-color record together with its extra byte. Any
 * object that is not a WmfSetTextColor is rejected with an ArgumentException naming both types.
 */
using global::System;
using global::SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetTextColorHandler : WmfRecordHandler
{
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        if (!(wmfObject is WmfSetTextColor color))
        {
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The extra byte is kept so that the write path can emit it again alongside the color.
        color.ColorRef = reader.ReadColorRefWithAlpha(out byte extendedData);
        color.ExtendedByte = extendedData;
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        if (!(wmfObject is WmfSetTextColor color))
        {
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        writer.cjhb(color.ColorRef, color.ExtendedByte);
    }
}
