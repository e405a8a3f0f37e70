/// <summary>
/// Holds rendering-related values in private fields, each with a Get and Set pair that returns or
/// replaces the stored value with no checks, conversion or notification. No accessor reads another
/// field, so values can be set in any order, and fields keep their defaults (null for references,
/// zero for numbers) until set. Objects passed in are stored by reference. There is no locking, so
/// concurrent use needs outside synchronization. Only the listener accessors are public; the rest
/// are internal.
/// </summary>
internal sealed class RenderState10
{
	private PathBuilder5 surface;

	private Pen4 colorMatrix;

	private StoreHandle secondaryBrush;

	private IntRectangle border;

	private StoreHandle transform;

	private AffineMatrix8 clipRegion;

	private Color2 startCap;

	private Color2 endCap;

	private uint stride;

	private uint quality;

	private IntPoint filterMatrix;

	private int offsetX;

	private int offsetY;

	private uint alignment;

	private PolyFillMode clip;

	private float opacity;

	private Opacity gradient;

	private RasterOp layer;

	private PathData2 shadow;

	private IntRectangle borderMargin;

	private IntRectangle margin;

	private uint revision;

	private MapMode tag;

	private TextLayoutFlags theme;

	private ChannelMode cursor;

	private IntPoint filter;

	private ImageHeader6 options;

	private Mapper2 source;

	private UintPair target;

	private DisposableResource context;

	private TextFont session;

	private uint palette;

	private uint primaryBrush;

	private uint outline;

	private PathData3 parser;

	private object cookie;

	private HandleTable2 owner;

	private RenderState11 listener;

	internal PathBuilder5 GetSurface()
	{
		return surface;
	}

	internal void SetSurface(PathBuilder5 value)
	{
		surface = value;
	}

	internal uint GetPalette()
	{
		return palette;
	}

	internal void SetPalette(uint value)
	{
		palette = value;
	}

	internal uint GetPrimaryBrush()
	{
		return primaryBrush;
	}

	internal void SetPrimaryBrush(uint value)
	{
		primaryBrush = value;
	}

	internal uint GetOutline()
	{
		return outline;
	}

	internal void SetOutline(uint value)
	{
		outline = value;
	}

	internal uint GetStride()
	{
		return stride;
	}

	internal void SetStride(uint value)
	{
		stride = value;
	}

	internal uint GetQuality()
	{
		return quality;
	}

	internal void SetQuality(uint value)
	{
		quality = value;
	}

	internal Pen4 GetColorMatrix()
	{
		return colorMatrix;
	}

	internal void SetColorMatrix(Pen4 value)
	{
		colorMatrix = value;
	}

	internal DisposableResource GetContext()
	{
		return context;
	}

	internal void SetContext(DisposableResource value)
	{
		context = value;
	}

	internal TextFont GetSession()
	{
		return session;
	}

	internal void SetSession(TextFont value)
	{
		session = value;
	}

	internal PathData3 GetParser()
	{
		return parser;
	}

	internal void SetParser(PathData3 value)
	{
		parser = value;
	}

	internal object GetCookie()
	{
		return cookie;
	}

	internal void SetCookie(object value)
	{
		cookie = value;
	}

	internal StoreHandle GetSecondaryBrush()
	{
		return secondaryBrush;
	}

	internal void SetSecondaryBrush(StoreHandle value)
	{
		secondaryBrush = value;
	}

	internal IntRectangle GetBorder()
	{
		return border;
	}

	internal void SetBorder(IntRectangle value)
	{
		border = value;
	}

	internal StoreHandle GetTransform()
	{
		return transform;
	}

	internal void SetTransform(StoreHandle value)
	{
		transform = value;
	}

	internal AffineMatrix8 GetClipRegion()
	{
		return clipRegion;
	}

	internal void SetClipRegion(AffineMatrix8 value)
	{
		clipRegion = value;
	}

	internal Color2 GetStartCap()
	{
		return startCap;
	}

	internal void SetStartCap(Color2 value)
	{
		startCap = value;
	}

	internal Color2 GetEndCap()
	{
		return endCap;
	}

	internal void SetEndCap(Color2 value)
	{
		endCap = value;
	}

	internal IntPoint GetFilterMatrix()
	{
		return filterMatrix;
	}

	internal void SetFilterMatrix(IntPoint value)
	{
		filterMatrix = value;
	}

	internal int GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(int value)
	{
		offsetX = value;
	}

	internal int GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(int value)
	{
		offsetY = value;
	}

	internal uint GetAlignment()
	{
		return alignment;
	}

	internal void SetAlignment(uint value)
	{
		alignment = value;
	}

	internal PolyFillMode GetClip()
	{
		return clip;
	}

	internal void SetClip(PolyFillMode value)
	{
		clip = value;
	}

	internal float GetOpacity()
	{
		return opacity;
	}

	internal void SetOpacity(float value)
	{
		opacity = value;
	}

	internal Opacity GetGradient()
	{
		return gradient;
	}

	internal void SetGradient(Opacity value)
	{
		gradient = value;
	}

	internal RasterOp GetLayer()
	{
		return layer;
	}

	internal void SetLayer(RasterOp value)
	{
		layer = value;
	}

	internal PathData2 GetShadow()
	{
		return shadow;
	}

	internal void SetShadow(PathData2 value)
	{
		shadow = value;
	}

	internal IntRectangle GetBorderMargin()
	{
		return borderMargin;
	}

	internal void SetBorderMargin(IntRectangle value)
	{
		borderMargin = value;
	}

	internal IntRectangle GetMargin()
	{
		return margin;
	}

	internal void SetMargin(IntRectangle value)
	{
		margin = value;
	}

	internal uint GetRevision()
	{
		return revision;
	}

	internal void SetRevision(uint value)
	{
		revision = value;
	}

	internal MapMode GetTag()
	{
		return tag;
	}

	internal void SetTag(MapMode value)
	{
		tag = value;
	}

	internal TextLayoutFlags GetTheme()
	{
		return theme;
	}

	internal void SetTheme(TextLayoutFlags value)
	{
		theme = value;
	}

	internal ChannelMode GetCursor()
	{
		return cursor;
	}

	internal void SetCursor(ChannelMode value)
	{
		cursor = value;
	}

	internal IntPoint GetFilter()
	{
		return filter;
	}

	internal void SetFilter(IntPoint value)
	{
		filter = value;
	}

	internal ImageHeader6 GetOptions()
	{
		return options;
	}

	internal void SetOptions(ImageHeader6 value)
	{
		options = value;
	}

	internal Mapper2 GetSource()
	{
		return source;
	}

	internal void SetSource(Mapper2 value)
	{
		source = value;
	}

	internal UintPair GetTarget()
	{
		return target;
	}

	internal void SetTarget(UintPair value)
	{
		target = value;
	}

	internal HandleTable2 GetOwner()
	{
		return owner;
	}

	internal void SetOwner(HandleTable2 value)
	{
		owner = value;
	}

	public RenderState11 GetListener()
	{
		return listener;
	}

	public void SetListener(RenderState11 value)
	{
		listener = value;
	}
}
