/// <summary>
/// Mutable sealed holder of an index, a GradientDirection value, and a width and height.
/// </summary>
internal sealed class LayerRecord
{
	public int Index;

	public GradientDirection Layer;

	public int Width;

	public int Height;
}
