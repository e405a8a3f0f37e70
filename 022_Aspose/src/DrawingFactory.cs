/*
 * Creates layout and drawing nodes for rendering: most factory methods read the width from the
 * given block's Children().Width and pass it, with a color or count, to a node constructor
 * together with the shared render host. The two providers and the render host are kept in fields
 * set by the constructor. Only the providers can be replaced afterwards, and CreateLines reads
 * them at call time, so a setter affects every later CreateLines call.
 */
using System.Drawing;

internal sealed class DrawingFactory
{
	protected TextFontMetrics PrimaryProvider;
	protected RgbColor SecondaryProvider;
	protected PageLayoutBuilder RenderHost;

	public DrawingFactory(TextFontMetrics primaryProvider, RgbColor secondaryProvider, PageLayoutBuilder renderHost)
	{
		PrimaryProvider = primaryProvider;
		SecondaryProvider = secondaryProvider;
		RenderHost = renderHost;
	}

	#region Public Methods

	public TextGlyphsNode[] CreateLines(string text, LayoutBlock block)
	{
		// Passes the text, the block's child width and both current providers to the host's
		// resources and returns the lines it gives back.
		return RenderHost.GetResources().lwj(text, ((LayoutElement)block).Children().Width, SecondaryProvider, PrimaryProvider);
	}

	public StackLayout CreateFrame(ColorModel color, float size, LayoutBlock block)
	{
		return new StackLayout(((LayoutElement)block).Children().Width, color, size, RenderHost);
	}

	public ImageNode CreateImageSurface(Image image, ColorModel color, LayoutBlock block)
	{
		return new ImageNode(image, color);
	}

	public DerivedStyleNode CreateRowSurface(int count, ColorModel color, LayoutBlock block)
	{
		return new DerivedStyleNode(((LayoutElement)block).Children().Width, color, count, RenderHost);
	}

	public ColumnStackItem CreateBlockSurface(int count, LayoutBlock block)
	{
		// No color is passed in, so the block surface is always built with ColorModel.Zero().
		return new ColumnStackItem(((LayoutElement)block).Children().Width, ColorModel.Zero(), count, RenderHost);
	}

	public ScaledLayer CreateScaledBlock(ColumnStackItem block)
	{
		// Each layer gets the block's width divided by its GetColumnIndex(), e.g. width 300 with 3
		// gives 100.
		return new ScaledLayer(((LayoutElement)block).Children().Width / block.GetColumnIndex(), ColorModel.Zero(), RenderHost);
	}

	public SizedCollection CreateSizedSurface(SizeF size, ColorModel color)
	{
		return new SizedCollection(size, color, RenderHost);
	}

	public ScaledContainer CreateBand(ColorModel color, LayoutBlock block)
	{
		return new ScaledContainer(((LayoutElement)block).Children().Width, color, RenderHost);
	}

	public ImageNode CreateImageSurface(Image image, ColorModel color)
	{
		return new ImageNode(image, color);
	}

	public EmptyBase CreateDefault()
	{
		return new EmptyBase();
	}

	public void SetSecondaryProvider(RgbColor provider)
	{
		SecondaryProvider = provider;
	}

	public void SetPrimaryProvider(TextFontMetrics provider)
	{
		PrimaryProvider = provider;
	}

	#endregion
}
