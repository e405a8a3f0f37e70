/// <summary>
/// A PixelConverterBase subclass whose only member is an empty constructor.
/// </summary>
internal sealed class EmptyLayerResource : PixelConverterBase
{
	#region --- Constructor ---
	public EmptyLayerResource()
	{
	}
	#endregion
}
