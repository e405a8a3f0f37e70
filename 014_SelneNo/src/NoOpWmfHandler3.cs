/*
 * Handles WMF records by ignoring them: both overrides have empty bodies, so the reader, writer,
 * object and record are never touched.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class NoOpWmfHandler3 : WmfRecordHandler
{
    public NoOpWmfHandler3()
    {
    }

    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
    }
}
