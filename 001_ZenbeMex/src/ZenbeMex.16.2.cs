/// <summary>
/// Holds several unrelated helpers. The main one is a reader for metafile-style drawing records.
/// After it checks a header, it reads records one at a time from a shared context and turns each
/// into a shape on the clip path, or into a change to the view transform or clip state. Around it
/// sit a wrapper that chooses between several key-identifier node forms, a field command that
/// reformats or writes a field result, rectangle and point extension helpers, a handler that
/// reports an error and then throws, and a plain holder for a caption, timestamp and paragraph
/// collection.
/// </summary>
internal sealed class CertificateTemplate2 : FilteredSelector
{
	internal CertificateTemplate2() : base(StringTable2.Lookup(-2076441274), true, ValueKind3.cjgg, ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.cjix, ValueKind3.cjiy, ValueKind3.cjiz }))
	{
	}
}

internal sealed class KeyIdentifierWrapper : NodeBase2, Asn1Tagged
{
	/// <summary>
	/// Either the key-identifier node passed in directly or a CurveFactory built around an
	/// identifier or byte source. IsTagged and GetUnderlying both decide their result from the
	/// runtime type of this field.
	/// </summary>
	private readonly NodeBase2 inner;

	public KeyIdentifierWrapper(TwoPartValue keyIdentifier)
	{
		inner = keyIdentifier ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077929282));
	}

	public KeyIdentifierWrapper(Identifier2 identifier)
	{
		// The identifier is wrapped in a CurveFactory with false and 0, so inner is never the raw
		// identifier here.
		inner = new CurveFactory(false, 0, (NodeBase2)identifier);
	}

	[System.Obsolete("Use constructor taking a 'SubjectKeyIdentifier' instead")]
	public KeyIdentifierWrapper(ByteSource2 bytes)
	{
		inner = new CurveFactory(false, 0, (NodeBase2)bytes);
	}

	[System.Obsolete("Will be removed")]
	public KeyIdentifierWrapper(AsnObject asnObject)
	{
		inner = asnObject ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077929301));
	}

	/// <summary>
	/// Tries each accepted form in a fixed order and returns the first match, so an object that
	/// fits several forms takes the earliest branch. The order is: an existing wrapper is returned
	/// as is; then TwoPartValue.FromFug; then a SourceStream whose acfb(0) is true, read as an
	/// identifier; then a ByteSource2; then an AsnObject. Anything else gives null rather than an
	/// exception; only a null argument throws.
	/// </summary>
	public static KeyIdentifierWrapper FromObject(NodeBase2 obj)
	{
		if (obj == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077929312));
		}
		KeyIdentifierWrapper wrapper = obj as KeyIdentifierWrapper;
		if (wrapper != null)
		{
			return wrapper;
		}
		TwoPartValue twoPart = TwoPartValue.FromFug(obj);
		if (twoPart != null)
		{
			return new KeyIdentifierWrapper(twoPart);
		}
		SourceStream source = SourceStream.acex(obj);
		// The SourceStream branch is taken only when acfb(0) also holds. Otherwise the object
		// falls through to the byte-source and AsnObject checks.
		if (source != null && source.acfb(0))
		{
			return new KeyIdentifierWrapper(Identifier2.FromPrimitive(source, false));
		}
		ByteSource2 bytes = obj as ByteSource2;
		if (bytes != null)
		{
			return new KeyIdentifierWrapper(bytes);
		}
		AsnObject asnObject = obj as AsnObject;
		if (asnObject != null)
		{
			return new KeyIdentifierWrapper(asnObject);
		}
		return null;
	}

	public bool IsTagged()
	{
		return inner is SourceStream;
	}

	/// <summary>
	/// A SourceStream inner is turned back into a ByteSource2 through cqyu. Every other inner goes
	/// through TwoPartValue.FromObject, so the result's type depends on which constructor built
	/// this wrapper.
	/// </summary>
	public NodeBase2 GetUnderlying()
	{
		SourceStream source = inner as SourceStream;
		if (source != null)
		{
			return ByteSource2.cqyu(source, false);
		}
		return TwoPartValue.FromObject(inner);
	}

	public override AsnObject ToStructure()
	{
		return inner.ToStructure();
	}
}

internal sealed class EmfRecordReader
{
	/// <summary>
	/// Created once per reader from the shared context. Each fill handler calls dweo on it before
	/// use and then passes it to the shape factory; draw handlers pass null instead.
	/// </summary>
	private readonly sae paintState;
	/// <summary>
	/// Absolute stream offset where record processing stops. It is set only by ReadHeader and is
	/// clamped to the stream length there.
	/// </summary>
	private int endPosition;
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly FieldStateReader context;
	/// <summary>
	/// Taken from the data reader's base stream in ReadHeader, so it is null until a header has
	/// been read successfully.
	/// </summary>
	private System.IO.Stream stream;
	private readonly xdc objectReader;
	/// <summary>
	/// Set to false at the start of each run and to true only when a GetDC record is seen. Callers
	/// read it through IsEof after ProcessRecords.
	/// </summary>
	private bool isEof;

