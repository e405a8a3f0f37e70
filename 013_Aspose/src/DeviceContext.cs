/*
 * Holds the drawing state used while a metafile is played back: mapping mode, window and viewport
 * rectangles, the transforms, the selected brush, pen and other objects, colors, modes, and an
 * object table addressed by index. Changing the mapping mode or a window or viewport size first
 * runs FitViewport and then rebuilds the mapping matrix through ComputeMappingTransform; changing
 * only a location just rebuilds the matrix. SaveState pushes a copy of most fields onto a stack,
 * and RestoreState pops and reapplies one. Objects enter the table through AddObject, are read or
 * selected by index, and are freed through DeleteObject.
 */
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Imaging;
using System;
using System.Collections.Generic;

internal sealed class DeviceContext
{
	/// <summary>
	/// Stays null when the bool constructor is used; MetafileRecordCount and MetafileTotalRecords
	/// then return 0.
	/// </summary>
	private MetafileSource metafile;

	/// <summary>
	/// Factor used by the fixed mapping modes in ComputeMappingTransform, with the height factor
	/// negated there. Both start at 0, so those modes scale to zero until ReferenceWidth and
	/// ReferenceHeight are set.
	/// </summary>
	private float referenceWidth;

	private float referenceHeight;

	private MapMode2 mapMode = MapMode2.d;

	private Rectangle windowBounds;

	private Rectangle viewportBounds;

	private Region clipBounds = new Region();

	private bool isPlaceable = true;

	private Matrix worldTransform = new Matrix();

	private Matrix pageTransform = new Matrix();

	private Matrix deviceTransform = new Matrix();

	private Brush currentBrush;

	private Pen currentPen;

	private GraphicsObject currentObject;

	/// <summary>
	/// Starts with no slots. AddObject only fills null slots and never grows the array; only
	/// ObjectTable(object[]) changes its length.
	/// </summary>
	private object[] objectTable = new object[0];

	private Color textColor = Color.Black;

	private ColorChannel backgroundMode = ColorChannel.Secondary;

	private Color backgroundColor = Color.White;

	private ushort bkColorIndex;

	private FillMode polyFillMode;

	private Point currentPosition = new Point(0, 0);

	private Payload rasterOp = Payload.R2_COPYPEN;

	private Bitmap patternBitmap;

	private Bitmap maskBitmap;

	private bool hasPendingState;

	private ushort windowOffsetX;

	private ushort windowOffsetY;

	private ScanOrder stretchMode = ScanOrder.Option3;

	private ClipData stockObject;

	private short textCharExtra;

	/// <summary>
	/// LIFO stack for SaveState and RestoreState; RestoreState reads its depth to decide how far to
	/// pop.
	/// </summary>
	private Stack<DeviceContextState> savedStates = new Stack<DeviceContextState>();

	private Region pathRegion = new Region();

	private Region clipRegion;

	private ResourceKind textAlignment;

	private bool inPath;

	/// <summary>
	/// Rebuilt by UpdateMappingTransform. Unlike the world, page and device matrices, its getter
	/// returns the live instance, so a caller's changes affect this context.
	/// </summary>
	private Matrix mappingTransform = new Matrix();

	private BackendState paletteMode;

	/// <summary>
	/// Spans -4194304 to 4194304 on each axis, centered on the origin.
	/// </summary>
	private Rectangle clipLimits = new Rectangle(-4194304, -4194304, 8388608, 8388608);

	public DeviceContext(bool defaultPlaceable)
	{
		isPlaceable = defaultPlaceable;
	}

	public DeviceContext(MetafileSource metafile)
	{
		this.metafile = metafile;
		// Placeable only when the source reports the WmfPlaceable type; any other type leaves the
		// flag false.
		isPlaceable = (this.metafile.nms().TRiFd() == MetafileType.WmfPlaceable);
	}

	internal MapMode2 MapMode()
	{
		return mapMode;
	}

	internal void MapMode(MapMode2 mode)
	{
		mapMode = mode;
		// FitViewport must run first because the mapping matrix reads the viewport size it may
		// change.
		FitViewport();
		UpdateMappingTransform();
	}

	internal Rectangle WindowBounds()
	{
		return windowBounds;
	}

	internal void WindowBounds(Rectangle rectangle)
	{
		// Plain setter: neither FitViewport nor UpdateMappingTransform runs, so the mapping matrix
		// keeps its old value until rebuilt.
		windowBounds = rectangle;
	}

