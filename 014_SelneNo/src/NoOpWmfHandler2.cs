/*
 * WMF record handler whose record processing and object selection both do nothing with their
 * arguments.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class NoOpWmfHandler2 : WmfRecordHandler
{
	public NoOpWmfHandler2()
	{
	}

	public override void ProcessRecord(WmfObject a, BinaryStreamReader b, WmfRecord c)
	{
	}

	public override void SelectObjectHandle(WmfObject a, WmfWriter b)
	{
	}
}
