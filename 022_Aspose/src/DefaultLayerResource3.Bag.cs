/// <summary>
/// A PixelConverterBase subclass that adds nothing; its constructor body is empty.
/// </summary>
internal sealed class DefaultLayerResource3 : PixelConverterBase
{
	#region --- Constructor ---
	public DefaultLayerResource3()
	{
	}
	#endregion
}
