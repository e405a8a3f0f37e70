/// <summary>
/// Applies a move-to record's target. With a clip region, the target becomes the current image and
/// the clip is reset; otherwise it becomes the current bitmap.
/// </summary>
internal sealed class HandleReferenceWriter : ForwardingHandler
{
	protected override void Process(FileCacheKey record, DeviceContext context)
	{
		EmfMoveToRecord moveToRecord = (EmfMoveToRecord)record;
		if (context.HasClipRegion())
		{
			context.SetCurrentImage(moveToRecord.GetTarget().GetValue());
			context.GetClipRegion().Reset();
			return;
		}
		context.SetCurrentBitmap(moveToRecord.GetTarget().GetValue());
	}
}
