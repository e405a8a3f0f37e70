/*
 * Gathers small internal helpers for the library's drawing and image format code. It holds an
 * MSB-first bit reader that drops one bit after each 0xFF byte, and processors that copy palette
 * entries or set a map mode on the shared render state. It also has tile and arc geometry, a
 * big-endian group record writer, and a canvas tree element that builds its transform, clip and
 * extents on first use and caches them. None of these classes calls another here; each works on
 * state passed in, such as an IRenderState, a stream or a reader. The last types pack and unpack
 * fixed-width binary fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Reads a byte range of a shared buffer one bit at a time, most significant bit first; Initialize
/// must run before the first ReadBit.
/// </summary>
internal sealed class BitReader4
{

	/// <summary>
	/// Byte being consumed; its value also decides, at the next reload, whether the new byte loses
	/// its top bit.
	/// </summary>
	private byte currentByte;

	/// <summary>
	/// Bits of currentByte not yet returned; 0 forces a reload on the next ReadBit.
	/// </summary>
	private uint bitCounter;

	private uint length;

	/// <summary>
	/// Bytes consumed so far, counted from offset; new bytes stop being loaded once this equals
	/// length.
	/// </summary>
	private uint position;

	private uint offset;

	private IList<byte> buffer;

	private uint savedValue;

	public byte GetCurrentByte()
	{
		return currentByte;
	}

	public void SetCurrentByte(byte value)
	{
		currentByte = value;
	}

	public uint GetBitCounter()
	{
		return bitCounter;
	}

	public void SetBitCounter(uint value)
	{
		bitCounter = value;
	}

	public uint GetLength()
	{
		return length;
	}

	public void SetLength(uint value)
	{
		length = value;
	}

	public uint GetPosition()
	{
		return position;
	}

	public void SetPosition(uint value)
	{
		position = value;
	}

	public uint GetOffset()
	{
		return offset;
	}

	public void SetOffset(uint value)
	{
		offset = value;
	}

	public IList<byte> GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(IList<byte> value)
	{
		buffer = value;
	}

	public uint GetSavedValue()
	{
		return savedValue;
	}

	public void SetSavedValue(uint value)
	{
		savedValue = value;
	}

	/// <summary>
	/// Resets position, bit counter and current byte, so a 0xFF left from an earlier range cannot
	/// make the first byte of the new range skip its top bit.
	/// </summary>
	public void Initialize(IList<byte> buffer, uint offset, uint length)
	{
		SetBuffer(buffer);
		SetOffset(offset);
		SetLength(length);
		SetPosition(0u);
		SetCurrentByte(0);
		SetBitCounter(0u);
	}

	/// <summary>
	/// Reloads when the counter is empty. Past the end, 0xFF is supplied without advancing, so
	/// every later call returns 1. If the byte just finished was 0xFF, the counter starts at 7
	/// instead of 8, so the next byte's top bit is skipped: after 0xFF, byte 0x7F yields only its
	/// low seven bits, 1111111. The counter is then decremented and that bit of currentByte is
	/// returned.
	/// </summary>
	public uint ReadBit()
	{
		if (GetBitCounter() == 0)
		{
			SetBitCounter(8u);
			if (GetPosition() == GetLength())
			{
				SetCurrentByte(byte.MaxValue);
			}
			else
			{
				if (GetCurrentByte() == byte.MaxValue)
				{
					SetBitCounter(7u);
				}
				SetCurrentByte(GetBuffer()[(int)(GetOffset() + GetPosition())]);
				SetPosition(GetPosition() + 1);
			}
		}
		SetBitCounter(GetBitCounter() - 1);
		return (uint)((GetCurrentByte() >> (int)GetBitCounter()) & 1);
	}
}

/// <summary>
/// Copies a TargetLevelState's palette into the pen palette reached through the render state's
/// brush and handle table.
/// </summary>
internal sealed class SegmentCopier : ProcessorBase2
{

	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		TargetLevelState levelState = element as TargetLevelState;
		if (levelState == null)
		{
			// Any other element type is rejected with an ArgumentException that names this
			// processor and the element's type.
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		DrawingState6 target = state.GetBrush()
			.GetHandleTable()
			.GetPen();
		// Copying starts at the level index: level 16 with a four-entry source overwrites entries
		// 16 through 19, so the pen palette needs at least level plus source-length entries.
		int num = levelState.GetLevel();
		for (int i = 0; i < levelState.GetTarget().GetPalette().Length; i++)
		{
			target.GetPalette()[num + i] = levelState.GetTarget().GetPalette()[i];
		}
	}
}

/// <summary>
/// Sets the render state's map mode from a TargetHolder's target, cast directly to MapMode2; other
/// element types throw ArgumentException.
/// </summary>
internal sealed class SourceDispatcher : ProcessorBase2
{

	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		if (!(element is TargetHolder holder))
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		state.GetBrush().GetModeState()
			.SetMapMode((MapMode2)holder.GetTarget());
	}
}

/// <summary>
/// Splits a rectangle into horizontal bands of 8 * linesPerBlock rows and returns one band's share
/// of it.
/// </summary>
internal sealed class TileLayout
{

	public static Rectangle GetTileBounds(int tileIndex, int lastTileIndex, int linesPerBlock, Rectangle bounds)
	{
		int num = 8 * linesPerBlock;
		int num2 = bounds.Y / num;
		int y = ((tileIndex != num2) ? (tileIndex * num) : bounds.Y);
		int height = num;
		// The band holding bounds.Y starts at bounds.Y, later bands start at tileIndex times the
		// band height, and the last band ends at bounds.Bottom. With linesPerBlock 2 (bands of 16)
		// and bounds Y 10, height 40: band 0 gives y 10, height 6; bands 1 and 2 give 16 rows
		// each; band 3 gives y 48, height 2, for 40 rows in total. When the first and last band
		// are the same, the whole bounds height is used.
		if (tileIndex == lastTileIndex)
		{
			if (tileIndex == num2)
			{
				height = bounds.Bottom - bounds.Y;
			}
			else
			{
				height = bounds.Bottom - tileIndex * num;
			}
		}
		else if (tileIndex == num2)
		{
			height = (tileIndex + 1) * num - bounds.Y;
		}
		return new Rectangle(bounds.X, y, bounds.Width, height);
	}
}

/// <summary>
/// Holds a group's label, bounds, kind, items and extent and writes them big-endian; ComputeSize
/// must add up exactly what Write emits.
/// </summary>
[StringValue]
internal sealed class GroupRecord2
{

	private string label;

	private Rectangle bounds;

	private int kind;

	private int itemCount;

	private PsdChannelInfo[] items;

	private PsdChannelInfo trailingItem;

	private Rectangle extent;

	private PsdChannelInfo lastItem;

	public GroupRecord2(string label, Rectangle bounds, int kind, int itemCount, PsdChannelInfo[] items, PsdChannelInfo trailingItem, Rectangle extent, PsdChannelInfo lastItem)
	{
		this.label = label;
		this.bounds = bounds;
		this.kind = kind;
		this.itemCount = itemCount;
		this.items = items;
		this.trailingItem = trailingItem;
		this.extent = extent;
		this.lastItem = lastItem;
	}

	/// <summary>
	/// Adds up Write's output field by field: the label term, a flag byte, the 8-byte body length,
	/// 16 bytes of bounds, kind and count, 12 header bytes plus data per item, the zero padding,
	/// the trailing section, then the final flag byte, the extent and the last item with its 8-byte
	/// length. A layout change in either method must be made in the other.
	/// </summary>
	public int ComputeSize()
	{
		int num = 0;
		num += 4 + GetLabel().Length;
		num++;
		num += 8;
		num += 16;
		num += 4;
		num += 4;
		PsdChannelInfo[] array = GetItems();
		for (int i = 0; i < array.Length; i++)
		{
			num += 12 + array[i].GetTotalLength();
		}
		// Padding reserves four bytes for each declared item that has no data, plus four:
		// itemCount 3 with 2 items gives 8 bytes.
		num += GetItemCount() * 4 - GetItems().Length * 4 + 4;
		num += 4;
		// The +4 above is the trailing section's leading int; a present trailing item adds its
		// 8-byte length and its data.
		num += ((GetTrailingItem() != null) ? (GetTrailingItem().GetTotalLength() + 8) : 0);
		num++;
		num += 16;
		return num + (GetLastItem().GetTotalLength() + 8);
	}

	public string GetLabel()
	{
		return label;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public int GetKind()
	{
		return kind;
	}

	public int GetItemCount()
	{
		return itemCount;
	}

	public PsdChannelInfo[] GetItems()
	{
		return items;
	}

	public PsdChannelInfo GetTrailingItem()
	{
		return trailingItem;
	}

	public Rectangle GetExtent()
	{
		return extent;
	}

	public PsdChannelInfo GetLastItem()
	{
		return lastItem;
	}

	/// <summary>
	/// Order: label, three zero bytes, body, a 1 byte, the extent as Top, Left, Bottom, Right, then
	/// the last item after its 64-bit length.
	/// </summary>
	public void Write(StreamContainer stream)
	{
		PsdStreamHelper.WritePascalString(stream, GetLabel());
		stream.Write(new byte[3]);
		WriteBody(stream);
		stream.WriteByte(1);
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetExtent().Top));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetExtent().Left));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetExtent().Bottom));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetExtent().Right));
		stream.Write(BigEndianConverter.Int64ToBigEndianBytes(GetLastItem().GetTotalLength()));
		GetLastItem().WriteImageData(stream);
	}

	/// <summary>
	/// The 64-bit length written first covers everything after it in the body. It starts at 24 for
	/// bounds (16), kind (4) and item count (4), then adds each item's 12-byte header and data, the
	/// padding and the trailing section.
	/// </summary>
	private void WriteBody(StreamContainer stream)
	{
		stream.WriteByte(1);
		long num = 24L;
		PsdChannelInfo[] array = GetItems();
		foreach (PsdChannelInfo item in array)
		{
			num += 12 + item.GetTotalLength();
		}
		// Same padding rule as ComputeSize; it is written as zeros after the items.
		int num2 = GetItemCount() * 4 - GetItems().Length * 4 + 4;
		num += num2;
		num += 4 + ((GetTrailingItem() != null) ? (GetTrailingItem().GetTotalLength() + 8) : 0);
		stream.Write(BigEndianConverter.Int64ToBigEndianBytes(num));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetBounds().Top));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetBounds().Left));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetBounds().Bottom));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetBounds().Right));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetKind()));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetItemCount()));
		array = GetItems();
		foreach (PsdChannelInfo item2 in array)
		{
			// Each item is preceded by an int 1 and its 64-bit data length.
			stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1));
			stream.Write(BigEndianConverter.Int64ToBigEndianBytes(item2.GetTotalLength()));
			item2.WriteImageData(stream);
		}
		stream.Write(new byte[num2]);
		if (GetTrailingItem() != null)
		{
			stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1));
			stream.Write(BigEndianConverter.Int64ToBigEndianBytes(GetTrailingItem().GetTotalLength()));
			GetTrailingItem().WriteImageData(stream);
		}
		else
		{
			// Without a trailing item only a zero int is written, matching the 4 bytes counted for
			// the section.
			stream.Write(BigEndianConverter.Int32ToBigEndianBytes(0));
		}
	}
}

/// <summary>
/// Exposes static byte and short tables through getters; the arrays themselves are returned, so
/// every caller shares and can change them.
/// </summary>
internal sealed class LookupTables6
{

	private static byte[] firstByteTable;

	private static byte[] secondByteTable;

	private static byte[] thirdByteTable;

	private static short[] firstShortTable;

	private static short[] secondShortTable;

	private static short[] thirdShortTable;

	private static short[] fourthShortTable;

	public static byte[] GetFirstByteTable()
	{
		return firstByteTable;
	}

	public static byte[] GetSecondByteTable()
	{
		return secondByteTable;
	}

	public static byte[] GetThirdByteTable()
	{
		return thirdByteTable;
	}

	public static short[] GetFirstShortTable()
	{
		return firstShortTable;
	}

	public static short[] GetSecondShortTable()
	{
		return secondShortTable;
	}

	public static short[] GetThirdShortTable()
	{
		return thirdShortTable;
	}

	public static short[] GetFourthShortTable()
	{
		return fourthShortTable;
	}
}

/// <summary>
/// Turns a shape record found in the render state's handle table into a LayoutWriter.
/// </summary>
internal static class PageBuilder
{

	/// <summary>
	/// Returns null when the handle does not resolve to a ShapeRecord3.
	/// </summary>
	internal static LayoutWriter Build(int handle, IRenderState state)
	{
		return CreateLayout(FindShape(handle, state));
	}

	/// <summary>
	/// Priority is set to the child count and level to 1; one rectangle slot per child keeps the
	/// indices aligned with the children.
	/// </summary>
	private static LayoutWriter CreateLayout(ShapeRecord3 shape)
	{
		if (shape == null)
		{
			return null;
		}
		int num = shape.GetChildren().Length;
		ViewSettings2 settings = new ViewSettings2();
		settings.SetBounds(shape.GetBounds());
		settings.SetPriority(num);
		settings.SetLevel(1);
		LayoutWriter writer = new LayoutWriter();
		writer.SetLayout(settings);
		writer.SetBounds(new Rectangle[num]);
		int num2 = 0;
		PointSetBounds[] array = shape.GetChildren();
		foreach (PointSetBounds child in array)
		{
			// Children without points leave a default Rectangle in their slot. The first point's X
			// and Y serve as left and right edges, and Top() and Width() as top and bottom: point
			// (10, 40), Top() 5, Width() 25 gives Rectangle(10, 5, 30, 20).
			if (child.Points().Length != 0)
			{
				writer.GetBounds()[num2] = new Rectangle(child.Points()[0].X, child.Top(), child.Points()[0].Y - child.Points()[0].X, child.Width() - child.Top());
			}
			num2++;
		}
		return writer;
	}

	private static ShapeRecord3 FindShape(int handle, IRenderState state)
	{
		return state.GetBrush().GetHandleTable().GetObject(handle) as ShapeRecord3;
	}
}

/// <summary>
/// Converts between ellipse arcs given by angles and arcs given by end points.
/// </summary>
internal static class ArcGeometry6
{

	/// <summary>
	/// A sweep that is a multiple of 360, including 0, returns the bounds' corner for both points.
	/// Otherwise each angle, in degrees, is placed on the ellipse inscribed in bounds as center
	/// plus (half-width times cos, half-height times sin), rounded. Bounds (0, 0, 100, 50), start
	/// 0, sweep 90 gives (100, 25) and (50, 50).
	/// </summary>
	public static void GetArcEndpoints(Rectangle bounds, float startAngle, float sweepAngle, out Point startPoint, out Point endPoint)
	{
		if (sweepAngle % 360f == 0f)
		{
			Point location = bounds.Location;
			startPoint = location;
			endPoint = location;
			return;
		}
		double num = (double)bounds.Width / 2.0;
		double num2 = (double)bounds.Height / 2.0;
		double num3 = (double)startAngle * Math.PI / 180.0;
		double num4 = (double)(startAngle + sweepAngle) * Math.PI / 180.0;
		double num5 = (double)bounds.X + num;
		double num6 = (double)bounds.Y + num2;
		startPoint = new Point((int)Math.Round(num * Math.Cos(num3) + num5), (int)Math.Round(num2 * Math.Sin(num3) + num6));
		endPoint = new Point((int)Math.Round(num * Math.Cos(num4) + num5), (int)Math.Round(num2 * Math.Sin(num4) + num6));
	}

	/// <summary>
	/// Angles come from Atan2 around the bounds center, so each lies between -180 and 180 degrees.
	/// For Cw a positive sweep is shifted by -360; otherwise a negative sweep is shifted by +360.
	/// Start 90 and end 0 give -90 for Cw and 270 otherwise. Equal points give a sweep of 0, not a
	/// full turn.
	/// </summary>
	public static void GetSweepAngles(IntRectangle bounds, IntPoint start, IntPoint end, ProcessingTarget direction, out float startAngle, out float sweepAngle)
	{
		float num = (float)bounds.GetLeft() + (float)bounds.GetWidth() / 2f;
		float num2 = (float)bounds.GetTop() + (float)bounds.GetHeight() / 2f;
		startAngle = (float)(Math.Atan2((double)(start.GetY() - num2), (double)(start.GetX() - num)) * 180.0 / Math.PI);
		float num3 = (float)(Math.Atan2((double)(end.GetY() - num2), (double)(end.GetX() - num)) * 180.0 / Math.PI);
		sweepAngle = num3 - startAngle;
		switch (direction)
		{
		case ProcessingTarget.Cw:
			if (sweepAngle > 0f)
			{
				sweepAngle -= 360f;
			}
			break;
		default:
			if (sweepAngle < 0f)
			{
				sweepAngle += 360f;
			}
			break;
		}
	}
}

/// <summary>
/// Tile writer that passes bounds to two trackers: always to the secondary, and to the primary only
/// when a condition holds.
/// </summary>
internal sealed class DualStrokeGroup : TileWriterBase
{

	private readonly BoundsTrackerBase primaryTracker;

	private readonly BoundsTracker2 secondaryTracker;

	internal DualStrokeGroup(RasterCanvas canvas, int level)
		: base(canvas, level)
	{
		primaryTracker = new BoundsTrackerBase(canvas, level);
		secondaryTracker = new BoundsTracker2(canvas, level);
	}

	/// <summary>
	/// Can finish only when both trackers report they can.
	/// </summary>
	internal override bool CanFinish()
	{
		if (secondaryTracker.CanFinish())
		{
			return primaryTracker.CanFinish();
		}
		return false;
	}

	internal int GetSecondaryFirst()
	{
		return secondaryTracker.GetTop();
	}

	internal int GetSecondarySecond()
	{
		return secondaryTracker.GetLeft();
	}

	internal int GetPrimaryFirst()
	{
		return primaryTracker.GetMaxY();
	}

	internal int GetPrimarySecond()
	{
		return primaryTracker.GetMaxX();
	}

	/// <summary>
	/// The primary gets the same tiles only after the secondary can finish and its top or left
	/// value is still short of the last row (Y + Height - 1) or last column (X + Width - 1) of the
	/// bounds.
	/// </summary>
	public override void SetBounds(Rectangle bounds)
	{
		TileWriter2.WriteTiles(bounds, secondaryTracker, context);
		if (secondaryTracker.CanFinish() && (GetSecondaryFirst() < bounds.Y + bounds.Height - 1 || GetSecondarySecond() < bounds.X + bounds.Width - 1))
		{
			TileWriter2.WriteTiles(bounds, primaryTracker, context);
		}
	}

	/// <summary>
	/// Flushes the secondary before the primary, the same order SetBounds uses.
	/// </summary>
	internal override void Flush()
	{
		secondaryTracker.Flush();
		primaryTracker.Flush();
	}
}

/// <summary>
/// Wraps a Canvas as a tree element: its items become children in the constructor, and the
/// transform, clip and extents are built from the canvas on first use and cached.
/// </summary>
internal sealed class CanvasElement : ElementBase2
{

	private ShapeGroup clip;

	private Transform2 renderTransform;

	private List<ElementBase2> children;

	private Canvas canvas;

	private Vector3D2 maxPoint;

	private Vector3D2 minPoint;

	/// <summary>
	/// A null canvas throws; a canvas with null or empty Items gets no children.
	/// </summary>
	internal CanvasElement(Canvas canvas, TreeNode8 parent)
		: base(parent)
	{
		if (canvas == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923397903));
		}
		this.canvas = canvas;
		if (canvas.Items == null || canvas.Items.Length == 0)
		{
			return;
		}
		object[] items = canvas.Items;
		foreach (object item in items)
		{
			AddChild(item);
		}
	}

	/// <summary>
	/// The string RenderTransform takes precedence over CanvasRenderTransform. An invalid string
	/// leaves the field null, so later calls parse it again and still return null.
	/// </summary>
	public override Transform2 GetRenderTransform()
	{
		if (renderTransform == null)
		{
			if (!string.IsNullOrEmpty(canvas.RenderTransform))
			{
				TransformStringParser parser = new TransformStringParser();
				if (parser.IsValidName(canvas.RenderTransform))
				{
					renderTransform = parser.GetTransform();
				}
			}
			else if (canvas.CanvasRenderTransform != null)
			{
				GlyphsTransformConverter converter = new GlyphsTransformConverter(canvas.CanvasRenderTransform, this);
				renderTransform = converter.GetMatrix();
			}
		}
		return renderTransform;
	}

	public override string GetName()
	{
		return canvas.Name;
	}

	/// <summary>
	/// The filtered list is built once, so children added after the first call are not seen; each
	/// call returns a new array copy.
	/// </summary>
	internal new ElementBase2[] GetChildren()
	{
		if (children == null)
		{
			children = new List<ElementBase2>();
			foreach (TreeNode8 item in base.GetChildren())
			{
				if (item is ElementBase2) children.Add((ElementBase2)item);
			}
		}
		return children.ToArray();
	}

	/// <summary>
	/// Same precedence and caching as the render transform: the string Clip is tried first, then
	/// CanvasClip.
	/// </summary>
	internal ShapeGroup GetClip()
	{
		if (clip == null)
		{
			if (!string.IsNullOrEmpty(canvas.Clip))
			{
				TextSetter setter = new TextSetter();
				if (setter.IsValidName(canvas.Clip))
				{
					clip = setter.BuildHandler();
				}
			}
			else if (canvas.CanvasClip != null)
			{
				PathGeometryAdapter adapter = new PathGeometryAdapter(canvas.CanvasClip, this);
				clip = adapter.GetPath();
			}
		}
		return clip;
	}

	/// <summary>
	/// Min and max are computed together on first request; with no children both stay null and are
	/// recomputed on each call.
	/// </summary>
	protected override Vector3D2 GetMaxPoint()
	{
		if (maxPoint == null)
		{
			ComputeExtents();
		}
		return maxPoint;
	}

	protected override void SetMaxPoint(Vector3D2 value)
	{
		maxPoint = value;
	}

	protected override Vector3D2 GetMinPoint()
	{
		if (minPoint == null)
		{
			ComputeExtents();
		}
		return minPoint;
	}

	protected override void SetMinPoint(Vector3D2 value)
	{
		minPoint = value;
	}

	/// <summary>
	/// Children whose BuildDrawable returns null are left out of the group.
	/// </summary>
	internal override DwfWhipDrawable BuildDrawable()
	{
		DrawableGroup group = new DrawableGroup(this);
		ElementBase2[] array = GetChildren();
		foreach (ElementBase2 child in array)
		{
			DwfWhipDrawable dwfWhipDrawable = child.BuildDrawable();
			if (dwfWhipDrawable != null)
			{
				group.AddChild(dwfWhipDrawable);
			}
		}
		return group;
	}

	/// <summary>
	/// An existing transform is multiplied by the given one in Append order; without one, the given
	/// transform is used as it is.
	/// </summary>
	internal override void ApplyTransform(Transform2 transform)
	{
		if (GetRenderTransform() != null)
		{
			renderTransform.Multiply(transform, MatrixOrder.Append);
		}
		else
		{
			renderTransform = transform;
		}
	}

	/// <summary>
	/// Offsets beyond 32767 in magnitude (the signed 16-bit limit) are pushed into every child, and
	/// this canvas gets a new Transform2. The recursion then checks each child canvas, which now
	/// carries the combined transform. An X offset of 40000 triggers this; 30000 does not.
	/// </summary>
	internal void NormalizeTransforms()
	{
		if (GetRenderTransform() != null && (Math.Abs(renderTransform.GetOffsetX()) > 32767.0 || Math.Abs(renderTransform.GetOffsetY()) > 32767.0))
		{
			ElementBase2[] array = GetChildren();
			foreach (ElementBase2 child in array)
			{
				child.ApplyTransform(renderTransform);
			}
			renderTransform = new Transform2();
		}
		ElementBase2[] array2 = GetChildren();
		foreach (ElementBase2 child2 in array2)
		{
			if (child2 is CanvasElement) ((CanvasElement)child2).NormalizeTransforms();
		}
	}

	/// <summary>
	/// The box is the union of the children's min and max corners; only those two corners are then
	/// mapped through the render transform.
	/// </summary>
	private void ComputeExtents()
	{
		if (GetChildren() == null || GetChildren().Length == 0)
		{
			return;
		}
		double num = double.MaxValue;
		double num2 = double.MinValue;
		double num3 = double.MaxValue;
		double num4 = double.MinValue;
		ElementBase2[] array = GetChildren();
		foreach (ElementBase2 child in array)
		{
			num = Math.Min(num, child.GetMinimum().GetX());
			num2 = Math.Max(num2, child.GetMaximum().GetX());
			num3 = Math.Min(num3, child.GetMinimum().GetY());
			num4 = Math.Max(num4, child.GetMaximum().GetY());
		}
		minPoint = new Vector3D2(num, num3);
		maxPoint = new Vector3D2(num2, num4);
		if (GetRenderTransform() != null)
		{
			minPoint = GetRenderTransform().TransformPoint(minPoint);
			maxPoint = GetRenderTransform().TransformPoint(maxPoint);
		}
	}
}

/// <summary>
/// Entity whose type byte is 'M' and whose CreateContext returns null.
/// </summary>
internal sealed class MarkerRecord3 : PathEntityBase
{

	internal override BoundedDrawable2 CreateContext()
	{
		return null;
	}

	internal override byte GetKind()
	{
		return Convert.ToByte('M');
	}
}

/// <summary>
/// Treats one 32-bit word as fields: bits 0 to 3, 4, 5, 6 to 10, 11 to 15, 16 to 20, 21 to 22, 23,
/// 24, 25 to 27, and single bits 28 to 31.
/// </summary>
internal struct PackedFlags43
{

	private uint bits;

	public uint GetBits0To3()
	{
		return bits & 0xF;
	}

	/// <summary>
	/// Each setter clears only its own field and masks the value to the field's width, so extra
	/// bits are dropped: SetBits6To10(0x25) stores 5 and leaves the other fields unchanged.
	/// </summary>
	public void SetBits0To3(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF0uL) | (value & 0xF));
	}

	public uint GetBit4()
	{
		return (bits & 0x10) >> 4;
	}

	public void SetBit4(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFEFuL) | ((value << 4) & 0x10));
	}

	public uint GetBit5()
	{
		return (bits & 0x20) >> 5;
	}

	public void SetBit5(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFDFuL) | ((value << 5) & 0x20));
	}

	public uint GetBits6To10()
	{
		return (bits & 0x7C0) >> 6;
	}

	public void SetBits6To10(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFF83FuL) | ((value << 6) & 0x7C0));
	}

	public uint GetBits11To15()
	{
		return (bits & 0xF800) >> 11;
	}

	public void SetBits11To15(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFF07FFuL) | ((value << 11) & 0xF800));
	}

	public uint GetBits16To20()
	{
		return (bits & 0x1F0000) >> 16;
	}

	public void SetBits16To20(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFE0FFFFuL) | ((value << 16) & 0x1F0000));
	}

	public uint GetBits21To22()
	{
		return (bits & 0x600000) >> 21;
	}

	public void SetBits21To22(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFF9FFFFFuL) | ((value << 21) & 0x600000));
	}

	public uint GetBit23()
	{
		return (bits & 0x800000) >> 23;
	}

	public void SetBit23(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFF7FFFFFuL) | ((value << 23) & 0x800000));
	}

	public uint GetBit24()
	{
		return (bits & 0x1000000) >> 24;
	}

	public void SetBit24(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFEFFFFFFuL) | ((value << 24) & 0x1000000));
	}

	public uint GetBits25To27()
	{
		return (bits & 0xE000000) >> 25;
	}

	public void SetBits25To27(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFF1FFFFFFuL) | ((value << 25) & 0xE000000));
	}

	public uint GetBit28()
	{
		return (bits & 0x10000000) >> 28;
	}

	public void SetBit28(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFEFFFFFFFuL) | ((value << 28) & 0x10000000));
	}

	public uint GetBit29()
	{
		return (bits & 0x20000000) >> 29;
	}

	public void SetBit29(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFDFFFFFFFuL) | ((value << 29) & 0x20000000));
	}

	public uint GetBit30()
	{
		return (bits & 0x40000000) >> 30;
	}

	public void SetBit30(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFBFFFFFFFuL) | ((value << 30) & 0x40000000));
	}

	public uint GetBit31()
	{
		return (bits & 0x80000000u) >> 31;
	}

	public void SetBit31(uint value)
	{
		bits = (bits & 0x7FFFFFFF) | ((value << 31) & 0x80000000u);
	}

	/// <summary>
	/// Loads the word with BinaryReader.ReadUInt32, which reads little-endian, and returns a copy
	/// of the updated struct.
	/// </summary>
	public PackedFlags43 ReadFrom(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		return this;
	}
}

/// <summary>
/// Record holding a name and a byte payload, with type byte 'j'.
/// </summary>
internal sealed class NamedBlobRecord : StyledElement
{

	private string name;

	private byte[] data;

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal byte[] GetData()
	{
		return data;
	}

	internal void SetData(byte[] value)
	{
		data = value;
	}

	internal override byte GetKind()
	{
		return Convert.ToByte('j');
	}
}

/// <summary>
/// Creates a TiffDoubleType for the given tag id.
/// </summary>
internal sealed class DoubleTagCreator : ITiffTagCreator
{

	public TiffDataType CreateInstance(ushort tagId)
	{
		return new TiffDoubleType(tagId);
	}
}

/// <summary>
/// Pair of an unsigned 16-bit index and a signed 16-bit offset.
/// </summary>
internal struct IndexedOffset2
{

	internal ushort index;

	internal short offset;

	internal IndexedOffset2(ushort index, short offset)
	{
		this.index = index;
		this.offset = offset;
	}

	/// <summary>
	/// C# evaluates arguments left to right, so the index is read before the offset.
	/// </summary>
	internal IndexedOffset2(EndianBinaryReader reader)
		: this(reader.ReadUInt16(), reader.ReadInt16())
	{
	}

	/// <summary>
	/// Writes the index and then the offset, the same order the reading constructor uses.
	/// </summary>
	internal void WriteTo(BinaryPayloadWriter3 writer)
	{
		writer.WriteInt16(index);
		writer.WriteInt16(offset);
	}
}
