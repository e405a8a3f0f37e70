/*
 * Holds a working size and a layer list, with fields for two renderer ratios and a page offset.
 * Both constructors call the overloaded Initialize once with a fresh LayerList and once with a
 * Size. The second constructor takes that size from the page.
 */
using Aspose.Rendering;

using PointF = Aspose.PSD.PointF;
using Size = Aspose.PSD.Size;

internal sealed partial class CanvcyreTra
{
	private LayerList _cachedImageData;

	private Size _workingSize;

	private float _rendererRatioX;

	private float _rendererRatioY;

	private PointF _pagesOffset;

	public CanvcyreTra(int width, int height)
	{
		this.Initialize(new Size(width, height));
		this.Initialize(new LayerList());
	}

	public CanvcyreTra(GarmenixPage inputPage)
	{
		this.Initialize(new LayerList());
		GarmenixCanvas canvas = new Aspose.Rendering.GarmenixCanvas();
		for (int i = 0; i < inputPage.__nd0cc3589365af81ad81c136a(); i++)
		{
			canvas.__nd0cc3589365af81ad81c136a(inputPage[i]);
		}
		// The (int) casts drop any fractional part of the page's two dimensions, so 612.7 becomes
		// a width of 612.
		this.Initialize(new Size((int)inputPage.ahbe(), (int)inputPage.abmy()));
	}
}
