/*
 * Translates vector paths into EMF path records through an EmfRecorder, rebuilds EMF comment
 * records from a binary stream, writes an image as an HTML canvas block, and writes two CAD
 * entities as DXF group codes. EmfPathWriter holds two pieces of state across calls: a per-figure
 * first-point flag that decides when a MoveTo is emitted, and a running bounds rectangle that
 * grows as shapes are written and is cleared only by Reset. WritePath walks figures, then shapes,
 * and dispatches each shape by type to a writer that records drawing calls and widens the bounds.
 * The HTML exporter checks its arguments, optionally wraps the canvas in page markup, and hands
 * the drawing itself to SvgExportVisitor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.ImageOptions;
using SelneNo.Shapes;
using PointF = SelneNo.PointF;
internal sealed class EmfPathWriter
{
	private readonly EmfRecorder recorder;

	private RectangleF bounds;

	/// <summary>
	/// Starts true so the first polygon or Bézier written emits a MoveTo; WritePath sets it back to
	/// true at the start of each figure.
	/// </summary>
	private bool isFirstPoint = true;

	public EmfPathWriter(EmfRecorder recorder)
	{
		this.recorder = recorder;
	}

	/// <summary>
	/// Returns true at most once until the flag is set again, so only the first point-based shape
	/// of a figure starts with a MoveTo and later shapes continue from the current point.
	/// </summary>
	private bool ConsumeFirstPoint()
	{
		bool isFirst = isFirstPoint;
		if (isFirst)
		{
			isFirstPoint = false;
		}
		return isFirst;
	}

	public void Reset()
	{
		isFirstPoint = false;
		bounds = RectangleF.Empty;
	}

	/// <summary>
	/// Bounds are not cleared here, so two calls without Reset in between return the union of both
	/// paths.
	/// </summary>
	public void ConvertPath(GraphicsPath path, out RectangleF pathBounds)
	{
		WritePath(path, recorder);
		pathBounds = bounds;
	}

	/// <summary>
	/// Works without the shared flag or bounds: closed figures are flattened into polygons, drawn,
	/// and collected for one fill, while open figures become polylines. Only closed figures count
	/// toward pathBounds.
	/// </summary>
	public void ConvertPathWithBounds(GraphicsPath path, out RectangleF pathBounds)
	{
		EmfRecorder target = recorder;
		target.AddRecord(new EmfBeginPath());
		List<Point[]> list = new List<Point[]>();
		foreach (Figure figure in path.Figures)
		{
			if (figure.IsClosed)
			{
				Point[] array = GeometryHelper2.FlattenFigure(figure);
				Rectangle rectangle = GeometryHelper3.GetUnion(array);
				target.DrawPolygon(array, rectangle);
				list.Add(array);
			}
			else
			{
				target.Polyline(GeometryHelper2.FlattenFigure(figure), Rectangle.Empty);
			}
		}
		Rectangle rectangle2 = GeometryHelper3.GetBoundingBox(list);
		pathBounds = (RectangleF)rectangle2;
		// The fill record is written only when at least one figure was closed; for a path of open
		// figures only, no fill is emitted.
		if (list.Count > 0)
		{
			target.FillPolyPolygon(list.ToArray(), rectangle2);
		}
		target.AddRecord(new EmfEndPath());
	}

	/// <summary>
	/// Returns null for an identity transform so callers can skip the transform and stroke records
	/// for shapes that need no projection.
	/// </summary>
	private static Matrix GetProjectionMatrix(RectangleProjectedShape shape)
	{
		System.Drawing.Drawing2D.Matrix matrix = MatrixFactory.CreateRotationMatrix(shape.LeftTop, shape.RightTop, shape.LeftBottom);
		if (!matrix.IsIdentity)
		{
			float[] elements = matrix.Elements;
			return new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
		}
		return null;
	}

	private void WritePath(GraphicsPath path, EmfRecorder target)
	{
		target.AddRecord(new EmfBeginPath());
		foreach (Figure figure in path.Figures)
		{
			// Resetting per figure makes each figure start with its own MoveTo, not continue from
			// the previous figure's last point.
			isFirstPoint = true;
			foreach (Shape shape in figure.Shapes)
			{
				WriteShape(shape, target);
			}
			if (figure.IsClosed)
			{
				target.CloseFigure2();
			}
		}
		target.AddRecord(new EmfEndPath());
	}

	/// <summary>
	/// CurveShape is tested before BezierShape, and text shapes are skipped without output. Any
	/// other type, and null as well because every test fails, throws ArgumentException.
	/// </summary>
	private void WriteShape(Shape shape, EmfRecorder target)
	{
		CurveShape curveShape = shape as CurveShape;
		if (curveShape != null)
		{
			WriteCurve(curveShape, target);
			return;
		}
		BezierShape bezierShape = shape as BezierShape;
		if (bezierShape != null)
		{
			WriteBezier(bezierShape, target);
			return;
		}
		if (shape is PolygonShape)
		{
			WritePolygon((PolygonShape)shape, target);
			return;
		}
		if (shape is TextShape)
		{
			return;
		}
		if (shape is ArcShape)
		{
			WriteArc((ArcShape)shape, target);
			return;
		}
		if (shape is PieShape)
		{
			WritePie((PieShape)shape, target);
			return;
		}
		if (shape is EllipseShape)
		{
			WriteEllipse((EllipseShape)shape, target);
			return;
		}
		if (shape is RectangleShape)
		{
			WriteRectangle((RectangleShape)shape, target);
			return;
		}
		throw new ArgumentException(shape?.ToString());
	}

	private void WritePolygon(PolygonShape shape, EmfRecorder target)
	{
		PointF[] points = shape.Points;
		if (ConsumeFirstPoint())
		{
			Point point = GeometryConverter.RoundToPoint(points[0]);
			target.MoveTo(point.X, point.Y);
		}
		Point[] array = GeometryConverter.RoundToPoints(points, 0);
		Rectangle rectangle = GeometryHelper3.GetUnion(array);
		// The union rectangle is not passed to PolylineTo, which gets Rectangle.Empty; it is kept
		// only in the accumulated bounds.
		target.PolylineTo(array, Rectangle.Empty);
		UnionBounds(rectangle);
	}

	private void WriteCurve(CurveShape shape, EmfRecorder target)
	{
		// A cardinal curve is turned into Bézier control points using its tension, and WriteBezier
		// then handles it, so it shares the same first-point and bounds logic.
		PointF[] bezierPoints = GeometryConverter2.FromDrawing(CurveGeometry.ToBezierPoints(shape.Points.ToGdiPoints(), false, shape.Tension));
		BezierShape bezierShape = new BezierShape
		{
			Points = bezierPoints,
			IsClosed = shape.IsClosed
		};
		WriteBezier(bezierShape, target);
	}

	private void WriteBezier(BezierShape shape, EmfRecorder target)
	{
		PointF[] points = shape.Points;
		if (ConsumeFirstPoint())
		{
			Point point = GeometryConverter.RoundToPoint(points[0]);
			target.MoveTo(point.X, point.Y);
		}
		Point[] array = GeometryConverter.RoundToPoints(points, 1);
		Rectangle rectangle = GeometryHelper3.GetUnion(array);
		target.DrawLines(array);
		UnionBounds(rectangle);
	}

	/// <summary>
	/// When a projection matrix exists, the current figure is closed and the matrix is appended to
	/// the world transform before drawing, and the path is stroked afterwards. Axis-aligned shapes
	/// skip all three steps.
	/// </summary>
	private void WriteArc(ArcShape shape, EmfRecorder target)
	{
		Matrix matrix = GetProjectionMatrix(shape);
		if (matrix != null)
		{
			target.CloseFigure();
			target.ModifyWorldTransform(matrix, MatrixOrder.Append);
		}
		Rectangle rectangle = GeometryConverter.RoundToRectangle(shape.Bounds, MidpointRounding.ToEven);
		// The recorder callback receives the sweep angle before the chord record is written;
		// WritePie does the same before its pie record.
		target.GetCallback()(shape.SweepAngle);
		target.DrawChord(rectangle, shape.StartAngle, shape.SweepAngle);
		if (matrix != null)
		{
			target.StrokePath();
		}
		UnionBounds(rectangle);
	}

	private void WritePie(PieShape shape, EmfRecorder target)
	{
		Rectangle rectangle = GeometryConverter.RoundToRectangle(shape.Bounds, MidpointRounding.ToEven);
		Matrix matrix = GetProjectionMatrix(shape);
		if (matrix != null)
		{
			target.CloseFigure();
			target.ModifyWorldTransform(matrix, MatrixOrder.Append);
		}
		target.GetCallback()(shape.SweepAngle);
		target.DrawPie(rectangle, shape.StartAngle, shape.SweepAngle);
		if (matrix != null)
		{
			target.StrokePath();
		}
		UnionBounds(rectangle);
	}

	private void WriteEllipse(EllipseShape shape, EmfRecorder target)
	{
		Matrix matrix = GetProjectionMatrix(shape);
		if (matrix != null)
		{
			target.CloseFigure();
			target.ModifyWorldTransform(matrix, MatrixOrder.Append);
		}
		Rectangle rectangle = GeometryConverter.RoundToRectangle(shape.Bounds, MidpointRounding.ToEven);
		target.DrawEllipse(rectangle);
		if (matrix != null)
		{
			target.StrokePath();
		}
		UnionBounds(rectangle);
	}

	private void WriteRectangle(RectangleShape shape, EmfRecorder target)
	{
		PointF pointF;
		// Corners are truncated by the int cast, while the bounds use Rectangle.Round. For
		// example, a corner X of 2.7 becomes 2, but a bounds X of 2.7 rounds to 3.
		Point[] corners = new Point[4]
		{
			new Point((int)(pointF = shape.LeftTop).X, (int)pointF.Y),
			new Point((int)(pointF = shape.RightTop).X, (int)pointF.Y),
			new Point((int)(pointF = shape.RightBottom).X, (int)pointF.Y),
			new Point((int)(pointF = shape.LeftBottom).X, (int)pointF.Y)
		};
		Rectangle rectangle = Rectangle.Round(shape.Bounds);
		target.DrawPolygon(corners, rectangle);
		UnionBounds(rectangle);
	}

	private void UnionBounds(Rectangle rectangle)
	{
		// While the accumulated bounds are empty, the first rectangle replaces them rather than
		// being unioned with an empty one. For example, the first rectangle (10,10,5,5) becomes
		// the bounds as is.
		bounds = (bounds.IsEmpty ? ((RectangleF)rectangle) : RectangleF.Union(bounds, (RectangleF)rectangle));
	}
}
internal sealed class EmfCommentReader2
{
	/// <summary>
	/// Always returns true and replaces the record with an EmfComment built from the original
	/// record. The caller has already consumed the first four bytes of data as firstValue, so those
	/// bytes are rebuilt here and the rest are read from the stream.
	/// </summary>
	public static bool ReadComment(ref EmfRecord record, BinaryReader reader, int dataSize, int firstValue)
	{
		Stream baseStream = reader.BaseStream;
		// A negative size is rejected. On a seekable stream, a declared size whose remainder after
		// the first four bytes exceeds the bytes left is rejected too.
		if (dataSize < 0 || (baseStream.CanSeek && (long)dataSize - 4 > baseStream.Length - baseStream.Position))
		{
			throw new InvalidDataException();
		}
		EmfComment emfComment = new EmfComment(record)
		{
			DataSize = dataSize
		};
		byte[] data = new byte[dataSize];
		int prefixLength = Math.Min(4, dataSize);
		// Bytes are unpacked low byte first: firstValue 0x04030201 gives 01, 02, 03, 04. If
		// dataSize is under 4, only that many bytes are taken, and dataSize 0 yields an empty
		// array.
		for (int i = 0; i < prefixLength; i++)
		{
			data[i] = (byte)(firstValue >> (8 * i));
		}
		if (dataSize > 4)
		{
			int offset = 4;
			while (offset < data.Length)
			{
				int count = baseStream.Read(data, offset, data.Length - offset);
				// If the stream ends early, the loop stops and the unread tail of the array stays
				// zero.
				if (count <= 0)
				{
					break;
				}
				offset += count;
			}
		}
		emfComment.PrivateData = data;
		record = emfComment;
		return true;
	}
}
internal static class Html5CanvasExporter
{
	public static void WriteHtml5Canvas(Stream stream, PaperSettings paperSettings, Html5CanvasOptions options, Image image)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312989066));
		}
		if (paperSettings == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312989057));
		}
		if (options == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312989076));
		}
		if (image == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312989099));
		}
		// The writer is flushed but not disposed, so buffered text reaches the stream and the
		// caller's stream is not closed here.
		StreamWriter writer = new StreamWriter(stream, options.Encoding);
		WriteDocument(writer, paperSettings, options, image);
		writer.Flush();
	}

	private static void WriteDocument(StreamWriter writer, PaperSettings paperSettings, Html5CanvasOptions options, Image image)
	{
		if (options.FullHtmlPage)
		{
			writer.Write(GetPageHeader(options.Encoding));
		}
		WriteCanvas(writer, paperSettings, options.CanvasTagId, image);
		if (options.FullHtmlPage)
		{
			writer.Write(GetPageFooter());
		}
	}

	private static string GetPageHeader(Encoding encoding)
	{
		StringBuilder stringBuilder = new StringBuilder(StringDecoder.DecodeString(312989118));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(StringDecoder.DecodeString(312989000));
		stringBuilder.AppendLine(StringDecoder.DecodeString(312988940));
		// The header embeds the writer's encoding name, so the declared charset matches the bytes
		// the StreamWriter produces.
		stringBuilder.AppendLine(string.Format(StringDecoder.DecodeString(312988929), encoding.WebName));
		stringBuilder.AppendLine(StringDecoder.DecodeString(312988961));
		stringBuilder.AppendLine(StringDecoder.DecodeString(312988871));
		stringBuilder.AppendLine(StringDecoder.DecodeString(312988889));
		return stringBuilder.ToString();
	}

	private static string GetPageFooter()
	{
		StringBuilder stringBuilder = new StringBuilder(StringDecoder.DecodeString(312988906));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(StringDecoder.DecodeString(312988924));
		return stringBuilder.ToString();
	}

	private static string WriteCanvas(StreamWriter writer, PaperSettings paperSettings, string canvasId, Image image)
	{
		// Without an id, a fresh GUID string is used, so the opening tag and the SVG visitor
		// always share the same non-empty id.
		if (string.IsNullOrEmpty(canvasId))
		{
			Guid guid = Guid.NewGuid();
			canvasId = guid.ToString(StringDecoder.DecodeString(312714745));
		}
		SvgExportVisitor visitor = new SvgExportVisitor(paperSettings, canvasId);
		writer.WriteLine(string.Format(StringDecoder.DecodeString(312988814), canvasId));
		writer.WriteLine(StringDecoder.DecodeString(312988847));
		visitor.Export(image, writer);
		writer.WriteLine(StringDecoder.DecodeString(312988862));
		return writer.ToString();
	}
}
[TagAttribute]
internal sealed class CadXdataEntity : VertexRecord, PointNode, ICurveSettings, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
	/// <summary>
	/// Writes the base body first, then a name/value field pair and the attributes, with extended
	/// data last.
	/// </summary>
	internal override void WriteBody(DocumentWriter writer, StreamContainer container)
	{
		base.WriteBody(writer, container);
		writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960984), AutoCadVersion.NONE, 3, 1);
		WriteAttributes(writer, container);
		writer.WriteXdata(container, XdataContainer);
	}
}
[TagAttribute]
internal sealed class CadEllipse : ArcEntity, IOwnedObject, IDimensionSettings, IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
	private Vector3D owner;

	private double scale;

	public CadEllipse()
	{
		SetWidth2(0.0);
		SetHeight2(Math.PI * 2.0);
		SetOwner(new Vector3D());
	}

	[SpecialName]
	public Vector3D GetOwner()
	{
		return owner;
	}

	[SpecialName]
	public void SetOwner(Vector3D value)
	{
		owner = value;
	}

	/// <summary>
	/// Returns the cross product of the owner vector with (0, 0, scale). For example, owner (2,0,0)
	/// with scale 0.5 gives (0,-1,0).
	/// </summary>
	[SpecialName]
	public Vector3D GetReference()
	{
		Vector3D ownerVector = GetOwner();
		double x = 0.0;
		double y = 0.0;
		return Vector3D.Cross(ownerVector, new Vector3D(x, y, GetScale()));
	}

	[SpecialName]
	public double GetScale()
	{
		return scale;
	}

	[SpecialName]
	public void SetScale(double value)
	{
		scale = value;
	}

	[SpecialName]
	public override DxfEntityType Mode()
	{
		return DxfEntityType.ELLIPSE;
	}

	/// <summary>
	/// Follows the DXF ELLIPSE layout: 10/20/30 are the centre, 11/21/31 are the major-axis
	/// endpoint relative to the centre (here the owner vector), 210/220/230 are the extrusion
	/// direction, 40 is the minor-to-major axis ratio (here scale), and 41/42 are the start and end
	/// parameters.
	/// </summary>
	internal override void WriteBody(DocumentWriter writer, StreamContainer container)
	{
		WriteProperties(writer, container, string.Empty, false);
		writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963349), AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad010, GetFormat().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad020, GetFormat().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad030, GetFormat().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad011, GetOwner().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad021, GetOwner().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad031, GetOwner().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad210, GetSession().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad220, GetSession().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad230, GetSession().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad040, GetScale(), AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad041, Width(), AutoCadVersion.NONE, 3, 1);
		writer.WriteValue(container, CadGroupCode.Cad042, Height(), AutoCadVersion.NONE, 3, 1);
		writer.WriteXdata(container, XdataContainer);
	}
}
[TagAttribute]
internal sealed class CadObjectFactory : IBuilderProvider
{
	/// <summary>
	/// Creates a new builder on every call, so callers never share one instance.
	/// </summary>
	public EntityWithChildren GetBuilder()
	{
		return new DetailViewStyleSubscriber();
	}
}
