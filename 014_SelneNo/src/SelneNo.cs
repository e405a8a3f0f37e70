/*
 * Holds several independent types: a shape entry that rebuilds child offsets from a flat float
 * list, a WMF record handler, color and sized-record writers, a name-to-entry table, CAD object
 * bases with registered columns, and a renderer that turns OpenDocument drawing and text calls
 * into nested shape groups. In the renderer, PushCanvas opens a child group and makes it current,
 * and ApplyRenderTransform later gives that group its transform and steps back to the parent. Text
 * uses the same pair: BeginText opens the group, AppendTextAt, AddText and EndTextLine fill a
 * TextLayout one paragraph at a time, and FinishText emits the runs and closes the group.
 * TextLayout places words left to right, wraps them on the clip width, aligns each paragraph
 * horizontally and aligns the whole block vertically once.
 */
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Shape entry whose children are position offsets taken from the float values given to Load;
/// equality compares these children on top of the base comparison.
/// </summary>
[Tag]
internal sealed class PolygonShape2 : ColorEntry
{
	/// <summary>
	/// Replaced with a new list on every Load, so children from an earlier load never carry over.
	/// </summary>
	private System.Collections.Generic.List<PositionOffset> children;
	public System.Collections.Generic.List<PositionOffset> Children()
	{
		return children;
	}
	private void SetChildren(System.Collections.Generic.List<PositionOffset> value)
	{
		children = value;
	}
	public override string TypeName()
	{
		return StringDecoder.DecodeString(312958284);
	}
	public override string ElementName()
	{
		return StringDecoder.DecodeString(312958059);
	}
	public override void Load(string name, System.Collections.Generic.List<int> intValues, System.Collections.Generic.List<float> floatValues, System.Collections.Generic.List<string> stringValues)
	{
		base.Load(name, intValues, floatValues, stringValues);
		SetChildren(new System.Collections.Generic.List<PositionOffset>());
		// Children are only read when there are exactly 32 floats and the name matches the element
		// name; in every other case the list stays empty.
		if (floatValues.Count == 32)
		{
			if (name.StartsWith(StringDecoder.DecodeString(312958059)) || name.Contains(StringDecoder.DecodeString(312958059)))
			{
				// Index takes the values 9, 12, 15, 18 and 21, so five offsets are built from
				// floats 9 through 23, three consecutive values each.
				for (int index = 9; index < 24; index += 3)
				{
					PositionOffset offset = new PositionOffset();
					offset.Load(null, null, new System.Collections.Generic.List<float>()
					{
						floatValues[index],
						floatValues[index + 1],
						floatValues[index + 2]
					}, null);
					Children().Add(offset);
				}
			}
		}
	}

	public override bool Equals(object obj)
	{
		// Base fields are compared first, so the child lists are compared only for entries that
		// already match there.
		if (!base.Equals(obj))
		{
			return false;
		}

		PolygonShape2 other = obj as PolygonShape2;
		if (other == null)
		{
			return false;
		}
		return ColorEntry.ListsEqual(Children(), other.Children());
	}
	/// <summary>
	/// Only base fields feed the hash, which keeps it consistent with Equals because equal objects
	/// also have equal base fields.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}

/// <summary>
/// Fills a WmfUntyped object with the raw 16-bit parameters of a record whose type needs no other
/// parsing.
/// </summary>
internal sealed class UntypedRecordHandler : WmfRecordHandler2
{
	public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
	{
		SelneNo.FileFormats.Wmf.Objects.WmfUntyped untyped = obj as SelneNo.FileFormats.Wmf.Objects.WmfUntyped;
		if (untyped == null)
		{
			// Any other object type is rejected, and the message names both this handler and the
			// object's type.
			throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
		}
		// WMF record sizes count 16-bit words, and the fixed header takes three of them, so a size
		// of 7 leaves four parameters; a size of 3 or less leaves Parameters unchanged.
		long count = record.Size - 3L;
		if (count > 0L)
		{
			untyped.Parameters = reader.ReadUInt16Array(count);
		}
	}
	/// <summary>
	/// Writing does nothing here, so no parameters are emitted for this record on output.
	/// </summary>
	public override void IgnoreRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, BinaryStreamWriter writer)
	{
	}
}

