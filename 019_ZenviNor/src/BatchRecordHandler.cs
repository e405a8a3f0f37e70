/// <summary>
/// Converts a gradient brush's stops into points and routes them into the context's clip region
/// when one is set, otherwise to the subclass's ProcessItems; TryProcess reports true only when no
/// clip region exists.
/// </summary>
internal abstract class BatchRecordHandler : ForwardingVisitorBase
{
	protected abstract void ProcessItems(IntPoint[ ] v, DeviceContext b);

	public override void ProcessNode(FileCacheKey v, DeviceContext b)
	{
		GradientBrush aF = (GradientBrush)v;
		var stops = aF.GetStops();
		int count = (int)aF.GetFlags();
		// The flags value gives the point count, clamped to the stop array: flags 5 with 3 stops
		// yields 3 points, and negative flags yield none.
		if (count < 0)
		{
			count = 0;
		}
		if (count > stops.Length)
		{
			count = stops.Length;
		}
		IntPoint[ ] array = new IntPoint[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = stops[i].cbcc();
		}
		if (b.HasClipRegion())
		{
			b.GetClipRegion().ehqj(array);
			return;
		}
		ProcessItems(array, b);
	}

	internal override bool TryProcess(FileCacheKey A_1, DeviceContext A_2)
	{
		DeviceContext b = A_2;
		return !b.HasClipRegion();
	}
}