	public EmfRecordReader(FieldStateReader reader)
	{
		context = reader;
		paintState = new sae(context);
		objectReader = new xdc(context);
	}

	public bool IsEof()
	{
		return isEof;
	}

	/// <summary>
	/// Runs the whole loop. It reads the header first and returns at once if the header is
	/// rejected, leaving isEof unchanged. For each record it calls bbqd on the record state, checks
	/// the value from bbqj, dispatches, and then calls bbqe. The loop ends on the end offset, a
	/// stop request, a truncated record, or an EndOfFile record.
	/// </summary>
	public void ProcessRecords(bool stopOnRequest)
	{
		if (!ReadHeader())
		{
			return;
		}
		isEof = false;
		while (stream.Position < endPosition)
		{
			// The single & evaluates both operands, and the stop request counts only when
			// stopOnRequest is true. The second test stops when fewer than 8 bytes are left. For
			// example, at position 96 in a stream of length 100, 96 + 8 = 104 is greater than 100,
			// so the loop ends.
			if (context.essi() & stopOnRequest || stream.Position + 8L > stream.Length)
			{
				break;
			}
			GetRecordState().bbqd();
			// A bbqj value below 8 ends processing before dispatch. ProcessRecord returning false,
			// which only EndOfFile does, also ends the loop and skips the bbqe call for that
			// record.
			if (GetRecordState().bbqj() < 8 || !ProcessRecord())
			{
				break;
			}
			GetRecordState().bbqe();
		}
	}

	/// <summary>
	/// Reads two Int32 values: a size, then a signature that must equal the fixed constant. Either
	/// test failing returns false with the stream already advanced by what was read.
	/// </summary>
	private bool ReadHeader()
	{
		int size = GetDataReader().ReadInt32();
		if (size < 4)
		{
			return false;
		}
		int signature = GetDataReader().ReadInt32();
		if (726027589 != signature)
		{
			return false;
		}
		stream = GetDataReader().BaseStream;
		// The end offset is counted from the position after both reads, minus 4. If the header
		// starts at 0 with size 100, the position is 8 and the end is 8 + 100 - 4 = 104. A stream
		// of only 90 bytes then clamps the end to 90.
		endPosition = (int)(stream.Position + size - 4L);
		if (endPosition > stream.Length)
		{
			endPosition = (int)stream.Length;
		}
		return true;
	}

	/// <summary>
	/// Maps each record action to its handler and returns true for every action except EndOfFile.
	/// The explicitly listed comment, multi-format and rendering-setting actions are consumed with
	/// no effect. Any unlisted action is handed to context.essa before returning true.
	/// </summary>
	private bool ProcessRecord()
	{
		switch (GetRecordState().bbqh())
		{
		case RecordAction.Header:
			ProcessHeaderRecord();
			break;
		case RecordAction.EndOfFile:
			return false;
		case RecordAction.GetDC:
			// GetDC does not stop the loop; it only sets the flag that IsEof reports.
			isEof = true;
			break;
		case RecordAction.SetWorldTransform:
			ProcessSetWorldTransform();
			break;
		case RecordAction.ResetWorldTransform:
			// Passing null with MatrixOrderMode.Reset is how the world transform reset is
			// expressed to the view.
			GetClipController().GetView().aofd(null, MatrixOrderMode.Reset);
			break;
		case RecordAction.MultiplyWorldTransform:
			ProcessMultiplyWorldTransform();
			break;
		case RecordAction.TranslateWorldTransform:
			ProcessTranslateWorldTransform();
			break;
		case RecordAction.ScaleWorldTransform:
			ProcessScaleWorldTransform();
			break;
		case RecordAction.RotateWorldTransform:
			ProcessRotateWorldTransform();
			break;
		case RecordAction.SetPageTransform:
			ProcessSetPageTransform();
			break;
		case RecordAction.Clear:
			ProcessClear();
			break;
		case RecordAction.FillRects:
			ProcessFillRects();
			break;
		case RecordAction.DrawRects:
			ProcessDrawRects();
			break;
		case RecordAction.FillPolygon:
			ProcessFillPolygon();
			break;
		case RecordAction.DrawLines:
			ProcessDrawLines();
			break;
		case RecordAction.FillPath:
			ProcessFillPath();
			break;
		case RecordAction.DrawPath:
			ProcessDrawPath();
			break;
		case RecordAction.FillEllipse:
			ProcessFillEllipse();
			break;
		case RecordAction.DrawEllipse:
			ProcessDrawEllipse();
			break;
		case RecordAction.FillPie:
			ProcessFillPie();
			break;
		case RecordAction.DrawPie:
			ProcessDrawPie();
			break;
		case RecordAction.DrawArc:
			ProcessDrawArc();
			break;
		case RecordAction.DrawBeziers:
			ProcessDrawBeziers();
			break;
		case RecordAction.DrawCurve:
			ProcessDrawCurve();
			break;
		case RecordAction.FillClosedCurve:
			ProcessFillClosedCurve();
			break;
		case RecordAction.DrawClosedCurve:
			ProcessDrawClosedCurve();
			break;
		case RecordAction.DrawString:
			ProcessDrawString();
			break;
		case RecordAction.DrawDriverString:
			ProcessDrawDriverString();
			break;
		case RecordAction.DrawImage:
			ProcessDrawImage();
			break;
		case RecordAction.DrawImagePoints:
			ProcessDrawImagePoints();
			break;
		case RecordAction.FillRegion:
			ProcessFillRegion();
			break;
		case RecordAction.Object:
			objectReader.eyuq();
			break;
		case RecordAction.ResetClip:
			GetClipController().ResetClip();
			break;
		case RecordAction.SetClipRect:
			ProcessSetClipRect();
			break;
		case RecordAction.SetClipPath:
			ProcessSetClipPath();
			break;
		case RecordAction.SetClipRegion:
			ProcessSetClipRegion();
			break;
		case RecordAction.OffsetClip:
			ProcessOffsetClip();
			break;
		case RecordAction.Save:
			ProcessSave();
			break;
		case RecordAction.Restore:
			ProcessRestore();
			break;
		case RecordAction.BeginContainer:
			ProcessBeginContainer();
			break;
		case RecordAction.BeginContainerNoParams:
			ProcessBeginContainerNoParams();
			break;
		case RecordAction.EndContainer:
			ProcessEndContainer();
			break;
		case RecordAction.Comment:
			break;
		case RecordAction.MultiFormatStart:
			break;
		case RecordAction.MultiFormatSection:
			break;
		case RecordAction.MultiFormatEnd:
			break;
		case RecordAction.SetRenderingOrigin:
			break;
		case RecordAction.SetAntiAliasMode:
			break;
		case RecordAction.SetTextRenderingHint:
			break;
		case RecordAction.SetTextContrast:
			break;
		case RecordAction.SetInterpolationMode:
			break;
		case RecordAction.SetPixelOffsetMode:
			break;
		case RecordAction.SetCompositingMode:
			break;
		case RecordAction.SetCompositingQuality:
			break;
		case RecordAction.SerializableObject:
			break;
		case RecordAction.SetTSGraphics:
			break;
		case RecordAction.SetTSClip:
			break;
		default:
			context.essa(GetRecordState().bbqh());
			break;
		}
		return true;
	}