/// <summary>
/// Reads and writes colors as four bytes: red, green, blue and one unused byte.
/// </summary>
internal sealed class ColorIO
{
	public static int ReadColor(System.IO.BinaryReader reader)
	{
		int red = reader.ReadByte();
		int green = reader.ReadByte();
		int blue = reader.ReadByte();
		// The fourth byte is read only to move past it, and its value is discarded.
		reader.ReadByte();
		// Alpha is forced to 0xFF, so bytes 0x12, 0x34, 0x56 give 0xFF123456.
		return -16777216 | red << 16 | green << 8 | blue;
	}
	/// <summary>
	/// Writes the same byte order as ReadColor and drops alpha, writing zero in the fourth byte.
	/// </summary>
	public static void WriteColor(System.IO.BinaryWriter writer, int color)
	{
		writer.Write((byte)(color >> 16));
		writer.Write((byte)(color >> 8));
		writer.Write((byte)color);
		writer.Write((byte)0);
	}
}

internal sealed class SizedRecord : JpegStageBase
{
	/// <summary>
	/// Size is eight plus one per option entry, so three entries give 11.
	/// </summary>
	public override uint GetStateValue()
	{
		return (uint)(8 + (int)decoderOptions.GetCount());
	}
	/// <summary>
	/// Writes the size from GetStateValue, then a fixed tag value, then one byte per entry, taken
	/// from the low bits of its code.
	/// </summary>
	public override void ProcessBlock(StreamDataWriter writer)
	{
		writer.Write(GetStateValue());
		writer.Write(1651532643);
		for (int index = 0; index < (long)(ulong)decoderOptions.GetCount(); index++)
		{
			writer.Write((byte)decoderOptions.GetEntries()[index].GetCode());
		}
	}
}

