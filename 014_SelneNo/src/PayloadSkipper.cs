/*
 * Handles a WMF record by setting its offset to 8 and reading no data.
 */
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Records;

internal sealed class PayloadSkipper : RecordHandler
{
	public PayloadSkipper()
	{
	}

	public override void ReadRecord(StreamFilterState bmp)
	{
		SetOffset(8L);
	}
}
