/*
 * Builds a document tree of drawing blocks that hold text elements, raster images and shapes,
 * while tracking the cursor, format and shading state used to place them. Records enter through
 * TryApply. Non-empty records dispatch back through Accept(this). Empty ones are decoded with the
 * active encoding and split into lines for InsertLine, which either extends the current text run
 * or starts a new element. Every element reaches the current block through AppendCurrentElement.
 * Format changes clear the current element and open a new block via ResetFormat, and Commit later
 * prunes elements and blocks without content. Shading frames are saved by id in a map or on a
 * stack, and restored by copying the live state into them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class DocumentEditor : IDocumentState
{
	private ProcessingContextBase context;

	/// <summary>
	/// Chooses between the primary and secondary glyph and encoding; Rewind and SelectSecondary
	/// switch it and keep activeEncoding in step.
	/// </summary>
	private bool primarySelected = true;
	private FontGlyph primaryGlyph = DefaultFontSettings.DefaultFont.Clone();
	private FontGlyph secondaryGlyph = DefaultFontSettings.DefaultFont.Clone();
	private Encoding primaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);
	private Encoding secondaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);
	/// <summary>
	/// Encoding used by DecodeText for payload text; it always mirrors whichever slot
	/// primarySelected picks.
	/// </summary>
	private Encoding activeEncoding;
	private bool enabled = true;
	/// <summary>
	/// Live shading state: passed to the raster compressor and drawing tool, and the source of
	/// colors for runs, rasters and brushes.
	/// </summary>
	private ShadingState currentFrame;
	/// <summary>
	/// Key used by SetMark modes 2 and 6 to remove or store a frame in frameMap.
	/// </summary>
	private int offset;
	private Dictionary<int, ShadingState> frameMap;
	private Stack<ShadingState> frameStack;
	private CadStyleRecord options;
	private int version;
	private ArrowKind table;
	private IRenderOptions renderOptions;
	private RasterCompressor rasterCompressor;
	private DrawingTool drawingTool;
	private FloatRectangle layer;
	private RasterImage2 rasterImage;
	private RasterLayerManager layerManager;
	private EntryListHolder document;
	private DrawingContext currentBlock;
	private BoundsState currentElement;
	private ShapeState currentRun;
	/// <summary>
	/// Incremented each time AppendCurrentElement inserts a header element.
	/// </summary>
	private int blockCount;
	/// <summary>
	/// Set by ClearCurrent so that the next appended element is preceded by a flagged header
	/// element in the current block.
	/// </summary>
	private bool pendingHeader = true;
	/// <summary>
	/// Set through SetBold; while true, a positive horizontal move in SetScaleX is filled with
	/// spaces instead of only moving the cursor.
	/// </summary>
	private bool dirty;
	private TextStyleController textStyle;
	private TextMeasurer2 textMeasurer;
	private byte[] data;
	/// <summary>
	/// Every record given to TryApply is pushed here; Open replaces it with an empty stack.
	/// </summary>
	private Stack<IBinaryRecord> recordStack;
	/// <summary>
	/// Cursor positions saved by Push and restored by Pop in last-in, first-out order.
	/// </summary>
	private Stack<Offset2D> positionStack;
	internal bool rendering;
	internal bool paused;
	private bool smooth = true;
	private bool dashed;
	private int spacing;

	internal static readonly ArrowKind DefaultStyle;

	internal static readonly float UnitScale;

	/// <summary>
	/// Order matters: InitializeState must create options before GridLayout is built from it, and
	/// ResetFormat runs last because it needs document, options and version to open the first
	/// block.
	/// </summary>
	internal DocumentEditor(ProcessingContextBase context)
	{
		this.context = context;
		InitializeState();
		// The glyphs start as clones of the default font, so their metrics are set from their own
		// source font before first use.
		primaryGlyph.SetMetrics(primaryGlyph.Source().GetFont());
		secondaryGlyph.SetMetrics(secondaryGlyph.Source().GetFont());
		activeEncoding = primaryEncoding;
		renderOptions = new GridLayout(options);
		rasterCompressor = new RasterCompressor(renderOptions);
		drawingTool = new DrawingTool(this);
		ResetFormat();
	}

	private void InitializeState()
	{
		currentFrame = new ShadingState(1);
		options = MarkerCatalog.GetMarker(DefaultFontSettings.Alignment, DefaultFontSettings.Indent);
		version = DefaultFontSettings.Indent;
		table = DefaultStyle;
		layer = new FloatRectangle();
		rasterImage = new RasterImage2(this);
		layerManager = new RasterLayerManager();
		document = new EntryListHolder();
		textStyle = new TextStyleController(this);
		textMeasurer = new TextMeasurer2();
		frameMap = new Dictionary<int, ShadingState>();
		frameStack = new Stack<ShadingState>();
		recordStack = new Stack<IBinaryRecord>();
		positionStack = new Stack<Offset2D>();
	}

	static DocumentEditor()
	{
		// Computed once per process; widths kept in an element's right edge are stored multiplied
		// by this factor and divided by it again when bounds are rebuilt.
		UnitScale = LayoutMath.PixelsPerPoint();
	}

	public ProcessingContextBase GetProcessingContext()
	{
		return this.context;
	}

	/// <summary>
	/// Returns whether the primary slot is selected; SetEncoding uses this to decide whether a new
	/// encoding also becomes the active one.
	/// </summary>
	public bool HasPendingData()
	{
		return this.primarySelected;
	}
	private bool FitsText()
	{
		return LayoutMath.IsBeyondEdge(this.renderOptions);
	}

	private bool FitsRaster()
	{
		return LayoutMath.CanFitInside(this.rasterCompressor, this.renderOptions);
	}

	private bool FitsGraphics()
	{
		return LayoutMath.IsOutsidePage(this.drawingTool, this.renderOptions);
	}

	public FontGlyph SelectedFormat()
	{
		if (!this.primarySelected)
		{
			return this.secondaryGlyph;
		}
		return this.primaryGlyph;
	}

	public EntryListHolder GetDocument()
	{
		return this.document;
	}

	internal void SetDocument(EntryListHolder value)
	{
		document = value;
	}

	public ITextRenderer GetHeader()
	{
		return this.textStyle;
	}

	public FontGlyph GetStream()
	{
		return this.primaryGlyph;
	}

	/// <summary>
	/// Metrics are recomputed from the glyph's source font only when IsFromGlyph reports false;
	/// otherwise the glyph is stored as given.
	/// </summary>
	public void SetStream(FontGlyph glyph)
	{
		primaryGlyph = glyph;
		if (!glyph.IsFromGlyph())
		{
			primaryGlyph.SetMetrics(primaryGlyph.Source().GetFont());
		}
	}

	public FontGlyph GetBuffer()
	{
		return this.secondaryGlyph;
	}
	public void SetBuffer(FontGlyph glyph)
	{
		secondaryGlyph = glyph;
		if (!glyph.IsFromGlyph())
		{
			secondaryGlyph.SetMetrics(secondaryGlyph.Source().GetFont());
		}
	}

	public Encoding GetEncoding(bool primary)
	{
		if (!primary)
		{
			return this.secondaryEncoding;
		}
		return this.primaryEncoding;
	}


	/// <summary>
	/// An encoding is replaced only when its code page differs. activeEncoding changes only if the
	/// slot being set is the selected one. For example, with the secondary slot selected, a new
	/// primary code page updates primaryEncoding but leaves decoding on the secondary encoding.
	/// </summary>
	public void SetEncoding(Encoding encoding, bool primary)
	{
		if (primary)
		{
			if (encoding.CodePage != primaryEncoding.CodePage)
			{
				primaryEncoding = encoding;
				if (HasPendingData())
				{
					activeEncoding = primaryEncoding;
				}
			}
		}
		else if (encoding.CodePage != secondaryEncoding.CodePage)
		{
			secondaryEncoding = encoding;
			if (!HasPendingData())
			{
				activeEncoding = secondaryEncoding;
			}
		}
	}

	public ShadingState GetCurrentFrame()
	{
		return this.currentFrame;
	}

	public void SetCurrentFrame(ShadingState frame)
	{
		// Null or equal frames are ignored; otherwise the live state is copied into the incoming
		// frame before it becomes current.
		if (frame != null && !currentFrame.Equals(frame))
		{
			currentFrame.CopyStateTo(frame);
			currentFrame = frame;
		}
	}


	/// <summary>
	/// The id must already be in frameMap (via SetCapacity or SetMark mode 6); the Dictionary
	/// indexer throws KeyNotFoundException for an unknown id.
	/// </summary>
	public void SetDepth(int id)
	{
		ShadingState frame = frameMap[id];
		if (frame != null)
		{
			currentFrame.CopyStateTo(frame);
			currentFrame = frame;
		}
	}

	public int GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public bool IsEnabled2()
	{
		return this.enabled;
	}

	public void SetEnabled2(bool value)
	{
		enabled = value;
	}

	public IColorAdjustment GetOptions()
	{
		return this.options;
	}

	public void SetOptions(IColorAdjustment value)
	{
		// Only a CadStyleRecord is accepted; anything else throws ArgumentException. A valid
		// record is applied to renderOptions, ends the current element and opens a new block.
		CadStyleRecord record = value as CadStyleRecord;
		if (record == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796325));
		}
		options = record;
		renderOptions.Apply(record);
		ClearCurrent();
		ResetFormat();
	}

	public int GetVersion()
	{
		return this.version;
	}

	public void SetVersion(int value)
	{
		// A repeated value does nothing; a new version reloads the marker with the same index
		// under that version and starts a fresh block.
		if (version != value)
		{
			version = value;
			options = (CadStyleRecord)MarkerCatalog.GetMarker(options.GetIndex(), version);
			renderOptions.Apply(options);
			ClearCurrent();
			ResetFormat();
		}
	}

	public ArrowKind GetTable()
	{
		return this.table;
	}

	public void SetTable(ArrowKind value)
	{
		table = value;
	}

	public IRenderOptions GetContext()
	{
		return this.renderOptions;
	}

	public void SetContext(IRenderOptions value)
	{
		renderOptions = value;
	}

	public byte[] GetData()
	{
		return this.data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	/// <summary>
	/// Negative version, index or arrow index means "not given". The version is updated first so
	/// that a changed index loads its marker under the new version, scaled by the current width. A
	/// version change alone sets formatChanged but does not reload options.
	/// </summary>
	public void ApplyAttributes(AttributeBuilder attributes)
	{
		bool changed = false;
		bool formatChanged = false;
		if (attributes.GetVersion() >= 0 && attributes.GetVersion() != version)
		{
			version = attributes.GetVersion();
			changed = true;
			formatChanged = true;
		}
		if (attributes.GetIndex() >= 0 && attributes.GetIndex() != options.GetIndex())
		{
			options = (CadStyleRecord)(MarkerCatalog.GetMarker(attributes.GetIndex(), version).WithFactor(renderOptions.GetWidth()));
			renderOptions.Apply(options);
			changed = true;
			formatChanged = true;
		}
		// The arrow kind is replaced when it differs, without counting as a change for the commit
		// step below.
		if (attributes.GetArrowIndex() >= 0)
		{
			ArrowKind arrowKind = (ArrowKind)MarkerCatalog.GetArrowKind(attributes.GetArrowIndex());
			if (!table.Equals(arrowKind))
			{
				table = arrowKind;
			}
		}
		// renderOptions may report further changes from the same attributes, so its result
		// replaces the flag rather than being combined with it here.
		changed = renderOptions.ApplyAttributes(attributes, changed);
		if (formatChanged)
		{
			ResetFormat();
		}
		if (changed)
		{
			renderOptions.Commit();
			renderOptions.Refresh();
			ClearCurrent();
		}
	}

	public void SetWidth(int width)
	{
		// Any pending raster is flushed as palette data first, then the bounds are set from the
		// selected font's size, metrics and advance.
		SetCompressed(false);
		TextFont2 font = SelectedFormat().Source();
		renderOptions.SetBounds(width, (int)font.GetSize(), ByteConverter4.GetX(font), ByteConverter4.GetY(font), SelectedFormat().Advance());
	}

	public bool IsDirty()
	{
		return this.dirty;
	}

	public void SetBold(bool value)
	{
		dirty = value;
		textStyle.SetAntialias(value);
	}

	public IImageData GetStyle()
	{
		return this.rasterCompressor;
	}

	public void SetStyle(IImageData value)
	{
		// Only a RasterCompressor is accepted; the exception message includes the rejected type's
		// name.
		if (!(value is RasterCompressor))
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796446) + value.GetType().Name + ResourceStrings2.GetString(-922796396));
		}
		rasterCompressor = (RasterCompressor)value;
	}


	public IGraphicsContext GetBody()
	{
		return this.drawingTool;
	}

	public void SetCursor(IGraphicsContext value)
	{
		// The cast throws InvalidCastException when the value is not a DrawingTool.
		drawingTool = (DrawingTool)value;
	}

	public FloatRectangle GetLayer()
	{
		return this.layer;
	}

	public void SetLayer(FloatRectangle value)
	{
		layer = value;
	}

	public RasterImage2 GetRasterImage()
	{
		return this.rasterImage;
	}

	public IGraphicsState GetGeometry()
	{
		return this.layerManager;
	}

	public TextMeasurer2 TextMeasurer()
	{
		return this.textMeasurer;
	}

	public void SetTextMeasurer(TextMeasurer2 value)
	{
		textMeasurer = value;
	}

	internal ShapeState CurrentRun()
	{
		return this.currentRun;
	}

	internal void SetCurrentRun(ShapeState value)
	{
		currentRun = value;
	}

	internal BoundsState CurrentElement()
	{
		return this.currentElement;
	}

	internal void SetCurrentElement(BoundsState value)
	{
		currentElement = value;
	}

	internal DrawingContext GetCurrentBlock()
	{
		return this.currentBlock;
	}

	internal void SetCurrentBlock(DrawingContext value)
	{
		currentBlock = value;
	}

	internal void AssignDocument(EntryListHolder value)
	{
		document = value;
	}

	/// <summary>
	/// When dirty and moving right, the move is made only to measure the new X. Rollback is then
	/// called and FillGap inserts spaces over the gap. For example, start 10 with a relative shift
	/// of 5 gives end 15, so FillGap(10, 5, false) fills a width of 5. When fromEdge is set, the
	/// measured end is passed as an absolute coordinate.
	/// </summary>
	public void SetScaleX(float amount, bool fromEdge)
	{
		if (dirty && amount > 0f)
		{
			Offset2D position = renderOptions.GetPosition();
			float start = position.GetX();
			if (fromEdge)
			{
				LayoutMath.ResizeFromEdge(renderOptions, amount);
			}
			else
			{
				LayoutMath.ShiftPosition(renderOptions, amount);
			}
			position = renderOptions.GetPosition();
			float end = position.GetX();
			renderOptions.Rollback();
			FillGap(start, fromEdge ? end : end - start, fromEdge);
		}
		else if (fromEdge)
		{
			LayoutMath.ResizeFromEdge(renderOptions, amount);
		}
		else
		{
			LayoutMath.ShiftPosition(renderOptions, amount);
		}
	}

	public void SetScaleY(float amount, bool fromEnd)
	{
		if (fromEnd)
		{
			LayoutMath.ResizeFromEnd(renderOptions, amount);
		}
		else
		{
			LayoutMath.NudgePosition(renderOptions, amount);
		}
	}

	public void Reset()
	{
		// Moves by the selected advance divided by 1.1; an advance of 22 moves 20, and ResetHalf
		// moves 10.
		LayoutMath.OffsetPosition(renderOptions, SelectedFormat().Advance() / 1.1f);
	}

	public void ResetHalf()
	{
		LayoutMath.OffsetPosition(renderOptions, SelectedFormat().Advance() / 1.1f * 0.5f);
	}

	public void Begin2()
	{
		LayoutMath.AlignToOrigin(renderOptions);
	}

	/// <summary>
	/// Without an open run, the cursor simply advances one step. Otherwise, if the run's bounds
	/// stay clear, a resource string is appended to the label, the element widens by the computed
	/// advance times UnitScale, and the cursor shifts by the same advance.
	/// </summary>
	public void End2()
	{
		if (currentRun == null || currentElement == null)
		{
			LayoutMath.AdvanceByCount(renderOptions, 1);
			return;
		}
		FloatRect bounds = LayoutMath.MakeRect(currentElement.GetLeft(), currentElement.GetTop(), currentElement.GetRight() / UnitScale, currentElement.GetBottom());
		if (!LayoutMath.IsRectClearOffset(renderOptions, bounds, new Offset2D(currentElement.GetLeft(), currentElement.GetTop()), currentRun.GetLayer().Advance(), currentRun.GetLayer().Size()))
		{
			LayoutMath.AdvanceByCount(renderOptions, 1);
			return;
		}
		float advance = LayoutMath.ScaleByPointSix(renderOptions.GetScaleX());
		currentRun.SetLabel(currentRun.GetLabel() + ResourceStrings2.GetString(-923334665));
		currentElement.SetRight(currentElement.GetRight() + advance * UnitScale);
		LayoutMath.ShiftPosition(renderOptions, advance);
	}

	public void Save()
	{
		LayoutMath.RetreatAlongAxis(renderOptions);
	}

	public void Restore()
	{
		LayoutMath.AdvanceByCount(renderOptions, DefaultFontSettings.LineLimit);
	}

	public void SetSmooth(bool value)
	{
		if (smooth != value)
		{
			smooth = value;
			renderOptions.InvalidateLayout();
		}
	}

	public void SetDashed(bool value)
	{
		dashed = value;
	}

	public void SetSpacing(int value)
	{
		spacing = value;
	}

	/// <summary>
	/// A new Offset2D is pushed, so later changes to the live position do not alter the saved one.
	/// Pop on an empty stack throws InvalidOperationException.
	/// </summary>
	public void Push()
	{
		Offset2D position = renderOptions.GetPosition();
		Offset2D position2 = renderOptions.GetPosition();
		positionStack.Push(new Offset2D(position.GetX(), position2.GetY()));
	}

	public void Pop()
	{
		renderOptions.SetPosition(positionStack.Pop());
	}

	/// <summary>
	/// Selects the primary glyph and encoding for following text; SelectSecondary is its
	/// counterpart.
	/// </summary>
	public void Rewind()
	{
		primarySelected = true;
		SetAutoFlush(primarySelected);
		activeEncoding = primaryEncoding;
	}

	public void SelectSecondary()
	{
		primarySelected = false;
		SetAutoFlush(primarySelected);
		activeEncoding = secondaryEncoding;
	}

	public void SetIndent(int value)
	{
	}

	/// <summary>
	/// Prunes empty elements and blocks from the whole document.
	/// </summary>
	public void Commit()
	{
		RemoveEmptyBlocks();
	}

	public void SetLevel(int level)
	{
		// Only levels 1 and 2 close the current element and run; other levels are ignored.
		if (level == 1 || level == 2)
		{
			Open();
		}
	}

	/// <summary>
	/// Ends the current element and run and sets pendingHeader through ClearCurrent, so the next
	/// element starts after a new header.
	/// </summary>
	public void Open()
	{
		ClearCurrent();
		ClearRun(true);
		recordStack = new Stack<IBinaryRecord>();
	}

	public void SetAutoFlush(bool value)
	{
	}

	/// <summary>
	/// The compressor is configured from the current frame and padding. If the raster no longer
	/// fits, the current element is closed first. The new raster element gets a data length only
	/// when the compressor reports one above zero, and a style and visibility only when the mask is
	/// not inverted.
	/// </summary>
	public void SetAlignment(int rowPadding)
	{
		rasterCompressor.SetSettings(currentFrame);
		rasterCompressor.SetRowPadding(rowPadding);
		if (!FitsRaster())
		{
			Open();
		}
		StyleSettings3 raster = new StyleSettings3();
		if (rasterCompressor.GetDataLength() > 0)
		{
			raster.SetDataLength(rasterCompressor.GetDataLength());
		}
		if (!layerManager.GetMask().GetInvertMask())
		{
			raster.set_Style(layerManager.Transform(currentFrame.GetColor()));
			raster.set_Visible(true);
		}
		currentElement = raster;
		AppendCurrentElement();
	}

	public void WriteBytes(byte[] buffer, int count, bool encoded)
	{
		// A raster element is opened lazily on the first write, using the compressor's row limit
		// as padding.
		if (currentElement == null)
		{
			SetAlignment(rasterCompressor.GetRowLimit());
		}
		rasterCompressor.WriteBytes(buffer, count, encoded);
	}

	public void SetCompressed(bool encoded)
	{
		FlushRaster(encoded, true);
	}

	/// <summary>
	/// Acts only while the current element is a raster; any other element is left untouched. Width
	/// is height times scale and height is stride times scale, so height 100 at scale 2 gives a
	/// right edge of 200. When styled and the editor is disabled, a white, invisible snapshot is
	/// appended. The raster element is then closed.
	/// </summary>
	private void FlushRaster(bool encoded, bool final)
	{
		if (currentElement != null && currentElement is StyleSettings3)
		{
			StyleSettings3 raster = (StyleSettings3)currentElement;
			if (encoded)
			{
				raster.set_Data(rasterCompressor.GetEncodedData(final));
			}
			else
			{
				raster.set_Data(rasterCompressor.GetPaletteData());
			}
			raster.SetLeft(rasterCompressor.GetOrigin().GetX());
			raster.SetTop(rasterCompressor.GetOrigin().GetY());
			raster.set_Alpha(rasterCompressor.GetScale());
			currentElement.SetRight(rasterCompressor.GetHeight() * rasterCompressor.GetScale());
			currentElement.SetBottom(rasterCompressor.GetStride() * rasterCompressor.GetScale());
			if (raster.get_Style() != null)
			{
				if (!enabled)
				{
					StyleSettings3 background = (StyleSettings3)raster.CreateSnapshot();
					background.set_Style(new Color5(byte.MaxValue, byte.MaxValue, byte.MaxValue));
					background.set_Visible(false);
					currentElement = background;
					AppendCurrentElement();
				}
			}
			currentElement = null;
		}
	}

	/// <summary>
	/// A negative length first switches to version 3, which opens a new block if the version
	/// differs. When the graphics no longer fit, the element is closed, except for a length of -1.
	/// </summary>
	public void SetLength(int length)
	{
		if (length < 0)
		{
			SetVersion(3);
		}
		drawingTool.SetTransform(currentFrame);
		drawingTool.Process(length);
		if (!FitsGraphics())
		{
			if (length != -1)
			{
				Open();
			}
		}
	}

	/// <summary>
	/// Adopts the drawing tool's transform as the live frame, optionally moves the cursor to the
	/// tool's position, and appends each of its shapes. A negative layout mode switches to version
	/// 0.
	/// </summary>
	public void SetVisible(bool movePosition)
	{
		currentFrame = drawingTool.GetTransform();
		if (movePosition)
		{
			IRenderOptions target = renderOptions;
			Offset2D position = drawingTool.GetPosition();
			target.SetPosition(new Offset2D(position.GetX(), position.GetY()));
		}
		foreach (ShapeStyle shape in drawingTool.GetValueList())
		{
			AddShape(shape);
		}
		if (drawingTool.GetLayoutMode() < 0)
		{
			SetVersion(0);
		}
	}

	/// <summary>
	/// The layer is anchored at the cursor, and a shape is added only when its width or height is
	/// positive, with the brush weight set to the current line width.
	/// </summary>
	public void SetFilter(AlignmentKind3 kind)
	{
		BitmapMask mask = layerManager.FindBrush(kind);
		mask.SetBrush(currentFrame.GetColor());
		Color5 color = mask.GetColor();
		Offset2D position = renderOptions.GetPosition();
		layer.SetOriginX(position.GetX());
		layer.SetOriginY(position.GetY());
		if (layer.GetWidth() > 0f || layer.GetHeight() > 0f)
		{
			ShapeStyle shape = layer.CreateRotatedBlock(color, renderOptions.GetLineWidth());
			shape.GetBrush().SetWeight(renderOptions.GetLineWidth());
			AddShape(shape);
		}
	}

	private void AddShape(ShapeStyle shape)
	{
		currentElement = shape;
		AppendCurrentElement();
	}

	/// <summary>
	/// Every record is stacked. Non-empty records end the current run unless they are named
	/// records, then handle themselves. Empty records must be BinaryPayload, otherwise the cast
	/// throws. Their text is decoded and inserted line by line, closing the current element
	/// whenever text no longer fits. The result is always true.
	/// </summary>
	public bool TryApply(IBinaryRecord record)
	{
		recordStack.Push(record);
		if (!record.IsEmpty())
		{
			if (!(record is NamedRecordBase2))
			{
				ClearRun(false);
			}
			record.Accept(this);
			return true;
		}
		BinaryPayload payload = (BinaryPayload)record;
		StringReader stringReader = new StringReader(DecodeText(payload.GetPayload()));
		string line = null;
		while ((line = stringReader.ReadLine()) != null)
		{
			if (!FitsText())
			{
				Open();
			}
			InsertLine(line);
		}
		stringReader.Close();
		return true;
	}

	/// <summary>
	/// Text either starts a run or extends the open one while its bounds stay clear. When
	/// extending, X returns to the element's left and size becomes the run's total width. For
	/// example, a run 30 wide plus 10 new: right goes from 30·UnitScale to 40·UnitScale, and the
	/// final shift moves 40 from the left edge, just past the whole run.
	/// </summary>
	public void InsertLine(string text)
	{
		FloatRect size = textMeasurer.MeasureString(text, SelectedFormat());
		if (currentRun == null || currentElement == null)
		{
			StartTextRun(text, size);
		}
		else
		{
			FloatRect bounds = LayoutMath.MakeRect(currentElement.GetLeft(), currentElement.GetTop(), currentElement.GetRight() / UnitScale, currentElement.GetBottom());
			if (!LayoutMath.IsRectClear(renderOptions, bounds, new Offset2D(currentElement.GetLeft(), currentElement.GetTop()), currentRun.GetLayer().Advance(), currentRun.GetLayer().Size()))
			{
				StartTextRun(text, size);
			}
			else
			{
				currentRun.SetLabel(currentRun.GetLabel() + NormalizeText(text));
				renderOptions.SetPosition(new Offset2D(currentElement.GetLeft(), renderOptions.GetPosition().GetY()));
				float addedWidth = (float)size.GetWidth() * UnitScale;
				size.SetWidth(currentElement.GetRight() / UnitScale + (float)size.GetWidth());
				currentElement.SetRight(currentElement.GetRight() + addedWidth);
			}
		}
		LayoutMath.ShiftPosition(renderOptions, (float)size.GetWidth());
	}

	private string DecodeText(byte[] bytes)
	{
		return activeEncoding.GetString(bytes);
	}

	/// <summary>
	/// The anchor offsets the cursor by the negated bearings. The element is appended even when
	/// text is null, but a run is attached only for non-null text, with a cloned format whose color
	/// comes from the live frame.
	/// </summary>
	private void StartTextRun(string text, FloatRect size)
	{
		Offset2D anchor = LayoutMath.ComputeAnchorPoint(renderOptions, -SelectedFormat().BearingX(), -SelectedFormat().BearingY(), (float)size.GetWidth());
		StartNewElement();
		currentElement.SetLeft(anchor.GetX());
		currentElement.SetTop(anchor.GetY());
		currentElement.SetRight((float)size.GetWidth() * UnitScale);
		currentElement.SetBottom((float)size.GetHeight());
		AppendCurrentElement();
		text = NormalizeText(text);
		if (text != null)
		{
			currentRun = new ShapeState(text);
			currentRun.SetLayer(SelectedFormat().Clone());
			currentRun.GetLayer().SetRangeStart(layerManager.Transform(currentFrame.GetColor()));
			((ItemCollectionHolder2)currentElement).GetItems().Add(currentRun);
		}
	}

	/// <summary>
	/// Requires currentBlock, which ResetFormat sets. After each ClearCurrent, one flagged header
	/// holding a single empty run precedes the next element.
	/// </summary>
	private void AppendCurrentElement()
	{
		if (pendingHeader)
		{
			ShapeState item = new ShapeState();
			ItemCollectionHolder2 header = new ItemCollectionHolder2();
			header.GetItems().Add(item);
			header.SetFlagged(true);
			currentBlock.GetItems().Add(header);
			blockCount++;
			pendingHeader = false;
		}
		currentBlock.GetItems().Add(currentElement);
	}

	/// <summary>
	/// The element is only created here; callers position it and append it themselves.
	/// </summary>
	internal void StartNewElement()
	{
		ItemCollectionHolder2 element = new ItemCollectionHolder2();
		currentElement = element;
		if (renderOptions.GetLineWidth() != 0)
		{
			element.SetThickness(renderOptions.GetLineWidth());
		}
	}

	/// <summary>
	/// Each call appends a new block to the current document, so format changes never reuse an
	/// earlier block. Versions above 1 get a scale of 180.
	/// </summary>
	internal void ResetFormat()
	{
		currentBlock = new DrawingContext();
		document.GetItems().Add(currentBlock);
		if (version > 1)
		{
			currentBlock.SetScale(180f);
		}
		Dimensions2 dimensions = new Dimensions2();
		dimensions.SetHeight(options.GetHeight());
		dimensions.SetWidth(options.GetAlpha());
		currentBlock.SetTheme(dimensions);
	}

	private static string NormalizeText(string text)
	{
		return text;
	}

	/// <summary>
	/// Refreshes renderOptions and arms pendingHeader so that the next element starts after a new
	/// header.
	/// </summary>
	internal void ClearCurrent()
	{
		currentElement = null;
		pendingHeader = true;
		renderOptions.Refresh();
	}

	private void ClearRun(bool clearElement)
	{
		currentRun = null;
		if (clearElement)
		{
			currentElement = null;
		}
	}

	/// <summary>
	/// Empty elements and blocks are collected first and removed after each loop, so the indexes
	/// stay valid. A header is flagged and counts as content, so a trailing header whose first run
	/// has a null label is removed separately, and its block is dropped if nothing remains.
	/// </summary>
	internal void RemoveEmptyBlocks()
	{
		List<DrawingContext> emptyBlocks = new List<DrawingContext>();
		for (int i = 0; i < document.GetItems().Count; i++)
		{
			DrawingContext block = document.GetItems()[i];
			if (block.GetItems().Count == 0)
			{
				emptyBlocks.Add(block);
				continue;
			}
			bool hasContent = false;
			List<BoundsState> emptyElements = new List<BoundsState>();
			for (int j = 0; j < block.GetItems().Count; j++)
			{
				BoundsState element = block.GetItems()[j];
				if (!HasContent(element))
				{
					emptyElements.Add(element);
				}
				else
				{
					hasContent = true;
				}
			}
			foreach (BoundsState item in emptyElements)
			{
				block.GetItems().Remove(item);
			}
			if (!hasContent)
			{
				emptyBlocks.Add(block);
			}
			if (block.GetItems().Count > 0)
			{
				BoundsState last = block.GetItems()[block.GetItems().Count - 1];
				if (last is ItemCollectionHolder2 && last.IsFlagged() && ((ItemCollectionHolder2)last).GetItems()[0].GetLabel() == null)
				{
					block.GetItems().Remove(last);
					if (block.GetItems().Count == 0)
					{
						emptyBlocks.Add(block);
					}
				}
			}
		}
		foreach (DrawingContext item2 in emptyBlocks)
		{
			document.GetItems().Remove(item2);
		}
	}

	/// <summary>
	/// Flagged text elements, rasters, and shapes with children or stops always count. Unflagged
	/// text counts only when some run has non-whitespace text or a format with kerning, so those
	/// runs need non-null labels for Trim.
	/// </summary>
	private static bool HasContent(BoundsState element)
	{
		ItemCollectionHolder2 textElement = element as ItemCollectionHolder2;
		if (textElement != null)
		{
			if (textElement.IsFlagged())
			{
				return true;
			}
			if (textElement.GetItems().Count != 0)
			{
				for (int i = 0; i < textElement.GetItems().Count; i++)
				{
					ShapeState run = textElement.GetItems()[i];
					if (run.GetLabel().Trim().Length > 0 || run.GetLayer().HasKerning())
					{
						return true;
					}
				}
			}
		}
		if (element is StyleSettings3)
		{
			return true;
		}
		ShapeStyle shape = element as ShapeStyle;
		if (shape != null && (shape.GetChildList().Count > 0 || shape.GetStops().Count > 0))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A relative end is converted to absolute first; nothing is inserted when start is not below
	/// end.
	/// </summary>
	private void FillGap(float start, float end, bool absolute)
	{
		if (!absolute)
		{
			end = start + end;
		}
		if (start < end)
		{
			string spaces = textMeasurer.BuildSpaces(end - start, SelectedFormat());
			InsertLine(spaces);
		}
	}

	public FontGlyph GetGlyph(bool primary)
	{
		if (!primary)
		{
			return this.secondaryGlyph;
		}
		return this.primaryGlyph;
	}

	/// <summary>
	/// Unlike SetStream and SetBuffer, this stores the glyph without recomputing metrics.
	/// </summary>
	public void SetWriter(FontGlyph glyph, bool primary)
	{
		if (primary)
		{
			primaryGlyph = glyph;
		}
		else
		{
			secondaryGlyph = glyph;
		}
	}

	/// <summary>
	/// Stores the live frame object itself under the id; a duplicate id throws ArgumentException.
	/// </summary>
	public void SetCapacity(int id)
	{
		frameMap.Add(id, currentFrame);
	}

	public void Enter()
	{
		frameStack.Push(currentFrame);
	}

	/// <summary>
	/// Pop throws on an empty stack. The live state is copied into the popped frame, which then
	/// becomes current.
	/// </summary>
	public void Leave()
	{
		ShadingState frame = frameStack.Pop();
		if (frame != null)
		{
			currentFrame.CopyStateTo(frame);
			currentFrame = frame;
		}
	}

	public IDictionary<int, ShadingState> GetFrameMap()
	{
		return this.frameMap;
	}

	public Stack<ShadingState> GetFrameStack()
	{
		return this.frameStack;
	}

	/// <summary>
	/// Mode 0 clears all saved frames, the frame and the offset. Mode 1 clears the stack. Mode 2
	/// drops the frame at a non-zero offset and resets the live frame. Mode 6 stores a clone at the
	/// offset, replacing any entry. Other modes do nothing.
	/// </summary>
	public void SetMark(int mode)
	{
		switch (mode)
		{
		case 0:
			frameMap.Clear();
			currentFrame = new ShadingState(1);
			offset = 0;
			break;
		case 1:
			frameStack.Clear();
			break;
		case 2:
			if (offset != 0 && frameMap.ContainsKey(offset))
			{
				frameMap.Remove(offset);
			}
			currentFrame = new ShadingState(1);
			break;
		case 6:
		{
			ShadingState snapshot = (ShadingState)currentFrame.Clone();
			if (frameMap.ContainsKey(offset))
			{
				frameMap[offset] = snapshot;
			}
			else
			{
				frameMap.Add(offset, snapshot);
			}
			break;
		}
		}
	}

	public bool IsRendering()
	{
		return this.rendering;
	}

	/// <summary>
	/// The rendering and paused flags are only stored and returned here.
	/// </summary>
	public void SetRendering(bool value)
	{
		rendering = value;
	}

	public bool IsPaused()
	{
		return this.paused;
	}

	public void SetPaused(bool value)
	{
		paused = value;
	}
}
