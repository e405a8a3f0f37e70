/// <summary>
/// Builds a render result from a ShortSlotBlock's slots 8, 7, 6 and 5, in that order.
/// </summary>
internal sealed class KjiConverter : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
	{
		ShortSlotBlock block = (ShortSlotBlock)(object)shape;
		return RenderResult2.cdwd(block.GetSlot8(), block.GetSlot7(), block.GetSlot6(), block.GetSlot5());
	}
}
