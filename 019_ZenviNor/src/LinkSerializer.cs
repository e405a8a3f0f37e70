/// <summary>
/// Moves the writer's world transform origin to the entity's point while keeping its size, then
/// refreshes the mapping transform so that it reflects the change.
/// </summary>
internal sealed class LinkSerializer : ForwardingHandler
{
	protected override void Process(FileCacheKey entry, DeviceContext writer)
	{
		var entity = (ValueWrapper)entry;

		var isize = entity.GetValue().ToKnzPoint();

		var objc = writer;

		var coordinates = isize;
		var isize_writer = writer.GetWorldTransform();
		isize_writer = new IntRectangle(coordinates, isize_writer.GetSize());

		objc.SetWorldTransform(isize_writer);

		writer.UpdateMappingTransform();
	}
}
