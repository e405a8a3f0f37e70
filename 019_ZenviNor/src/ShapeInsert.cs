/// <summary>
/// Serializable content item that wraps a ShapeBuilder: GetContent returns that builder, and
/// GetMetadata always reports ValueKind8.aiul.
/// </summary>
[System.Serializable]
internal sealed class ShapeInsert : ContentBase
{
	private ShapeBuilder builder;

	public ShapeInsert(ShapeBuilder builder)
	{
		this.builder = builder;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetContent()
	{
		return builder;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind8 GetMetadata()
	{
		return ValueKind8.aiul;
	}
}
