/*
 * A WMF record handler whose apply and write overrides both have empty bodies, leaving the object
 * unchanged and writing nothing.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfRecordHandler3 : WmfRecordHandler2
{
    public override void ApplyRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
    }

    public override void ApplyState(WmfObject wmfObject, BinaryStreamWriter writer)
    {
    }
}
