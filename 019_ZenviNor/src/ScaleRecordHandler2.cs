/// <summary>
/// Scales the viewport extent by the ratios stored in the record.
/// </summary>
internal sealed class ScaleRecordHandler2 : ForwardingHandler
{
	/// <summary>
	/// Handles the specified record.
	/// </summary>
	/// <param name="record">The record.</param>
	/// <param name="wmfGraphicsBase">The WMF graphics base.</param>
	protected override void Process(FileCacheKey record, DeviceContext wmfGraphicsBase)
	{
		QuadKey2 castRecord = (QuadKey2)record;

		IntRectangle device = wmfGraphicsBase.GetWorldTransform();
		float width = device.GetWidth();
		device = wmfGraphicsBase.GetWorldTransform();
		float height = device.GetHeight();
		device = wmfGraphicsBase.GetWorldTransform();
		wmfGraphicsBase.SetWorldTransform(new IntRectangle(
			device.GetLocation(),
			new PixelPoint(
				(int)(width * castRecord.GetFirstIndex() / castRecord.GetSecondIndex() + 0.5),
				(int)(height * castRecord.GetThirdIndex() / castRecord.GetFourthIndex() + 0.5))));
		wmfGraphicsBase.UpdateMappingTransform();
	}
}
