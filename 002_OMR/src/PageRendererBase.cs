/*
 * Holds the shared state for rendering pages: pixel size, margins, line spacing, drawing tools,
 * the current Graphics and the rendered page bitmaps. It also has accessors for a template
 * creator, a generation result and the current page index. None of this code draws anything; other
 * code sets and reads these members.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Designers;

class PageRendererBase
{
	private readonly DefaultSetter defaultSetter;

	internal int pageWidth = 2480;

	internal int pageHeight = 3508;

	protected int pageScale;

	protected int paperWidthMm = 210;

	protected int paperHeightMm = 210;

	protected int pageCount = 1;

	internal int leftOffset;

	internal int topOffset;

	internal int rightOffset;

	internal int lineSpacing = 60;

	internal int bottomOffset;

	/// <summary>
	/// Starts at 0, and SetCurrentPageIndex does no range check against pageCount or pageImages.
	/// </summary>
	private int currentPageIndex;

	private TemplateCreator templateCreator;

	private GenerationResult generationResult;

	protected SolidBrush fillBrush;

	protected Pen borderPen;

	protected Pen linePen;

	protected Font titleFont;

	protected Font bodyFont;

	protected GlobalPageSettings pageSettings;

	protected Graphics graphics;

	protected List<Graphics> graphicsStack;

	/// <summary>
	/// Because this is static, SetDesignDirector replaces the director for every renderer instance
	/// at once.
	/// </summary>
	private static DesignDirector designDirector;

	internal Bitmap pageImage;

	/// <summary>
	/// Only this list is created up front; graphicsStack, the brush, pens and fonts stay null until
	/// assigned.
	/// </summary>
	protected List<Bitmap> pageImages = new List<Bitmap>();

	/// <summary>
	/// The setter is stored as given, with no null check.
	/// </summary>
	internal PageRendererBase(DefaultSetter setter)
	{
		defaultSetter = setter;
	}

	protected DefaultSetter GetDefaultSetter()
	{
		return defaultSetter;
	}

	internal static DesignDirector GetDesignDirector()
	{
		return designDirector;
	}

	internal static void SetDesignDirector(DesignDirector director)
	{
		designDirector = director;
	}

	internal int GetCurrentPageIndex()
	{
		return currentPageIndex;
	}

	internal void SetCurrentPageIndex(int index)
	{
		currentPageIndex = index;
	}

	protected TemplateCreator GetTemplateCreator()
	{
		return templateCreator;
	}

	protected void SetTemplateCreator(TemplateCreator creator)
	{
		templateCreator = creator;
	}

	protected GenerationResult GetGenerationResult()
	{
		return generationResult;
	}

	protected void SetGenerationResult(GenerationResult result)
	{
		generationResult = result;
	}
}
