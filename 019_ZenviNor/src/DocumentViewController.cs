/*
 * Turns a stream of binary records into a tree of page nodes: text runs, underline strokes, raster
 * images, filled rectangles and drawn shapes. TryApply is the entry point. Payload records are
 * decoded and laid out line by line; other records visit this object through Accept and call its
 * setters; while recording is on, records go into the keyed item store instead. Pen position,
 * scale and character spacing live in the render options shared with the row encoder, and colour
 * lives in a shading state that can be saved by level or pushed. Nodes go under pageRoot, whose
 * page is built on the first append after MarkPageDirty; SetIndent fits a non-empty page and hands
 * it to the owner.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal sealed class DocumentViewController : IDocumentState, IInteractive
{
	/// <summary>
	/// Receives errors from TryApply and, cast to ReaderBase, every finished page through
	/// ProcessNode.
	/// </summary>
	private ProcessingContextBase owner;
	private FontGlyph primaryFont;
	private FontGlyph secondaryFont;

	private Encoding primaryEncoding;
	private Encoding secondaryEncoding;
	private Encoding currentEncoding;

	private byte[] data;

	private bool underline;

	/// <summary>
	/// Selects the active font and encoding: Rewind sets it, UseSecondary clears it, and
	/// HasPendingData returns it.
	/// </summary>
	private bool usePrimary = true;

	/// <summary>
	/// Key into savedStates used by SetMark cases 2 and 6; SetMark case 0 resets it to 0.
	/// </summary>
	private int stateOffset;

	private ArrowKind arrowKind;

	private IRenderOptions renderOptions;

	/// <summary>
	/// Non-null while a raster image is open: SetAlignment creates it and CommitStroke clears it.
	/// Open, SetVisible and SetScaleY check it before acting.
	/// </summary>
	private StyleSettings3 imageStyle;

	private RowEncoder rowEncoder;

	private ShapeDrawingTool drawingTool;

	private RasterImage2 rasterImage;

	private ElementCache elementCache;

	private int version;

	private CadStyleRecord styleRecord;

	/// <summary>
	/// Each record given to TryApply is pushed here; Open replaces the stack with an empty one.
	/// </summary>
	private Stack<IBinaryRecord> records = new Stack<IBinaryRecord>();

	/// <summary>
	/// Node that AppendCurrentNode adds. While an image is open it holds the image's group node,
	/// which CommitStroke draws into.
	/// </summary>
	private NodeBase5 currentNode;

	/// <summary>
	/// Node handed to the owner by SetIndent, created by SetupPage or SetPageSize, with pageRoot as
	/// its first child.
	/// </summary>
	private ToleranceValue page;

	private VisitableNode2 pageRoot;

	/// <summary>
	/// Text shape that later lines may be appended to. It is cleared after any record that is not a
	/// NamedRecordBase2, and by Open.
	/// </summary>
	private TextShape currentText;

	/// <summary>
	/// Stays true until the first node is appended after MarkPageDirty, so a page is only built
	/// when something is drawn on it.
	/// </summary>
	private bool pageSetupPending = true;

	private bool dirty;

	private bool busy;

	private bool recording;

	private TextMeasurer2 textMeasurer;

	private FloatRectangle layerRect = new FloatRectangle();

	private ShadingState currentState = new ShadingState(1);

	/// <summary>
	/// Shading states by level: SetCapacity stores the current state object itself, while
	/// SetMark(6) stores a clone under stateOffset.
	/// </summary>
	private IDictionary<int, ShadingState> savedStates = new Dictionary<int, ShadingState>();

	private Stack<ShadingState> stateStack = new Stack<ShadingState>();

	private KeyedItemStore itemStore;

	private bool imageBackground = true;

	/// <summary>
	/// Stays true until something visible is added. SetIndent emits nothing while it is true and
	/// sets it back to true after emitting.
	/// </summary>
	private bool pageEmpty = true;

	private RasterLayerManager layerManager = new RasterLayerManager();

	/// <summary>
	/// Push inserts at index 0 and Pop reads and removes index 0, so the list works as a stack;
	/// each Pop needs an earlier Push.
	/// </summary>
	private IList<Offset2D> positionStack = new List<Offset2D>();

	private bool smooth = true;

	private bool dashed;

	/// <summary>
	/// Levels 1 and 3 make Begin2 add a Reset step; levels above 1 make Reset run a Begin2 first.
	/// </summary>
	private int spacingLevel;

	/// <summary>
	/// This flag and inParagraph stop Reset and Begin2 from calling each other again while one of
	/// them is already running.
	/// </summary>
	private bool inLineBreak;

	private bool inParagraph;

	internal DocumentViewController(ReaderBase image) 
	{
		owner = image;
		// Initialize runs from the constructor, so every renlevextor below exists before any
		// record is applied.
		Initialize();
	}

	private void Initialize()
	{
		// Starts from marker catalog entry 2 at version 0 scaled by 300. The row encoder is built
		// on renderOptions, so renderOptions must exist first, and the field's initial shading
		// state is replaced by the drawing tool's.
		styleRecord = (CadStyleRecord)MarkerCatalog.GetMarker(2, 0).WithFactor(300f);
		renderOptions = new GridLayout(styleRecord);
		rowEncoder = new RowEncoder(renderOptions);
		rasterImage = new RasterImage2(this);
		elementCache = new ElementCache((IDocumentState)this);
		drawingTool = new ShapeDrawingTool(this);
		currentState = drawingTool.GetTransform();
		itemStore = new KeyedItemStore();
	}

	public ProcessingContextBase GetOwner()
	{
		return owner;
	}

	public bool TryApply(IBinaryRecord part)
	{
		// The record is pushed before any branch, so it is kept even when handling throws.
		records.Push(part);

		try
		{
			if (recording)
			{
				// While recording, an ActionCommand with code 1 is the only record that reaches
				// normal handling; any other record is stored and TryApply returns.
				if (!(part is ActionCommand) ||
					((ActionCommand)part).GetCode() != 1)
				{
					if (part.IsEmpty())
					{
						BinaryPayload payload = (BinaryPayload)part;
						byte[] bytes = payload.GetPayload();

						DecodeText(bytes);
					}

					itemStore.AddPendingItem(part);
					return true;
				}
			}

			// Payload records carry text. ReadLine splits on line breaks and strips them, and each
			// line loses its trailing whitespace before layout.
			if (part.IsEmpty())
			{
				BinaryPayload payload = (BinaryPayload)part;

				StringReader sr = new StringReader(DecodeText(payload.GetPayload()));
				string sLine;

				while ( (sLine = sr.ReadLine()) != null )
					AppendTextLine(sLine.TrimEnd());
				sr.Close();

				return true;
			}

			// Accept dispatches back to this object's setters. Clearing currentText afterwards
			// makes the next text line start a new shape, except after NamedRecordBase2 records,
			// which keep the run open.
			part.Accept(this);

			if (!(part is NamedRecordBase2))
				currentText = null;
		}
		catch (Exception e)
		{
			// Errors go to the owner instead of propagating, so TryApply returns true in every
			// case.
			GetOwner().OnError(e);
		}

		return true;
	}

	private string DecodeText(byte[] bytes)
	{
		// With no encoding chosen yet, the fallback one is created and kept as current.
		if (currentEncoding == null)
			currentEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);
		return currentEncoding.GetString(bytes);
	}

	/// <summary>
	/// Only bold fonts can fail: they match when the horizontal scale equals
	/// LayoutMath.OneTwentyOver of the font spacing. When there is no match, CreateTextShape gives
	/// every character the same advance.
	/// </summary>
	private bool IsSpacingMatched()
	{
		if (GetActiveFont().IsBold())
			if (renderOptions.GetScaleX() != LayoutMath.OneTwentyOver(GetActiveFont().Spacing()))
				return false;

		return true;
	}

	private void AppendTextLine(string text)
	{
		// When the glyph source has a glyph for code 32, spaces are replaced by 'ÿ' before
		// measuring and storing.
		if (GetActiveFont().IsFromGlyph())
			if (GetActiveFont().GlyphSource().FindGlyph(32) != null)
				text = text.Replace(' ', 'ÿ');

		TextFont2 style = elementCache.Resolve(GetActiveFont());

		if (textMeasurer == null)
			textMeasurer = new TextMeasurer2();
		FloatPoint textSize = textMeasurer.MeasureTextLine(text, style);

		// Text joins the open shape only when spacing matches and IsRectClearOffset accepts the
		// shape's box, position and font metrics; otherwise a new shape starts at the pen.
		if (currentText != null && IsSpacingMatched())
		{
			if (!LayoutMath.IsRectClearOffset(renderOptions, currentText.GetBoundingBox(), currentText.GetPosition().ToPointF(), currentText.GetFont().GetLineHeight(), currentText.GetFont().GetSize()))
			{
				CreateTextShape(text, textSize, style);
			}
			else
			{
				currentText.AppendText(text, textSize.GetX());
			}
		}
		else
		{
			textSize = CreateTextShape(text, textSize, style);
		}

		// With underline on, AddConnectionLine gets the measured width and adds it to the pen x,
		// e.g. pen 100 and width 40 give a line from 100 to 140.
		if (underline)
		{
		    AddConnectionLine(renderOptions.GetPosition().GetX(), textSize.GetX(), false);
		}

		// A final character above '\r' means the line did not end in a control character, so the
		// pen moves along the line; otherwise it drops by one line height. An empty line, which
		// TrimEnd can produce, moves the pen by its measured width.
		if (text.Length == 0 || text[text.Length - 1] > '\r')
		{
			LayoutMath.ShiftPosition(renderOptions, textSize.GetX());
		}
		else
		{
			LayoutMath.MoveForward(renderOptions, style.GetLineHeight());
		}
	}

	private FloatPoint CreateTextShape(string text, FloatPoint textSize, TextFont2 style)
	{
		// The base point comes from the pen, the negated ascent and descent, and the measured
		// width.
		Offset2D basePoint = LayoutMath.ComputeBasePoint(renderOptions, -style.GetAscent(), -style.GetDescent(), textSize.GetX());
		Brush3 alignment = BrushFactory.CreateBrush(layerManager.Transform(currentState.GetColor()));

		bool word = IsSpacingMatched();
		if (!word)
		{
			// Without matched spacing the width is the character count times ScaleByPointSix of
			// the horizontal scale; if that gave 6, a 5-character line would be 30 wide.
			textSize = new FloatPoint(text.Length * LayoutMath.ScaleByPointSix(renderOptions.GetScaleX()), textSize.GetY());
		}

		currentText = new TextShape(style, alignment, null, new Vector3D2(basePoint.GetX(), basePoint.GetY()), text, new FloatPoint(textSize.GetX(), textSize.GetY()), 0.0f);

		ApplyUniformAdvances(currentText, word);

		// A nonzero rotation turns the shape by the negated angle about its base point; the six
		// matrix entries are copied into a Transform2.
		if (renderOptions.GetRotation() != 0)
		{
			AffineMatrix8 transform = new AffineMatrix8();
			transform.Rotate((float)-renderOptions.GetRotation(), new Offset2D(basePoint.GetX(), basePoint.GetY()));
			float[] matrix = transform.ToArray();
			Transform2 rm = new Transform2(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
			currentText.SetCurrent(rm);
		}

		currentNode = currentText;

		AppendCurrentNode();
		// Lines holding only whitespace still add a shape but leave the page counted as empty.
		if (text.Trim().Length > 0)
			pageEmpty = false;

		return textSize;
	}

	private void ApplyUniformAdvances(TextShape txt, bool word)
	{
		if (word)
			return;

		FloatPoint oldSize = txt.GetSize();
		// Splits the width evenly: a width of 30 over 5 characters gives 6 per character, and that
		// list is passed to SetColor.
		float width = oldSize.GetX() / txt.GetText().Length;

		CompactMeshData.Builder lengths = new CompactMeshData.Builder();
		for (int i = 0; i < txt.GetText().Length; i++)
			lengths.Add(width);

		txt.SetColor(lengths.Build());
	}

	public void SetScaleX(float width, bool after)
	{
		// With underline on and a positive width, the pen's x before and after the move bound the
		// underline; AddConnectionLine gets the absolute end here.
		if (underline && width > 0.0f)
		{
			Offset2D point = renderOptions.GetPosition();
			float last = point.GetX();

			if (after)
				LayoutMath.ResizeFromEdge(renderOptions, width);
			else
				LayoutMath.ShiftPosition(renderOptions, width);

			point = renderOptions.GetPosition();
			float curr = point.GetX();
			AddConnectionLine(last, curr, true);
		}
		else
		{
			if (after)
				LayoutMath.ResizeFromEdge(renderOptions, width);
			else
				LayoutMath.ShiftPosition(renderOptions, width);
		}
	}

	public void SetScaleY(float height, bool after)	
	{
		if (after)
			LayoutMath.ResizeFromStart(renderOptions, height);
		else
			LayoutMath.NudgePosition(renderOptions, height);

		// An open image also moves its row encoder to the new bounds.
		if (imageStyle != null)
			rowEncoder.AdvanceToBounds();			
	}

	public void Reset()
	{
		int connectionLinesNewLineLevelCount = 1;
		// Above level 1, and when not called from Begin2's line step, a Begin2 runs first with
		// inParagraph set so that it does not call Reset again.
		if (spacingLevel > connectionLinesNewLineLevelCount
			&& !inLineBreak)
		{
			inParagraph = true;
			Begin2();
			inParagraph = false;
		}

		float height = elementCache.Resolve(GetActiveFont()).GetSize();
		if (height > GetActiveFont().Advance() && GetActiveFont().IsBold())
			height = GetActiveFont().Advance();
		// The offset applied to the pen is ScaleByOneAndHalf of the vertical scale.
		height = LayoutMath.ScaleByOneAndHalf(renderOptions.GetScaleY());
		LayoutMath.OffsetPosition(renderOptions, height);
	}

	public void AdvanceHalfLine()
	{
		// Bold fonts cap the line height at their advance: height 14 with advance 12 gives 12, so
		// the pen moves by 6.
		float height = elementCache.Resolve(GetActiveFont()).GetLineHeight();
		if (height > GetActiveFont().Advance() && GetActiveFont().IsBold())
			height = GetActiveFont().Advance();
		LayoutMath.OffsetPosition(renderOptions, height * 0.5f);
	}

	public void Begin2()
	{
		LayoutMath.AlignToOrigin(renderOptions);

		// After aligning to the origin, levels 1 and 3 add a Reset step, unless Reset is the
		// caller.
		if (spacingLevel == 1 || spacingLevel == 3)
		{
			if (!inParagraph)
			{
				inLineBreak = true;
				Reset();
				inLineBreak = false;
			}
		}
	}

	public void End2()
	{
		// With no open text, or once IsRectClearOffset rejects the open shape, the pen just
		// advances one count. Otherwise a resource string is appended with width ScaleByPointSix
		// of the horizontal scale, and the pen moves by the same width.
		if (currentText == null)
			LayoutMath.AdvanceByCount(renderOptions, 1);
		else
		{
			FloatRect oldBounds = currentText.GetBoundingBox();

			FloatRect fb = new FloatRect(oldBounds.GetLeft(), oldBounds.GetTop(), oldBounds.GetWidth(), oldBounds.GetHeight());
			Offset2D pt = new Offset2D((float)currentText.GetPosition().GetX(), (float)currentText.GetPosition().GetY());

			if (!LayoutMath.IsRectClearOffset(renderOptions, fb, pt, currentText.GetFont().GetLineHeight(), currentText.GetFont().GetSize()))
			{
				LayoutMath.AdvanceByCount(renderOptions, 1);
				return;
			}

			float width = LayoutMath.ScaleByPointSix(renderOptions.GetScaleX());

			currentText.AppendText(ResourceStrings2.GetString(-923334665), width);
			LayoutMath.ShiftPosition(renderOptions, width);
		}
	}

	public void Save()
	{
		LayoutMath.RetreatAlongAxis(renderOptions);
	}

	public void Restore()
	{
		LayoutMath.AdvanceByCount(renderOptions, DefaultFontSettings.LineLimit);
	}

	public void SetSmooth(bool raw)
	{
		// Render options are invalidated only when the value changes.
		if (smooth == raw)
			return;

		smooth = raw;
		renderOptions.Invalidate();
	}

	public void SetDashed(bool state)
	{
		dashed = state;
	}

	public void SetSpacing(int level)
	{
		spacingLevel = level;
	}

	public void Push()
	{
		positionStack.Insert(0, renderOptions.GetPosition());
	}

	public void Pop()
	{
		Offset2D point = positionStack[0];
		renderOptions.SetPosition(point);
		positionStack.RemoveAt(0);
	}

	public void Rewind()
	{
		if (primaryEncoding == null)
			primaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);
		// usePrimary is set before SetAutoFlush so that character spacing is recomputed from the
		// font that is about to become active.
		usePrimary = true;
		SetAutoFlush(usePrimary);
		currentEncoding = primaryEncoding;
	}

	public void UseSecondary()
	{
		if (secondaryEncoding == null)
			secondaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);
		usePrimary = false;
		SetAutoFlush(usePrimary);
		currentEncoding = secondaryEncoding;
	}

	public bool HasPendingData()
	{
		return usePrimary;
	}

	public void Open()
	{
		// An open image is closed with palette data only, before the page is marked for rebuilding
		// and the per-page node and record state is dropped.
		if (imageStyle != null)
			SetCompressed(false);

		MarkPageDirty();

		currentNode = null;
		currentText = null;
		records = new Stack<IBinaryRecord>();
	}

	private void MarkPageDirty()
	{
		// The next AppendCurrentNode calls SetupPage, which first emits the previous page through
		// SetIndent.
		pageSetupPending = true;
		renderOptions.Refresh();
	}

	public void SetAutoFlush(bool repaint)
	{
		FontGlyph style = GetStream();
		// GetFont creates the secondary font when it is still missing, so DrawAdvance always has
		// a font.
		if (!repaint)
			style = GetFont(false);

		float charSpacing = style.DrawAdvance();

		// A zero advance sends the text through measurement, and the measured width becomes the
		// spacing.
		if (charSpacing.Equals(0.0f))
		{
			if (textMeasurer == null)
				textMeasurer = new TextMeasurer2();

			TextFont2 tStyle = elementCache.Resolve(style);
			charSpacing = textMeasurer.MeasureTextLine(ResourceStrings2.GetString(-923334665), tStyle).GetX();
		}

		float spacing =
			LayoutMath.SnapScaledValue(charSpacing, (int)renderOptions.GetWidth());

		renderOptions.SetCharSpacing(spacing);
	}

	public void SetAlignment(int level)
	{
		// The shape is marked modified even when an image is already open, in which case nothing
		// else changes.
		currentState.GetShape().SetModified(true);
		
		if (imageStyle != null)
			return;
		
		rowEncoder.SetParameters(currentState);
		rowEncoder.SetRowPadding(level);
		
		// A new image starts visible when imageBackground is set. When the layer mask is not
		// inverted, the image takes the transformed current colour and is always visible.
		imageStyle = new StyleSettings3();
		imageStyle.Visible = imageBackground;
		
		if (rowEncoder.GetDataLength() > 0)
			imageStyle.SetDataLength(rowEncoder.GetDataLength());
	
		if (!layerManager.GetMask().GetInvertMask())
		{
			imageStyle.Style = layerManager.Transform(currentState.GetColor());
			imageStyle.Visible = true;
		}

		// An empty group becomes the current node and is appended now; CommitStroke later draws
		// the image into it.
		VisitableNode2 g = new VisitableNode2();
		currentNode = g;

		AppendCurrentNode();
	}

	public void WriteBytes(byte[] bytes, int length, bool isRichContent)
	{
		// Bytes that arrive with no open image open one with padding 0.
		if (imageStyle == null)
			SetAlignment(0);
		rowEncoder.WriteBytes(bytes, length, isRichContent);
	}

	public void SetCompressed(bool drawAll)
	{
		CommitStroke(drawAll, true);
	}

	internal void CommitStroke(bool drawAll, bool createNew)
	{
		// Works only while the current node is a group, the state SetAlignment leaves.
		if (currentNode == null || !(currentNode is VisitableNode2))
			return;

		ShapeDrawingTool move = GetBody() as ShapeDrawingTool;

		VisitableNode2 target;
		// With orientation 1 the image goes into a new group inside the drawing tool's figure
		// geometry, instead of directly into the current group.
		if (move != null && move.GetOrientation() == 1)
		{
			target = new VisitableNode2();
			VisitableNode2 figure = move.CreateFigureGeometry();
			figure.AddChild(target);
			((VisitableNode2)currentNode).AddChild(figure);
		}
		else
		{
			target = (VisitableNode2)currentNode;
		}

		// drawAll selects the full encoded rows, with createNew passed on; otherwise palette data
		// is used. Any non-empty data clears pageEmpty.
		imageStyle.Data = drawAll ? rowEncoder.GetEncodedData(createNew) : rowEncoder.GetPaletteData();

		if (imageStyle.Data != null && imageStyle.Data.Length != 0)
			pageEmpty = false;

		imageStyle.SetLeft(rowEncoder.GetOrigin().GetX());
		imageStyle.SetTop(rowEncoder.GetOrigin().GetY());
		imageStyle.Alpha = rowEncoder.GetScale();
		imageStyle.Parent = rowEncoder.GetParameters().GetBinding();

		// Bindings of 1 or less take the group size computed from the shape's component count;
		// higher bindings take the slot.
		imageStyle.Index = (int)rowEncoder.GetParameters().GetBinding() <= 1
			? rowEncoder.ComputeGroupSize(rowEncoder.GetParameters().GetShape().GetComponentCount())
			: rowEncoder.GetParameters().GetSlot();

		imageStyle.Owner = rowEncoder.GetParameters().GetShape();
		imageStyle.Order = rowEncoder.GetExtraInfo().GetOrder();

		float height = rowEncoder.GetHeight();
		float stride = rowEncoder.GetStride();
		ImageEncoder3.Encode(imageStyle, target, height, stride, rowEncoder.GetWidth());

		// A coloured image without background also gets a white, invisible snapshot encoded as its
		// own node and appended after it.
		if (imageStyle.Style != null && !imageBackground)
		{
			StyleSettings3 anotherState = (StyleSettings3)imageStyle.CreateSnapshot();
			anotherState.Style = new Color5((short)255, (short)255, (short)255);
			anotherState.Visible = false;

			currentNode = ImageEncoder3.Encode(anotherState, height, stride, rowEncoder.GetWidth());
			AppendCurrentNode();
		}

		// Resets the encoder and closes the image, so the next WriteBytes or SetAlignment opens a
		// new one.
		rowEncoder.ResetIfAllowed();
		imageStyle = null;
	}

	private void AddNode(VisitableNode2 node)
	{
		// An open image keeps its group as the current node; with no open image none is left.
		NodeBase5 pending = imageStyle != null ? currentNode : null;
		currentNode = node;
		AppendCurrentNode();
		currentNode = pending;
	}

	public KeyedItemStore GetCursor()
	{
		return this.itemStore;
	}

	public void Begin()
	{
		this.itemStore.BeginEntry();
		// Until End, TryApply stores records in the item store instead of drawing them.
		this.recording = true;
	}

	public void End()
	{
		this.itemStore.CommitEntry();
		this.recording = false;
	}

	public void SetEnabled(bool isHidden)
	{
		// Replays the records stored under the current key through TryApply; if recording is on,
		// they are stored again instead of drawn.
		IList<IBinaryRecord> coll = this.itemStore.GetItems(this.itemStore.GetCurrentKey());
		if (coll == null)
			return;

		IDocumentState op = this;
		foreach (IBinaryRecord part in coll)
			op.TryApply(part);
	}

	public void SetLevel(int level)
	{
		// Only levels other than 1 and 2 mark the page for rebuilding.
		switch (level)
		{
		case 1:
			break;
		case 2:
			break;
		default:
			MarkPageDirty();
			break;
		}
	}

	public ITextRenderer GetHeader()
	{
		return this.elementCache;
	}

	public FontGlyph GetFont(bool main)
	{
		// Both font slots are filled from DefaultFont.Clone() on first use, whichever one is asked
		// for.
		if (primaryFont == null)
			primaryFont = DefaultFontSettings.DefaultFont.Clone();
		if (secondaryFont == null)
			secondaryFont = DefaultFontSettings.DefaultFont.Clone();
		if (!main)
			return secondaryFont;
		return primaryFont;
	}

	public void SetWriter(FontGlyph style, bool main)
	{
		if (main)
			this.primaryFont = style;
		else
			this.secondaryFont = style;
	}

	public void SetStream(FontGlyph style)
	{
		this.primaryFont = style;
	}

	public FontGlyph GetStream()
	{
		if (primaryFont == null)
			primaryFont = DefaultFontSettings.DefaultFont.Clone();

		return primaryFont;
	}

	public void SetBuffer(FontGlyph style)
	{
		if (secondaryFont == null)
			secondaryFont = DefaultFontSettings.DefaultFont.Clone();

		secondaryFont = style;
	}

	public FontGlyph GetBuffer()
	{
		return this.secondaryFont;
	}

	public Encoding GetEncoding(bool main)
	{
		if (primaryEncoding == null)
			primaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);

		if (secondaryEncoding == null)
			secondaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);

		if (!main)
			return secondaryEncoding;

		return primaryEncoding;
	}

	public void SetEncoding(Encoding enc, bool main)
	{
		if (primaryEncoding == null)
			primaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);

		if (secondaryEncoding == null)
			secondaryEncoding = Encoding.GetEncoding(DefaultFontSettings.FallbackFamily);

		// An encoding with the same code page as the slot it would replace changes nothing.
		int codePage = main ? primaryEncoding.CodePage : secondaryEncoding.CodePage;

		if (enc.CodePage == codePage)
			return;

		if (main)
		{
			primaryEncoding = enc;

			// currentEncoding follows the change only when the changed slot is the active one.
			if (HasPendingData())
				currentEncoding = primaryEncoding;
		}
		else
		{
			secondaryEncoding = enc;

			if (!HasPendingData())
				currentEncoding = secondaryEncoding;
		}
	}

	public ShadingState GetCurrentFrame()
	{
		return this.currentState;
	}

	public void SetCurrentFrame(ShadingState state)
	{
		this.currentState = state;
	}

	public void SetDepth(int level)
	{
		// Unknown levels are ignored. Otherwise CopyStateTo runs on the current state with the
		// saved one as argument, and the saved object becomes current.
		if (!savedStates.ContainsKey(level))
			return;

		ShadingState last = savedStates[level];

		currentState.CopyStateTo(last);
		currentState = last;
	}

	public void SetCapacity(int level)
	{
		// The object itself is stored, so later changes to the current state also show under this
		// level until a new state replaces it.
		this.savedStates[level] = this.currentState;
	}

	public void Enter()
	{
		this.stateStack.Push(this.currentState);
	}

	public void Leave()
	{
		// Needs a matching Enter; a null entry leaves the current state unchanged.
		ShadingState last = stateStack.Pop();
		if (last == null)
			return;

		currentState.CopyStateTo(last);
		currentState = last;
	}

	public IDictionary<int, ShadingState> GetFrameMap()
	{
		return this.savedStates;
	}

	public Stack<ShadingState> GetFrameStack()
	{
		return this.stateStack;
	}

	public void SetMark(int discardType)
	{
		switch (discardType)
		{
		// Clears every saved level, starts a new state and resets the offset to 0.
		case 0:
			savedStates.Clear();
			currentState = new ShadingState(1);
			stateOffset = 0;
			break;

		case 1:
			stateStack.Clear();
			break;

		// Removes the entry at a nonzero offset and starts a new state; offset 0 is never removed
		// here.
		case 2:
			if (stateOffset != 0 && savedStates.ContainsKey(stateOffset))
				savedStates.Remove(stateOffset);

			currentState = new ShadingState(1);
			break;

		case 3:
		case 4:
		case 5:
			break;

		// Stores a clone, so later changes to the current state do not reach the saved one.
		case 6:
			ShadingState savedState = (ShadingState)currentState.Clone();
			savedStates[stateOffset] = savedState;
			break;
		}
	}

	public void SetOffset(int level)
	{
		stateOffset = level;
	}

	public int GetOffset()
	{
		return stateOffset;
	}

	public void SetEnabled2(bool state)
	{
		this.imageBackground = state;
	}

	public bool IsEnabled2()
	{
		return this.imageBackground;
	}

	public void SetOptions(IColorAdjustment renderingMetafileRotation)
	{
		// Only a CadStyleRecord is accepted; any other type throws ArgumentException.
		if (!(renderingMetafileRotation is CadStyleRecord))
			throw new System.ArgumentException(ResourceStrings2.GetString(-922796325));

		this.styleRecord = (CadStyleRecord)renderingMetafileRotation;
		this.renderOptions.Apply(renderingMetafileRotation);

		MarkPageDirty();
	}

	public IColorAdjustment GetOptions()
	{
		return this.styleRecord;
	}

	public void SetVersion(int slidesCount)
	{
		// Nothing changes for the same version or while the drawing tool's orientation is 1.
		// Otherwise the marker is looked up again with the current index and new version and
		// scaled by the render width.
		if (version == slidesCount)
			return;

		ShapeDrawingTool active = GetBody() as ShapeDrawingTool;

		if (active != null && active.GetOrientation() == 1)
			return;

		version = slidesCount;

		styleRecord = (CadStyleRecord)MarkerCatalog.GetMarker(styleRecord.GetIndex(), version).WithFactor(renderOptions.GetWidth());
		renderOptions.Apply(styleRecord);

		MarkPageDirty();
	}

	public int GetVersion()
	{
		return this.version;
	}

	public void SetTable(ArrowKind map)
	{
		this.arrowKind = map;
	}

	public ArrowKind GetTable()
	{
		return this.arrowKind;
	}

	public void SetContext(IRenderOptions createdState)
	{
		this.renderOptions = createdState;
	}

	public IRenderOptions GetContext()
	{
		return this.renderOptions;
	}

	public void SetData(byte[] b)
	{
		this.data = b;
	}

	public byte[] GetData()
	{
		return this.data;
	}

	public void ApplyAttributes(AttributeBuilder copyTo)
	{
		bool newBaton = false;

		// Negative values mean a field is not set. When both version and style index change, the
		// second lookup already uses the new version.
		if (copyTo.GetVersion() >= 0)
			if (copyTo.GetVersion() != this.version)
			{
				this.version = copyTo.GetVersion();
				this.styleRecord = (CadStyleRecord)MarkerCatalog.GetMarker(styleRecord.GetIndex(), this.version).WithFactor((int)renderOptions.GetWidth());
				renderOptions.Apply(styleRecord);

				newBaton = true;
			}

		if (copyTo.GetStyleIndex() >= 0)
			if (copyTo.GetStyleIndex() != this.styleRecord.GetIndex())
			{
				this.styleRecord = (CadStyleRecord)MarkerCatalog.GetMarker(copyTo.GetStyleIndex(), this.version).WithFactor((int)renderOptions.GetWidth());
				renderOptions.Apply(styleRecord);

				newBaton = true;
			}

		if (copyTo.GetArrowCode() >= 0)
		{
			int map = MarkerCatalog.GetArrowKind(copyTo.GetArrowCode());
			// An arrow code that maps to -1 leaves arrowKind as it is.
			if (map != -1)
				if ((int)arrowKind != map)
					arrowKind = (ArrowKind)map;
		}

		// renderOptions may also request a refresh; any requested refresh commits, refreshes and
		// marks the page.
		newBaton = renderOptions.ApplyAttributes(copyTo, newBaton);
		if (newBaton)
		{
			renderOptions.Commit();
			renderOptions.Refresh();

			MarkPageDirty();
		}
	}

	public void SetWidth(int rgbColor)
	{
		TextFont2 style = elementCache.Resolve(GetActiveFont());
		// The given value is combined with the active font's size, ascent, descent and line
		// height.
		renderOptions.SetBounds(rgbColor, style.GetSize(), style.GetAscent(), style.GetDescent(), style.GetLineHeight());
	}

	public void SetStyle(IImageData renderer)
	{
		// Only a RowEncoder is accepted; any other type throws ArgumentException.
		if (!(renderer is RowEncoder))
			throw new System.ArgumentException(ResourceStrings2.GetString(-922796353) + renderer.GetType().Name + ResourceStrings2.GetString(-922796396));

		this.rowEncoder = (RowEncoder)renderer;
	}

	public IImageData GetStyle()
	{
		return this.rowEncoder;
	}

	public IGraphicsContext GetBody()
	{
		return this.drawingTool;
	}

	public void SetLength(int counter)
	{
		int index = counter;

		// A negative counter switches to version 3 before the drawing tool runs.
		if (index < 0)
			SetVersion(3);

		drawingTool.SetTransform(currentState);
		drawingTool.Execute(counter);

		// When the tool's result lies outside the page, nothing more is done; otherwise any
		// counter except -1 also runs Open.
		if (LayoutMath.IsOutsidePage(drawingTool, renderOptions))
			return;

		if (counter != -1)
			Open();
	}

	public void SetVisible(bool set)
	{
		// An open image is closed first, so the tool's nodes go to the page root instead of into
		// the image group.
		if (imageStyle != null)
			SetCompressed(false);

		SetCurrentFrame(drawingTool.GetTransform());

		if (set)
			renderOptions.SetPosition(drawingTool.GetEndPoint2());

		IList<VisitableNode2> arr = drawingTool.GetValueList();
		if (arr.Count > 0)
		{
			if (arr[0].ChildCount() > 0)
				pageEmpty = false;
		}

		// AddNode keeps the current node unchanged; a first node with children clears pageEmpty.
		foreach (VisitableNode2 node in arr)
			AddNode(node);

		if (arr.Count > 0 && arr[0].ChildCount() > 0)
			pageEmpty = false;

		// A negative layout mode switches the page back to version 0.
		if (drawingTool.GetLayoutMode() < 0)
			SetVersion(0);
	}

	public void SetLayer(FloatRectangle ctx)
	{
		this.layerRect = ctx;
	}

	public FloatRectangle GetLayer()
	{
		return this.layerRect;
	}

	public void SetFilter(AlignmentKind3 dataVector)
	{
		BitmapMask mask = layerManager.FindBrush(dataVector);
		mask.SetBrush(currentState.GetColor());
		Color5 color = mask.GetColor();

		// The rectangle's origin is moved to the pen before the size check, even when nothing is
		// drawn.
		layerRect.SetOriginX(renderOptions.GetPosition().GetX());
		layerRect.SetOriginY(renderOptions.GetPosition().GetY());

		// Nothing is drawn only when both width and height are zero or less.
		if (layerRect.GetWidth() <= 0.0f && layerRect.GetHeight() <= 0.0f)
			return;

		ShapeDrawingTool tool = drawingTool;
		Offset2D pix = new Offset2D(tool.GetOffsetX(), tool.GetOffsetY());
		Brush3 brush = BrushFactory.CreateBrush(color);
		VisitableNode2 node = layerRect.CreateRotatedEntity(brush, renderOptions.GetRotation(), pix);
		AddNode(node);
		if (node.ChildCount() > 0)
			pageEmpty = false;
	}

	public RasterImage2 GetRasterImage()
	{
		return this.rasterImage;
	}

	public IGraphicsState GetGeometry()
	{
		return this.layerManager;
	}

	public void SetBold(bool invert)
	{
		this.underline = invert;
		this.elementCache.SetAntialias(invert);
	}

	public bool IsDirty()
	{
		return this.underline;
	}

	public EntryListHolder GetEntryList()
	{
		return null;
	}

	private void AddConnectionLine(float oldPenX, float curPenX, bool after)
	{
		// With after false the second argument is a width: old 100 and 40 give an end at 140. A
		// length of zero or less draws nothing.
		if (!after)
			curPenX = oldPenX + curPenX;

		if (oldPenX >= curPenX)
			return;

		Offset2D point = renderOptions.GetPosition();
		float lineY = point.GetY() + 1.1999999f;
		// Thickness is font size over 11, times 1.2 for vertical fonts. Size 22 gives 2, so the
		// line sits at pen y plus 1.2 plus 1.
		float vertOffset = GetActiveFont().Size() / 11.0f;
		if (GetActiveFont().IsVertical())
			vertOffset *= 1.2f;

		lineY += vertOffset / 2.0f;

		ShapeGroup line = ShapeGroup.FromShapeUnion(new Vector3D2(oldPenX, lineY), new Vector3D2(curPenX, lineY));
		line.SetPen(new PenSettings(BrushFactory.ToArgbColor(currentState.GetColor()), vertOffset));

		currentNode = line;
		AppendCurrentNode();
	}

	private void AppendCurrentNode()
	{
		if (currentNode == null)
			return;

		// SetupPage emits the previous page before creating the new root, so a page is only
		// replaced when something is drawn on the next one.
		if (pageSetupPending)
		{
			SetupPage();
			pageSetupPending = false;
		}

		pageRoot.AddChild(currentNode);
	}

	private void SetupPage()
	{
		// Emits the old page before page and pageRoot are replaced.
		SetIndent(1);

		page = new ToleranceValue(styleRecord.GetAlpha(), styleRecord.GetHeight());
		pageRoot = new VisitableNode2();

		// Versions above 1 turn the root 180 degrees about the page centre.
		if (version > 1)
		{
			Transform2 rotation = new Transform2();
			rotation.RotateAt(180d, new Vector3D2(styleRecord.GetAlpha() / 2f, styleRecord.GetHeight() / 2f));
			pageRoot.SetCurrent(rotation);
		}

		page.AddChild(pageRoot);
	}

	public void SetIndent(int level)
	{
		// No page, or nothing visible, emits nothing.
		if (page == null || pageEmpty)
		{
			pageEmpty = true;
			return;
		}

		// A selected stored entry is replayed onto the page before it is emitted.
		if (itemStore.GetSelectedKey() != -1)
			SetEnabled(false);

		PathBuilderVisitor builder = new PathBuilderVisitor();
		VisitableNode2 root = page.ChildCount() > 0 ? page[0] as VisitableNode2 : null;

		if (root != null)
		{
			FloatRect bounds = builder.Build(root);
			Transform2 transform = new Transform2();
			float scale = 1f;

			// Oversized content is scaled evenly to fit: bounds 200 wide and 100 high on a page
			// 100 by 100 give min(100/100, 100/200) = 0.5.
			if (bounds.GetHeight() > page.GetOffset() || bounds.GetWidth() > page.GetScale())
			{
				scale = Math.Min(page.GetOffset() / bounds.GetHeight(), page.GetScale() / bounds.GetWidth());
				transform.Scale(scale, scale);
			}

			float shiftX = 0f;
			float shiftY = 0f;

			// Content past the right or bottom edge moves back by the overflow; content with a
			// negative left or top moves to 0.
			if (bounds.GetLeft() + bounds.GetWidth() * scale > page.GetScale())
				shiftX = bounds.GetLeft() + bounds.GetWidth() * scale - page.GetScale();
			else if (bounds.GetLeft() < 0f)
				shiftX = bounds.GetLeft();

			if (bounds.GetTop() + bounds.GetHeight() * scale > page.GetOffset())
				shiftY = bounds.GetTop() + bounds.GetHeight() * scale - page.GetOffset();
			else if (bounds.GetTop() < 0f)
				shiftY = bounds.GetTop();

			if (Math.Abs(shiftX) > float.Epsilon || Math.Abs(shiftY) > float.Epsilon)
				transform.Translate(-shiftX, -shiftY);

			// The fit is combined with the root's transform only when the root has one.
			if (!transform.IsIdentity() && root.GetCurrent() != null)
				root.GetCurrent().Multiply(transform, MatrixOrder.Append);
		}

		((ReaderBase)GetOwner()).ProcessNode(page);
		pageEmpty = true;
	}

	public void Commit()
	{
		// Closes the document: the last page is emitted, then a closing 0 by 0 node with IsEnabled
		// set is sent.
		elementCache.Reset();

		SetIndent(1);

		RequestQueueWorker layout = GetOwner() as RequestQueueWorker;
		// When the owner's request queue is empty, a 100 by 100 page is sent before the closing
		// node.
		if (layout != null)
			if (layout.GetRequestQueue().Count == 0)
				((ReaderBase)GetOwner()).ProcessNode(new ToleranceValue(100f, 100f));

		ToleranceValue cp = new ToleranceValue(0f, 0f);
		cp.SetIsEnabled(true);

		((ReaderBase)GetOwner()).ProcessNode(cp);
	}

	internal bool IsDirty2()
	{
		return dirty;
	}

	internal void SetDirty(bool value)
	{
		dirty = value;
	}

	internal bool IsBusy()
	{
		return busy;
	}

	internal void SetBusy(bool value)
	{
		busy = value;
	}

	internal void SetPageSize(ToleranceValue value)
	{
		page = value;
	}

	internal void SetOverlay(VisitableNode2 value)
	{
		pageRoot = value;
	}

	private FontGlyph GetActiveFont()
	{
		if (primaryFont == null)
			primaryFont = DefaultFontSettings.DefaultFont.Clone();
		if (secondaryFont == null)
			secondaryFont = DefaultFontSettings.DefaultFont.Clone();
		// usePrimary picks the font; both slots are filled from the default on first use.
		if (!usePrimary)
			return secondaryFont;
		return primaryFont;
	}
}