	public void SetWindowLocation(Point point)
	{
		// A location change does not alter the extent ratio, so FitViewport is not needed here.
		windowBounds.Location = point;
		UpdateMappingTransform();
	}

	public void SetWindowSize(Size size)
	{
		windowBounds.Size = size;
		FitViewport();
		UpdateMappingTransform();
	}

	internal Rectangle ViewportBounds()
	{
		return viewportBounds;
	}

	internal void ViewportBounds(Rectangle rectangle)
	{
		viewportBounds = rectangle;
	}

	public void SetViewportLocation(Point point)
	{
		viewportBounds.Location = point;
		UpdateMappingTransform();
	}

	public void SetViewportSize(Size size)
	{
		viewportBounds.Size = size;
		FitViewport();
		UpdateMappingTransform();
	}

	internal Matrix WorldTransform()
	{
		// Returns a copy, so callers can change the result without touching this context.
		return worldTransform.Clone();
	}

	internal void WorldTransform(Matrix matrix)
	{
		// Stores the given instance itself, so later changes to that matrix by the caller show up
		// here.
		worldTransform = matrix;
	}

	internal Matrix PageTransform()
	{
		return pageTransform.Clone();
	}

	internal void PageTransform(Matrix matrix)
	{
		pageTransform = matrix;
	}

	internal Matrix DeviceTransform()
	{
		return deviceTransform.Clone();
	}

	internal void DeviceTransform(Matrix matrix)
	{
		deviceTransform = matrix;
	}

	internal Matrix MappingTransform()
	{
		return mappingTransform;
	}

	internal void MappingTransform(Matrix matrix)
	{
		mappingTransform = matrix;
	}

	internal Region PathRegion()
	{
		return pathRegion;
	}

	internal void PathRegion(Region region)
	{
		pathRegion = region;
	}

	internal object[] ObjectTable()
	{
		return objectTable;
	}

	internal void ObjectTable(object[] objs)
	{
		objectTable = objs;
	}

	internal Brush CurrentBrush()
	{
		return currentBrush;
	}

	internal void CurrentBrush(Brush brush)
	{
		currentBrush = brush;
	}

	internal Pen CurrentPen()
	{
		return currentPen;
	}

	internal void CurrentPen(Pen pen)
	{
		currentPen = pen;
	}

	internal Region ClipRegion()
	{
		return clipRegion;
	}

	internal void ClipRegion(Region region)
	{
		clipRegion = region;
	}

	internal GraphicsObject CurrentObject()
	{
		return currentObject;
	}

	internal void CurrentObject(GraphicsObject graphicsObject)
	{
		currentObject = graphicsObject;
	}

	internal ClipData StockObject()
	{
		return stockObject;
	}

	internal void StockObject(ClipData clipData)
	{
		stockObject = clipData;
	}

	internal Color TextColor()
	{
		return textColor;
	}

	internal void TextColor(Color color)
	{
		textColor = color;
	}

	internal ColorChannel BackgroundMode()
	{
		return backgroundMode;
	}

	internal void BackgroundMode(ColorChannel mode)
	{
		backgroundMode = mode;
	}

	internal Color BackgroundColor()
	{
		return backgroundColor;
	}

	internal void BackgroundColor(Color color)
	{
		backgroundColor = color;
	}

	internal ushort BkColorIndex()
	{
		return bkColorIndex;
	}

	internal void BkColorIndex(ushort n)
	{
		bkColorIndex = n;
	}

	internal FillMode PolyFillMode()
	{
		return polyFillMode;
	}

	internal void PolyFillMode(FillMode fillMode)
	{
		polyFillMode = fillMode;
	}

	public Point CurrentPosition()
	{
		return currentPosition;
	}

	public void CurrentPosition(Point point)
	{
		currentPosition = point;
	}

	internal Payload RasterOp()
	{
		return rasterOp;
	}

	internal void RasterOp(Payload op)
	{
		rasterOp = op;
	}

	internal Bitmap PatternBitmap()
	{
		return patternBitmap;
	}

	internal void PatternBitmap(Bitmap bitmap)
	{
		patternBitmap = bitmap;
	}

	internal Bitmap MaskBitmap()
	{
		return maskBitmap;
	}

	internal void MaskBitmap(Bitmap bitmap)
	{
		maskBitmap = bitmap;
	}

	internal bool HasPendingState()
	{
		return hasPendingState;
	}

	internal void HasPendingState(bool flag)
	{
		hasPendingState = flag;
	}