[Tag]
internal abstract partial class NamedValueTable : EntityWithChildren
{
	/// <summary>
	/// Parallel to entries: the name at an index belongs to the entry at the same index, so both
	/// lists must be changed together.
	/// </summary>
	private System.Collections.Generic.List<string> names;
	public NamedValueTable()
	{
		names = new System.Collections.Generic.List<string>();
		entries = new System.Collections.Generic.List<StringProperty>();
		// Both short values are created as columns registered on this object, under group codes
		// 280 and 281.
		primaryValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject)this, StringDecoder.DecodeString(312962438));
		secondaryValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, (DxfObject)this, StringDecoder.DecodeString(312962438));
	}
	public short GetPrimaryValue()
	{
		return primaryValue.Value;
	}
	public void SetPrimaryValue(short value)
	{
		primaryValue.Value = value;
	}
	public short GetSecondaryValue()
	{
		return secondaryValue.Value;
	}
	public void SetSecondaryValue(short value)
	{
		secondaryValue.Value = value;
	}
	public System.Collections.Generic.List<string> GetNames()
	{
		return names;
	}
	/// <summary>
	/// Replacing either list on its own breaks the index pairing with the other.
	/// </summary>
	public void SetNames(System.Collections.Generic.List<string> value)
	{
		names = value;
	}
	public System.Collections.Generic.List<StringProperty> GetEntries()
	{
		return entries;
	}
	public void SetEntries(System.Collections.Generic.List<StringProperty> value)
	{
		entries = value;
	}
	/// <summary>
	/// Indexer form of TryGetEntry that throws KeyNotFoundException instead of returning false.
	/// </summary>
	public StringProperty this[string name]
	{
		get
		{
			StringProperty entry;
			if (!TryGetEntry(name, out entry))
			{
				throw new System.Collections.Generic.KeyNotFoundException();
			}
			return entry;
		}
	}
	/// <summary>
	/// Linear search over names; with duplicate names the first match wins, and a null name throws
	/// ArgumentNullException.
	/// </summary>
	public bool TryGetEntry(string name, out StringProperty entry)
	{
		if (name == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312964114));
		}

		entry = null;
		for (int index = 0; index < names.Count; index++)
		{
			if (names[index] == name)
			{
				entry = entries[index];
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Removes every entry whose value equals the argument, along with its name; nothing happens if
	/// none match.
	/// </summary>
	public void RemoveByValue(string value)
	{
		System.Collections.Generic.List<int> matches = new System.Collections.Generic.List<int>();
		for (int index = 0; index < entries.Count; index++)
		{
			if (entries[index].Value == value)
			{
				matches.Add(index);
			}
		}
		// Removal goes from the highest index down, so the indexes still waiting stay valid;
		// matches 1 and 3 remove 3 first, then 1.
		for (int position = matches.Count - 1; position >= 0; position--)
		{
			names.RemoveAt(matches[position]);
			entries.RemoveAt(matches[position]);
		}
	}
}

/// <summary>
/// Base for DWG objects that keep a hard and a soft owner reference as strings.
/// </summary>
[Tag]
internal abstract class OwnedDwgObject : DrawingObjectBase, IDwgObject, DatabaseObject
{
	private string hardOwner;
	private string softOwner;
	public string HardOwner
	{
		get
		{
			return hardOwner;
		}
		set
		{
			hardOwner = value;
		}
	}
	public string SoftOwner
	{
		get
		{
			return softOwner;
		}
		set
		{
			softOwner = value;
		}
	}
	/// <summary>
	/// True only when the soft owner is neither null nor empty.
	/// </summary>
	public bool IsSoftOwnerSet
	{
		get
		{
			return !string.IsNullOrEmpty(SoftOwner);
		}
	}
	/// <summary>
	/// Returns the enum default here; subclasses can override it to report their own kind.
	/// </summary>
	public virtual DwgObjectKind2 DwgObjectType
	{
		get
		{
			return default(DwgObjectKind2);
		}
	}
}

[Tag]
internal sealed partial class BlockLinearGripper : BlockElementBase
{
	/// <summary>
	/// Sets the style reference, then registers the three grip values as double columns under group
	/// codes 140, 141 and 142.
	/// </summary>
	public BlockLinearGripper()
	{
		SetStyleRef(ObjectType.BLOCKLINEARGRIP);
		startGrip = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, (DxfObject)this, StringDecoder.DecodeString(312961897));
		middleGrip = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, (DxfObject)this, StringDecoder.DecodeString(312961897));
		endGrip = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, (DxfObject)this, StringDecoder.DecodeString(312961897));
	}
	public DoubleProperty GetStartGrip()
	{
		return startGrip;
	}
	public void SetStartGrip(DoubleProperty value)
	{
		startGrip = value;
	}
	public DoubleProperty GetMiddleGrip()
	{
		return middleGrip;
	}
	public void SetMiddleGrip(DoubleProperty value)
	{
		middleGrip = value;
	}
	public DoubleProperty GetEndGrip()
	{
		return endGrip;
	}
	public void SetEndGrip(DoubleProperty value)
	{
		endGrip = value;
	}
	/// <summary>
	/// Double dispatch: the visitor receives this object through its VisitRecord101 method.
	/// </summary>
	internal override void Accept(RecordVisitor visitor)
	{
		visitor.VisitRecord101(this);
	}
}

