/// <summary>
/// Передаёт блоки и цвета заданному обработчику.
/// </summary>
internal sealed class ProcessorAdapter : BinaryWriterBase
{
	private readonly IBorderPainter _painter;

	private readonly IParagraphLayout _layout;

	internal ProcessorAdapter(IBorderPainter painter, IParagraphLayout layout)
	{
		_painter = painter;
		_layout = layout;
	}

	/// <summary>
	/// Detects the image format from the block's bytes, then has the painter render the block with
	/// that format and the layout.
	/// </summary>
	public override void WriteTo(BlockNode node)
	{
		ImageFormat3 format = ImageCodecHelper.DetectFormat(node.GetImageBytes());
		_painter.Render(node, format, _layout);
	}

	/// <summary>
	/// Colour conversion is left wholly to the painter, with the layout passed along.
	/// </summary>
	public override ColorValue2 Transform(ColorValue2 color)
	{
		return _painter.Convert(color, _layout);
	}
}