	internal Region ClipBounds()
	{
		return clipBounds;
	}

	internal void ClipBounds(Region region)
	{
		clipBounds = region;
	}

	internal ushort WindowOffsetX()
	{
		return windowOffsetX;
	}

	internal void WindowOffsetX(ushort n)
	{
		windowOffsetX = n;
	}

	internal ushort WindowOffsetY()
	{
		return windowOffsetY;
	}

	internal void WindowOffsetY(ushort n)
	{
		windowOffsetY = n;
	}

	internal ScanOrder StretchMode()
	{
		return stretchMode;
	}

	internal void StretchMode(ScanOrder mode)
	{
		stretchMode = mode;
	}

	internal short TextCharExtra()
	{
		return textCharExtra;
	}

	internal void TextCharExtra(short extra)
	{
		textCharExtra = extra;
	}

	internal ResourceKind TextAlignment()
	{
		return textAlignment;
	}

	internal void TextAlignment(ResourceKind alignment)
	{
		textAlignment = alignment;
	}

	internal bool InPath()
	{
		return inPath;
	}

	internal void InPath(bool flag)
	{
		inPath = flag;
	}

	public int MetafileRecordCount()
	{
		if (metafile == null)
		{
			return 0;
		}
		return metafile.nms().MRiFc();
	}

	public int MetafileTotalRecords()
	{
		if (metafile == null)
		{
			return 0;
		}
		return metafile.nms().MRiFt();
	}

	public bool IsPlaceable()
	{
		return isPlaceable;
	}

	public Rectangle ClipLimits()
	{
		return clipLimits;
	}

	public void ClipLimits(Rectangle rectangle)
	{
		clipLimits = rectangle;
	}

	internal void SaveState()
	{
		// Copies the state into a new entry. Transforms, brush, pen and clip bounds are cloned so
		// later changes do not alter the saved copy. The clip region, path region, bitmaps,
		// mapping matrix and reference sizes are not saved.
		DeviceContextState state = new DeviceContextState();
		state.d(MapMode());
		state.d(WindowBounds());
		state.v(ViewportBounds());
		if (WorldTransform() != null)
		{
			state.d(WorldTransform().Clone());
		}
		if (PageTransform() != null)
		{
			state.v(PageTransform().Clone());
		}
		if (DeviceTransform() != null)
		{
			state.t(DeviceTransform().Clone());
		}
		if (CurrentBrush() != null)
		{
			state.d((Brush)CurrentBrush().Clone());
		}
		if (CurrentPen() != null)
		{
			state.d((Pen)CurrentPen().Clone());
		}
		state.d(CurrentObject());
		state.d(StockObject());
		state.d(TextColor());
		state.d(BackgroundMode());
		state.v(BackgroundColor());
		state.d(BkColorIndex());
		state.d(PolyFillMode());
		state.d(CurrentPosition());
		state.d(RasterOp());
		if (ClipBounds() != null)
		{
			state.d(ClipBounds().Clone());
		}
		state.c(ClipLimits());
		state.v(WindowOffsetX());
		state.c(WindowOffsetY());
		state.d(StretchMode());
		state.d(TextCharExtra());
		state.d(TextAlignment());
		state.d(InPath());
		savedStates.Push(state);
	}

	/// <summary>
	/// A non-negative level pops until only that many states remain, and restores the last one
	/// popped. If the stack is already at or below that depth, nothing changes. A negative level
	/// pops that many states relative to the top; if fewer states were saved, nothing changes.
	/// </summary>
	internal void RestoreState(short level)
	{
		DeviceContextState state = null;
		if (level >= 0)
		{
			if (savedStates.Count > level)
			{
				// Example: with states s1, s2, s3 (s3 on top) and level 1, s3 and s2 are popped
				// and s2 is restored, leaving s1. Level 0 empties the stack and restores s1.
				while (savedStates.Count > level)
				{
					state = savedStates.Pop();
				}
			}
			else
			{
				return;
			}
		}
		else if (level < 0)
		{
			if (-level > savedStates.Count)
			{
				return;
			}
			// Example: with three saved states and level -2, s3 and s2 are popped and s2 is
			// restored.
			for (; level < 0; level++)
			{
				state = savedStates.Pop();
			}
		}
		if (state != null)
		{
			mapMode = state.d();
			worldTransform = state.kzo();
			// These setters do not call UpdateMappingTransform, so the mapping matrix keeps its
			// value from before the restore.
			WindowBounds(state.kzn());
			ViewportBounds(state.v());
			pageTransform = state.lae();
			deviceTransform = state.t();
			currentBrush = state.kzp();
			currentPen = state.kzq();
			currentObject = state.kzr();
			stockObject = state.kzs();
			textColor = state.kzt();
			backgroundMode = state.kzu();
			backgroundColor = state.laf();
			bkColorIndex = state.kzv();
			polyFillMode = state.kzw();
			currentPosition = state.kzx();
			rasterOp = state.kzy();
			clipBounds = state.kzz();
			ClipLimits(state.lah());
			windowOffsetX = state.lag();
			windowOffsetY = state.lai();
			stretchMode = state.laa();
			textCharExtra = state.lab();
			TextAlignment(state.lac());
			InPath(state.lad());
		}
	}

