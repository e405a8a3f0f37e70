/*
 * Builds a drawing document from a stream of binary records that are dispatched back into this
 * object through their Accept call. Text runs, raster images and shape styles become items
 * appended to the current layer, and a canvas node tracks the pen position between calls. Layers
 * sit in a shared entry list and are created again whenever the paper size or version changes. A
 * stack of graphics states, kept in step with a scope swap on a scoped table, saves and restores
 * position. Nested content can be routed to a secondary document editor until a record ends it,
 * and empty items and layers are pruned on commit.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class MapEditor : IRecordBuffer, IDocumentState
{
	public static readonly ArrowKind DefaultToolKind = ArrowKind.None;

	/// <summary>
	/// Computed once when the class is initialised. Run right edges are stored multiplied by this
	/// value and divided by it again wherever they are read back as widths.
	/// </summary>
	public static readonly float PointScale = LayoutMath.PixelsPerPoint();

	private ProcessingContextBase context;

	private FontGlyph font;

	private System.Collections.Generic.Stack<EntityCollection4> stateStack;

	private EntityCollection4 currentState;

	/// <summary>
	/// Number of states pushed by Flush. GetAt and RestoreLayer rely on it matching the depth of
	/// stateStack.
	/// </summary>
	private int depth;

	private ScaledItem paperSize;

	private int version;

	private ArrowKind mediaKind;

	private CanvasNode canvas;

	private RasterImageSource imageSource;

	private SelectionTool selectionTool;

	private PackageLoader loader;

	private ScopedTable scopedTable;

	private EntryListHolder mapData;

	private DrawingContext currentLayer;

	private BoundsState activeObject;

	private ShapeState pendingTile;

	/// <summary>
	/// Counts the flagged marker groups created by AppendCurrent.
	/// </summary>
	private int groupCount;

	/// <summary>
	/// While true, the next AppendCurrent first inserts a flagged marker group. ClearPending sets
	/// it again.
	/// </summary>
	private bool needsGroup;

	private TextStyleController textStyle;

	private TextMeasurer2 clipboard;

	private string fallbackFamily = DefaultFontSettings.FallbackFamily;

	private byte[] data = null;

	private System.Collections.Generic.Stack<IBinaryRecord> recordStack;

	internal DocumentEditor layerDialog;

	private bool isActive = true;

	/// <summary>
	/// The order matters here: the canvas is built from the paper size before the state's margin is
	/// read from it, the image source needs the canvas, and InitializeLayers runs last because it
	/// needs both mapData and paperSize.
	/// </summary>
	public MapEditor(ProcessingContextBase a)
	{
		context = a;
		font = DefaultFontSettings.DefaultFont.Clone();
		stateStack = new System.Collections.Generic.Stack<EntityCollection4>();
		currentState = new EntityCollection4();
		paperSize = PaperSizeRegistry.GetPaperSize(DefaultFontSettings.Alignment, DefaultFontSettings.Indent);
		version = DefaultFontSettings.Indent;
		mediaKind = DefaultToolKind;
		loader = new PackageLoader(this);
		mapData = new EntryListHolder();
		groupCount = 0;
		needsGroup = true;
		textStyle = new TextStyleController(this);
		clipboard = new TextMeasurer2();
		recordStack = new System.Collections.Generic.Stack<IBinaryRecord>();
		canvas = new CanvasNode(paperSize);
		currentState.SetMargin(canvas.GetPosition());
		currentState.SetBrush(font);
		imageSource = new RasterImageSource(canvas);
		selectionTool = new SelectionTool(this);
		scopedTable = new ScopedTable(this);
		InitializeLayers();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ProcessingContextBase GetProcessingContext()
	{
		return context;
	}

	/// <summary>
	/// Once Clear has created a nested editor, records that are not RecordBase4 go to it and a
	/// ComponentHost is absorbed. Any other RecordBase4 ends the nesting and pops a state, and
	/// false reports that this record was not applied.
	/// </summary>
	public bool TryApply(IBinaryRecord a)
	{
		if (layerDialog == null)
		{
			ApplyRecord(a);
			return true;
		}
		if (!(a is RecordBase4))
		{
			layerDialog.TryApply(a);
			return true;
		}
		if (a is ComponentHost)
		{
			return true;
		}
		layerDialog = null;
		RestoreLayer();
		return false;
	}

	public void SetScaleX(float a, bool b)
	{
		if (b)
		{
			LayoutMath.ResizeFromEdge(canvas, a);
			return;
		}
		LayoutMath.ShiftPosition(canvas, a);
	}

	/// <summary>
	/// After moving the canvas, its position is rescaled by opacity and the state's factors, with y
	/// negated. The selection tool is then moved to the mirrored rotated origin.
	/// </summary>
	public void SetScaleY(float a, bool b)
	{
		if (b)
		{
			LayoutMath.ResizeFromEnd(canvas, a);
		}
		else
		{
			LayoutMath.NudgePosition(canvas, a);
		}
		Offset2D position = canvas.GetPosition();
		float x = position.GetX() * canvas.GetOpacity2() * currentState.GetEffects().GetFactorX();
		Offset2D position2 = canvas.GetPosition();
		float y = position2.GetY() * (-canvas.GetOpacity2() * currentState.GetEffects().GetFactorY());
		canvas.SetPosition(new Offset2D(x, y));
		selectionTool.SetPosition(LayoutMath.ComputeRotatedPointMirrored(canvas, currentState, 0f, 0f));
	}

	public void Reset()
	{
		LayoutMath.OffsetPosition(canvas, Preferences().Advance());
	}

	public void ResetHalfLine()
	{
		LayoutMath.OffsetPosition(canvas, Preferences().Advance() * 0.5f);
	}

	public void Begin2()
	{
		LayoutMath.AlignToOrigin(canvas);
	}

	/// <summary>
	/// Without an open text run this only advances the canvas by one step. Otherwise the run is
	/// widened by a scaled amount and a string is appended to its label, but only if the run's
	/// rectangle is still clear of the current position.
	/// </summary>
	public void End2()
	{
		if (pendingTile == null || activeObject == null)
		{
			LayoutMath.AdvanceByCount(canvas, 1);
			return;
		}
		// The stored right edge is divided by PointScale so that the rectangle uses the unscaled
		// width.
		FloatRect a = LayoutMath.MakeRect(activeObject.GetLeft(), activeObject.GetTop(), activeObject.GetRight() / PointScale, activeObject.GetBottom());
		if (!LayoutMath.IsRectClearShifted(canvas, currentState.GetEffects().GetDepth(), a, new Offset2D(activeObject.GetLeft(), activeObject.GetTop()), pendingTile.GetLayer().Advance(), pendingTile.GetLayer().Size(), Preferences().DrawAdvance()))
		{
			LayoutMath.AdvanceByCount(canvas, 1);
			return;
		}
		float value = LayoutMath.ScaleByPointSix(canvas.GetScaleX());
		pendingTile.SetLabel(pendingTile.GetLabel() + ResourceStrings2.GetString(-923334665));
		activeObject.SetRight(activeObject.GetRight() + value * PointScale);
		LayoutMath.ShiftPosition(canvas, value);
	}

	public void Save()
	{
		LayoutMath.RetreatAlongAxis(canvas);
	}

	public void Restore()
	{
		LayoutMath.AdvanceByCount(canvas, DefaultFontSettings.LineLimit);
	}

	public void SetSmooth(bool a)
	{
	}

	public void SetDashed(bool a)
	{
	}

	public void SetSpacing(int a)
	{
	}

	public void Push()
	{
	}

	public void Pop()
	{
	}

	public void Rewind()
	{
	}

	public bool HasPendingData()
	{
		return true;
	}

	public void Complete()
	{
	}

	/// <summary>
	/// Discards the pending group and run entirely and starts a fresh record history.
	/// </summary>
	public void Open()
	{
		ClearPending();
		ResetRun(true);
		recordStack = new System.Collections.Generic.Stack<IBinaryRecord>();
	}

	/// <summary>
	/// Flushes any closed selection path, moving the canvas to its position, before the local scope
	/// entries are cleared.
	/// </summary>
	public void SetIndent(int a)
	{
		SetVisible(a: true);
		scopedTable.ClearLocal();
	}

	public void Commit()
	{
		RemoveEmptyLayers();
	}

	public void SetLevel(int a)
	{
	}

	public void SetAutoFlush(bool a)
	{
	}

	/// <summary>
	/// Starts a raster item and appends it to the current layer at once.
	/// </summary>
	public void SetAlignment(int a)
	{
		CreateRasterShape();
		AppendCurrent();
	}

	/// <summary>
	/// If no raster is active, one is started first, so the bytes always belong to a raster item.
	/// </summary>
	public void WriteBytes(byte[] a, int b, bool c)
	{
		if (activeObject == null)
		{
			SetAlignment(imageSource.GetRowLimit());
		}
		imageSource.WriteBytes(a, b, c);
	}

	/// <summary>
	/// Finishes the active raster. The image source's data, origin, reciprocal scale and density,
	/// and DPI are copied into the shape. If the shape has a style and the state is not locked, an
	/// invisible white snapshot is also appended. activeObject is cleared in every case.
	/// </summary>
	public void SetCompressed(bool a)
	{
		if (activeObject != null && activeObject is StyleSettings3)
		{
			StyleSettings3 settings = (StyleSettings3)activeObject;
			settings.set_Data(imageSource.GetPaletteData());
			settings.set_Mode(imageSource.GetMode());
			StyleSettings3 target = settings;
			Offset2D origin = imageSource.GetOrigin();
			target.SetLeft(origin.GetX());
			StyleSettings3 target2 = settings;
			Offset2D origin2 = imageSource.GetOrigin();
			target2.SetTop(origin2.GetY());
			settings.set_Alpha(1f / imageSource.GetScale());
			settings.set_OffsetX(1f / imageSource.GetDensity());
			settings.SetRight(imageSource.GetDpiX());
			settings.SetBottom(imageSource.GetDpiY());
			if (settings.get_Style() != null && !currentState.GetIsLocked())
			{
				StyleSettings3 snapshot = (StyleSettings3)settings.CreateSnapshot();
				snapshot.set_Style(new Color5((short)255, (short)255, (short)255));
				snapshot.set_Visible(false);
				activeObject = snapshot;
				AppendCurrent();
			}
		}
		activeObject = null;
	}

	/// <summary>
	/// Unlike SetAlignment, the raster shape created here is not appended. The record built from it
	/// is stored under key a in the table selected by b and becomes the current brush.
	/// </summary>
	public void Insert(int a, PatternType b)
	{
		CreateRasterShape();
		if (activeObject == null || !(activeObject is StyleSettings3))
		{
			return;
		}
		PlotStyleRecord record = new PlotStyleRecord(a, imageSource.GetHeight(), imageSource.GetStride());
		record.SetWidth(imageSource.GetDpiX());
		record.SetHeight(imageSource.GetDpiY());
		record.SetVisible(currentState.GetIsVisible());
		if (!currentState.GetPadding().IsZero())
		{
			record.SetPosition(currentState.GetPadding());
		}
		scopedTable.SelectTable(b).Add(a, record);
		scopedTable.SetBrush(record);
	}

	/// <summary>
	/// The mask data and mode are copied into the last brush only when the finished raster had
	/// data.
	/// </summary>
	public void Rollback()
	{
		// Finishing the raster clears activeObject, so the raster is kept before the call.
		BoundsState current = activeObject;
		SetCompressed(a: false);
		if (current != null && current is StyleSettings3)
		{
			StyleSettings3 settings = (StyleSettings3)current;
			if (settings.get_Data() != null)
			{
				PlotStyleRecord record = (PlotStyleRecord)scopedTable.GetLastBrush();
				record.SetMaskData(settings.get_Data());
				record.SetStyle(settings.get_Mode());
			}
		}
	}

	public void SetLength(int a)
	{
		selectionTool.SetLength(a);
	}

	/// <summary>
	/// Does nothing unless the selection tool's path is closed. With a true argument the canvas
	/// also jumps to the selection position before each shape style is appended.
	/// </summary>
	public void SetVisible(bool a)
	{
		if (selectionTool.IsPathClosed())
		{
			if (a)
			{
				CanvasNode target = canvas;
				Offset2D position = selectionTool.GetPosition();
				float x = position.GetX();
				Offset2D position2 = selectionTool.GetPosition();
				target.SetPosition(new Offset2D(x, position2.GetY()));
			}
			foreach (ShapeStyle current in selectionTool.GetValueList())
			{
				AddShapeStyle(current);
			}
		}
	}

	public void SetFilter(AlignmentKind3 a)
	{
	}

	private void AddShapeStyle(ShapeStyle a)
	{
		activeObject = a;
		AppendCurrent();
	}

	/// <summary>
	/// An indexed anchor colour becomes the shape's style and hides the shape. The new shape
	/// replaces activeObject but is not added to any layer here.
	/// </summary>
	private void CreateRasterShape()
	{
		imageSource.Prepare(currentState);
		StyleSettings3 settings = new FreeShape();
		if (imageSource.GetDataLength() > 0)
		{
			settings.SetDataLength(imageSource.GetDataLength());
		}
		if (currentState.GetAnchor() != null && currentState.GetAnchor().GetKind() == ColorModel3.Indexed)
		{
			settings.set_Style(currentState.GetAnchor());
			settings.set_Visible(false);
		}
		activeObject = settings;
	}

	/// <summary>
	/// Every record is kept on recordStack. All records except PointMarkerAttribute end the current
	/// text run but leave activeObject in place.
	/// </summary>
	private void ApplyRecord(IBinaryRecord a)
	{
		recordStack.Push(a);
		if (!(a is PointMarkerAttribute))
		{
			ResetRun(false);
		}
		a.Accept(this);
	}

	/// <summary>
	/// Text goes to the selection tool as polygons unless the font is an indexed raw glyph and g is
	/// false. Otherwise it is measured and either starts a new run or is appended to the pending
	/// run if that run's rectangle is still clear.
	/// </summary>
	public void Write(char[] a, int[] b, int[] c, bool g)
	{
		if (UsesPathRendering(b, c) | g)
		{
			selectionTool.AddPolyPolygon(a, b, c, g);
			return;
		}
		string text = new string(a);
		FloatRect bounds = clipboard.MeasureString(text, Preferences());
		if (pendingTile == null || activeObject == null)
		{
			StartTextRun(text, bounds);
		}
		else
		{
			FloatRect area = LayoutMath.MakeRect(activeObject.GetLeft(), activeObject.GetTop(), activeObject.GetRight() / PointScale, activeObject.GetBottom());
			if (!LayoutMath.IsRectClearWithSize(canvas, currentState.GetEffects().GetDepth(), area, new Offset2D(activeObject.GetLeft(), activeObject.GetTop()), pendingTile.GetLayer().Advance(), pendingTile.GetLayer().Size(), Preferences().DrawAdvance()))
			{
				StartTextRun(text, bounds);
			}
			else
			{
				pendingTile.SetLabel(pendingTile.GetLabel() + NormalizeText(text));
				// Example of an append: a run whose right edge is 10·PointScale gains text of
				// width 4. Its right edge becomes 14·PointScale, bounds width becomes 14, and the
				// canvas, reset to the run's left edge, is shifted by 14.
				canvas.SetPosition(new Offset2D(activeObject.GetLeft(), canvas.GetPosition().GetY()));
				float num = (float)bounds.GetWidth() * PointScale;
				bounds.SetWidth(activeObject.GetRight() / PointScale + bounds.GetWidth());
				activeObject.SetRight(activeObject.GetRight() + num);
			}
		}
		LayoutMath.ShiftPosition(canvas, bounds.GetWidth());
	}

	/// <summary>
	/// The nested editor is created on first use and shares mapData, so its output lands in the
	/// same layer list. It is paused when no marker group has been written yet.
	/// </summary>
	public void Clear()
	{
		if (layerDialog == null)
		{
			layerDialog = new DocumentEditor(GetProcessingContext());
			layerDialog.SetRendering(true);
			layerDialog.SetDocument(mapData);
		}
		if (needsGroup)
		{
			layerDialog.SetPaused(true);
		}
		layerDialog.SetCurrentBlock(currentLayer);
		layerDialog.GetContext().SetPosition(canvas.GetPosition());
	}

	/// <summary>
	/// The | in Write evaluates this even when g is already true.
	/// </summary>
	private bool UsesPathRendering(int[] a, int[] b)
	{
		bool result = true;
		if (Preferences().IsFromGlyph() && Preferences().RawGlyph() != null && Preferences().RawGlyph() is IndexedCollection2)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// The group is appended before the tile is added to it, so the tile joins an item that is
	/// already in the layer. NormalizeText returns its argument unchanged, so a tile is created for
	/// any non-null text.
	/// </summary>
	private void StartTextRun(string a, FloatRect b)
	{
		Offset2D anchor = LayoutMath.ComputeAnchorPoint(canvas, -Preferences().BearingX(), -Preferences().BearingY(), (float)b.GetWidth());
		BeginNewTileGroup();
		activeObject.SetLeft(anchor.GetX());
		activeObject.SetTop(anchor.GetY());
		activeObject.SetRight((float)b.GetWidth() * PointScale);
		activeObject.SetBottom((float)b.GetHeight());
		AppendCurrent();
		a = NormalizeText(a);
		if (a != null)
		{
			pendingTile = new ShapeState(a);
			pendingTile.SetLayer(Preferences().Clone());
			selectionTool.ApplyPen(pendingTile.GetLayer());
			((ItemCollectionHolder2)activeObject).GetItems().Add(pendingTile);
		}
	}

	/// <summary>
	/// The marker group holds one empty tile and is flagged. HasContent keeps flagged groups, and
	/// RemoveEmptyLayers drops one only when it ends up last.
	/// </summary>
	private void AppendCurrent()
	{
		if (needsGroup)
		{
			ShapeState a = new ShapeState();
			ItemCollectionHolder2 group = new ItemCollectionHolder2();
			group.GetItems().Add(a);
			group.SetFlagged(true);
			currentLayer.GetItems().Add(group);
			groupCount++;
			needsGroup = false;
		}
		currentLayer.GetItems().Add(activeObject);
	}

	/// <summary>
	/// The new group becomes activeObject but is not appended. Callers must call AppendCurrent.
	/// </summary>
	internal void BeginNewTileGroup()
	{
		ItemCollectionHolder2 group = new ItemCollectionHolder2();
		activeObject = group;
		if (currentState.GetEffects().GetDepth() != 0)
		{
			group.SetThickness(currentState.GetEffects().GetDepth());
		}
	}

	/// <summary>
	/// Each call adds a further layer rather than replacing the previous one. Versions above 1 get
	/// scale 180.
	/// </summary>
	internal void InitializeLayers()
	{
		currentLayer = new DrawingContext();
		mapData.GetItems().Add(currentLayer);
		if (version > 1)
		{
			currentLayer.SetScale(180f);
		}
		Dimensions2 size = new Dimensions2();
		size.SetHeight(paperSize.GetHeight());
		size.SetWidth(paperSize.GetAlpha());
		currentLayer.SetTheme(size);
	}

	public FontGlyph Preferences()
	{
		return font;
	}

	private static string NormalizeText(string a)
	{
		return a;
	}

	/// <summary>
	/// Needed after a paper change so that the next item in the new layer starts with a marker
	/// group again.
	/// </summary>
	internal void ClearPending()
	{
		activeObject = null;
		needsGroup = true;
		canvas.Refresh();
	}

	private void ResetRun(bool a)
	{
		pendingTile = null;
		if (a)
		{
			activeObject = null;
		}
	}

	/// <summary>
	/// Layers are collected first and removed after the loop, because removing them while indexing
	/// mapData would skip entries. Example: a layer holding [marker, group whose label is blank]
	/// loses the blank group. The marker, now last, is removed if its label is null, and the empty
	/// layer is then dropped.
	/// </summary>
	public void RemoveEmptyLayers()
	{
		System.Collections.Generic.List<DrawingContext> list = new System.Collections.Generic.List<DrawingContext>();
		for (int i = 0; i < mapData.GetItems().Count; i++)
		{
			DrawingContext layer = mapData.GetItems()[i];
			if (layer.GetItems().Count == 0)
			{
				list.Add(layer);
				continue;
			}
			bool flag = false;
			System.Collections.Generic.List<BoundsState> list2 = new System.Collections.Generic.List<BoundsState>();
			for (int j = 0; j < layer.GetItems().Count; j++)
			{
				BoundsState item = layer.GetItems()[j];
				if (!HasContent(item))
				{
					list2.Add(item);
				}
				else
				{
					flag = true;
				}
			}
			foreach (BoundsState item in list2)
			{
				layer.GetItems().Remove(item);
			}
			// A layer where no item had content now has no items left, so it goes straight to the
			// removal list.
			if (!flag)
			{
				list.Add(layer);
			}
			if (layer.GetItems().Count <= 0)
			{
				continue;
			}
			BoundsState last = layer.GetItems()[layer.GetItems().Count - 1];
			if (last is ItemCollectionHolder2 && last.IsFlagged() && ((ItemCollectionHolder2)last).GetItems()[0].GetLabel() == null)
			{
				layer.GetItems().Remove(last);
				if (layer.GetItems().Count == 0)
				{
					list.Add(layer);
				}
			}
		}
		foreach (DrawingContext item2 in list)
		{
			mapData.GetItems().Remove(item2);
		}
	}

	/// <summary>
	/// Flagged groups, rasters (StyleSettings3), shape styles with children or stops, and groups
	/// whose tiles have non-blank labels or kerning count as content. Everything else is pruned.
	/// </summary>
	private static bool HasContent(BoundsState a)
	{
		ItemCollectionHolder2 group = a as ItemCollectionHolder2;
		if (group != null)
		{
			if (group.IsFlagged())
			{
				return true;
			}
			if (group.GetItems().Count != 0)
			{
				for (int i = 0; i < group.GetItems().Count; i++)
				{
					ShapeState shape = group.GetItems()[i];
					if (shape.GetLabel().Trim().Length > 0 || shape.GetLayer().HasKerning())
					{
						return true;
					}
				}
			}
		}
		if (a is StyleSettings3)
		{
			return true;
		}
		ShapeStyle style = a as ShapeStyle;
		if (style != null && (style.GetChildList().Count > 0 || style.GetStops().Count > 0))
		{
			return true;
		}
		return false;
	}

	public EntryListHolder GetMapData()
	{
		return mapData;
	}

	public ITextRenderer GetHeader()
	{
		return textStyle;
	}

	public FontGlyph GetFont(bool a)
	{
		return font;
	}

	public void SetWriter(FontGlyph a, bool b)
	{
		font = a;
	}

	public FontGlyph GetStream()
	{
		return font;
	}

	public void SetStream(FontGlyph a)
	{
		font = a;
	}

	public FontGlyph GetBuffer()
	{
		return null;
	}

	public void SetBuffer(FontGlyph a)
	{
	}

	public System.Text.Encoding GetEncoding(bool a)
	{
		return System.Text.Encoding.ASCII;
	}

	public void SetEncoding(System.Text.Encoding a, bool b)
	{
	}

	public IGraphicsState2 GetCurrent()
	{
		return currentState;
	}

	/// <summary>
	/// Stack enumeration yields the most recently pushed state first. Example: with depth 3 and a =
	/// 1, MoveNext runs twice and returns the second state from the top.
	/// </summary>
	public IGraphicsState2 GetAt(int a)
	{
		if (a == depth)
		{
			return currentState;
		}
		System.Collections.Generic.Stack<EntityCollection4>.Enumerator enumerator = stateStack.GetEnumerator();
		for (int num = depth; num > a; num--)
		{
			enumerator.MoveNext();
		}
		return enumerator.Current;
	}

	public int GetSize()
	{
		return depth;
	}

	/// <summary>
	/// Changes only the counter, not the stack, so GetAt then reads against the new depth.
	/// </summary>
	public void SetViewDepth(int a)
	{
		depth = a;
	}

	/// <summary>
	/// The canvas position is saved into the current state's margin, and the state's tag is pushed
	/// rather than the state itself. The scoped table swaps scope in step, and RestoreLayer undoes
	/// both.
	/// </summary>
	public void Flush()
	{
		EntityCollection4 state = currentState;
		Offset2D position = canvas.GetPosition();
		float x = position.GetX();
		Offset2D position2 = canvas.GetPosition();
		state.SetMargin(new Offset2D(x, position2.GetY()));
		stateStack.Push((EntityCollection4)currentState.GetTag());
		scopedTable.SwapScope();
		depth++;
	}

	/// <summary>
	/// Pop throws InvalidOperationException on an empty stack, so this must be paired with an
	/// earlier Flush.
	/// </summary>
	public void RestoreLayer()
	{
		scopedTable.SwapScope();
		currentState = stateStack.Pop();
		CanvasNode target = canvas;
		Offset2D margin = currentState.GetMargin();
		float x = margin.GetX();
		Offset2D margin2 = currentState.GetMargin();
		target.SetPosition(new Offset2D(x, margin2.GetY()));
		depth--;
	}

	public void Close()
	{
		currentState = new EntityCollection4();
	}

	public ShadingState GetCurrentFrame()
	{
		return null;
	}

	public void SetCurrentFrame(ShadingState a)
	{
	}

	public void SetDepth(int a)
	{
	}

	public void SetCapacity(int a)
	{
	}

	public void Enter()
	{
	}

	public void Leave()
	{
	}

	public System.Collections.Generic.IDictionary<int, ShadingState> GetFrameMap()
	{
		return null;
	}

	public System.Collections.Generic.Stack<ShadingState> GetFrameStack()
	{
		return null;
	}

	public void SetMark(int a)
	{
	}

	public int GetOffset()
	{
		return 0;
	}

	public void SetOffset(int a)
	{
	}

	public bool GetEnabled2()
	{
		return currentState.GetIsLocked();
	}

	public void SetEnabled2(bool a)
	{
		currentState.SetIsLocked(a);
	}

	public IColorAdjustment GetOptions()
	{
		return paperSize;
	}

	/// <summary>
	/// Rejects any adjustment that is not a ScaledItem. On success the canvas is resized, pending
	/// work is cleared and a new layer is started.
	/// </summary>
	public void SetOptions(IColorAdjustment a)
	{
		ScaledItem item = a as ScaledItem;
		if (item == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796040));
		}
		paperSize = item;
		canvas.Apply(item);
		ClearPending();
		InitializeLayers();
	}

	public int GetVersion()
	{
		return version;
	}

	/// <summary>
	/// An unchanged version does nothing. Otherwise the same paper index is looked up again for the
	/// new version.
	/// </summary>
	public void SetVersion(int a)
	{
		if (version != a)
		{
			version = a;
			paperSize = PaperSizeRegistry.GetPaperSize(paperSize.GetIndex(), version);
			canvas.Apply(paperSize);
			ClearPending();
			InitializeLayers();
		}
	}

	public ArrowKind GetTable()
	{
		return mediaKind;
	}

	public void SetTable(ArrowKind a)
	{
		mediaKind = a;
	}

	public IRenderOptions GetContext()
	{
		return canvas;
	}

	public void SetContext(IRenderOptions a)
	{
		CanvasNode node = a as CanvasNode;
		if (node == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796505));
		}
		canvas = node;
	}

	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] a)
	{
		data = a;
	}

	/// <summary>
	/// flag and flag2 are always set together, so a change starts a new layer and then commits,
	/// refreshes and clears pending state. Example: a version change from 1 to 2 with kind −1 and
	/// no name creates a layer of scale 180 but leaves paperSize as it was.
	/// </summary>
	public void ApplyPageSettings(AttributeBuilder a)
	{
		bool flag = false;
		bool flag2 = false;
		if (a.GetVersion() >= 0 && a.GetVersion() != version)
		{
			version = a.GetVersion();
			flag = true;
			flag2 = true;
		}
		if (a.GetPaperKind() >= 0 && a.GetPaperKind() != paperSize.GetIndex())
		{
			// A paper looked up by kind or by name is scaled by the current canvas width, whereas
			// a custom size is created without it.
			paperSize = (ScaledItem)PaperSizeRegistry.GetPaperSize(a.GetPaperKind(), version).WithFactor(canvas.GetWidth());
			canvas.Apply(paperSize);
			flag = true;
			flag2 = true;
		}
		IColorAdjustment found = null;
		if (a.GetPaperKind() < 0 && a.GetPaperName() != null && (found = PaperSizeRegistry.FindPaperSize(a.GetPaperName(), version)) != null)
		{
			paperSize = (ScaledItem)found.WithFactor(canvas.GetWidth());
			canvas.Apply(paperSize);
			flag = true;
			flag2 = true;
		}
		// A custom width and height are used only when no kind was given and no paper matched the
		// name. Like the other branches, this one applies the size to the canvas and starts a new
		// layer.
		if (a.GetPaperKind() < 0 && found == null && a.GetPaperWidth() > 0f && a.GetPaperHeight() > 0f)
		{
			paperSize = PaperSizeRegistry.CreatePaperSize(a.GetPaperWidth(), a.GetPaperHeight(), a.GetPaperName(), version);
			canvas.Apply(paperSize);
			flag = true;
			flag2 = true;
		}
		if (a.GetMediaIndex() >= 0)
		{
			ArrowKind kind = PaperSizeRegistry.GetMediaKind(a.GetMediaIndex());
			if (mediaKind != kind)
			{
				mediaKind = kind;
			}
		}
		if (flag2)
		{
			InitializeLayers();
		}
		if (flag)
		{
			canvas.Commit();
			canvas.Refresh();
			ClearPending();
		}
	}

	/// <summary>
	/// Any raster in progress is finished before the canvas bounds are reset from the font source.
	/// </summary>
	public void SetWidth(int a)
	{
		SetCompressed(a: false);
		TextFont2 source = Preferences().Source();
		canvas.SetBounds(a, (int)source.GetSize(), ByteConverter4.GetX(source), ByteConverter4.GetY(source), Preferences().Advance());
	}

	public void SetBold(bool a)
	{
	}

	public bool IsDirty()
	{
		return false;
	}

	public IImageData GetStyle()
	{
		return imageSource;
	}

	public void SetStyle(IImageData a)
	{
		RasterImageSource source = a as RasterImageSource;
		if (source == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796068));
		}
		imageSource = source;
	}

	public IGraphicsContext GetBody()
	{
		return selectionTool;
	}

	public FloatRectangle GetLayer()
	{
		return null;
	}

	public void SetLayer(FloatRectangle a)
	{
	}

	public RasterImage2 GetLoader()
	{
		return loader;
	}

	public IGraphicsState GetGeometry()
	{
		return scopedTable;
	}

	/// <summary>
	/// Resets the canvas fill and width to fixed values and pushes a scope on the scoped table.
	/// </summary>
	public void Commit2()
	{
		canvas.SetFill(CanvasNode.DefaultFill);
		canvas.SetWidth(300f);
		scopedTable.PushState();
	}

	internal TextMeasurer2 GetClipboard()
	{
		return clipboard;
	}

	internal void SetClipboard(TextMeasurer2 a)
	{
		clipboard = a;
	}

	public ShapeState PendingTile()
	{
		return pendingTile;
	}

	public void AssignPendingTile(ShapeState a)
	{
		pendingTile = a;
	}

	public BoundsState ActiveObject()
	{
		return activeObject;
	}

	public void SetActiveObject(BoundsState a)
	{
		activeObject = a;
	}

	public DrawingContext GetCurrentLayer()
	{
		return currentLayer;
	}

	public void AssignMapData(EntryListHolder a)
	{
		mapData = a;
	}

	/// <summary>
	/// Only a SelectionTool is accepted, because other members call its path and pen methods
	/// directly.
	/// </summary>
	internal void AssignSelectionTarget(DrawingTool a)
	{
		SelectionTool tool = a as SelectionTool;
		if (tool == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796135));
		}
		selectionTool = tool;
	}
}
