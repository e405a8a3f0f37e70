/// <summary>
/// Keeps the drawing state of a device context: selected object handles with lazily built pen,
/// font, brush, palette and bitmap objects, colors and modes, clip and path data, and the matrices
/// that map logical coordinates. Setting a handle drops its cached object. The getters then rebuild
/// that object from a stock object when the handle is zero or a HandleRange value, and from the
/// object table otherwise. UpdateMappingTransform derives the current matrix from the mapping mode,
/// and BuildWorldMatrix combines it with the base matrix for stock pen widths and image layers.
/// SaveState pushes snapshots that RestoreState pops by absolute or relative depth, and the host
/// accessors read and write the state passed to the constructor.
/// </summary>
internal sealed class DeviceContext
{
	/// <summary>
	/// Passed to the listener built in the constructor; the Host accessors below read and write
	/// through it instead of keeping fields in this class.
	/// </summary>
	private RenderState5 hostState;

	private object surface;

	/// <summary>
	/// Mapping transform written by UpdateMappingTransform. GetCurrentMatrix hands out a clone, so
	/// callers cannot change it in place, while SetCurrentMatrix stores the given instance itself.
	/// </summary>
	private AffineMatrix8 currentMatrix = new AffineMatrix8();

	/// <summary>
	/// Combined with the current matrix in BuildWorldMatrix; unlike currentMatrix, GetBaseMatrix
	/// returns this instance itself rather than a copy.
	/// </summary>
	private AffineMatrix8 baseMatrix = new AffineMatrix8();

	protected PixelPoint PrimaryTool;

	protected PixelPoint SecondaryTool;

	protected float WindowExtentX;

	protected float WindowExtentY;

	/// <summary>
	/// Snapshots pushed by SaveState; RestoreState pops them, and its level argument is measured
	/// against Count.
	/// </summary>
	private global::System.Collections.Generic.Stack<RenderState10> stateStack = new global::System.Collections.Generic.Stack<RenderState10>();

	private PathBuilder5 clipRegion;

	private PathBuilder5 backupClipRegion;

	private StoreHandle transform;

	private HandleTable2 objectTable;

	private Color2 foregroundColor = Color2.White();

	private Color2 nullColor = Color2.Black();

	private uint paletteHandle;

	private uint bitmapHandle;

	/// <summary>
	/// Starts non-zero, so the first GetFont skips the zero-handle default and resolves through the
	/// stock-handle check or the object table.
	/// </summary>
	private uint fontHandle = 2147483653u;

	private uint penHandle;

	private uint brushHandle;

	private PathData3 palette;

	private object bitmap;

	private DisposableResource font;

	private Pen4 pen;

	private TextFont brush;

	private IntPoint currentBitmap;

	private IntPoint currentImage;

	private int originX;

	private int originY;

	private uint textColor;

	private PolyFillMode region;

	private float pointSize = 10f;

	private Opacity colorPalette;

	private RasterOp rasterOp = RasterOp.R2_COPYPEN;

	private PathData2 path;

	private IntRectangle worldTransform;

	private IntRectangle pageTransform;

	private uint backgroundColor;

	private MapMode mappingMode = MapMode.MM_TEXT;

	private TextLayoutFlags encoder;

	private ChannelMode layout;

	private IntPoint defaultImage;

	private ImageHeader6 cursor;

	private Mapper2 mapper;

	private UintPair stylesheet;

	private RenderState11 listener;

	public bool IsDirty;

	/// <summary>
	/// Set to true by the current matrix, base matrix, host transform and host bounds setters;
	/// nothing in this class resets it.
	/// </summary>
	internal bool HasChanges;

	private RasterImage3 document;

	/// <summary>
	/// The listener exists from construction on and receives each document passed to SetDocument,
	/// unless SetListener replaces it.
	/// </summary>
	public DeviceContext(RenderState5 state)
	{
		hostState = state;
		listener = new RenderState11(this, state);
	}

