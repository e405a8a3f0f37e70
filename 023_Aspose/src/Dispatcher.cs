/// <summary>
/// Renders an image region into a caller's mapper, choosing one of three renderers from the runtime
/// type of the wrapped font object. The constructors store the object and options and classify it
/// once. Dispatch then builds a BGR24 call context and runs DispatchJob under a lock on the
/// instance. DispatchJob passes on the tile request and memory budget stored through the setters.
/// </summary>
internal sealed class Dispatcher : Context2, ICodecBase, IDataSourceHolder
{
	private readonly bool flag;
	private DecodeOptions options;
	private FontCore font;
	private FaceKind kind;
	private Extent owner;
	private TileRequest context;
	private MemoryBudget budget;

	public Dispatcher(TrueTypeFace font, DecodeOptions options, bool flag)
	{
		Initialize(font, options);
		this.flag = flag;
	}

	public Dispatcher(FontFace font, DecodeOptions options, bool flag)
	{
		Initialize(font, options);
		this.flag = flag;
	}

	public Dispatcher(CompositeFace font, DecodeOptions options)
	{
		Initialize(font, options);
	}

	public Extent GetOwner()
	{
		return owner;
	}

	public void SetOwner(Extent value)
	{
		owner = value;
	}

	public TileRequest GetContext()
	{
		return context;
	}

	public void SetContext(TileRequest value)
	{
		context = value;
	}

	public bool SupportsConversion
	{
		// False only when the wrapped object reports a Ycck color space.
		get { return !(font.GetColorSpace() == ColorSpace3.Ycck); }
	}

	public CallContext DefaultCallContext
	{
		get { return font.GetCallContext(); }
	}

	public FaceKind GetKind()
	{
		return kind;
	}

	public DecoderOptions GetCapabilities()
	{
		return font.GetDecoderOptions();
	}

	public MemoryBudget GetPixelFormat
	{
		get { return budget; }
		set { budget = value; }
	}

	public void Dispatch(ImageRegion region, IRegionMapper mapper)
	{
		// The composite constructor never assigns flag, so it stays false for that kind.
		ScanlineProcessor processor = new ScanlineProcessor(mapper, flag);
		CallContext callContext = new CallContext();
		callContext.SetPixelFormat(PixelFormat2.GetBgr24());
		// BGR24 uses three bytes per pixel, so a 100-pixel-wide region gets a 300-byte stride.
		callContext.SetStride(region.GetWidth() * 3);
		// Concurrent Dispatch calls on the same instance run one at a time.
		lock (this)
		{
			DispatchJob(region, callContext, processor);
		}
	}

	public void DispatchJob(ImageRegion region, CallContext callContext, IProcessor processor)
	{
		// The last tile request given to SetContext is passed on; if none was set, the renderers
		// receive null.
		TileRequest request = GetContext();
		if (kind == FaceKind.Face)
		{
			TileRenderer2 faceRenderer = new TileRenderer2((FontFace)font, processor, callContext, request, options);
			RenderDispatcher.Run(region, faceRenderer, options);
			return;
		}
		if (kind == FaceKind.Composite)
		{
			BlockProcessor2 compositeRenderer = new BlockProcessor2((CompositeFace)font, processor, callContext, request, options);
			RenderDispatcher.Run(region, compositeRenderer, options);
			return;
		}
		// Any kind other than Face or Composite reaches this line, so the wrapped object must be a
		// TrueTypeFace or the cast throws. Only this path hands the budget to the renderer as its
		// target.
		TileRenderer renderer = new TileRenderer((TrueTypeFace)font, processor, callContext, request, options);
		renderer.SetTarget(GetPixelFormat);
		renderer.RenderTile(region);
	}

	private void Initialize(FontCore font, DecodeOptions options)
	{
		this.font = font;
		this.options = options;
		// FontFace is tested before CompositeFace, so an object that is both is classed as Face.
		if (font is FontFace)
		{
			kind = FaceKind.Face;
			return;
		}
		if (font is CompositeFace)
		{
			kind = FaceKind.Composite;
			return;
		}
		kind = FaceKind.Simple;
	}
}