	internal void AddObject(object obj)
	{
		// Uses the lowest free index, including slots freed by DeleteObject. If no slot is null,
		// the object is not stored.
		for (int index = 0; index < objectTable.Length; index++)
		{
			if (objectTable[index] == null)
			{
				objectTable[index] = obj;
				break;
			}
		}
	}

	internal Brush GetBrush(ushort index)
	{
		Brush brush = null;
		if (index >= objectTable.Length)
		{
			// Each indexed accessor checks only the upper bound; a ushort cannot be negative.
			throw new IndexOutOfRangeException("Metafile internal property index was out of range");
		}
		object obj = objectTable[(int)index];
		// An empty slot or an entry of another type gives null.
		if (obj is BrushObject2)
		{
			brush = (obj as BrushObject2).ltr();
		}
		else if (obj is Brush)
		{
			brush = (Brush)obj;
		}
		return brush;
	}

	internal Region GetRegion(ushort index)
	{
		Region region = null;
		if (index >= objectTable.Length)
		{
			throw new IndexOutOfRangeException("Metafile internal property index was out of range");
		}
		object obj = objectTable[(int)index];
		// Only FileHeader entries yield a region; anything else, including an empty slot, gives
		// null.
		if (obj is FileHeader)
		{
			region = (obj as FileHeader).inb();
		}
		return region;
	}

	internal void SelectObject(ushort index)
	{
		if (index >= objectTable.Length)
		{
			throw new IndexOutOfRangeException("Metafile internal property index was out of range");
		}
		object obj = objectTable[(int)index];
		// The checks run in this order and the first match wins. An empty slot or an unmatched
		// type changes nothing.
		if (obj is BrushObject2)
		{
			CurrentBrush((obj as BrushObject2).ltr());
			return;
		}
		if (obj is Brush)
		{
			CurrentBrush((Brush)obj);
			return;
		}
		if (obj is PenObject)
		{
			CurrentPen((obj as PenObject).kdc());
			return;
		}
		if (obj is GraphicsObject)
		{
			CurrentObject(obj as GraphicsObject);
			return;
		}
		if (obj is FileHeader)
		{
			// The region goes to the clip region, which SaveState does not record.
			ClipRegion((obj as FileHeader).inb());
		}
	}

	internal void DeleteObject(ushort index)
	{
		if (index >= objectTable.Length)
		{
			throw new IndexOutOfRangeException("Metafile internal property index was out of range");
		}
		// Frees the slot for reuse by AddObject; the selected brush or pen that came from it stays
		// selected.
		objectTable[(int)index] = null;
	}

	internal void SelectPalette(ushort index)
	{
		if (index >= objectTable.Length)
		{
			throw new IndexOutOfRangeException("Metafile internal property index was out of range");
		}
		object obj = objectTable[(int)index];
		// Any other entry, including an empty slot, throws.
		if (obj is StockObjectData)
		{
			StockObject(ClipData.d(obj as StockObjectData));
			return;
		}
		throw new ArgumentException("Metafile internal property is not a Font");
	}

	internal Matrix CombinedTransform()
	{
		// Append order applies the world matrix to a point first, then the device matrix, then the
		// page matrix. The getters return copies, so the stored matrices are unchanged. The
		// mapping matrix is not included.
		Matrix matrix = new Matrix();
		matrix.Multiply(WorldTransform(), MatrixOrder.Append);
		matrix.Multiply(DeviceTransform(), MatrixOrder.Append);
		matrix.Multiply(PageTransform(), MatrixOrder.Append);
		return matrix;
	}