	/// <summary>
	/// Skips two Int32 fields, then passes the next two UInt32 values, widened to double, to bdgr
	/// and bdgs on the context's essh object. The reads must stay in this order.
	/// </summary>
	private void ProcessHeaderRecord()
	{
		GetDataReader().ReadInt32();
		GetDataReader().ReadInt32();
		context.essh().bdgr((double)GetDataReader().ReadUInt32());
		context.essh().bdgs((double)GetDataReader().ReadUInt32());
	}

	/// <summary>
	/// Each container and save/restore handler reads one Int32 stack index and forwards it to the
	/// matching clip controller method. The index pairs a begin or save with its later end or
	/// restore.
	/// </summary>
	private void ProcessEndContainer()
	{
		int stackIndex = GetDataReader().ReadInt32();
		GetClipController().ClearTransform(stackIndex);
	}

	private void ProcessBeginContainerNoParams()
	{
		int stackIndex = GetDataReader().ReadInt32();
		GetClipController().ResetTransform(stackIndex);
	}

	private void ProcessBeginContainer()
	{
		// The destination rectangle comes first in the data and the source second. ApplyTransform
		// receives them in the opposite order, source then destination.
		System.Drawing.RectangleF destination = GetDataReader().bgwu();
		System.Drawing.RectangleF source = GetDataReader().bgwu();
		int stackIndex = GetDataReader().ReadInt32();
		GetClipController().ApplyTransform(stackIndex, source, destination);
	}

	private void ProcessRestore()
	{
		int stackIndex = GetDataReader().ReadInt32();
		GetClipController().ApplyZoom(stackIndex);
	}

	private void ProcessSave()
	{
		int stackIndex = GetDataReader().ReadInt32();
		GetClipController().ApplyOffset(stackIndex);
	}

	private void ProcessOffsetClip()
	{
		float dx = GetDataReader().ReadSingle();
		float dy = GetDataReader().ReadSingle();
		System.Drawing.SizeF offset = new System.Drawing.SizeF(dx, dy);
		GetClipController().ScaleClip(offset);
	}

	private void ProcessSetClipRegion()
	{
		// Both the object id, from bits 8 to 15, and the combine mode, from bits 4 to 7, come from
		// the value returned by bbqf, not from the data stream. Clip region and clip path records
		// therefore read nothing further from the stream.
		int objectId = GetRecordState().bbqf().cczm(8, 15);
		System.Drawing.Drawing2D.CombineMode combineMode = (System.Drawing.Drawing2D.CombineMode)GetRecordState().bbqf().cczm(4, 7);
		GetClipController().IntersectShape(objectId, combineMode);
	}

	private void ProcessSetClipPath()
	{
		int objectId = GetRecordState().bbqf().cczm(8, 15);
		System.Drawing.Drawing2D.CombineMode combineMode = (System.Drawing.Drawing2D.CombineMode)GetRecordState().bbqf().cczm(4, 7);
		GetClipController().ClipToShape(objectId, combineMode);
	}

