/// <summary>
/// A record that holds positioned image data.
/// </summary>
internal sealed class ImageDataHolder : ShapeRecord5
{
	private PositionedItems data;

	internal PositionedItems GetData()
	{
		return data;
	}

	internal void SetData(PositionedItems value)
	{
		data = value;
	}
}