	internal Matrix ComputeMappingTransform()
	{
		float offsetX = 0f;
		float offsetY = 0f;
		float mmPerInch = 25.4f;
		float scaleY;
		float scaleX;
		// Modes without a case give the identity, with no window or viewport offset.
		switch (MapMode())
		{
		default:
			return new Matrix();
		case MapMode2.d:
			scaleX = (scaleY = 1f);
			break;
		case MapMode2.v:
			// Example: referenceWidth 4 and referenceHeight 4 give scaleX 0.4 and scaleY -0.4.
			scaleX = referenceWidth / 10f;
			scaleY = (0f - referenceHeight) / 10f;
			break;
		case MapMode2.c:
			scaleX = referenceWidth / 100f;
			scaleY = (0f - referenceHeight) / 100f;
			break;
		case MapMode2.t:
			scaleX = referenceWidth * mmPerInch / 100f;
			scaleY = (0f - referenceHeight) * mmPerInch / 100f;
			break;
		case MapMode2.n:
			scaleX = referenceWidth * mmPerInch / 1000f;
			scaleY = (0f - referenceHeight) * mmPerInch / 1000f;
			break;
		case MapMode2.B:
			scaleX = referenceWidth * mmPerInch / 1440f;
			scaleY = (0f - referenceHeight) * mmPerInch / 1440f;
			break;
		case MapMode2.b:
		case MapMode2.m:
		{
			// The ratio is viewport extent over window extent, e.g. viewport width 200 over window
			// width 100 gives 2. If either rectangle is empty, the scale stays 1.
			scaleX = ((!ViewportBounds().IsEmpty && !WindowBounds().IsEmpty) ? ((float)ViewportBounds().Width / WindowBounds().Width) : 1f);
			scaleY = ((!ViewportBounds().IsEmpty && !WindowBounds().IsEmpty) ? ((float)ViewportBounds().Height / WindowBounds().Height) : 1f);
			break;
		}
		}
		// Chosen so the window origin maps to the viewport origin. Example: window X 100, viewport
		// X 10, scaleX 0.4 give offsetX -100*0.4+10 = -30.
		offsetX = (0f - WindowBounds().X) * scaleX + ViewportBounds().X;
		offsetY = (0f - WindowBounds().Y) * scaleY + ViewportBounds().Y;
		Matrix matrix = new Matrix();
		// Scale is prepended after Translate, so a point is scaled first and then shifted: x' =
		// x*scaleX + offsetX. With the numbers above, x = 100 gives 10, the viewport X.
		matrix.Translate(offsetX, offsetY);
		matrix.Scale(scaleX, scaleY);
		return matrix;
	}

	internal void UpdateMappingTransform()
	{
		MappingTransform(ComputeMappingTransform());
	}

	/// <summary>
	/// Only in mode b is the viewport shrunk so both axes share the smaller absolute scale. The
	/// sign of each axis ratio is kept, so a flipped axis stays flipped. Zero window extents leave
	/// the viewport as it is.
	/// </summary>
	internal void FitViewport()
	{
		if (MapMode() != MapMode2.b || WindowBounds().Width == 0 || WindowBounds().Height == 0)
		{
			return;
		}
		// Example: window 100x50 and viewport 200x-200 give ratios 2 and -4. The smaller absolute
		// value is 2, so the new size is round(100*2)*1 = 200 by round(50*2)*-1 = -100.
		double scale = Math.Min(Math.Abs((float)ViewportBounds().Width / (float)WindowBounds().Width), Math.Abs((float)ViewportBounds().Height / (float)WindowBounds().Height));
		Rectangle rectangle = ViewportBounds();
		rectangle.Size = new Size((int)Math.Round((double)WindowBounds().Width * scale) * Math.Sign((float)ViewportBounds().Width / (float)WindowBounds().Width), (int)Math.Round((double)WindowBounds().Height * scale) * Math.Sign((float)ViewportBounds().Height / (float)WindowBounds().Height));
		ViewportBounds(rectangle);
	}

	public float ReferenceWidth()
	{
		return referenceWidth;
	}

	public void ReferenceWidth(float value)
	{
		// Does not rebuild the mapping matrix; UpdateMappingTransform must run afterward for the
		// new value to take effect.
		referenceWidth = value;
	}

	public float ReferenceHeight()
	{
		return referenceHeight;
	}

	public void ReferenceHeight(float value)
	{
		referenceHeight = value;
	}

	public BackendState PaletteMode()
	{
		return paletteMode;
	}

	internal void PaletteMode(BackendState mode)
	{
		paletteMode = mode;
	}
}