	private void ProcessSetClipRect()
	{
		// Only the rectangle comes from the data stream. The combine mode is still taken from bits
		// 4 to 7 of the bbqf value.
		System.Drawing.RectangleF rect = GetDataReader().bgwu();
		System.Drawing.Drawing2D.CombineMode combineMode = (System.Drawing.Drawing2D.CombineMode)GetRecordState().bbqf().cczm(4, 7);
		GetClipController().ClipToRectangle(rect, combineMode);
	}

	/// <summary>
	/// <para>
	/// Processes DrawImage.
	/// </para>
	/// </summary>
	private void ProcessDrawImage()
	{
		// A missing image object returns before any data is read, so the rest of this record's
		// bytes stay unread here.
		olp image = this.GetImage(GetRecordState().bbqf().cczm());
		if (image == null)
		{
			return;
		}
		// Skips one Int32, then reads the unit and the source rectangle. The destination rectangle
		// may be 16-bit or float depending on cczp.
		GetDataReader().ReadInt32();
		NodeKindCode unit = GetDataReader().ReadKind();
		System.Drawing.RectangleF sourceRect = GetDataReader().bgwu();
		System.Drawing.RectangleF destinationRect = ReadRect();
		ShapeGroup shape = GetShapeFactory().CreateShapeFromRectangle(image, sourceRect, unit, destinationRect);
		GetClipController().GetClipPath().awxl(shape);
	}

	/// <summary>
	/// <para>
	/// Processes DrawImage.
	/// </para>
	/// </summary>
	private void ProcessDrawImagePoints()
	{
		olp image = this.GetImage(GetRecordState().bbqf().cczm());
		if (image == null)
		{
			return;
		}
		GetDataReader().ReadInt32();
		NodeKindCode unit = GetDataReader().ReadKind();
		System.Drawing.RectangleF sourceRect = GetDataReader().bgwu();
		// Reads the point count, then hands both cczo and cczp to the point reader, which decides
		// how each point is encoded.
		int count = GetDataReader().ReadInt32();
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, GetRecordState().bbqf().cczo(), GetRecordState().bbqf().cczp());
		ShapeGroup shape = GetShapeFactory().CreateShapeFromPoints(image, sourceRect, unit, points);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillRegion()
	{
		int objectId = GetRecordState().bbqf().cczm(8, 15);
		// Fills the path object named by bits 8 to 15 of the bbqf value, using the shared paint
		// state after dweo.
		paintState.dweo();
		GetClipController().GetClipPath().awxl(GetShapeFactory().GetPathByIndex(objectId, paintState));
	}

	/// <summary>
	/// <para>
	/// The lookup image.
	/// </para>
	/// </summary>
	private olp GetImage(int objectId)
	{
		// Looks up the object id through ahja on the context's object table. A null result makes
		// both image handlers return early.
		return GetObjectTable().ahja(objectId);
	}

	/// <summary>
	/// <para>
	/// Implements the DrawString method.
	/// </para>
	/// </summary>
	private void ProcessDrawString()
	{
		// The data layout is format id, text length, layout rectangle, then the text itself, read
		// as length characters through bgwr. The font id comes from the bbqf value, not the
		// stream.
		paintState.dweo();
		int formatId = GetDataReader().ReadInt32();
		int length = GetDataReader().ReadInt32();
		System.Drawing.RectangleF layoutRect = GetDataReader().bgwu();
		string text = GetDataReader().bgwr(length);
		int fontId = GetRecordState().bbqf().cczm();
		ShapeGroup shape = GetShapeFactory().CreateTextShape(text, layoutRect, formatId, paintState, fontId);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawDriverString()
	{
		int glyphCount;
		mmb font;
		FontBase fontBase;
		cze options;
		string text;
		// A font id that resolves to no font returns before any data is read. When the font is
		// found, it is converted once through cwuv and then used both for glyph-to-text mapping
		// and for building the glyph run.
		int fontId = GetRecordState().bbqf().cczm();
		font = GetObjectTable().ahiy(fontId);
		if (font == null)
		{
			return;
		}
		fontBase = font.cwuv(context);
		paintState.dweo();
		options = (cze)GetDataReader().ReadInt32();
		// Any positive Int32 here means a transform follows the glyph positions; zero or negative
		// uses a new default TransformMatrix.
		bool hasMatrix = GetDataReader().ReadInt32() > 0;
		glyphCount = GetDataReader().ReadInt32();
		int[] glyphs;
		// With CmapLookup set, the glyph entries are read directly as characters. Without it they
		// are read as glyph indices and turned into text through the font's glyph table. Both
		// paths read glyphCount entries, so the positions that follow line up either way.
		if ((options & cze.CmapLookup) != 0)
		{
			text = GetDataReader().bgwr(glyphCount);
		}
		else
		{
			glyphs = GetDataReader().bgwp(glyphCount);
			text = GetText(fontBase, glyphs);
		}
		System.Drawing.PointF[] positions = GetDataReader().bgwt(glyphCount);
		TransformMatrix matrix = hasMatrix ? GetDataReader().bgxb() : new TransformMatrix();
		ShapeGroup shape = TextShapeFactory.BuildGlyphRun(text, fontBase, positions, paintState, options, matrix);
		GetClipController().GetClipPath().awxl(shape);
	}

	/// <summary>
	/// <para>
	/// The get text.
	/// </para>
	/// </summary>
	private static string GetText(FontBase font, int[] glyphs)
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		foreach (int glyph in glyphs)
		{
			// Each glyph index is looked up through the font's glyph table and appended as one
			// code point. The text therefore has one code point per glyph, in glyph order.
			UnicodeHelper2.AppendCodePoint(builder, font.cfvr().adbx().bhku(glyph).aoon());
		}
		return builder.ToString();
	}

