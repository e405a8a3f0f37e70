/*
 * Shared drawing context that pairs a layout with its diagram host and hands out helpers built
 * once per context. It forwards lookups such as the document, theme, palette and numbering source
 * to the host. Each helper receives this context while it is being built, so the order of
 * assignments in the constructor matters.
 */
using System.Drawing;

internal sealed class DrawingContext
{
	private readonly LayoutContext7 layout;

	private readonly DiagramBase host;

	private readonly ShapeHelperBase shapeHelper;

	private readonly TextMeasurer textMeasurer;

	private readonly FontMetrics2 fontMetrics;

	private readonly ExpressionFactory painter;

	private readonly ZenbeMex.Drawing.Shape shape;

	private readonly RenderOptions2 options;

	private readonly Canvas2 walker;

	private readonly BorderHelper borderHelper;

	private readonly TableHelper2 tableHelper;

	public DrawingContext(LayoutContext7 layout, DiagramBase host)
	{
		this.layout = layout;
		this.host = host;
		shapeHelper = new ShapeHelperBase(this);
		// Font metrics must exist before the text measurer is built, because the measurer reads
		// them through GetFontMetrics.
		fontMetrics = new FontMetrics2(GetHost().duwf());
		textMeasurer = new TextMeasurer(GetFontMetrics());
		painter = new ExpressionFactory(this);
		shape = new ZenbeMex.Drawing.Shape(GetHost().aycy().Document, ZenbeMex.Drawing.ShapeMarkupLanguage.Dml);
		walker = new Canvas2(this);
		borderHelper = new BorderHelper(this);
		tableHelper = new TableHelper2(this);
		// Options are assigned last, so a helper constructor above that called GetOptions would
		// get null.
		options = new RenderOptions2();
	}

	public LayoutContext7 GetLayout()
	{
		return layout;
	}

	public SizeF GetRoundedPageSize()
	{
		// Both sizes are recomputed from the layout on each call. This one passes width and height
		// through UnitConverter4.dosw, while GetPrecisePageSize uses dosz on doubles.
		return new SizeF(UnitConverter4.dosw(GetPageSize().Width), (float)UnitConverter4.dosw(GetPageSize().Height));
	}

	public SizeF GetPrecisePageSize()
	{
		return new SizeF((float)UnitConverter4.dosz((double)GetPageSize().Width), (float)UnitConverter4.dosz((double)GetPageSize().Height));
	}

	public SizeF GetPageSize()
	{
		return GetLayout().erjh();
	}

	public IPageContext GetPageSetup()
	{
		return GetLayout().erjc();
	}

	public ZenbeMex.DocumentBase GetDocument()
	{
		// Resolved through the host on each call, not taken from the shape built in the
		// constructor.
		return GetHost().aycy().Document;
	}

	public DiagramBase GetHost()
	{
		return host;
	}

	public DrawingState GetResourceLoader()
	{
		return GetHost().duwf();
	}

	public ReportBinding GetNumberingSource()
	{
		return GetHost().duwe();
	}

	public ColorsPart GetTheme()
	{
		return GetHost().duwh();
	}

	public DiagramData GetColorPalette()
	{
		return GetHost().duwg();
	}

	public ShapeHelperBase GetShapeHelper()
	{
		return shapeHelper;
	}

	public TextMeasurer GetTextMeasurer()
	{
		return textMeasurer;
	}

	public FontMetrics2 GetFontMetrics()
	{
		return fontMetrics;
	}

	public ExpressionFactory GetPainter()
	{
		return painter;
	}

	public ZenbeMex.Drawing.Shape GetShape()
	{
		return shape;
	}

	public RenderOptions2 GetOptions()
	{
		return options;
	}

	public Canvas2 GetWalker()
	{
		return walker;
	}

	public BorderHelper GetBorderHelper()
	{
		return borderHelper;
	}

	public TableHelper2 GetTableHelper()
	{
		return tableHelper;
	}

	public string GetSourceName()
	{
		return GetNumberingSource().GetTitle();
	}
}
