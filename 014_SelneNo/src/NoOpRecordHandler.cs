/*
 * A WMF object handler whose processing does nothing with the object or settings.
 */
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Records;

internal sealed class NoOpRecordHandler : WmfObjectHandler
{
	public NoOpRecordHandler()
	{
	}

	public override void ProcessObject(WmfObject obj, bool types, IBorderSettings byteP)
	{
	}
}
