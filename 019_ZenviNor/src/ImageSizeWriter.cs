/// <summary>
/// Stores the record's font in the device object table, using the record's mode as the index.
/// </summary>
internal sealed class ImageSizeWriter : SealedPipelineStage
{
	internal override void Apply(FileCacheKey record, DeviceContext device)
	{
		PenStyleRecord penStyleRecord = (PenStyleRecord)record;
		device.GetObjectTable().SetEntry(penStyleRecord.GetMode(), penStyleRecord.GetFont());
	}
}