	/// <summary>
	/// Null is rejected here, so GetSurface throws only while no surface was ever set; a surface of
	/// the wrong type fails at its cast instead.
	/// </summary>
	public void SetSurface(object value)
	{
		if (value == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923736217));
		}
		surface = value;
	}

	public TSurface GetSurface<TSurface>()
	{
		if (surface == null)
		{
			throw new global::System.InvalidOperationException();
		}
		return (TSurface)surface;
	}

	public uint GetPaletteHandle()
	{
		return paletteHandle;
	}

	/// <summary>
	/// Each handle setter also drops the cached object, so the next getter call resolves the new
	/// handle instead of returning the object built for the old one.
	/// </summary>
	public void SetPaletteHandle(uint value)
	{
		paletteHandle = value;
		palette = null;
	}

	public uint GetBitmapHandle()
	{
		return bitmapHandle;
	}

	public void SetBitmapHandle(uint value)
	{
		bitmapHandle = value;
		bitmap = null;
	}

	public uint GetFontHandle()
	{
		return fontHandle;
	}

	public void SetFontHandle(uint value)
	{
		fontHandle = value;
		font = null;
	}

	public uint GetPenHandle()
	{
		return penHandle;
	}

	public void SetPenHandle(uint value)
	{
		penHandle = value;
		pen = null;
	}

	public uint GetBrushHandle()
	{
		return brushHandle;
	}

	public void SetBrushHandle(uint value)
	{
		brushHandle = value;
		brush = null;
	}

	/// <summary>
	/// A cached pen is returned as is. Handle 0 gives the stock black pen, and a handle defined in
	/// HandleRange gives that stock object, or null if it is not a Pen4. Any other handle is looked
	/// up in the object table and rendered, and a null entry or an entry of another type throws. A
	/// null result is not cached, so NULL_PEN is resolved again on each call.
	/// </summary>
	public Pen4 GetPen()
	{
		if (pen == null)
		{
			if (GetPenHandle() == 0)
			{
				// The stock pen width comes from the world matrix at this moment and stays cached
				// until the pen handle is set again.
				pen = (Pen4)CreateStockObject(HandleRange.BLACK_PEN);
			}
			else if (global::System.Enum.IsDefined(typeof(HandleRange), GetPenHandle()))
			{
				pen = CreateStockObject((HandleRange)GetPenHandle()) as Pen4;
			}
			else
			{
				object obj = GetObjectTable().Get(GetPenHandle());
				if (obj is PenObject2)
				{
					pen = ((PenObject2)obj).CreateRenderer(this);
				}
				else if (obj is PenObject)
				{
					pen = ((PenObject)obj).CreateRenderer(this);
				}
				else
				{
					throw new global::System.ArgumentException(ResourceStrings2.GetString(-923736212) + obj);
				}
			}
		}
		return pen;
	}

	public void SetPen(Pen4 value)
	{
		pen = value;
	}

	/// <summary>
	/// Same lookup order as GetPen, but handle 0 yields the stock black brush, and table entries
	/// may be fill styles or images.
	/// </summary>
	public DisposableResource GetFont()
	{
		if (font == null)
		{
			if (GetFontHandle() == 0)
			{
				font = (DisposableResource)CreateStockObject(HandleRange.BLACK_BRUSH);
			}
			else if (global::System.Enum.IsDefined(typeof(HandleRange), GetFontHandle()))
			{
				font = CreateStockObject((HandleRange)GetFontHandle()) as DisposableResource;
			}
			else
			{
				object obj = GetObjectTable().Get(GetFontHandle());
				if (obj is FillStyle5)
				{
					font = ((FillStyle5)obj).CreateBrush(this);
				}
				else if (obj is ImageBlock)
				{
					// An image entry is loaded with the current palette and wrapped as a layer
					// given the inverse of the world matrix as it stands now; being cached, the
					// layer keeps that matrix until the font handle changes.
					RasterLayer layer = new RasterLayer((Canvas2)((ImageBlock)obj).LoadImage(GetPalette()));
					AffineMatrix8 matrix = BuildWorldMatrix().Clone();
					matrix.Invert();
					layer.AddCommands(matrix);
					font = layer;
				}
				else
				{
					throw new global::System.ArgumentException(ResourceStrings2.GetString(-923736244) + obj);
				}
			}
		}
		return font;
	}

	public void SetFont(DisposableResource value)
	{
		font = value;
	}

	/// <summary>
	/// Same lookup order again; handle 0 falls back to the DEFAULT_GUI_FONT stock object, a
	/// 12-point regular font.
	/// </summary>
	public TextFont GetBrush()
	{
		if (brush == null)
		{
			if (GetBrushHandle() == 0)
			{
				brush = (TextFont)CreateStockObject(HandleRange.DEFAULT_GUI_FONT);
			}
			else if (global::System.Enum.IsDefined(typeof(HandleRange), GetBrushHandle()))
			{
				brush = CreateStockObject((HandleRange)GetBrushHandle()) as TextFont;
			}
			else
			{
				object obj = GetObjectTable().Get(GetBrushHandle());
				if (obj is ClonedStyle)
				{
					brush = ((ClonedStyle)obj).CreateEntity(this);
				}
				else if (obj is EntityRecord2)
				{
					brush = ((EntityRecord2)obj).CreateEntity(this);
				}
				else
				{
					throw new global::System.ArgumentException(ResourceStrings2.GetString(-923736278) + obj);
				}
			}
		}
		return brush;
	}

	public void SetBrush(TextFont value)
	{
		brush = value;
	}

	/// <summary>
	/// With handle 0 this returns whatever SetPalette stored, possibly null. A null table entry
	/// returns null without caching, so the lookup is retried on the next call; other entry types
	/// throw.
	/// </summary>
	public PathData3 GetPalette()
	{
		if (palette == null && GetPaletteHandle() != 0)
		{
			object obj = GetObjectTable().Get(GetPaletteHandle());
			if (obj == null)
			{
				return null;
			}
			if (obj is PaletteData)
			{
				palette = PathData3.FromAlternateSource((PaletteData)obj);
			}
			else
			{
				throw new global::System.ArgumentException(ResourceStrings2.GetString(-923736311) + obj);
			}
		}
		return palette;
	}

	public void SetPalette(PathData3 value)
	{
		palette = value;
	}

	/// <summary>
	/// Mirrors GetPalette: handle 0 returns only a value stored by SetBitmap, a null table entry is
	/// not cached, and other entry types throw.
	/// </summary>
	public object GetBitmap()
	{
		if (bitmap == null && GetBitmapHandle() != 0)
		{
			object obj = GetObjectTable().Get(GetBitmapHandle());
			if (obj == null)
			{
				return null;
			}
			if (obj is CadObjectRecord)
			{
				bitmap = ((CadObjectRecord)obj).Visit(this);
			}
			else if (obj is StyleRecord3)
			{
				bitmap = ((StyleRecord3)obj).Process(this);
			}
			else
			{
				throw new global::System.ArgumentException(ResourceStrings2.GetString(-923731723) + obj);
			}
		}
		return bitmap;
	}

	public void SetBitmap(object value)
	{
		bitmap = value;
	}

	public PathBuilder5 GetClipRegion()
	{
		return clipRegion;
	}

	public void SetClipRegion(PathBuilder5 value)
	{
		clipRegion = value;
	}

	public bool HasClipRegion()
	{
		return clipRegion != null;
	}

	public PathBuilder5 GetBackupClipRegion()
	{
		return backupClipRegion;
	}

	public void SetBackupClipRegion(PathBuilder5 value)
	{
		backupClipRegion = value;
	}

	public StoreHandle GetTransform()
	{
		return transform;
	}

	public void SetTransform(StoreHandle value)
	{
		transform = value;
	}

	public HandleTable2 GetObjectTable()
	{
		return objectTable;
	}

	public void SetObjectTable(HandleTable2 value)
	{
		objectTable = value;
	}

	public Color2 GetForegroundColor()
	{
		return foregroundColor;
	}

	public void SetForegroundColor(Color2 value)
	{
		foregroundColor = value;
	}

	public Color2 GetNullColor()
	{
		return nullColor;
	}

	public void SetNullColor(Color2 value)
	{
		nullColor = value;
	}

	public IntPoint GetCurrentBitmap()
	{
		return currentBitmap;
	}

	public void SetCurrentBitmap(IntPoint value)
	{
		currentBitmap = value;
	}

	public IntPoint GetCurrentImage()
	{
		return currentImage;
	}

	public void SetCurrentImage(IntPoint value)
	{
		currentImage = value;
	}

	public int GetOriginX()
	{
		return originX;
	}

	public void SetOriginX(int value)
	{
		originX = value;
	}

	public int GetOriginY()
	{
		return originY;
	}

	public void SetOriginY(int value)
	{
		originY = value;
	}

	public uint GetTextColor()
	{
		return textColor;
	}

	public void SetTextColor(uint value)
	{
		textColor = value;
	}

	public PolyFillMode GetRegion()
	{
		return region;
	}

	public void SetRegion(PolyFillMode value)
	{
		region = value;
	}

	public float GetPointSize()
	{
		return pointSize;
	}

	public void SetPointSize(float value)
	{
		pointSize = value;
	}

	public Opacity GetColorPalette()
	{
		return colorPalette;
	}

	public void SetColorPalette(Opacity value)
	{
		colorPalette = value;
	}

	public RasterOp GetRasterOp()
	{
		return rasterOp;
	}

	public void SetRasterOp(RasterOp value)
	{
		rasterOp = value;
	}

	public PathData2 GetPath()
	{
		return path;
	}

	public void SetPath(PathData2 value)
	{
		path = value;
	}

	public IntRectangle GetWorldTransform()
	{
		return worldTransform;
	}

	public void SetWorldTransform(IntRectangle value)
	{
		worldTransform = value;
	}

	public IntRectangle GetPageTransform()
	{
		return pageTransform;
	}

	public void SetPageTransform(IntRectangle value)
	{
		pageTransform = value;
	}

	public uint GetBackgroundColor()
	{
		return backgroundColor;
	}

	public void SetBackgroundColor(uint value)
	{
		backgroundColor = value;
	}

	public MapMode GetMappingMode()
	{
		return mappingMode;
	}

	public void SetMappingMode(MapMode value)
	{
		mappingMode = value;
	}

	public TextLayoutFlags GetEncoder()
	{
		return encoder;
	}

	public void SetEncoder(TextLayoutFlags value)
	{
		encoder = value;
	}

	public ChannelMode GetLayout()
	{
		return layout;
	}

	public void SetLayout(ChannelMode value)
	{
		layout = value;
	}

	public IntPoint GetDefaultImage()
	{
		return defaultImage;
	}

	public void SetDefaultImage(IntPoint value)
	{
		defaultImage = value;
	}

	public ImageHeader6 GetCursor()
	{
		return cursor;
	}

	public void SetCursor(ImageHeader6 value)
	{
		cursor = value;
	}

	public Mapper2 GetMapper()
	{
		return mapper;
	}

	public void SetMapper(Mapper2 value)
	{
		mapper = value;
	}

	public UintPair GetStylesheet()
	{
		return stylesheet;
	}

	public void SetStylesheet(UintPair value)
	{
		stylesheet = value;
	}

	public RasterImage3 GetDocument()
	{
		return document;
	}

	/// <summary>
	/// Forwards the document to the listener's SetClip; skipped when SetListener has cleared the
	/// listener.
	/// </summary>
	public void SetDocument(RasterImage3 value)
	{
		document = value;
		if (listener != null)
		{
			listener.SetClip(document);
		}
	}

	public RenderState11 GetListener()
	{
		return listener;
	}

	public void SetListener(RenderState11 value)
	{
		listener = value;
	}

	/// <summary>
	/// Returns a copy, so BuildWorldMatrix and other callers read the matrix without altering the
	/// stored one.
	/// </summary>
	internal AffineMatrix8 GetCurrentMatrix()
	{
		return currentMatrix.Clone();
	}

	/// <summary>
	/// Stores the given instance, not a copy, and flags HasChanges.
	/// </summary>
	internal void SetCurrentMatrix(AffineMatrix8 value)
	{
		currentMatrix = value;
		HasChanges = true;
	}

	public float GetWindowExtentX()
	{
		return WindowExtentX;
	}

	public void SetWindowExtentX(float value)
	{
		WindowExtentX = value;
	}

	public float GetWindowExtentY()
	{
		return WindowExtentY;
	}

	public void SetWindowExtentY(float value)
	{
		WindowExtentY = value;
	}

	public PixelPoint GetPrimaryTool()
	{
		return PrimaryTool;
	}

	public void SetPrimaryTool(PixelPoint value)
	{
		PrimaryTool = value;
	}

	public PixelPoint GetSecondaryTool()
	{
		return SecondaryTool;
	}

	public void SetSecondaryTool(PixelPoint value)
	{
		SecondaryTool = value;
	}

	/// <summary>
	/// The host accessors delegate to the shared host state; only the transform and bounds setters
	/// flag HasChanges.
	/// </summary>
	internal StoreHandle GetHostTransform()
	{
		return hostState.GetRegion();
	}

	internal void SetHostTransform(StoreHandle value)
	{
		hostState.SetRegion(value);
		HasChanges = true;
	}

	public StoreHandle GetHostBounds()
	{
		return hostState.GetPath();
	}

	public void SetHostBounds(StoreHandle value)
	{
		hostState.SetPath(value);
		HasChanges = true;
	}

	public IntRectangle GetHostMatrix()
	{
		return hostState.GetViewport();
	}

	public void SetHostMatrix(IntRectangle value)
	{
		hostState.SetViewport(value);
	}

	public AffineMatrix8 GetHostClip()
	{
		return hostState.GetClip();
	}

	public void SetHostClip(AffineMatrix8 value)
	{
		hostState.SetClip(value);
	}

	public AffineMatrix8 GetBaseMatrix()
	{
		return baseMatrix;
	}

	public void SetBaseMatrix(AffineMatrix8 value)
	{
		baseMatrix = value;
		HasChanges = true;
	}

	public AffineMatrix8 GetHostOffset()
	{
		return hostState.GetTransform();
	}

	public void SetHostOffset(AffineMatrix8 value)
	{
		hostState.SetTransform(value);
	}

	public RenderSettings10 GetHostSurface()
	{
		return hostState.GetSurface();
	}

	public void SetHostSurface(RenderSettings10 value)
	{
		hostState.SetSurface(value);
	}

	/// <summary>
	/// Multiplies a new matrix by the base matrix and then by a copy of the current one, both
	/// appended, so the stored matrices are only read. Stock pen widths and image layers in GetFont
	/// depend on this result.
	/// </summary>
	public AffineMatrix8 BuildWorldMatrix()
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Multiply(GetBaseMatrix(), MatrixOrder.Append);
		matrix.Multiply(GetCurrentMatrix(), MatrixOrder.Append);
		return matrix;
	}

	public int GetStateDepth()
	{
		return stateStack.Count;
	}

	public object CreateStockObject(HandleRange handle)
	{
		switch (handle)
		{
		case HandleRange.WHITE_BRUSH:
			return new PathAdapter(Color2.White());
		case HandleRange.LTGRAY_BRUSH:
			return new PathAdapter(Color2.FromArgb(byte.MaxValue, (byte)192, (byte)192, (byte)192));
		case HandleRange.GRAY_BRUSH:
			return new PathAdapter(Color2.FromArgb(byte.MaxValue, (byte)128, (byte)128, (byte)128));
		case HandleRange.DKGRAY_BRUSH:
			return new PathAdapter(Color2.FromArgb(byte.MaxValue, (byte)64, (byte)64, (byte)64));
		case HandleRange.BLACK_BRUSH:
			return new PathAdapter(Color2.Black());
		case HandleRange.NULL_BRUSH:
			return null;
		case HandleRange.WHITE_PEN:
		{
			AffineMatrix8 matrix = BuildWorldMatrix();
			// Width is 2 divided by the sum of the absolute first and fourth entries of the world
			// matrix, the reciprocal of their mean. With both entries 2 the width is 2 / (2 + 2) =
			// 0.5. Both entries zero give an infinite float width rather than an exception.
			float num = global::System.Math.Abs(matrix.ToArray()[0]);
			float num2 = global::System.Math.Abs(matrix.ToArray()[3]);
			float num3 = 2f / (num + num2);
			return new Pen4(Color2.White(), num3);
		}
		case HandleRange.BLACK_PEN:
		{
			AffineMatrix8 matrix = BuildWorldMatrix();
			float num = global::System.Math.Abs(matrix.ToArray()[0]);
			float num2 = global::System.Math.Abs(matrix.ToArray()[3]);
			float num3 = 2f / (num + num2);
			return new Pen4(Color2.Black(), num3);
		}
		case HandleRange.NULL_PEN:
			return null;
		case HandleRange.OEM_FIXED_FONT:
		case HandleRange.ANSI_FIXED_FONT:
		case HandleRange.ANSI_VAR_FONT:
		case HandleRange.DEVICE_DEFAULT_FONT:
		case HandleRange.SYSTEM_FIXED_FONT:
		case HandleRange.DEFAULT_GUI_FONT:
			// Every stock font handle except SYSTEM_FONT yields the same 12-point regular font in
			// the family from FontPresets.CreateWideFont; SYSTEM_FONT gives its bold form.
			return FontFactory.CreateFont(FontPresets.CreateWideFont().GetFamilyName(), 12f, FontStyle3.Regular);
		case HandleRange.SYSTEM_FONT:
			return FontFactory.CreateFont(FontPresets.CreateWideFont().GetFamilyName(), 12f, FontStyle3.Bold);
		case HandleRange.DC_BRUSH:
			// When the font handle itself is DC_BRUSH, GetFont would call back here with the same
			// handle. The check breaks that loop by returning the stock white brush; otherwise the
			// current font is returned.
			return GetFontHandle() == (uint)HandleRange.DC_BRUSH ? CreateStockObject(HandleRange.WHITE_BRUSH) : GetFont();
		case HandleRange.DC_PEN:
			// Same guard for pens: a pen handle of DC_PEN gives the stock black pen, and any other
			// handle gives the currently selected pen.
			return GetPenHandle() == (uint)HandleRange.DC_PEN ? CreateStockObject(HandleRange.BLACK_PEN) : GetPen();
		default:
			// Any other handle value gives null, as do NULL_BRUSH and NULL_PEN above.
			return null;
		}
	}

	/// <summary>
	/// Rebuilds the current matrix from the mapping mode. The fixed modes scale the window extents
	/// by a unit factor and negate Y, and the isotropic and anisotropic modes use the world-to-page
	/// size ratio. An unlisted mode returns without touching the matrix.
	/// </summary>
	internal void UpdateMappingTransform()
	{
		float scaleX;
		float scaleY;
		switch (GetMappingMode())
		{
		case MapMode.MM_TEXT:
			scaleX = 1f;
			scaleY = 1f;
			break;
		case MapMode.MM_LOMETRIC:
			// For example, a window extent of 96 by 96 gives scales 9.6 and -9.6 here, flipping
			// the Y axis.
			scaleX = GetWindowExtentX() / 10f;
			scaleY = (0f - GetWindowExtentY()) / 10f;
			break;
		case MapMode.MM_HIMETRIC:
			scaleX = GetWindowExtentX() / 100f;
			scaleY = (0f - GetWindowExtentY()) / 100f;
			break;
		case MapMode.MM_LOENGLISH:
			scaleX = GetWindowExtentX() * 25.4f / 100f;
			scaleY = (0f - GetWindowExtentY()) * 25.4f / 100f;
			break;
		case MapMode.MM_HIENGLISH:
			scaleX = GetWindowExtentX() * 25.4f / 1000f;
			scaleY = (0f - GetWindowExtentY()) * 25.4f / 1000f;
			break;
		case MapMode.MM_TWIPS:
			scaleX = GetWindowExtentX() * 25.4f / 1440f;
			scaleY = (0f - GetWindowExtentY()) * 25.4f / 1440f;
			break;
		case MapMode.MM_ISOTROPIC:
		case MapMode.MM_ANISOTROPIC:
			// A world width of 200 over a page width of 100 gives scale 2; if either rectangle is
			// empty the scale stays 1. The cast makes this a float division.
			scaleX = (!(GetWorldTransform().IsEmpty() || GetPageTransform().IsEmpty())) ? ((float)GetWorldTransform().GetWidth() / GetPageTransform().GetWidth()) : 1f;
			scaleY = (!(GetWorldTransform().IsEmpty() || GetPageTransform().IsEmpty())) ? ((float)GetWorldTransform().GetHeight() / GetPageTransform().GetHeight()) : 1f;
			break;
		default:
			return;
		}
		// Moves the page origin onto the world origin: page left 10, scale 2 and world left 5 give
		// an X offset of -10 * 2 + 5 = -15.
		float offsetX = (0f - GetPageTransform().GetLeft()) * scaleX + GetWorldTransform().GetLeft();
		float offsetY = (0f - GetPageTransform().GetTop()) * scaleY + GetWorldTransform().GetTop();
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Translate(offsetX, offsetY);
		matrix.Scale(scaleX, scaleY);
		// Replaces the current matrix outright and flags HasChanges, so any earlier current matrix
		// is discarded.
		SetCurrentMatrix(matrix);
	}

	/// <summary>
	/// Resolves a handle without caching the result. HandleRange values go to CreateStockObject and
	/// are cast directly, and table entries may be fill styles or images. Unlike in GetFont, the
	/// image layer gets no inverse world matrix, and entries of other types give null instead of
	/// throwing.
	/// </summary>
	public DisposableResource ResolveObject(uint handle)
	{
		DisposableResource result = null;
		if (global::System.Enum.IsDefined(typeof(HandleRange), handle))
		{
			result = (DisposableResource)CreateStockObject((HandleRange)handle);
		}
		else
		{
			object obj = GetObjectTable().Get(handle);
			if (obj is FillStyle5)
			{
				result = ((FillStyle5)obj).CreateBrush(this);
			}
			else if (obj is ImageBlock)
			{
				result = new RasterLayer((Canvas2)((ImageBlock)obj).LoadImage(GetPalette()));
			}
		}
		return result;
	}

	/// <summary>
	/// Captures the state into a new snapshot pushed on the stack. Host bounds, the base matrix and
	/// the object table are cloned so later edits do not reach the snapshot; the other values are
	/// stored as they are. The current matrix, clip region, surface, window extents and the host
	/// transform, clip and offset are not captured.
	/// </summary>
	public void SaveState()
	{
		RenderState10 state = new RenderState10();
		// The snapshot's setter names differ from the fields they hold; RestoreState reads each
		// one back through the matching getter, so both lists must be changed together.
		state.SetCursor(GetLayout());
		state.SetStartCap(GetForegroundColor());
		state.SetGradient(GetColorPalette());
		state.SetOffsetX(GetOriginX());
		state.SetOffsetY(GetOriginY());
		state.SetFilter(GetDefaultImage());
		state.SetOptions(GetCursor());
		state.SetSecondaryBrush(GetHostBounds().Clone());
		state.SetBorder(GetHostMatrix());
		state.SetTransform(GetTransform());
		state.SetRevision(GetBackgroundColor());
		state.SetSource(GetMapper());
		state.SetTheme(GetEncoder());
		state.SetTag(GetMappingMode());
		state.SetOpacity(GetPointSize());
		state.SetClip(GetRegion());
		state.SetFilterMatrix(GetCurrentBitmap());
		state.SetLayer(GetRasterOp());
		state.SetQuality(GetBitmapHandle());
		state.SetStride(GetPaletteHandle());
		state.SetPalette(GetPenHandle());
		state.SetPrimaryBrush(GetFontHandle());
		state.SetOutline(GetBrushHandle());
		// Calling the lazy getters resolves and caches the pen, font, brush, palette and bitmap as
		// a side effect, and throws here if a handle maps to an unsupported table entry.
		state.SetColorMatrix(GetPen());
		state.SetContext(GetFont());
		state.SetSession(GetBrush());
		state.SetParser(GetPalette());
		state.SetCookie(GetBitmap());
		state.SetSurface(GetBackupClipRegion());
		state.SetShadow(GetPath());
		state.SetAlignment(GetTextColor());
		state.SetEndCap(GetNullColor());
		state.SetTarget(GetStylesheet());
		state.SetBorderMargin(GetWorldTransform());
		state.SetMargin(GetPageTransform());
		state.SetClipRegion(GetBaseMatrix().Clone());
		state.SetOwner(GetObjectTable().Clone());
		state.SetListener(GetListener());
		stateStack.Push(state);
	}

	/// <summary>
	/// A non-negative level is an absolute depth: entries are popped until Count equals level. With
	/// depth 3 and level 1, two are popped and the one pushed when the depth was 1 is restored. The
	/// level must be below the depth or it throws. A negative level pops that many entries,
	/// stopping at an empty stack, and if nothing was popped nothing is restored.
	/// </summary>
	public void RestoreState(int level)
	{
		RenderState10 state = null;
		if (level >= 0)
		{
			if (GetStateDepth() <= level)
			{
				throw new global::System.ArgumentException(ResourceStrings2.GetString(-923731747));
			}
			while (GetStateDepth() > level)
			{
				state = stateStack.Pop();
			}
		}
		else if (level < 0)
		{
			for (; level < 0 && GetStateDepth() > 0; level++)
			{
				state = stateStack.Pop();
			}
		}
		// Only the snapshot popped last is applied; any popped before it are dropped.
		if (state != null)
		{
			SetLayout(state.GetCursor());
			SetForegroundColor(state.GetStartCap());
			SetColorPalette(state.GetGradient());
			SetOriginX(state.GetOffsetX());
			SetOriginY(state.GetOffsetY());
			SetDefaultImage(state.GetFilter());
			SetCursor(state.GetOptions());
			// SetHostBounds flags HasChanges, so every restore that applies a snapshot marks the
			// context changed.
			SetHostBounds(state.GetSecondaryBrush().Clone());
			SetTransform(state.GetTransform());
			SetBackgroundColor(state.GetRevision());
			SetMapper(state.GetSource());
			SetEncoder(state.GetTheme());
			SetMappingMode(state.GetTag());
			SetPointSize(state.GetOpacity());
			SetRegion(state.GetClip());
			SetCurrentBitmap(state.GetFilterMatrix());
			SetRasterOp(state.GetLayer());
			// A stock or zero handle is always restored. Any other pen and font are restored only
			// when the live table still maps their handle to an equal object. Otherwise the
			// current selection is kept, so a handle deleted or reused since the save is not
			// brought back.
			ShallowCloneable current = GetObjectTable().Get(state.GetPalette());
			object savedPen = state.GetOwner().Get(state.GetPalette());
			if ((savedPen != null && savedPen.Equals(current)) || state.GetPalette() == 0 || global::System.Enum.IsDefined(typeof(HandleRange), state.GetPalette()))
			{
				// The handle is set first because SetPenHandle clears the cached pen; SetPen then
				// puts back the pen resolved at save time.
				SetPenHandle(state.GetPalette());
				SetPen(state.GetColorMatrix());
			}
			current = GetObjectTable().Get(state.GetPrimaryBrush());
			object savedFont = state.GetOwner().Get(state.GetPrimaryBrush());
			if ((savedFont != null && savedFont.Equals(current)) || state.GetPrimaryBrush() == 0 || global::System.Enum.IsDefined(typeof(HandleRange), state.GetPrimaryBrush()))
			{
				SetFontHandle(state.GetPrimaryBrush());
				SetFont(state.GetContext());
			}
			// Bitmap, palette and brush handles are restored without the table check used for pen
			// and font. Each handle setter clears its cache before the snapshot's cached object is
			// put back.
			SetBitmapHandle(state.GetQuality());
			SetPaletteHandle(state.GetStride());
			SetBrushHandle(state.GetOutline());
			SetBrush(state.GetSession());
			SetPalette(state.GetParser());
			SetBitmap(state.GetCookie());
			SetBackupClipRegion(state.GetSurface());
			SetPath(state.GetShadow());
			SetTextColor(state.GetAlignment());
			SetNullColor(state.GetEndCap());
			SetStylesheet(state.GetTarget());
			SetWorldTransform(state.GetBorderMargin());
			SetPageTransform(state.GetMargin());
			SetBaseMatrix(state.GetClipRegion().Clone());
			// The saved listener is restored, so a later SetDocument goes to it.
			SetListener(state.GetListener());
		}
	}
}
