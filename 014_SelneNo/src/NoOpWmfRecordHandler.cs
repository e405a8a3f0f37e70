/*
 * WMF record handler whose apply and write steps both do nothing, so its records are neither
 * parsed nor written.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class NoOpWmfRecordHandler : WmfRecordHandler2
{
    public override void ApplyRecord(WmfObject wmfObject, WmfReader rawDataReader, WmfRecord record)
    {
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter bw)
    {
    }
}