/// <summary>
/// Builds a shape tree from OpenDocument drawing calls, keeping pen, brush, font and text fill
/// state between calls and laying out text through TextLayout.
/// </summary>
internal sealed class OdTextRenderer : VectorCanvasBase
{
	/// <summary>
	/// Holds the container rectangle between BeginText and FinishText and is empty afterwards;
	/// GetPen uses it to size the brush.
	/// </summary>
	private SelneNo.RectangleF textBounds;
	private OdTextRenderer.TextLayout textLayout;
	private SelneNo.FileFormats.OpenDocument.Objects.Pen.OdPen pen;
	private SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrush brush;
	private SelneNo.FileFormats.OpenDocument.Objects.Font.OdFont font;
	private ArgbColor fillSource;
	private int pageIndex;
	/// <summary>
	/// Transform given to BeginText; FinishText applies it to the text group and then resets it.
	/// </summary>
	private SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo currentTransform = new SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo();
	/// <summary>
	/// Applied to the text shapes themselves in FinishText, then reset to a new instance; callers
	/// reach it through GetSavedTransform.
	/// </summary>
	private SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo savedTransform = new SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo();
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="rasterizationOptions">Rasterization.</param>
	public OdTextRenderer(SelneNo.ImageOptions.VectorRasterizationOptions rasterizationOptions) : base((IResolver)new NoOpScope(), rasterizationOptions)
	{
		this.state = new RenderEnvironmentFactory(null);
	}
	public SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo GetCurrentTransform()
	{
		return currentTransform;
	}
	public SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo GetSavedTransform()
	{
		return savedTransform;
	}
	public int GetPageIndex()
	{
		return pageIndex;
	}
	public void SetPageIndex(int value)
	{
		pageIndex = value;
	}
	/// <summary>
	/// Nests a new group under the current canvas and makes it current; ApplyRenderTransform is
	/// what steps back out.
	/// </summary>
	public void PushCanvas()
	{
		ShapeGroup2 group = new ShapeGroup2();
		canvas.AddChild(group);
		canvas = group;
	}
	public void ApplyRenderTransform(TransformMatrix matrix)
	{
		// A group with no transform takes the matrix as given, while one that already has a
		// transform multiplies it into that transform.
		if (canvas.RenderTransform == (TransformMatrix)null)
		{
			canvas.SetRenderTransform(matrix);
		}
		else
		{
			canvas.RenderTransform.Multiply(matrix);
		}
		// Returns to the parent group, closing what PushCanvas opened; the canvas stays put when
		// the parent is the root or is not a ShapeGroup2.
		ShapeGroup2 parent = canvas.GetParent() as ShapeGroup2;
		if (parent != null && (object)parent != (object)this.rootCanvas)
		{
			canvas = parent;
		}
	}
	public void AddPathSegment(SelneNo.Rectangle rect, SelneNo.PointF start, SelneNo.PointF end)
	{
		ClosedShape figure;
		// Inside a temporary path the segment joins the shared temp figure instead of becoming a
		// figure of its own.
		if (isTempPath)
		{
			EnsureTempFigure();
			figure = tempFigure;
		}
		else
		{
			figure = new ClosedShape();
		}
		ArcGeometry arc, ellipse;
		// Distinct endpoints give an arc whose angles come from the two points and the state's
		// layer value; equal endpoints fall through to a full ellipse.
		if (start != end)
		{
			float startAngle, sweepAngle;
			ArcGeometry3.ComputeArcAngles(rect, start, end, GetState().GetLayer(), out startAngle, out sweepAngle);
			arc = new ArcGeometry((System.Drawing.RectangleF)GeometryConverter2.ToDrawing(rect), (double)startAngle, (double)sweepAngle);
			figure.AddSegments(arc);
			if (!isTempPath)
			{
				AddFigure(figure);
			}
			return;
		}
		ellipse = new ArcGeometry((System.Drawing.RectangleF)GeometryConverter2.ToDrawing(rect));
		figure.AddSegments(ellipse);
		AddFigure(figure);
	}
	/// <summary>
	/// The stored origin is a corner of the bounding box, so width and height are doubled; origin
	/// (10,10) and point (20,30) give location (10,-10) and size (20,40).
	/// </summary>
	public void AddEllipticArcByCorner(SelneNo.PointF point)
	{
		float height;
		SelneNo.Rectangle bounds;
		SelneNo.PointF origin = GetState().GetOrigin();
		float width = point.X - origin.X;
		height = point.Y - origin.Y;
		bounds = new SelneNo.Rectangle()
		{
			Location = SelneNo.Point.Round(new SelneNo.PointF(origin.X, origin.Y - height)),
			Size = SelneNo.Size.Round(new SelneNo.SizeF(width * 2f, height * 2f))
		};
		// When both coordinates move the same way the arc is counterclockwise, otherwise
		// clockwise; this is the reverse of AddEllipticArcByCenter.
		ArcDirectionMode direction = origin.X > point.X && origin.Y > point.Y || origin.X < point.X && origin.Y < point.Y ? ArcDirectionMode.CounterClockwise : ArcDirectionMode.Clockwise;
		{
			float startAngle, sweepAngle;
			ArcGeometry3.ComputeArcAngles(bounds, SelneNo.Point.Round(origin), SelneNo.Point.Round(point), direction, out startAngle, out sweepAngle);
			AddArc(bounds, startAngle, sweepAngle);
			// Moving the origin to the end point lets the next segment continue from where this
			// arc stops.
			GetState().SetOrigin(point);
		}
	}
	/// <summary>
	/// The bounding box is built around the origin as center; origin (10,10) and point (20,30) give
	/// location (0,10) and size (20,40), kept in floats.
	/// </summary>
	public void AddEllipticArcByCenter(SelneNo.PointF point)
	{
		float width;
		SelneNo.RectangleF bounds;
		SelneNo.PointF origin = GetState().GetOrigin();
		width = point.X - origin.X;
		float height = point.Y - origin.Y;
		bounds = new SelneNo.RectangleF()
		{
			Location = new SelneNo.PointF(origin.X - width, origin.Y),
			Size = new SelneNo.SizeF(width * 2f, height * 2f)
		};
		ArcDirectionMode direction = origin.X > point.X && origin.Y > point.Y || origin.X < point.X && origin.Y < point.Y ? ArcDirectionMode.Clockwise : ArcDirectionMode.CounterClockwise;
		{
			float startAngle, sweepAngle;
			// Angles are computed on the rounded rectangle, while AddArc gets the unrounded
			// bounds.
			ArcGeometry3.ComputeArcAngles(SelneNo.Rectangle.Round(bounds), SelneNo.Point.Round(origin), SelneNo.Point.Round(point), direction, out startAngle, out sweepAngle);
			AddArc(bounds, startAngle, sweepAngle);
			GetState().SetOrigin(point);
		}
	}
	/// <summary>
	/// Must be called before AppendTextAt, AddText, EndTextLine or FinishText, because it creates
	/// the TextLayout they use; it also opens the group the text will go into.
	/// </summary>
	public void BeginText(SelneNo.RectangleF containerRect, SelneNo.RectangleF clipRect, SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags textAlign, SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo transform)
	{
		currentTransform = transform;
		PushCanvas();
		textBounds = containerRect;
		textLayout = new OdTextRenderer.TextLayout(containerRect, clipRect, textAlign);
	}
	public void AppendTextAt(SelneNo.PointF origin, float lineSpacing, SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags align)
	{
		textLayout.StartLine(origin, lineSpacing, align);
	}
	/// <summary>
	/// Aligns the lines of the current paragraph and moves the drawing origin to the layout cursor,
	/// just below the last line placed.
	/// </summary>
	public void EndTextLine()
	{
		GraphicsState graphicsState = GetState();
		graphicsState.SetOrigin(textLayout.FinishAndGetCursor());
	}
	/// <summary>
	/// Vertical alignment runs in BuildShapes, the shapes take savedTransform, and the group opened
	/// by BeginText gets currentTransform and is closed; the layout is dropped afterwards.
	/// </summary>
	public void FinishText()
	{
		textBounds = SelneNo.RectangleF.Empty;
		CompositeShape shapes = textLayout.BuildShapes();
		TransformMatrix shapesTransform = new TransformMatrix();
		OdShapeHelper.ApplyTransform(savedTransform, shapesTransform);
		shapes.SetRenderTransform(shapesTransform);
		AddShape(shapes);
		TransformMatrix canvasTransform = new TransformMatrix();
		OdShapeHelper.ApplyTransform(currentTransform, canvasTransform);
		ApplyRenderTransform(canvasTransform);
		savedTransform = new SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo();
		currentTransform = new SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo();
		textLayout = null;
	}
	public void AddText(string text, FontSpec fontSpec, int color, int scalePercent, float leftMargin, bool wrap)
	{
		// Replacements are applied before layout, so measuring and wrapping see the replaced text.
		text = ApplyTextReplacements(text);
		textLayout.AppendRuns(text, fontSpec, color, scalePercent, leftMargin, wrap);
	}
	/// <summary>
	/// Pen and brush are scaled by the world transform before the temp path is added, and the field
	/// is cleared for the next path.
	/// </summary>
	protected override void FlushTempPath()
	{
		if (tempPath.GetPen() != null)
		{
			GeometryConverter2.ScaleStroke(tempPath.GetPen(), GetState().GetWorldTransform());
		}
		if (tempPath.GetBrush() != null)
		{
			GeometryConverter2.ApplyTransform(tempPath.GetBrush(), GetState().GetWorldTransform());
		}
		AddShape(tempPath);
		tempPath = null;
	}
	override public StrokeStyle GetFillBrush()
	{
		return OdShapeHelper.CreatePen(pen);
	}
	override public StrokeStyle GetBackgroundBrush()
	{
		return OdShapeHelper.CreatePen(pen);
	}
	/// <summary>
	/// Brush is sized from textBounds, which is the text container only while text is open.
	/// </summary>
	override public BrushDescriptor GetPen()
	{
		return OdShapeHelper.CreateBrush(brush, textBounds);
	}
	/// <summary>
	/// Gets Font.
	/// </summary>
	override public FontSpec GetFont()
	{
		return OdShapeHelper.CreateFont(font);
	}
	/// <summary>
	/// Gets Text brush.
	/// </summary>
	override public BrushDescriptor GetStrokePen()
	{
		return new SolidFill(fillSource);
	}
	public void SetPen(SelneNo.FileFormats.OpenDocument.Objects.Pen.OdPen value)
	{
		pen = value;
	}
	public void SetBrush(SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrush value)
	{
		brush = value;
	}
	public void SetFont(SelneNo.FileFormats.OpenDocument.Objects.Font.OdFont value)
	{
		font = value;
	}
	public void SetFillSource(ArgbColor value)
	{
		fillSource = value;
	}
	private void AddShape(CompositeShape shape)
	{
		canvas.AddChild(shape);
	}
	/// <summary>
	/// Copies the pen, brush and font of another renderer.
	/// </summary>
	/// <param name="other">The renderer to copy from.</param>
	public void CopyStyleFrom(OdTextRenderer other)
	{
		pen = other.pen;
		brush = other.brush;
		font = other.font;
	}
	/// <summary>
	/// Represents graphic paragraphs.
	/// </summary>
	private sealed class TextLine
	{
		/// <summary>
		/// Text list.
		/// </summary>
		public readonly System.Collections.Generic.List<TextShape2> runs = new System.Collections.Generic.List<TextShape2>();

