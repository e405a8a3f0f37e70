/// <summary>
/// Combines the current clip region with a region built from the saved clip and the world transform.
/// </summary>
internal sealed class RegionCombineHandler2 : ElementOperation
{
	/// <summary>
	/// Implementation of handler logic.
	/// </summary>
	/// <param name="record">Current record.</param>
	/// <param name="emfGraphicsBase">EmfPlus graphics base.</param>
	protected override void ApplyTo(FileCacheKey record, DeviceContext emfGraphicsBase)
	{
		TargetHolder5 castRecord = (TargetHolder5)record;

		if (emfGraphicsBase.GetBackupClipRegion() == null)
			return;

		AffineMatrix8 matrix = emfGraphicsBase.GetCurrentTransform();
		matrix.Multiply(emfGraphicsBase.BuildWorldMatrix());
		StoreHandle region = RecordingHelper.CreateRecord(emfGraphicsBase.GetBackupClipRegion(), matrix);

		switch (castRecord.GetTarget())
		{
			case RegionCombineMode.RGN_AND:
				StoreHandle resRegion = RecordingHelper.SafeCombine(emfGraphicsBase.GetHostBounds(), region);
				emfGraphicsBase.SetHostBounds(resRegion);
				break;
			case RegionCombineMode.Or:
				emfGraphicsBase.GetHostBounds().Remove(region);
				break;
			case RegionCombineMode.RGN_XOR:
				emfGraphicsBase.GetHostBounds().Insert(region);
				break;
			case RegionCombineMode.RGN_DIFF:
				emfGraphicsBase.GetHostBounds().Set(region);
				break;
			case RegionCombineMode.RGN_COPY:
				emfGraphicsBase.SetHostBounds(region);
				break;
		}
	}
}
