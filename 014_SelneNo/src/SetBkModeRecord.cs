/*
 * Reads and writes the WMF record that sets the background mix mode; both directions throw
 * ArgumentException when the object is not a WmfSetBkMode.
 */
using SelneNo.FileFormats.Wmf.Consts;
using System.Drawing;

internal sealed class SetBkModeRecord : WmfRecordHandler2
{
    public override void Read(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject
, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        var typedObject = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetBkMode;

        if (typedObject == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616
            ) + wmfObject.GetType().Name);
        }

        typedObject.BkMode = (SelneNo.FileFormats.Wmf.Consts.WmfMixMode)reader.ReadInt16();
        // The 16-bit reserved field is read only when record.Size exceeds 4; Write emits BkMode
        // alone, so a Reserved value read here is not written back.
        if (record.Size > 4L)
        {
            typedObject.Reserved = reader.ReadUInt16();
        }
    }
    public override void Write(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject
, BinaryStreamWriter writer)
    {
        var typedObject = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetBkMode;

        if (typedObject == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581
            ) + wmfObject.GetType().Name);
        }

        writer.WriteShort((short)typedObject.BkMode);
    }
}