		/// <summary>
		/// One laid-out line of text runs; alignment moves the runs' origins in place.
		/// </summary>
		public TextLine()
		{
		}
		/// <summary>
		/// Aligns text in this paragraph to the center.
		/// </summary>
		/// <param name="width">Container width.</param>
		public void CenterRuns(float width)
		{
			// Spare width is split on both sides: width 100 with runs totalling 60 moves each run
			// by 20.
			float totalWidth = GetTotalWidth();
			float offset = (width - totalWidth) / 2f;
			OffsetRuns(offset, 0);
		}
		/// <summary>
		/// Aligns text in this paragraph to the right.
		/// </summary>
		/// <param name="width">Container width.</param>
		public void AlignRightRuns(float width)
		{
			float totalWidth = GetTotalWidth();
			// Width 100 with runs totalling 60 moves each run by 40; a line wider than the
			// container gets a negative offset, which OffsetRuns clamps to zero.
			float offset = width - totalWidth;
			OffsetRuns(offset, 0);
		}
		/// <summary>
		/// Justifies text in the paragraph.
		/// </summary>
		/// <param name="width">Container width.</param>
		internal void JustifyRuns(float width)
		{
			// Needs at least two runs and at least two with text, since the gap divides by the
			// text run count minus one.
			System.Collections.Generic.List<TextShape2> lineRuns = this.runs;
			int index, step;
			TextShape2 run;
			int textRunCount = lineRuns.FindAll(item => !string.IsNullOrEmpty(item.Text)).Count;
			if (lineRuns.Count < 2 || textRunCount < 2)
			{
				return;
			}

			float totalWidth = GetTotalWidth();
			// The spare width is split evenly between the text runs, e.g. width 100 with three
			// runs totalling 70 gives a gap of 15. step counts the text runs after the first one,
			// so empty runs add no gap.
			float gap = (width - totalWidth) / (textRunCount - 1);
			index = lineRuns.FindIndex(item => !string.IsNullOrEmpty(item.Text)) + 1;
			step = 1;
			while (index < lineRuns.Count)
			{
				run = lineRuns[index];
				if (!string.IsNullOrEmpty(run.Text))
				{
					System.Drawing.PointF origin = run.Origin;
					run.Origin = new System.Drawing.PointF(origin.X + gap * step, origin.Y);
					step++;
				}

				index++;
			}
		}
		/// <summary>
		/// Offsets this paragraph.
		/// </summary>
		/// <param name="x">Start drawing text from this X coordinate.</param>
		/// <param name="y">Start drawing text from this Y coordinate.</param>
		public void OffsetRuns(float x, float y)
		{
			// Negative shifts are clamped to zero, so runs never move left or up, and a line that
			// overflows stays where it was laid out.
			y = y < 0 ? 0 : y;
			x = x < 0 ? 0 : x;
			foreach (TextShape2 run in this.runs)
			{
				run.Origin = GeometryConverter2.ToDrawing(new SelneNo.PointF(run.Origin.X + x, run.Origin.Y + y));
			}
		}
		/// <summary>
		/// Empty runs count too, by whatever width they were measured with.
		/// </summary>
		private float GetTotalWidth()
		{
			float width = 0;
			foreach (TextShape2 run in this.runs)
			{
				width += run.Size.Width;
			}

			return width;
		}
	}
	/// <summary>
	/// Represents text painter.
	/// </summary>
	private sealed class TextLayout
	{
		/// <summary>
		/// Bit in the font style that turns on underline drawn in the text color.
		/// </summary>
		private const int UnderlineFlag = 4;
		/// <summary>
		/// List of paragraphs.
		/// </summary>
		private readonly System.Collections.Generic.List<OdTextRenderer.TextLine> lines = new System.Collections.Generic.List<OdTextRenderer.TextLine>();
		private OdTextRenderer.TextLine currentLine;
		/// <summary>
		/// Accumulated whole-number width of the current line, used by the wrap check.
		/// </summary>
		private int lineWidth;
		private SelneNo.PointF cursor;
		private SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags lineAlign;
		private readonly SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags verticalAlign;
		private SelneNo.RectangleF clipRect;
		private SelneNo.RectangleF containerRect;
		/// <summary>
		/// Index of the first line of the current paragraph, so horizontal alignment only reaches
		/// that paragraph's lines.
		/// </summary>
		private int firstLineIndex;
		/// <summary>
		/// Extra left offset for the first line of a paragraph; it is cleared once that line gets
		/// its first run.
		/// </summary>
		private float indent;
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="containerRect">Container coordinates.</param>
		/// <param name="clipRect">Clip container coordinates.</param>
		/// <param name="textAlign">Text align options for paragraphs.</param>
		public TextLayout(SelneNo.RectangleF containerRect, SelneNo.RectangleF clipRect, SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags textAlign)
		{
			this.clipRect = clipRect;
			this.containerRect = containerRect;
			verticalAlign = textAlign;
		}
		/// <summary>
		/// Prepares text painter for drawing text starting from this paragraph.
		/// </summary>
		/// <param name="origin">XY coordinates of the paragraph start.</param>
		/// <param name="lineSpacing">Sets a line spacing (common for all paragraphs).</param>
		/// <param name="align">Text align for current paragraph.</param>
		public void StartLine(SelneNo.PointF origin, float lineSpacing, SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags align)
		{
			cursor = origin;
			lineAlign = align;
			// Line spacing seeds both the line width and the indent, so the first line starts
			// indented by it and wraps earlier by the same amount.
			lineWidth = (int)lineSpacing;
			indent = lineSpacing;
			currentLine = new OdTextRenderer.TextLine();
			lines.Add(currentLine);
			firstLineIndex = this.lines.Count - 1;
		}
		/// <summary>
		/// Appends text runs to the current paragraph.
		/// </summary>
		public void AppendRuns(string text, FontSpec fontSpec, int color, int scalePercent, float leftMargin, bool wrap)
		{
			ArgbColor textColor;
			// Percent becomes a factor, for example 150 gives 1.5; only heights are scaled, widths
			// stay as measured.
			double scale = scalePercent / 100d;
			textColor = new ArgbColor(color);
			ArgbColor underlineColor = ((int)fontSpec.Style & UnderlineFlag) != 0 ? textColor : ArgbColor.Transparent;
			foreach (string word in Regex.Split(text, StringDecoder.DecodeString(312969166)))
			{
				if (word != null)
				{
					SelneNo.SizeF size = GeometryConverter2.FromDrawing(fontSpec.MeasureString(word));
					size.Height = (int)System.Math.Round((double)size.Height * scale);
					// A word taller than the clip area widens the clip to the container and falls
					// back to a height derived from the font ascent.
					if (size.Height > clipRect.Height)
					{
						clipRect = containerRect;
						size.Height = (int)System.Math.Round((double)(fontSpec.AscentPoints / 1.333f));
					}

					if (wrap && size.Width + lineWidth > System.Math.Round((double)clipRect.Width) && lineWidth != 0)
					{
						currentLine = new OdTextRenderer.TextLine();
						lines.Add(currentLine);
						lineWidth = 0;
					}

					// The first run of a line moves the cursor down by its height and back to the
					// clip's left edge plus the margin and any pending indent.
					if (currentLine.runs.Count == 0)
					{
						cursor.Y += size.Height;
						cursor.X = clipRect.X + leftMargin + indent;
						indent = 0;
					}

					TextShape2 run = new TextShape2(fontSpec, textColor, underlineColor, GeometryConverter2.ToDrawing(cursor), word, GeometryConverter2.ToDrawing(size), 0f);
					currentLine.runs.Add(run);
					// Both width and cursor advance by the truncated width, so fractional widths
					// are dropped per word.
					lineWidth += (int)size.Width;
					cursor.X += (int)size.Width;
				}
			}
		}
		/// <summary>
		/// Gets the position of the next paragraph.
		/// </summary>
		public SelneNo.PointF FinishAndGetCursor()
		{
			AlignPendingLines();
			return cursor;
		}
		/// <summary>
		/// Gets current paragraph commands for a text painting.
		/// </summary>
		/// <returns>Commands for a text painting.</returns>
		public CompositeShape BuildShapes()
		{
			CompositeShape shapes = new CompositeShape();
			// With no lines the result is an empty group and no vertical alignment happens.
			if (lines.Count == 0)
			{
				return shapes;
			}

			AlignVertically();
			foreach (OdTextRenderer.TextLine line in lines)
			{
				foreach (TextShape2 run in line.runs)
				{
					shapes.AddChild(run);
				}
			}

			// Clearing the lines means a later call starts from an empty layout.
			lines.Clear();
			return shapes;
		}
		private void AlignPendingLines()
		{
			for (int index = firstLineIndex; index < lines.Count; index++)
			{
				AlignLine(lines[index]);
			}
		}
		private void AlignLine(OdTextRenderer.TextLine line)
		{
			// Center takes precedence over Justify, and Justify over Right; with none of them set
			// the line stays left-aligned.
			SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags align = lineAlign;
			if ((align & SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Center) == SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Center)
			{
				line.CenterRuns(clipRect.Width);
				return;
			}

			if ((align & SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Justify) == SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Justify)
			{
				System.Collections.Generic.List<OdTextRenderer.TextLine> allLines = lines;
				// Justify stretches every line but the last, and a one-line paragraph is left as
				// placed.
				if (allLines.Count > 1 && allLines[allLines.Count - 1] != line)
				{
					line.JustifyRuns(clipRect.Width);
					return;
				}

			}
			else
			{
				if ((align & SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Right) == SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Right)
				{
					line.AlignRightRuns(clipRect.Width);
				}
			}
		}
		private void AlignVertically()
		{
			// Baseline is handled by centering the block in the clip height, Bottom by pushing it
			// down, and any other value leaves it at the top.
			if ((verticalAlign & SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Baseline) == SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Baseline)
			{
				AlignMiddle();
				return;
			}

			if ((verticalAlign & SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Bottom) == SelneNo.FileFormats.OpenDocument.Enums.OdTextAlignModeFlags.Bottom)
			{
				AlignBottom();
			}
		}
		private void AlignMiddle()
		{
			float height = clipRect.Height;
			// Used height runs from the clip top to the cursor: top 10, height 100 and cursor 70
			// give an offset of 20.
			float usedHeight = cursor.Y - clipRect.Top;
			float offset = (height - usedHeight) / 2;
			foreach (OdTextRenderer.TextLine line in lines)
			{
				line.OffsetRuns(0, offset);
			}
		}
		private void AlignBottom()
		{
			float height = clipRect.Height;
			// Used height is measured from the clip top, e.g. top 10, height 100 and cursor
			// 70 give an offset of 40.
			float usedHeight = cursor.Y - clipRect.Top;
			float offset = height - usedHeight;
			foreach (OdTextRenderer.TextLine line in lines)
			{
				line.OffsetRuns(0, offset);
			}
		}
	}
}
