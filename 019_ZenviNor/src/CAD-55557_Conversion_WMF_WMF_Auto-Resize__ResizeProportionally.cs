/*
 * Holds several independent helpers used around rendering and export. DpiHelper queries GDI device
 * capabilities through a temporary device context to derive screen scale and unit conversions,
 * falling back to defaults when gdi32 is missing. CanvasNode holds a layout item's offset, bounds
 * and anchor derived from a ScaledItem and lays itself out through LayoutMath. PropertyCollector
 * turns an export, a rectangle and a raster header into key/value entries sorted by owner.
 * ShapeRenderer builds vector node trees (boxes, arrows, check marks, circles, text) for small
 * controls, and the remaining types are factories and a list-backed deque.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Each query opens its own device context and disposes it before returning, so callers may call
/// these freely without holding any handle.
/// </summary>
internal static class DpiHelper
{
	[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
	private static extern int GetDeviceCaps(IntPtr hdc, int index);

	public static float GetDisplayScale()
	{
		float result = 1f;
		try
		{
			using (DeviceContext3 deviceContext = DeviceContext3.Create())
			{
				IntPtr hdc = deviceContext.GetHdc();
				// The ratio is capability 117 over capability 10. Float division by a zero
				// resolution yields infinity or NaN rather than throwing.
				int verticalResolution = GetDeviceCaps(hdc, 10);
				result = (float)GetDeviceCaps(hdc, 117) / (float)verticalResolution;
			}
			return result;
		}
		catch (DllNotFoundException)
		{
			// A missing gdi32 is rethrown only when the platform value is 0; on any other platform
			// it is swallowed and the scale stays 1.
			if ((int)RuntimeHelper.GetPlatform() == 0)
			{
				throw;
			}
		}
		return result;
	}

	public static float GetHorizontalPixels()
	{
		// The fallback comes from the drawing state's default height and is replaced by capability
		// index 8 only when the platform value is 0.
		int pixels = (int)DrawingState7.GetDefaultHeight();
		if ((int)RuntimeHelper.GetPlatform() == 0)
		{
			try
			{
				using (DeviceContext3 deviceContext = DeviceContext3.Create())
				{
					IntPtr hdc = deviceContext.GetHdc();
					try
					{
						pixels = GetDeviceCaps(hdc, 8);
					}
					finally
					{
						// The handle is released in finally so a failing native call cannot leave
						// the device context locked.
						deviceContext.ReleaseHdc(hdc);
					}
				}
			}
			catch (DllNotFoundException)
			{
				if ((int)RuntimeHelper.GetPlatform() == 0)
				{
					throw;
				}
			}
		}
		return pixels;
	}

	public static float GetVerticalPixels()
	{
		// Mirrors GetHorizontalPixels but falls back to the default width and queries capability
		// index 10.
		int pixels = (int)DrawingState7.GetDefaultWidth();
		if ((int)RuntimeHelper.GetPlatform() == 0)
		{
			try
			{
				using (DeviceContext3 deviceContext = DeviceContext3.Create())
				{
					IntPtr hdc = deviceContext.GetHdc();
					try
					{
						pixels = GetDeviceCaps(hdc, 10);
					}
					finally
					{
						deviceContext.ReleaseHdc(hdc);
					}
				}
			}
			catch (DllNotFoundException)
			{
				if ((int)RuntimeHelper.GetPlatform() == 0)
				{
					throw;
				}
			}
		}
		return pixels;
	}

	public static float GetDpiScale()
	{
		float result = 1f;
		try
		{
			using (DeviceContext3 deviceContext = DeviceContext3.Create())
			{
				// Outside platform 0 no device query runs, so dpi stays 96 and the method returns
				// exactly 1.
				float dpi = 96f;
				if ((int)RuntimeHelper.GetPlatform() == 0)
				{
					IntPtr hdc = deviceContext.GetHdc();
					try
					{
						dpi = GetDeviceCaps(hdc, 90);
					}
					finally
					{
						deviceContext.ReleaseHdc(hdc);
					}
				}
				// Normalises against 96, so a reported 144 gives 1.5 and a reported 120 gives
				// 1.25.
				return dpi / 96f;
			}
		}
		catch (DllNotFoundException)
		{
			if ((int)RuntimeHelper.GetPlatform() == 0)
			{
				throw;
			}
		}
		return result;
	}

	public static float GetPixelsPerInch()
	{
		using (DeviceContext3 deviceContext = DeviceContext3.Create())
		{
			return deviceContext.GetDpi();
		}
	}

	/// <summary>
	/// Uses 2.54 centimetres per inch, so 96 pixels per inch gives about 37.8 pixels per centimetre
	/// and about 3.78 per millimetre.
	/// </summary>
	public static float GetPixelsPerCentimeter()
	{
		return GetPixelsPerInch() / 2.54f;
	}

	public static float GetPixelsPerMillimeter()
	{
		return GetPixelsPerCentimeter() / 10f;
	}

	/// <summary>
	/// Six picas and 72 points per inch, so 96 pixels per inch gives 16 per pica and about 1.33 per
	/// point.
	/// </summary>
	public static float GetPixelsPerPica()
	{
		return GetPixelsPerInch() / 6f;
	}

	public static float GetPixelsPerPoint()
	{
		return GetPixelsPerInch() / 72f;
	}
}
/// <summary>
/// Geometry is derived from Model: ResetGeometry sets bounds and the anchor, Refresh copies the
/// anchor into Offset and PreviousOffset, and Commit runs the LayoutMath passes. Many interface
/// accessors are fixed at zero and their setters discard the value.
/// </summary>
internal sealed class CanvasNode : IRenderOptions
{
	public static readonly Brush6 DefaultFill;

	protected internal Brush6 Fill;

	protected internal float Height;

	protected internal ScaledItem Model;

	protected internal int Kind;

	protected internal Offset2D Origin;

	protected internal Offset2D Anchor;

	protected internal float Angle;

	protected internal FloatRect Bounds;

	protected internal Offset2D Offset;

	/// <summary>
	/// Holds the offset before the latest SetOffset, giving one level of undo through Rollback.
	/// </summary>
	protected internal Offset2D PreviousOffset;

	protected internal float Opacity;

	public CanvasNode(ScaledItem model)
	{
		Fill = DefaultFill;
		Height = 300f;
		Opacity = 1f;
		Model = model;
		// Apply validates the model and rebuilds geometry, so a new node starts with offsets equal
		// to the anchor at the origin.
		Apply(model);
	}

	public void Apply(IColorAdjustment adjustment)
	{
		ScaledItem model = adjustment as ScaledItem;
		if (model == null)
		{
			// Any adjustment that is not a ScaledItem, including null, is rejected before the
			// node's state changes.
			throw new ArgumentException(ResourceStrings2.GetString(-922796040));
		}
		Model = model;
		Kind = 0;
		ResetGeometry();
		Refresh();
	}

	public void Reset()
	{
	}

	public void ResetGeometry()
	{
		Origin = new Offset2D(0f, 0f);
		// Bounds width comes from the model's alpha value and height from its length; Angle is
		// taken from the same length.
		Bounds = new FloatRect(0f, 0f, Model.GetAlpha(), Model.GetLength());
		Anchor = Origin;
		Angle = Model.GetLength();
	}

	public void Refresh()
	{
		Offset = new Offset2D(Anchor.GetX(), Anchor.GetY());
		// A fresh copy is made so PreviousOffset does not share state with Offset.
		PreviousOffset = new Offset2D(Offset.GetX(), Offset.GetY());
	}

	public void Commit()
	{
		// Rotation shift runs first, then vertical arrangement, then horizontal, each pass reading
		// the node as the previous one left it.
		ApplyRotation();
		ArrangeVertically();
		ArrangeHorizontally();
	}

	private void ArrangeVertically()
	{
		LayoutMath.PositionLabelTop(this);
		LayoutMath.ArrangeBoxVertical(this);
	}

	private void ArrangeHorizontally()
	{
		LayoutMath.PositionLabelLeft(this);
		LayoutMath.ArrangeBoxHorizontal(this);
	}

	private void ApplyRotation()
	{
		LayoutMath.ShiftByRotation(this, Model);
	}

	public void Rollback()
	{
		Offset = PreviousOffset;
	}

	public Brush6 GetTransform()
	{
		return Fill;
	}

	public void SetTransform(Brush6 fill)
	{
		Fill = fill;
	}

	/// <summary>
	/// The width accessors read and write the Height field, which starts at 300.
	/// </summary>
	public float GetWidth()
	{
		return Height;
	}

	public void SetWidth(float width)
	{
		Height = width;
	}

	public float GetHeight()
	{
		return 0f;
	}

	public void SetHeight(float height)
	{
	}

	public float GetOpacity()
	{
		return 0f;
	}

	public void SetOpacityLevel(float opacity)
	{
	}

	public int GetKind()
	{
		return Kind;
	}

	public void SetBounds(int kind, float left, float top, float right, float bottom)
	{
		// Commit runs only when the kind actually changes; repeating the same kind is a no-op, and
		// the four coordinates are not stored.
		if (Kind != kind)
		{
			Kind = kind;
			Commit();
		}
	}

	public Offset2D GetBrush()
	{
		return Origin;
	}

	public void SetBrush(Offset2D origin)
	{
		Origin = origin;
	}

	public FloatRect GetLayer()
	{
		return Bounds;
	}

	public void SetLayer(FloatRect bounds)
	{
		Bounds = bounds;
	}

	public float GetScaleX()
	{
		return 0f;
	}

	public void SetScaleX(float scale)
	{
	}

	public float GetScaleY()
	{
		return 0f;
	}

	public void SetScaleY(float scale)
	{
	}

	public int GetRotation()
	{
		return 0;
	}

	public void SetRotation(int rotation)
	{
	}

	public int GetAlignment()
	{
		return 0;
	}

	public void SetAlignment(int alignment)
	{
	}

	public int GetPriority()
	{
		return 0;
	}

	public void SetPriority(int priority)
	{
	}

	public int GetStyle()
	{
		return 0;
	}

	public void SetStyle(int style)
	{
	}

	public float GetMiterLimit()
	{
		return Angle;
	}

	public void SetMiterLimit(float limit)
	{
	}

	public void SetCap(int cap)
	{
	}

	public Offset2D GetPen()
	{
		return Anchor;
	}

	public void SetPen(Offset2D anchor)
	{
	}

	public Offset2D GetOffset()
	{
		return Offset;
	}

	public void SetOffset(Offset2D offset)
	{
		// The current offset is copied aside first so Rollback can return to it.
		PreviousOffset = new Offset2D(Offset.GetX(), Offset.GetY());
		Offset = offset;
	}

	public Offset2D GetStroke()
	{
		return PreviousOffset;
	}

	public void SetStroke(Offset2D offset)
	{
		PreviousOffset = offset;
	}

	public IColorAdjustment GetEffect()
	{
		return Model;
	}

	public void SetEffect(IColorAdjustment adjustment)
	{
		// Unlike Apply, this swaps the model without resetting geometry or offsets.
		ScaledItem model = adjustment as ScaledItem;
		if (model == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922796040));
		}
		Model = model;
	}

	public float GetOpacity2()
	{
		return Opacity;
	}

	public void SetOpacity(float opacity)
	{
		Opacity = opacity;
	}

	public bool WriteAttributes(AttributeBuilder builder, bool force)
	{
		return false;
	}
}
internal sealed class DefaultNodeTemplate : RegisteredEntity
{
	internal override double GetOrder()
	{
		return 47.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923453340);
	}
}
internal sealed class PropertyCollector
{
	private readonly DicomExport export;

	private readonly ZenviNor.Rectangle bounds;

	private readonly RasterHeaderInfo header;

	private readonly int frameCount;

	private readonly List<ObjectReference> entries;

	private PropertyCollector(DicomExport export, ZenviNor.Rectangle bounds, RasterHeaderInfo header, int frameCount)
	{
		this.export = export;
		this.bounds = bounds;
		this.header = header;
		this.frameCount = frameCount;
		entries = new List<ObjectReference>();
	}

	/// <summary>
	/// Validates inputs before building: export and header must be non-null and frameCount must be
	/// at least 1, so zero or negative counts throw.
	/// </summary>
	public static List<ObjectReference> Collect(DicomExport export, ZenviNor.Rectangle bounds, RasterHeaderInfo header, int frameCount)
	{
		if (export == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923664236));
		}
		if (header == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923664231));
		}
		if (frameCount <= 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923664274), ResourceStrings2.GetString(-923664269));
		}
		PropertyCollector collector = new PropertyCollector(export, bounds, header, frameCount);
		return collector.Build();
	}

	public List<ObjectReference> Build()
	{
		AddGeneralEntries();
		AddImageEntries();
		AddLayoutEntries();
		// Entries are ordered by owner key after all groups are added; List.Sort is not stable, so
		// entries with equal owners may change relative order.
		Comparison<ObjectReference> comparison = (first, second) => first.GetOwner().CompareTo(second.GetOwner());
		entries.Sort(comparison);
		return entries;
	}

	private void AddGeneralEntries()
	{
		Add(EntryTable5.Entry2To19, ResourceStrings2.GetString(-923664292));
		Add(EntryTable5.Entry2To18, ResourceStrings2.GetString(-923664352));
		Add(EntryTable5.Entry2To16, CompressionDescriber.DescribeCompression(export));
		Add(EntryTable5.Entry2To1, BinaryConstants.FileMetaVersion);
	}

	private void AddImageEntries()
	{
		Add(EntryTable5.Entry40To2, header.GetPixelWidth());
		Add(EntryTable5.Entry40To4, PhotometricNameMapper.GetPhotometricName(header.GetBaseInfo()));
		// Enum-like header values are narrowed through int to ushort before being stored.
		Add(EntryTable5.Entry40To6, (ushort)(int)header.GetDimensions());
		Add(EntryTable5.Entry40To256, header.GetPixelHeight());
		Add(EntryTable5.Entry40To257, header.GetBitsPerPixel());
		Add(EntryTable5.Entry40To258, header.GetCompressionCode());
		Add(EntryTable5.Entry40To259, (ushort)(int)header.GetColorInfo());
	}

	private void AddLayoutEntries()
	{
		Add(EntryTable5.EntryText, ResourceStrings2.GetString(-923664382));
		// Height and width are cast to ushort, and the frame count is stored as its decimal string
		// rather than as a number.
		Add(EntryTable5.Entry40To16, (ushort)bounds.Height);
		Add(EntryTable5.Entry40To17, (ushort)bounds.Width);
		Add(EntryTable5.Entry40To8, frameCount.ToString());
	}

	private void Add(HandleKey key, object value)
	{
		entries.Add(new ObjectReference(key, value));
	}
}
/// <summary>
/// Each call returns a new instance, so callers never share a type object.
/// </summary>
internal sealed class LinearStiffnessMeasureTypeFactory2 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLinearStiffnessMeasure2X3();
	}
}
internal sealed class IrregularTimeSeriesEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcIrregularTimeSeries4();
	}
}
internal sealed class ProcessSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcProcessSelect4();
	}
}
internal sealed class FontStyleTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcFontStyle4();
	}
}
internal sealed class SurfaceStyleElementSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSurfaceStyleElementSelect4();
	}
}
internal sealed class OccupantEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOccupant4X3();
	}
}
internal sealed class RelAssignsToProcessEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssignsToProcess4X3();
	}
}
/// <summary>
/// Backed by a List, so PushFront and PopFront shift every element and cost time proportional to
/// the count, while back operations are cheap.
/// </summary>
internal sealed class Deque<T0>
{
	private List<T0> items;

	public Deque()
	{
		items = new List<T0>();
	}

	public Deque(IEnumerable<T0> source)
	{
		items = new List<T0>(source);
	}

	public int GetCount()
	{
		return items.Count;
	}

	public void PushBack(T0 item)
	{
		items.Add(item);
	}

	public T0 PopBack()
	{
		if (items.Count == 0)
		{
			// An empty deque returns default(T0) instead of throwing, so a stored default value
			// and emptiness look the same to the caller.
			return default(T0);
		}
		T0 result = items[items.Count - 1];
		items.RemoveAt(items.Count - 1);
		return result;
	}

	public void PushFront(T0 item)
	{
		items.Insert(0, item);
	}

	public T0 PopFront()
	{
		if (items.Count == 0)
		{
			return default(T0);
		}
		T0 result = items[0];
		items.RemoveAt(0);
		return result;
	}

	public void Clear()
	{
		items.Clear();
	}
}
/// <summary>
/// Builds small vector node trees for control shapes; border and background pieces depend on the
/// buffer's drawing flag, while arrows, check marks and text are added regardless of it.
/// </summary>
internal sealed class ShapeRenderer
{
	private static readonly ArgbColor3 FillColor = ArgbColor3.White;

	private static readonly ArgbColor3 LabelFillColor = ArgbColor3.WhiteSmoke;

	private static readonly ArgbColor3 BorderColor = ArgbColor3.DarkGray;

	private static readonly ArgbColor3 ForegroundColor = ArgbColor3.Black;

	private ScanState2 state;

	public ShapeRenderer(ScanState2 state)
	{
		this.state = state;
	}

	private ShapeGroup CreateRectangleGroup(FloatRect rectangle)
	{
		ShapeGroup group = new ShapeGroup();
		PathGeometry3 path = new PathGeometry3();
		path.AddRectangle(rectangle);
		path.SetClosed(true);
		group.AddChild(path);
		return group;
	}

	private void AddBorder(VisitableNode2 target, FloatRect rectangle)
	{
		if (state.GetBuffer().IsDrawingEnabled())
		{
			ShapeGroup group = CreateRectangleGroup(rectangle);
			group.SetPen(new PenSettings(BorderColor));
			target.AddChild(group);
		}
	}

	private void AddBackground(VisitableNode2 target, FloatRect rectangle, ArgbColor3 color)
	{
		if (state.GetBuffer().IsDrawingEnabled())
		{
			ShapeGroup group = CreateRectangleGroup(rectangle);
			group.SetFill(new SolidFill(color));
			target.AddChild(group);
		}
	}

	private void AddArrow(VisitableNode2 target, Offset2D position)
	{
		ShapeGroup group = new ShapeGroup(new PenSettings(ForegroundColor));
		group.SetFill(new SolidFill(ForegroundColor));
		PathGeometry3 path = new PathGeometry3();
		// The triangle is 4 units wide and 4 tall; the translation by minus 2 centres it, so
		// position (50, 10) gives vertices (48, 8), (52, 8) and (50, 12).
		path.AddPolyline(new Vector3D2[] { new Vector3D2(0.0, 0.0), new Vector3D2(4.0, 0.0), new Vector3D2(2.0, 4.0) });
		path.SetClosed(true);
		group.AddChild(path);
		group.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, position.GetX() - 2f, position.GetY() - 2f));
		target.AddChild(group);
	}

	private void AddCheckMark(VisitableNode2 target, Offset2D position)
	{
		ShapeGroup group = new ShapeGroup(new PenSettings(ForegroundColor));
		PathGeometry3 path = new PathGeometry3();
		path.AddPolyline(new Vector3D2[] { new Vector3D2(3.0, 5.0), new Vector3D2(4.0, 8.0), new Vector3D2(9.0, 1.0) });
		group.AddChild(path);
		// The check mark is not centred: its points span 3 to 9 horizontally and 1 to 8 vertically
		// from the given position.
		group.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, position.GetX(), position.GetY()));
		target.AddChild(group);
	}

	private void AddClip(VisitableNode2 target, FloatRect rectangle)
	{
		// The clip rectangle is inflated by 1 in each direction before becoming the node's nested
		// clip shape.
		rectangle.Inflate(1f, 1f);
		target.SetNestedEntity(CreateRectangleGroup(rectangle));
	}

	private static void AddCircle(double x, double y, double radius, VisitableNode2 target, Brush3 fill)
	{
		ShapeGroup group = new ShapeGroup(new PenSettings(BorderColor, 0.7f));
		group.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, x, y));
		PathGeometry3 path = new PathGeometry3();
		path.SetClosed(true);
		group.AddChild(path);
		// Four cubic Bezier quarter arcs with handles at radius times 0.55228 approximate a
		// circle; radius 3.5 gives handles about 1.93 from each end point.
		float kappa = 0.55228f;
		double handle = radius * kappa;
		path.AddChild(new BezierSegment(new Vector3D2(0.0, radius), new Vector3D2(handle, radius), new Vector3D2(radius, handle), new Vector3D2(radius, 0.0)));
		path.AddChild(new BezierSegment(new Vector3D2(radius, 0.0), new Vector3D2(radius, -handle), new Vector3D2(handle, -radius), new Vector3D2(0.0, -radius)));
		path.AddChild(new BezierSegment(new Vector3D2(0.0, -radius), new Vector3D2(-handle, -radius), new Vector3D2(-radius, -handle), new Vector3D2(-radius, 0.0)));
		path.AddChild(new BezierSegment(new Vector3D2(-radius, 0.0), new Vector3D2(-radius, handle), new Vector3D2(-handle, radius), new Vector3D2(0.0, radius)));
		group.SetFill(fill);
		target.AddChild(group);
	}

	internal VisitableNode2 BuildTerminalShape(ScaledItem2 item)
	{
		VisitableNode2 node = new VisitableNode2();
		// Uses a fixed 10 by 10 box at the item's location, independent of any size the item
		// reports.
		FloatRect box = new FloatRect(item.GetBounds().ToPointF(), new FloatPoint(10f, 10f));
		AddBackground(node, box, FillColor);
		AddBorder(node, box);
		if (item.IsEnabled2())
		{
			FloatRect shape = item.BuildShape();
			AddCheckMark(node, new Offset2D(shape.GetX(), shape.GetY()));
		}
		return node;
	}

	internal VisitableNode2 BuildConnectorShape(AxisLabelBlock block)
	{
		VisitableNode2 node = new VisitableNode2();
		FloatRect box = block.BuildShape();
		box.Inflate(0f, 2f);
		AddBackground(node, box, FillColor);
		// Text is drawn only when the selected index lies within the label list, so -1 or an index
		// past the end leaves the box without text.
		if (block.GetCount() >= 0 && block.GetCount() < block.GetLabels().Count)
		{
			TextShape text = new TextShape(block.GetFont(), ForegroundColor, ForegroundColor, new Vector3D2(0.0, 0.0), block.GetLabels()[block.GetCount()], box.GetSize(), 0f);
			// The text baseline sits at the box top plus half the block height plus half of ascent
			// plus descent, and 1 unit in from the left edge.
			text.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, box.GetLocation().GetX() + 1f, (double)(box.GetLocation().GetY() + block.GetSize().GetY() / 2f + (block.GetFont().GetAscent() + block.GetFont().GetDescent()) / 2f)));
			node.AddChild(text);
		}
		AddBorder(node, box);
		// The arrow is centred 8 units inside the right edge at the box's vertical middle; the
		// clip is added last so it covers background, text, border and arrow.
		AddArrow(node, new Offset2D(box.GetRight() - 8f, box.GetY() + box.GetHeight() / 2f));
		AddClip(node, box);
		return node;
	}

	internal VisitableNode2 BuildCircleShape(VisitableObject item)
	{
		VisitableNode2 node = new VisitableNode2();
		if (state.GetBuffer().IsDrawingEnabled())
		{
			// Both circles are centred 5 units into the item's bounds, the middle of a 10 by 10
			// box; the outer ring has radius 3.5 and the filled dot radius 1.5.
			AddCircle((double)item.GetBounds().GetX() + 5.0, (double)item.GetBounds().GetY() + 5.0, 3.5, node, new SolidFill(FillColor));
		}
		if (item.IsEnabled2())
		{
			AddCircle((double)item.GetBounds().GetX() + 5.0, (double)item.GetBounds().GetY() + 5.0, 1.5, node, new SolidFill(ForegroundColor));
		}
		return node;
	}

	internal VisitableNode2 BuildLabelShape(FontLabel label)
	{
		VisitableNode2 node = new VisitableNode2();
		FloatRect box = label.BuildShape();
		AddBackground(node, box, LabelFillColor);
		if (!string.IsNullOrEmpty(label.GetTitle()))
		{
			TextShape text = new TextShape(label.GetFont(), ForegroundColor, ForegroundColor, new Vector3D2(0.0, 0.0), label.GetTitle(), box.GetSize(), 0f);
			FloatPoint size = label.GetFont().MeasureString(label.GetTitle());
			Offset2D halfText = new Offset2D(size.GetX() / 2f, size.GetY() / 2f);
			size = label.GetBrush();
			Offset2D center = new Offset2D(size.GetX() / 2f, size.GetY() / 2f);
			// Centres the title inside the size from GetBrush: with size 100 by 20 and text 40 by
			// 12, x = 50 - 20 = 30 and baseline y = 10 + 6 = 16.
			text.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, center.GetX() - halfText.GetX(), center.GetY() + halfText.GetY()));
			node.AddChild(text);
		}
		AddBorder(node, box);
		AddClip(node, box);
		return node;
	}
}
