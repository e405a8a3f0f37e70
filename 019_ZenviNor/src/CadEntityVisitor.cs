/*
 * Consumes ToleranceValue items from an input queue and, through visitor callbacks, turns pages,
 * nodes, text, paths and images into IBinaryRecord items offered to the source's output queue. A
 * current transform accumulates node matrices and clip bounds; Add4 saves it on a stack and
 * Remove4 restores it, and it is handed to the helper objects built in Initialize. Scale and Reset
 * convert positions into paired horizontal and vertical move records. The callbacks route their
 * failures through HandleError, which either rethrows or records them on the export job's current
 * request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

internal sealed class CadEntityVisitor : VisualNode, IResettable, IRenderContext
{
	private FileExportJob exportJob;
	private SyncQueue<ToleranceValue> inputQueue;
	private SyncQueue<IBinaryRecord> outputQueue;
	private ActionHandler2 actionHandler;
	private PageImageWriter imageWriter;
	private NoOpHandler entryHandler;
	private ShapeEditor shapeEditor;
	private CadEntityDrawer entityDrawer;
	private AudioFrameProcessor frameProcessor;
	private ItemStateTracker stateTracker;
	private GlyphPainter glyphPainter;
	private Stack<AffineWrapper> transformStack;
	private AffineWrapper currentTransform;
	private Offset2D pageOffset;
	private Offset2D homePosition;

	/// <summary>
	/// The source must be a FileExportJob or the cast throws InvalidCastException; records go to
	/// the queue its GetItems returns.
	/// </summary>
	public CadEntityVisitor(ItemsSource source, SyncQueue<ToleranceValue> input)
	{
		this.transformStack = new Stack<AffineWrapper>();
		this.exportJob = (FileExportJob)source;
		this.outputQueue = source.GetItems();
		this.inputQueue = input;
		this.Initialize();
	}

	private void Initialize()
	{
		this.currentTransform = new AffineWrapper();
		this.actionHandler = new ActionHandler2(this);
		this.imageWriter = new PageImageWriter(this);
		this.entryHandler = new NoOpHandler(this);
		this.shapeEditor = new ShapeEditor(this);
		this.entityDrawer = new CadEntityDrawer(this);
		this.glyphPainter = new GlyphPainter(this);
		this.frameProcessor = new AudioFrameProcessor(this);
		this.stateTracker = new ItemStateTracker(this);
	}

	/// <summary>
	/// The first item is visited unconditionally. Visiting then continues until an item whose
	/// GetIsEnabled is true is taken, and that item ends the loop without being visited. For
	/// example, with items A, B, C where only C is enabled, A and B are visited. The finally block
	/// offers a NullTerminator whether the loop ends normally or by an exception, so the consumer
	/// is sent an end record in both cases.
	/// </summary>
	public void Reset2()
	{
		try
		{
			ToleranceValue item = this.inputQueue.TakeNext();
			do
			{
				item.Visit(this);
				// Sleep(0) gives up the rest of the time slice between items.
				Thread.Sleep(0);
				item = this.inputQueue.TakeNext();
			}
			while (!item.GetIsEnabled());
		}
		catch (ThreadInterruptedException ex)
		{
			throw new Exception(ResourceStrings2.GetString(-922806781), ex);
		}
		finally
		{
			IBinaryRecord terminator = new NullTerminator();
			try
			{
				this.outputQueue.Offer(terminator);
			}
			catch (ThreadInterruptedException ex)
			{
				throw new Exception(ResourceStrings2.GetString(-922806759), ex);
			}
		}
	}

	public override void Add5(ToleranceValue value)
	{
		try
		{
			this.actionHandler.Handle(value);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
		// These run after the handler even when HandleError swallowed its error, but are skipped
		// when it rethrows. For example, a media width of 612 gives a page offset X of 612 / 0.75
		// = 816.
		this.homePosition = new Offset2D(0f, 8.639999f);
		this.pageOffset = new Offset2D(this.actionHandler.GetState().GetMedia().GetWidth() / 0.75f, 0f);
	}

	/// <summary>
	/// When the current request does not allow continuing, the error propagates out of the calling
	/// callback. Otherwise it is appended to that request's error list and the callback returns
	/// normally.
	/// </summary>
	private void HandleError(Exception error)
	{
		if (!this.exportJob.GetCurrentRequest().ContinueOnError())
		{
			throw error;
		}
		this.exportJob.GetCurrentRequest().GetErrors().Add(error);
	}

	public override void Remove5(ToleranceValue value)
	{
		try
		{
			this.outputQueue.Offer(new FormFeedMarker());
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	/// <summary>
	/// Only nodes with a transform push onto the stack, and Remove4 pops only for those nodes, so
	/// enters and exits must stay paired.
	/// </summary>
	public override void Add4(VisitableNode2 node)
	{
		if (node.GetCurrent() != null)
		{
			// The copy saved here is what Remove4 restores, so the matrix and bounding-box changes
			// below are undone when this node is exited.
			this.transformStack.Push(this.currentTransform.Copy());
			AffineMatrix8 matrix = TransformHexConverter.ToMatrix(node.GetCurrent());
			this.currentTransform.GetMatrix().Multiply(matrix, MatrixOrder.Prepend);
			if (node.GetClipGroup() != null)
			{
				// When the current box is empty (HasPositiveArea is true then), it is replaced by
				// the group bounds; otherwise the two are intersected.
				if (this.currentTransform.GetBoundingBox().HasPositiveArea())
				{
					this.currentTransform.SetBoundingBox(GetGroupBounds(node.GetClipGroup()));
				}
				else
				{
					FloatRect groupBounds = GetGroupBounds(node.GetClipGroup());
					FloatRect clipped = IntersectBounds(this.currentTransform.GetBoundingBox(), groupBounds);
					this.currentTransform.SetBoundingBox(clipped);
				}
			}
		}
		try
		{
			// The shape editor is told about every node, including nodes without a transform, and
			// receives the transform as updated above.
			this.shapeEditor.SetTransform(node, this.currentTransform);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void Remove4(VisitableNode2 node)
	{
		try
		{
			if (node.GetCurrent() != null)
			{
				this.currentTransform = this.transformStack.Pop();
			}
			// This runs for every node after any pop, so the editor sees the transform that was
			// active before the node was entered.
			this.shapeEditor.ApplyTransformChange(node, this.currentTransform);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void VisitTextShape(TextShape text)
	{
		base.VisitTextShape(text);
		try
		{
			// Direct output needs all of the following: a uniform scale, no rotation, no clip
			// group on the text, a bounding box whose HasPositiveArea is true, and no node
			// transform or an identity one. The comparisons are exact, so a scale X of 1 against a
			// scale Y of 1.0000001 goes to DrawTextRun.
			if (this.currentTransform.GetScaleX() == this.currentTransform.GetScaleY()
				&& this.currentTransform.GetFullRotationAngle() == 0f
				&& text.GetClipGroup() == null
				&& this.currentTransform.GetBoundingBox().HasPositiveArea()
				&& (text.GetCurrent() == null || text.GetCurrent().IsIdentity()))
			{
				if (this.shapeEditor.HasActiveState())
				{
					this.shapeEditor.Deactivate();
				}
				this.WriteText(text, false);
			}
			else
			{
				this.shapeEditor.DrawTextRun(text);
			}
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void Add2(ShapeGroup group)
	{
		try
		{
			this.shapeEditor.BeginTransform(group);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void Remove2(ShapeGroup group)
	{
		try
		{
			this.shapeEditor.CommitEdit(group);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void Add3(PathGeometry3 path)
	{
		try
		{
			this.shapeEditor.BeginSelection(path);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void Remove3(PathGeometry3 path)
	{
		try
		{
			this.shapeEditor.EndSelection(path);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void SetTarget(PointSequence3 points)
	{
		try
		{
			this.shapeEditor.UpdatePolylinePoints(points);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void SetSource(BezierSegment segment)
	{
		try
		{
			this.shapeEditor.UpdateQuadPath(segment);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void SetParent(BitmapTexture texture)
	{
		try
		{
			// Before the image page, any active editor state is closed and a move to the home
			// position is emitted.
			if (this.shapeEditor.HasActiveState())
			{
				this.shapeEditor.Deactivate();
			}
			this.Reset();
			this.imageWriter.WriteImagePage(texture, this.currentTransform);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void VisitIxs(LayerReference layer)
	{
	}

	public override void VisitBab(ModedLabel label)
	{
		try
		{
			this.entryHandler.HandleEntry(label);
		}
		catch (Exception ex)
		{
			this.HandleError(ex);
		}
	}

	public override void VisitBuf(TextBlock block)
	{
		base.VisitBuf(block);
	}

	public override void VisitTbs(ScaledItem2 item)
	{
		base.VisitTbs(item);
	}

	public override void VisitAbll(AxisLabelBlock block)
	{
		base.VisitAbll(block);
	}

	public override bool ShouldVisit(VisitableNode3 node)
	{
		return base.ShouldVisit(node);
	}

	/// <summary>
	/// Each axis amount is (translate * 0.32 + coordinate * 0.32 - origin) * 10, where origin is
	/// the page offset only when absolute is true. For example, absolute with translate X 0, x 100
	/// and page offset X 816 gives (0 + 32 - 816) * 10 = -7840. When absolute is false, an axis
	/// whose coordinate is 0 emits no record. When it is true, both records are emitted, and the
	/// flag is passed to each record's setter.
	/// </summary>
	public void Scale(float x, float y, bool absolute)
	{
		float unitScale = 0.32f;
		SignedFloatTag moveX;
		RelativeSizeValue moveY;
		float originX = 0f;
		float originY = 0f;
		if (absolute)
		{
			originX = this.pageOffset.GetX();
			originY = this.pageOffset.GetY();
		}
		if (x != 0f || absolute)
		{
			moveX = new SignedFloatTag();
			moveX.SetAmount((this.currentTransform.GetTranslateX() * unitScale + x * unitScale - originX) * 10f);
			moveX.SetHasSign(absolute);
			moveX.IsEnabled = true;
			this.outputQueue.Offer(moveX);
		}
		if (y != 0f || absolute)
		{
			moveY = new RelativeSizeValue();
			moveY.SetNumericValue((this.currentTransform.GetTranslateY() * unitScale + y * unitScale - originY) * 10f);
			moveY.SetRelative(absolute);
			moveY.IsEnabled = true;
			this.outputQueue.Offer(moveY);
		}
	}

	/// <summary>
	/// Emits an X and a Y move to the home position scaled by 10, both with the flag true. With the
	/// home position set in Add5, these amounts are 0 and about 86.4.
	/// </summary>
	public void Reset()
	{
		SignedFloatTag moveX = new SignedFloatTag();
		moveX.SetAmount(this.homePosition.GetX() * 10f);
		moveX.SetHasSign(true);
		moveX.IsEnabled = true;
		this.outputQueue.Offer(moveX);
		RelativeSizeValue moveY = new RelativeSizeValue();
		moveY.SetNumericValue(this.homePosition.GetY() * 10f);
		moveY.SetRelative(true);
		moveY.IsEnabled = true;
		this.outputQueue.Offer(moveY);
	}

	public void WriteText(TextShape text, bool selectLayer)
	{
		Offset2D origin = text.GetOriginPoint().ToPointF();
		// Only the scale is applied here, because Scale adds the translation itself. The font
		// ascent moves the first line down, so with origin Y 0, ascent 10 and scale 1 the first
		// move targets y = 10.
		float x = origin.GetX() * this.currentTransform.GetScaleX();
		float y = (origin.GetY() + text.GetFont().GetAscent()) * this.currentTransform.GetScaleY();
		this.Scale(x, y, true);
		// The origin item takes precedence over the anchor; when both are null, no item is
		// selected.
		if (text.GetOrigin() != null)
		{
			this.stateTracker.SelectItem(text.GetOrigin());
		}
		else if (text.GetAnchor() != null)
		{
			this.stateTracker.SelectItem(text.GetAnchor());
		}
		this.glyphPainter.DrawStroke(text.GetFont());
		// When selectLayer is true, the lines are bracketed by a LayerIndex of 0 before them and a
		// PlaceholderSerializer2 after them.
		if (selectLayer)
		{
			LayerIndex layer = new LayerIndex();
			layer.SetIndex(0);
			layer.IsEnabled = true;
			this.outputQueue.Offer(layer);
		}
		foreach (string line in this.SplitLines(text))
		{
			BinaryPayload payload = new BinaryPayload();
			// Each line has its tabs stripped before it is encoded; Encoding.GetEncoding throws if
			// FallbackFamily does not name a known encoding.
			payload.SetPayload(Encoding.GetEncoding(DefaultFontSettings.FallbackFamily).GetBytes(RemoveTabs(line)));
			this.outputQueue.Offer(payload);
			// After every line, including the last, y advances by the scaled line height and a new
			// absolute move is emitted. With line height 12 and scale 1, lines start at y = 10,
			// 22, 34 and so on.
			y += text.GetFont().GetLineHeight() * this.currentTransform.GetScaleY();
			this.Scale(x, y, true);
		}
		if (selectLayer)
		{
			this.outputQueue.Offer(new PlaceholderSerializer2());
		}
		this.Reset();
	}

	/// <summary>
	/// StringReader.ReadLine splits on \n, \r and \r\n and drops the terminators. Empty text
	/// therefore gives an empty list, and WriteText then emits moves but no payload.
	/// </summary>
	private IList<string> SplitLines(TextShape text)
	{
		TextReader reader = new StringReader(text.GetText());
		string line = null;
		List<string> lines = new List<string>();
		try
		{
			while ((line = reader.ReadLine()) != null)
			{
				lines.Add(line);
			}
			reader.Close();
		}
		catch (IOException)
		{
			if (lines.Count == 0)
			{
				lines.Add(line);
				return lines;
			}
		}
		return lines;
	}

	public SyncQueue<IBinaryRecord> GetEntries()
	{
		return this.outputQueue;
	}

	/// <summary>
	/// Every child of the group is cast to PathGeometry3, so any other child type throws
	/// InvalidCastException. All polyline points count, while Bezier segments add only their start
	/// and end points, not their control points. For example, points (1, 5) and (4, 2) give a
	/// rectangle at (1, 2) with width 3 and height 3. A group with no points keeps the starting
	/// extremes, so the width and height overflow to infinity.
	/// </summary>
	public static FloatRect GetGroupBounds(ShapeGroup group)
	{
		float minX = float.MaxValue;
		float maxX = float.MinValue;
		float minY = float.MaxValue;
		float maxY = float.MinValue;
		for (int j = 0; j < group.ChildCount(); j++)
		{
			PathGeometry3 path = (PathGeometry3)group[j];
			for (int m = 0; m < path.ChildCount(); m++)
			{
				NodeBase5 child = path[m];
				if (child is PointSequence3)
				{
					List<Offset2D> points = new List<Offset2D>();
					foreach (Vector3D2 vector in ((PointSequence3)child).GetPoints())
					{
						points.Add(vector.ToPointF());
					}
					for (int s = 0; s < points.Count; s++)
					{
						Offset2D point = points[s];
						if (point.GetX() < minX)
						{
							minX = point.GetX();
						}
						if (point.GetY() < minY)
						{
							minY = point.GetY();
						}
						if (point.GetX() > maxX)
						{
							maxX = point.GetX();
						}
						if (point.GetY() > maxY)
						{
							maxY = point.GetY();
						}
					}
				}
				if (child is BezierSegment)
				{
					CubicCurve curve = ((BezierSegment)child).GetCurve();
					Offset2D point = curve.GetStartPoint().ToPointF();
					if (point.GetX() < minX)
					{
						minX = point.GetX();
					}
					if (point.GetY() < minY)
					{
						minY = point.GetY();
					}
					if (point.GetX() > maxX)
					{
						maxX = point.GetX();
					}
					if (point.GetY() > maxY)
					{
						maxY = point.GetY();
					}
					curve = ((BezierSegment)child).GetCurve();
					point = curve.GetEndPoint().ToPointF();
					if (point.GetX() < minX)
					{
						minX = point.GetX();
					}
					if (point.GetY() < minY)
					{
						minY = point.GetY();
					}
					if (point.GetX() > maxX)
					{
						maxX = point.GetX();
					}
					if (point.GetY() > maxY)
					{
						maxY = point.GetY();
					}
				}
			}
		}
		return new FloatRect(minX, minY, Math.Abs(maxX - minX), Math.Abs(maxY - minY));
	}

	/// <summary>
	/// Intersect is applied to a new rectangle built from first's values, not to first itself.
	/// </summary>
	public static FloatRect IntersectBounds(FloatRect first, FloatRect second)
	{
		FloatRect result = new FloatRect(first.GetX(), first.GetY(), first.GetWidth(), first.GetHeight());
		result.Intersect(second);
		return result;
	}

	/// <summary>
	/// Only '\t' is removed and other control characters are kept, so "a\tb" becomes "ab".
	/// </summary>
	private static string RemoveTabs(string text)
	{
		StringBuilder builder = new StringBuilder();
		foreach (char c in text.ToCharArray())
		{
			if (c != '\t')
			{
				builder.Append(c);
			}
		}
		return builder.ToString();
	}

	public ActionHandler2 GetActionHandler()
	{
		return this.actionHandler;
	}

	public ShapeEditor GetFooter()
	{
		return this.shapeEditor;
	}

	public PageImageWriter GetMatrix()
	{
		return this.imageWriter;
	}

	public CadEntityDrawer GetTable()
	{
		return this.entityDrawer;
	}

	public AudioFrameProcessor GetPalette()
	{
		return this.frameProcessor;
	}

	public ItemStateTracker GetPen()
	{
		return this.stateTracker;
	}

	public GlyphPainter GetGlyphPainter()
	{
		return this.glyphPainter;
	}

	/// <summary>
	/// Returns the current transform, which Add4 modifies and Remove4 replaces with the saved copy.
	/// </summary>
	public AffineWrapper GetFont()
	{
		return this.currentTransform;
	}

	/// <summary>
	/// Returns the page offset set in Add5 from the media width; Scale subtracts it in absolute
	/// mode.
	/// </summary>
	public Offset2D GetPath()
	{
		return this.pageOffset;
	}
}