	private void ProcessDrawBeziers()
	{
		int penId = GetRecordState().bbqf().cczm();
		int count = GetDataReader().ReadInt32();
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, GetRecordState().bbqf().cczo(), GetRecordState().bbqf().cczp());
		// Every draw handler passes the pen id and a null paint state. Every fill handler passes
		// int.MaxValue as the pen id together with the paint state prepared by dweo.
		Drawable shape = GetShapeFactory().CreateSimplePathShape(points, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawArc()
	{
		int penId = GetRecordState().bbqf().cczm();
		float startAngle = GetDataReader().ReadSingle();
		float sweepAngle = GetDataReader().ReadSingle();
		System.Drawing.RectangleF rect = ReadRect();
		Drawable shape = GetShapeFactory().CreateRectangleShape(rect, startAngle, sweepAngle, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	/// <summary>
	/// Reads one rectangle, using the 16-bit form whenever the bbqf value's cczp is true.
	/// </summary>
	private System.Drawing.RectangleF ReadRect()
	{
		return ReadRect(GetRecordState().bbqf().cczp());
	}

	private void ProcessDrawCurve()
	{
		int offset, segments, count;
		int penId = GetRecordState().bbqf().cczm();
		float tension = GetDataReader().ReadSingle();
		offset = GetDataReader().ReadInt32();
		segments = GetDataReader().ReadInt32();
		count = GetDataReader().ReadInt32();
		// Skips the record when the requested segments run past the points. For example, offset 2,
		// segments 3 and count 5 give 2 + 3 + 1 = 6, which is greater than 5, so nothing is read
		// or added.
		if (offset + segments + 1 > count)
		{
			return;
		}
		// Unlike the other point readers, this one passes false for the first encoding flag
		// instead of cczo.
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, false, GetRecordState().bbqf().cczp());
		Drawable shape = GetShapeFactory().CreatePathShape(points, offset, segments, tension, penId);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawClosedCurve()
	{
		int penId = GetRecordState().bbqf().cczm();
		float tension = GetDataReader().ReadSingle();
		int count = GetDataReader().ReadInt32();
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, GetRecordState().bbqf().cczo(), GetRecordState().bbqf().cczp());
		Drawable shape = GetShapeFactory().CreateScaledPathShape(points, tension, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillClosedCurve()
	{
		Drawable shape;
		DrawingShape drawingShape;
		// Bit 2 of the bbqf value picks Winding when set and Alternate otherwise. The fill mode is
		// applied only when the factory returns a DrawingShape.
		System.Drawing.Drawing2D.FillMode fillMode = GetRecordState().bbqf().cczm(2) ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate;
		paintState.dweo();
		float tension = GetDataReader().ReadSingle();
		int count = GetDataReader().ReadInt32();
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, GetRecordState().bbqf().cczo(), GetRecordState().bbqf().cczp());
		shape = GetShapeFactory().CreateScaledPathShape(points, tension, int.MaxValue, paintState);
		drawingShape = shape as DrawingShape;
		if (drawingShape != null)
		{
			drawingShape.dbye().aegy(fillMode);
		}
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillPie()
	{
		paintState.dweo();
		float startAngle = GetDataReader().ReadSingle();
		float sweepAngle = GetDataReader().ReadSingle();
		System.Drawing.RectangleF rect = ReadRect();
		// Fill and draw pie both go through CreateRoundedRectangleShape with the start and sweep
		// angles. Fill passes int.MaxValue and the paint state; draw passes the pen id and null.
		Drawable shape = GetShapeFactory().CreateRoundedRectangleShape(rect, startAngle, sweepAngle, int.MaxValue, paintState);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawPie()
	{
		int penId = GetRecordState().bbqf().cczm();
		float startAngle = GetDataReader().ReadSingle();
		float sweepAngle = GetDataReader().ReadSingle();
		System.Drawing.RectangleF rect = ReadRect();
		Drawable shape = GetShapeFactory().CreateRoundedRectangleShape(rect, startAngle, sweepAngle, penId, null);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawEllipse()
	{
		int penId = GetRecordState().bbqf().cczm();
		System.Drawing.RectangleF rect = ReadRect();
		Drawable shape = GetShapeFactory().CreateSimpleRectangleShape(rect, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillEllipse()
	{
		paintState.dweo();
		System.Drawing.RectangleF rect = ReadRect();
		Drawable shape = GetShapeFactory().CreateSimpleRectangleShape(rect, int.MaxValue, paintState);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawPath()
	{
		// In this record the pen id is the first Int32 in the data stream. The path id comes from
		// the bbqf value, the reverse of the fill path record.
		int penId = GetDataReader().ReadInt32();
		int pathId = GetRecordState().bbqf().cczm();
		Drawable shape = GetShapeFactory().CreateShapeByIndex(pathId, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillPath()
	{
		paintState.dweo();
		int pathId = GetRecordState().bbqf().cczm();
		Drawable shape = GetShapeFactory().CreateShapeByIndex(pathId, int.MaxValue, paintState);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawLines()
	{
		int penId = GetRecordState().bbqf().cczm();
		int count = GetDataReader().ReadInt32();
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, GetRecordState().bbqf().cczo(), GetRecordState().bbqf().cczp());
		// Bit 2 of the bbqf value decides whether the line path is closed. Fill polygon always
		// passes true.
		bool closed = GetRecordState().bbqf().cczm(2);
		Drawable shape = GetShapeFactory().CreateClosedPathShape(points, closed, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillPolygon()
	{
		paintState.dweo();
		int count = GetDataReader().ReadInt32();
		System.Drawing.PointF[] points = GetPointReader().ReadPoints(count, GetRecordState().bbqf().cczo(), GetRecordState().bbqf().cczp());
		Drawable shape = GetShapeFactory().CreateClosedPathShape(points, true, int.MaxValue, paintState);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessFillRects()
	{
		paintState.dweo();
		int count = GetDataReader().ReadInt32();
		// The count is checked against the bytes left before any array is allocated. A negative or
		// oversized count returns with nothing read.
		if (!IsRectCountInRange(count))
		{
			return;
		}
		System.Drawing.RectangleF[] rects = ReadRects(count);
		Drawable shape = GetShapeFactory().CreateMultiRectangleShape(rects, int.MaxValue, paintState);
		GetClipController().GetClipPath().awxl(shape);
	}

	private void ProcessDrawRects()
	{
		int penId = GetRecordState().bbqf().cczm();
		int count = GetDataReader().ReadInt32();
		if (!IsRectCountInRange(count))
		{
			return;
		}
		System.Drawing.RectangleF[] rects = ReadRects(count);
		Drawable shape = GetShapeFactory().CreateMultiRectangleShape(rects, penId, (sae)null);
		GetClipController().GetClipPath().awxl(shape);
	}

	/// <summary>
	/// Each rectangle takes 8 bytes in the 16-bit form and 16 bytes otherwise. The room is measured
	/// up to the smaller of the end offset and the stream length. For example, with 40 bytes left,
	/// up to 5 compressed rectangles or 2 float rectangles pass the check.
	/// </summary>
	private bool IsRectCountInRange(int count)
	{
		long rectSize = GetRecordState().bbqf().cczp() ? 8L : 16L;
		long remaining = System.Math.Min((long)endPosition, stream.Length) - stream.Position;
		return count >= 0 && remaining >= 0 && count <= remaining / rectSize;
	}

	/// <summary>
	/// <para>
	/// Implements the GetRectangles method.
	/// </para>
	/// </summary>
	private System.Drawing.RectangleF[] ReadRects(int count)
	{
		System.Drawing.RectangleF[] rects = new System.Drawing.RectangleF[count];
		for (int i = 0; i < count; i++)
		{
			// Each rectangle re-reads cczp, so all rectangles in one record use the same encoding.
			rects[i] = ReadRect(GetRecordState().bbqf().cczp());
		}
		return rects;
	}

	/// <summary>
	/// <para>
	/// Implements the GetRect method.
	/// </para>
	/// </summary>
	private System.Drawing.RectangleF ReadRect(bool compressed)
	{
		if (compressed)
		{
			// Four Int16 values in the order left, top, width, height, widened to float.
			short left = GetDataReader().ReadInt16();
			short top = GetDataReader().ReadInt16();
			short width = GetDataReader().ReadInt16();
			short height = GetDataReader().ReadInt16();
			return new System.Drawing.RectangleF(left, top, width, height);
		}
		return GetDataReader().bgwu();
	}

	private void ProcessClear()
	{
		ColorValue2 color = GetDataReader().bgww();
		// The colour is read from the data and passed to awxm on the clip path, instead of adding
		// a shape.
		GetClipController().GetClipPath().awxm(color);
	}

	private void ProcessSetPageTransform()
	{
		// The page unit comes from the bbqf value through cczq. Only the scale is read from the
		// data stream.
		NodeKindCode unit = KindReader.ToKind(GetRecordState().bbqf().cczq());
		float scale = GetDataReader().ReadSingle();
		GetClipController().GetView().aofd(unit, scale);
	}

	private void ProcessRotateWorldTransform()
	{
		MatrixOrderMode order = GetMatrixOrder();
		float angle = GetDataReader().ReadSingle();
		TransformMatrix matrix = new TransformMatrix();
		// Builds a new matrix holding only the rotation. The order that matters for the view comes
		// from GetMatrixOrder, which is read before the angle.
		matrix.elfq(angle, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		GetClipController().GetView().aofd(matrix, order);
	}

	private void ProcessScaleWorldTransform()
	{
		MatrixOrderMode order = GetMatrixOrder();
		float scaleX = GetDataReader().ReadSingle();
		float scaleY = GetDataReader().ReadSingle();
		TransformMatrix matrix = new TransformMatrix();
		// The scale, translate and multiply handlers follow the same pattern: read the operands,
		// build or read a matrix, and apply it with the order from bit 2.
		matrix.elfq(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		GetClipController().GetView().aofd(matrix, order);
	}

	private void ProcessSetWorldTransform()
	{
		TransformMatrix matrix = ReadTransform();
		GetClipController().GetView().aofd(matrix, MatrixOrderMode.Replace);
	}

	private void ProcessTranslateWorldTransform()
	{
		MatrixOrderMode order = GetMatrixOrder();
		float dx = GetDataReader().ReadSingle();
		float dy = GetDataReader().ReadSingle();
		TransformMatrix matrix = new TransformMatrix();
		matrix.elfp(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		GetClipController().GetView().aofd(matrix, order);
	}

	private void ProcessMultiplyWorldTransform()
	{
		// Reading the matrix before GetMatrixOrder is harmless, because the order comes from the
		// bbqf value and not from the stream.
		TransformMatrix matrix = ReadTransform();
		MatrixOrderMode order = GetMatrixOrder();
		GetClipController().GetView().aofd(matrix, order);
	}

	/// <summary>
	/// Bit 2 of the bbqf value chooses Append when set and Prepend when clear.
	/// </summary>
	private MatrixOrderMode GetMatrixOrder()
	{
		if (GetRecordState().bbqf().cczm(2))
		{
			return MatrixOrderMode.Append;
		}
		return MatrixOrderMode.Prepend;
	}

	/// <summary>
	/// <para>
	/// The read transform.
	/// </para>
	/// </summary>
	private TransformMatrix ReadTransform()
	{
		return GetDataReader().bgxb();
	}

	/// <summary>
	/// These accessors fetch their objects from the context on every call rather than caching them.
	/// Each handler therefore sees whatever the context holds at that moment.
	/// </summary>
	public renrilio GetRecordState()
	{
		return context.essd();
	}

	public KindReader GetDataReader()
	{
		return context.esse();
	}

	protected PathDataReader GetPointReader()
	{
		return context.essg();
	}

	private ClipController GetClipController()
	{
		return context.essc();
	}

	private TextShapeFactory GetShapeFactory()
	{
		return context.esrz();
	}

	private azb GetObjectTable()
	{
		return context.essf();
	}
}

internal sealed class FieldFormatter : FieldCommandBase
{
	private readonly IContentSink contentSink;

	internal FieldFormatter(ZenbeMex.Fields.Field field)
		: base(field)
	{
		// The sink is fetched once, when the command is built, and may be null.
		contentSink = GetField().Format.ffck().aijx();
	}

	/// <summary>
	/// If the field's format accepts the evaluator built from the current result, a FieldReplacer
	/// updates the field. Otherwise the field's fevw value goes to the sink when there is one. In
	/// both cases, and even with no sink, fewr().chir() runs last.
	/// </summary>
	internal override void Execute()
	{
		NamedFieldEvaluator evaluator = new NamedFieldEvaluator(GetField().Result);
		FieldFormat format;
		if (GetField().Format.ffck(evaluator, out format))
		{
			FieldReplacer replacer = new FieldReplacer(GetField(), format);
			replacer.Update();
		}
		else if (contentSink != null)
		{
			contentSink.abkt(GetField().fevw());
		}
		GetField().fewr().chir();
	}
}

internal static class RectangleExtensions
{
	public static System.Drawing.RectangleF UnionAll<T>(this System.Collections.Generic.IEnumerable<T> source, System.Func<T, System.Drawing.RectangleF> selector)
	{
		// Folds from RectangleF.Empty through Union, so an empty sequence yields Empty and empty
		// items are ignored.
		return System.Linq.Enumerable.Aggregate(source, System.Drawing.RectangleF.Empty, (bounds, item) => Union(bounds, selector(item)));
	}

	public static System.Drawing.RectangleF UnionAll(this System.Collections.Generic.IReadOnlyList<Item2> items)
	{
		System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
		for (int i = 0; i < items.Count; i++)
		{
			bounds = Union(bounds, items[i].beqo());
		}
		return bounds;
	}

	public static System.Drawing.RectangleF Union(System.Drawing.RectangleF first, System.Drawing.RectangleF second)
	{
		// Treats an empty rectangle as the identity, and RectangleF.IsEmpty is true for zero or
		// negative width or height. For example, Union(Empty, (5,5,2,2)) gives (5,5,2,2), whereas
		// RectangleF.Union would stretch it to include the origin.
		return first.IsEmpty ? second : second.IsEmpty ? first : System.Drawing.RectangleF.Union(first, second);
	}

	/// <summary>
	/// Merges the intersection of two rectangles.
	/// </summary>
	public static System.Drawing.RectangleF Intersect(System.Drawing.RectangleF first, System.Drawing.RectangleF second)
	{
		// When either rectangle is empty, the other is returned unchanged rather than an empty
		// result. So Intersect(Empty, (1,1,3,3)) gives (1,1,3,3), and only two non-empty inputs
		// are truly intersected.
		return first.IsEmpty ? second : second.IsEmpty ? first : System.Drawing.RectangleF.Intersect(first, second);
	}

	public static System.Drawing.RectangleF UnionAllRects(this System.Collections.Generic.IEnumerable<System.Drawing.RectangleF> rects)
	{
		return UnionAll(rects, rect => rect);
	}

	public static System.Drawing.PointF Add(this System.Drawing.PointF first, System.Drawing.PointF second)
	{
		float x = first.X + second.X;
		float y = first.Y + second.Y;
		return new System.Drawing.PointF(x, y);
	}

	/// <summary>
	/// Gives the share of the second rectangle's area that the first covers. For first (0,0,10,10)
	/// and second (5,5,10,10), the overlap is 25 and the second's area is 100, so the result is
	/// 0.25. Disjoint rectangles give 0. A second rectangle with zero area divides by zero, giving
	/// NaN or infinity under float rules.
	/// </summary>
	public static float GetOverlapRatio(this System.Drawing.RectangleF first, System.Drawing.RectangleF second)
	{
		System.Drawing.RectangleF overlap = System.Drawing.RectangleF.Intersect(first, second);
		float overlapArea = overlap.Width * overlap.Height;
		float secondArea = second.Width * second.Height;
		return overlapArea / secondArea;
	}

	/// <summary>
	/// Rounds the position and size of the rectangle to the specified number of decimal places.
	/// </summary>
	/// <param name="decimals">The number of decimal places to round to.</param>
	/// <returns>A new RectangleF structure with rounded coordinates and dimensions.</returns>
	public static System.Drawing.RectangleF Round(this System.Drawing.RectangleF rect, int decimals)
	{
		// Each component is widened to double for Math.Round, which uses round-half-to-even by
		// default, and then narrowed back to float.
		return new System.Drawing.RectangleF
		{
			X = (float)System.Math.Round(rect.X, decimals),
			Y = (float)System.Math.Round(rect.Y, decimals),
			Width = (float)System.Math.Round(rect.Width, decimals),
			Height = (float)System.Math.Round(rect.Height, decimals)
		};
	}

	/// <summary>
	/// Sums Bounds widths. SumOfAltWidths does the same over ContentBounds, and an empty list gives
	/// 0 for both.
	/// </summary>
	public static float SumOfWidths(this System.Collections.Generic.IReadOnlyList<LayoutElement2> elements)
	{
		float total = 0.0f;
		foreach (LayoutElement2 element in elements)
		{
			total += element.Bounds().Width;
		}
		return total;
	}

	public static float SumOfAltWidths(this System.Collections.Generic.IReadOnlyList<LayoutElement2> elements)
	{
		float total = 0.0f;
		foreach (LayoutElement2 element in elements)
		{
			total += element.ContentBounds().Width;
		}
		return total;
	}

	/// <summary>
	/// <para>
	/// The get positive rectangle.
	/// </para>
	/// </summary>
	public static System.Drawing.RectangleF Normalize(this System.Drawing.RectangleF rect)
	{
		float width = System.Math.Abs(rect.Width);
		float height = System.Math.Abs(rect.Height);
		// Flips a negative size into a positive one and moves the origin so the same area is
		// covered. For example, X = 10 with Width = -4 becomes X = 6 with Width = 4; non-negative
		// sizes are unchanged.
		return new System.Drawing.RectangleF(rect.Width < 0 ? rect.X - width : rect.X, rect.Height < 0 ? rect.Y - height : rect.Y, width, height);
	}
}

internal sealed class FatalErrorHandler
{
	/// <summary>
	/// Reports the exception, writes a log entry, then throws a new InvalidOperationException
	/// without the original as inner exception. Callers never get control back from this method
	/// normally.
	/// </summary>
	public static void HandleFatal(System.Exception exception)
	{
		ErrorReporter2.edot(exception);
		Logger2.bkad().aogh(StringTable2.Lookup(-2076506102), 0, 0);
		throw new System.InvalidOperationException();
	}
}

internal sealed class ParagraphInfo2
{
	/// <summary>
	/// Plain storage with no checks. The getters return exactly what was last set, or the default
	/// value when nothing was set.
	/// </summary>
	private string caption;
	private System.DateTime timestamp;
	private ZenbeMex.ParagraphCollection paragraphs;

	internal string GetCaption()
	{
		return caption;
	}

	internal void SetCaption(string value)
	{
		caption = value;
	}

	internal System.DateTime GetTimestamp()
	{
		return timestamp;
	}

	internal void SetTimestamp(System.DateTime value)
	{
		timestamp = value;
	}

	internal ZenbeMex.ParagraphCollection GetParagraphs()
	{
		return paragraphs;
	}

	internal void SetParagraphs(ZenbeMex.ParagraphCollection value)
	{
		paragraphs = value;
	}
}
