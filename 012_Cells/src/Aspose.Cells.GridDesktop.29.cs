using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;

/// <summary>
/// Our graphics resource encapsulates both the platform-specific
/// Graphics resource as well as information about that resource.
/// </summary>
internal sealed class GraphicsWrapper : IGraphicsState, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Graphics graphics;

	/// <summary>
	/// Initializes a new instance that wraps the given Graphics.
	/// </summary>
	internal GraphicsWrapper(Graphics graphics)
	{
		this.graphics = graphics;
	}

	/// <summary>
	/// Gets the horizontal resolution of the display device.
	/// </summary>
	public float GetScale()
	{
		return graphics.DpiX;
	}

	/// <summary>
	/// Gets the vertical resolution of the display device.
	/// </summary>
	public float GetOffset()
	{
		return graphics.DpiY;
	}

	/// <summary>
	/// Gets or sets the unit of measure used for the Graphics.
	/// </summary>
	public GraphicsUnit GetUnit()
	{
		return graphics.PageUnit;
	}

	/// <summary>
	/// Gets or sets the unit of measure used for the Graphics.
	/// </summary>
	public void SetUnit(GraphicsUnit graphicsUnit)
	{
		graphics.PageUnit = graphicsUnit;
	}

	/// <summary>
	/// Gets or sets the rendering mode for smoothing.
	/// </summary>
	public System.Drawing.Drawing2D.SmoothingMode GetSmoothing()
	{
		return graphics.SmoothingMode;
	}

	/// <summary>
	/// Gets or sets the rendering mode for smoothing.
	/// </summary>
	public void SetSmoothing(System.Drawing.Drawing2D.SmoothingMode smoothingMode)
	{
		graphics.SmoothingMode = smoothingMode;
	}

	/// <summary>
	/// Gets or sets the text rendering mode.
	/// </summary>
	public TextRenderingHint GetTextHint()
	{
		return graphics.TextRenderingHint;
	}

	/// <summary>
	/// Gets or sets the text rendering mode.
	/// </summary>
	public void SetTextHint(TextRenderingHint textRenderingHint)
	{
		graphics.TextRenderingHint = textRenderingHint;
	}

	/// <summary>
	/// Gets or sets a Region that limits the drawing region of this Graphics.
	/// </summary>
	public Region GetClip()
	{
		return graphics.Clip;
	}

	/// <summary>
	/// Gets or sets a Region that limits the drawing region of this Graphics.
	/// </summary>
	public void SetClip(Region region)
	{
		graphics.Clip = region;
	}

	/// <summary>
	/// Gets or sets the geometric transformation.
	/// </summary>
	public System.Drawing.Drawing2D.Matrix GetTransform()
	{
		return graphics.Transform;
	}

	/// <summary>
	/// Gets or sets the geometric transformation.
	/// </summary>
	public void SetTransform(System.Drawing.Drawing2D.Matrix matrix)
	{
		graphics.Transform = matrix;
	}

	/// <summary>
	/// Gets or sets the scaling between world units and page units for this Graphics.
	/// </summary>
	public float GetTension()
	{
		return graphics.PageScale;
	}

	/// <summary>
	/// Gets or sets the scaling between world units and page units for this Graphics.
	/// </summary>
	public void SetTension(float pageScale)
	{
		graphics.PageScale = pageScale;
	}

	/// <summary>
	/// Draws the specified image at the specified location and with the specified size.
	/// </summary>
	public void DrawImage(Image image, float x, float y, float width, float height)
	{
		graphics.DrawImage(image, x, y, width, height);
	}

	/// <summary>
	/// Draws a line connecting the two specified points.
	/// </summary>
	public void DrawLine(Pen pen, PointF pt1, PointF pt2)
	{
		graphics.DrawLine(pen, pt1, pt2);
	}

	/// <summary>
	/// Draws a path.
	/// </summary>
	public void DrawPath(Pen pen, GraphicsPath path)
	{
		graphics.DrawPath(pen, path);
	}

	/// <summary>
	/// Draws the specified text string at the specified location with the specified Brush and Font objects.
	/// </summary>
	public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
	{
		graphics.DrawString(s, font, brush, point, format);
	}

	/// <summary>
	/// Fills the interior of a path.
	/// </summary>
	public void FillPath(Brush brush, GraphicsPath path)
	{
		graphics.FillPath(brush, path);
	}

	/// <summary>
	/// Gets the handle to the device context associated with this Graphics.
	/// </summary>
	public IntPtr GetHandle()
	{
		return graphics.GetHdc();
	}

	/// <summary>
	/// Sets the clip region of this Graphics by combining it with the
	/// specified RectangleF structure.
	/// </summary>
	public void IntersectRect(RectangleF rect, CombineMode combineMode)
	{
		graphics.SetClip(rect, combineMode);
	}

	/// <summary>
	/// Sets the clip region of this Graphics by combining it with the
	/// specified GraphicsPath.
	/// </summary>
	public void IntersectPath(GraphicsPath path, CombineMode combineMode)
	{
		graphics.SetClip(path, combineMode);
	}

	/// <summary>
	/// Applies the specified scaling operation to the transformation matrix of this Graphics by prepending it to the object's transformation matrix.
	/// </summary>
	/// <param name="sx">The scale factor in the x direction.</param>
	/// <param name="sy">The scale factor in the y direction.</param>
	public void Scale(float sx, float sy)
	{
		graphics.ScaleTransform(sx, sy);
	}

	/// <summary>
	/// Multiplies the transformation matrix for this Graphics object by the specified transformation matrix.
	/// </summary>
	/// <param name="matrix">The matrix that represents the geometric transformation to apply.</param>
	public void Multiply(System.Drawing.Drawing2D.Matrix matrix)
	{
		graphics.MultiplyTransform(matrix);
	}

	/// <summary>
	/// Releases a device context handle obtained by a previous call to GetHandle.
	/// </summary>
	/// <param name="hdc">The handle to the device context to release.</param>
	public void SetHandle(IntPtr hdc)
	{
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Restores the graphics context to the specified state.
	/// </summary>
	public void RestoreState(GraphicsState state)
	{
		graphics.Restore(state);
	}

	/// <summary>
	/// Saves the current state of this Graphics.
	/// </summary>
	public GraphicsState SaveState()
	{
		return graphics.Save();
	}

	/// <summary>
	/// Applies the specified translation operation to the transformation matrix
	/// of this Graphics by prepending it to the object's transformation matrix.
	/// </summary>
	public void Translate(float dx, float dy)
	{
		graphics.TranslateTransform(dx, dy);
	}

	/// <summary>
	/// Releases all resources used by the graphics context.
	/// </summary>
	public void Dispose()
	{
		graphics.Dispose();
	}

	/// <summary>
	/// Clears the drawing surface with the specified color.
	/// </summary>
	/// <param name="color">The color.</param>
	public void Clear(Color color)
	{
		graphics.Clear(color);
	}

	/// <summary>
	/// Fills the rectangle.
	/// </summary>
	/// <param name="brush">The brush.</param>
	/// <param name="rect">The rect.</param>
	public void FillRect(Brush brush, Rectangle rect)
	{
		graphics.FillRectangle(brush, rect);
	}
}
/// <summary>
/// 此类表示图形上对象的轮廓。
/// </summary>
internal sealed class ShapeOutlineBuilder : ShapeBase2
{
	/// <summary>
	/// 获取对象形状的路径。
	/// </summary>
	internal override GraphicsPath BuildPath(RectangleF bounds)
	{
		float x = 1f;
		float y = 1f;
		PointF[] array = new PointF[10];
		GraphicsPath graphicsPath = new GraphicsPath();
		// The number of shape adjustments decides where the arrow body edges come from; adjustment
		// values are fractions of 21600, so 10800 is half the size.
		switch (RenderContext.rkv.amgj.Count)
		{
		case 1:
			// With a single adjustment, its kind decides whether it sets the horizontal inset or
			// the vertical one; the other axis keeps its fixed default fraction.
			if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327)
			{
				// Example: a value of 5400 on a width of 100 gives 100 - 2 * 0.25 * 100 = 50.
				x = bounds.Width - 2f * ((float)((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm() / 21600f) * bounds.Width;
				y = bounds.Height - bounds.Height * 0.20101851f;
			}
			else
			{
				x = bounds.Width - 2f * (bounds.Width * 0.23685186f);
				y = bounds.Height - (float)((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm() / 21600f * bounds.Height;
			}
			break;
		case 2:
			x = bounds.Width - 2f * ((float)((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm() / 21600f) * bounds.Width;
			y = bounds.Height - (float)((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm() / 21600f * bounds.Height;
			break;
		default:
			// Without adjustments, fixed default fractions of width and height are used.
			y = bounds.Height - bounds.Height * 0.20101851f;
			x = bounds.Width - 2f * (bounds.Width * 0.23685186f);
			break;
		}
		// A degenerate body width with a height equal to the width gives an open three-line shape
		// instead of the full outline, and is returned unclosed.
		if (x <= 0f && y == bounds.Width)
		{
			array[0] = new PointF((float)birj, bounds.Height / 2f + (float)birk);
			array[1] = new PointF(bounds.Width + (float)birj, (float)birk);
			array[2] = new PointF(bounds.Width + (float)birj, bounds.Height / 2f + (float)birk);
			array[3] = new PointF(bounds.Width + (float)birj, bounds.Height + (float)birk);
			graphicsPath.AddLine(array[0], array[2]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			return graphicsPath;
		}
		// With both body sizes at or below zero the outline falls back to a closed triangle.
		if (x <= 0f && y <= 0f)
		{
			array[0] = new PointF((float)birj, (float)birk);
			array[1] = new PointF(bounds.Width + (float)birj, bounds.Height / 2f + (float)birk);
			array[2] = new PointF((float)birj, bounds.Height + (float)birk);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[0]);
			return graphicsPath;
		}
		// The ten points trace an up arrowhead, the body's right side, a down arrowhead and the
		// body's left side. Case 3 applies the horizontal offset only to two points and the
		// vertical offset only to the top tip, unlike the other cases; any other value leaves all
		// ten points at the origin.
		switch (RenderContext.rki)
		{
		case 1:
			array[0] = new PointF((float)birj, bounds.Height - y + (float)birk);
			array[1] = new PointF(bounds.Width / 2f + (float)birj, (float)birk);
			array[2] = new PointF(bounds.Width + (float)birj, bounds.Height - y + (float)birk);
			array[3] = new PointF((bounds.Width - x) / 2f + x + (float)birj, bounds.Height - y + (float)birk);
			array[4] = new PointF((bounds.Width - x) / 2f + x + (float)birj, y + (float)birk);
			array[5] = new PointF(bounds.Width + (float)birj, y + (float)birk);
			array[6] = new PointF(bounds.Width / 2f + (float)birj, bounds.Height + (float)birk);
			array[7] = new PointF((float)birj, y + (float)birk);
			array[8] = new PointF((bounds.Width - x) / 2f + (float)birj, y + (float)birk);
			array[9] = new PointF((bounds.Width - x) / 2f + (float)birj, bounds.Height - y + (float)birk);
			break;
		case 2:
			array[0] = new PointF((float)birj, bounds.Height - y + (float)birk);
			array[1] = new PointF(bounds.Width / 2f + (float)birj, (float)birk);
			array[2] = new PointF(bounds.Width + (float)birj, bounds.Height - y + (float)birk);
			array[3] = new PointF((bounds.Width - x) / 2f + x + (float)birj, bounds.Height - y + (float)birk);
			array[4] = new PointF((bounds.Width - x) / 2f + x + (float)birj, y + (float)birk);
			array[5] = new PointF(bounds.Width + (float)birj, y + (float)birk);
			array[6] = new PointF(bounds.Width / 2f + (float)birj, bounds.Height + (float)birk);
			array[7] = new PointF((float)birj, y + (float)birk);
			array[8] = new PointF((bounds.Width - x) / 2f + (float)birj, y + (float)birk);
			array[9] = new PointF((bounds.Width - x) / 2f + (float)birj, bounds.Height - y + (float)birk);
			break;
		case 3:
			array[0] = new PointF((float)birj, bounds.Height - y);
			array[1] = new PointF(bounds.Width / 2f, (float)birk);
			array[2] = new PointF(bounds.Width, bounds.Height - y);
			array[3] = new PointF((bounds.Width - x) / 2f + x, bounds.Height - y);
			array[4] = new PointF((bounds.Width - x) / 2f + x, y);
			array[5] = new PointF(bounds.Width, y);
			array[6] = new PointF(bounds.Width / 2f, bounds.Height);
			array[7] = new PointF((float)birj, y);
			array[8] = new PointF((bounds.Width - x) / 2f, y);
			array[9] = new PointF((bounds.Width - x) / 2f, bounds.Height - y);
			break;
		case 4:
			array[0] = new PointF((float)birj, bounds.Height - y + (float)birk);
			array[1] = new PointF(bounds.Width / 2f + (float)birj, (float)birk);
			array[2] = new PointF(bounds.Width + (float)birj, bounds.Height - y + (float)birk);
			array[3] = new PointF((bounds.Width - x) / 2f + x + (float)birj, bounds.Height - y + (float)birk);
			array[4] = new PointF((bounds.Width - x) / 2f + x + (float)birj, y + (float)birk);
			array[5] = new PointF(bounds.Width + (float)birj, y + (float)birk);
			array[6] = new PointF(bounds.Width / 2f + (float)birj, bounds.Height + (float)birk);
			array[7] = new PointF((float)birj, y + (float)birk);
			array[8] = new PointF((bounds.Width - x) / 2f + (float)birj, y + (float)birk);
			array[9] = new PointF((bounds.Width - x) / 2f + (float)birj, bounds.Height - y + (float)birk);
			break;
		}
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[3]);
		graphicsPath.AddLine(array[3], array[4]);
		graphicsPath.AddLine(array[4], array[5]);
		graphicsPath.AddLine(array[5], array[6]);
		graphicsPath.AddLine(array[6], array[7]);
		graphicsPath.AddLine(array[7], array[8]);
		graphicsPath.AddLine(array[8], array[9]);
		graphicsPath.AddLine(array[9], array[0]);
		// Closing the figure joins the last segment back to the first point so fills have no gap.
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
/// <summary>
/// 标记包。
/// </summary>
internal class Packet2
{
	internal AlphaMode tag;

	/// <summary>
	/// 是否使用旧格式的长度。
	/// </summary>
	private readonly bool oldFormat;

	/// <summary>
	/// 数据包正文。
	/// </summary>
	protected readonly byte[] body;

	/// <summary>
	/// 初始化<see cref="Packet2"/>类的新实例。
	/// </summary>
	protected internal Packet2(AlphaMode type, bool oldFormat, byte[] body)
	{
		tag = type;
		this.oldFormat = oldFormat;
		this.body = body;
	}

	/// <summary>
	/// 获取数据包的标记。
	/// </summary>
	public virtual AlphaMode GetTag()
	{
		return tag;
	}

	/// <summary>
	/// 获取正文。
	/// </summary>
	public virtual byte[] GetBody()
	{
		return body;
	}

	/// <summary>
	/// 编码到给定的 Stream。
	/// </summary>
	public virtual void WriteTo(Stream outStr)
	{
		// The stored length counts the tag byte that follows, so it is the body length plus one.
		int num = body.Length + 1;
		// One-byte header: values 0 to 191 are written as the length itself. The old format always
		// skips this and the two-byte form.
		if (num < 192 && !oldFormat)
		{
			outStr.WriteByte((byte)num);
		}
		else if (num <= 8383 && !oldFormat)
		{
			// Two-byte header covers 192 to 8383: subtract 192, put the high part plus 192 in the
			// first byte and the low byte in the second. Example: 1000 becomes 808, written as 195
			// then 40.
			num -= 192;
			outStr.WriteByte((byte)((uint)((num >> 8) & 0xFF) + 192u));
			outStr.WriteByte((byte)num);
		}
		else
		{
			// Five-byte header: a 255 marker, then the length as four bytes, most significant
			// first.
			outStr.WriteByte(byte.MaxValue);
			outStr.WriteByte((byte)(num >> 24));
			outStr.WriteByte((byte)(num >> 16));
			outStr.WriteByte((byte)(num >> 8));
			outStr.WriteByte((byte)num);
		}
		// The tag is written after the length header and before the body, and the reader must
		// expect the same order.
		outStr.WriteByte((byte)tag);
		outStr.Write(body, 0, body.Length);
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (!(obj is Packet2 other))
		{
			return false;
		}
		if (tag != other.tag)
		{
			return false;
		}
		// Equality compares tag and body content; the length format flag is not part of identity,
		// so two packets differing only in header form compare equal.
		return ByteUtil.mha(body, other.body);
	}

	public override int GetHashCode()
	{
		return tag.GetHashCode() ^ ByteUtil.mha(body);
	}
}
internal sealed class DataRecord
{
	internal uint id;

	internal Header2 header;

	internal static List<DataRecord> ReadAll(ByteReader2 reader)
	{
		List<DataRecord> list = new List<DataRecord>();
		// The length prefix is read before the loop; the loop then runs until a zero field number
		// ends the list.
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 1:
			{
				DataRecord item = ReadOne(reader);
				list.Add(item);
				break;
			}
			case 0:
				return list;
			default:
				// Unknown field numbers are skipped by wire type, so newer data with extra fields
				// still reads.
				reader.SkipField(token.wireType);
				break;
			}
		}
	}

	internal static DataRecord ReadOne(ByteReader2 reader)
	{
		DataRecord record = new DataRecord();
		// A record ends on a zero field; a repeated field overwrites the earlier value.
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 1:
				record.id = reader.ReadVarUInt32();
				break;
			case 2:
				record.header = Header2.Read(reader);
				break;
			case 0:
				return record;
			default:
				reader.SkipField(token.wireType);
				break;
			}
		}
	}
}
internal abstract class ValueBuffer : IndexRangeFinder
{
	public abstract bool IsReadOnly();
	public abstract bool IsFull();
	public abstract bool IsEmpty();
	public abstract int Count2();
	public abstract void Clear();
	public abstract void Resize(int size);
	public abstract int Add(int index, CellValue2 value);
	public abstract int CopyItems(int index, CellValue2[] values, int offset, int count);
	public abstract BorderInfo GetBit(BorderInfo info, int index);
	public abstract void SetBit(BorderInfo info, int index);
	public abstract int IndexOf2(int key);

	public abstract void Swap(int first, int second);

	public abstract ValueKind11 GetHandle(int index);
	public abstract object GetItem(int index);
	public abstract void SetItem(int index, CellValue2 value);
	public abstract int GetLength(int index);
	public abstract void SetLength(int index, int length);
	public abstract CellValue2 Insert(int index, CellValue2 value);

	public abstract CellValue2 Extract(int index, CellValue2 target, int flags);

	public abstract void Store(int index, CellValue2 value, int mode);
	public abstract int Capacity();
	public abstract int Version();
	public abstract void Remove(int index);

	public abstract byte GetByte(int index);
	public abstract void SetByte(int index, byte value);
	public abstract int Size();
	public abstract void RemoveAt2(int index);
	public abstract bool Contains(int first, int second);
	public abstract object GetSyncRoot();
	public virtual bool IsSorted()
	{
		return false;
	}

	public virtual void SetFlag2(bool value)
	{
	}

	/// <summary>
	/// Copies count values from source starting at start into this buffer at index, and returns the
	/// position from Add or CopyItems. A count of zero changes nothing and returns index.
	/// </summary>
	public virtual int CopyFrom(int index, ValueBuffer source, int start, int count, int mode)
	{
		if (count == 0)
		{
			return index;
		}
		CellValue2 buffer = new CellValue2();
		if (count == 1)
		{
			if (start < 0)
			{
				// A negative start means the single value comes from the source's first bound.
				start = source.FindBound(-1, false);
			}
			CellValue2 found = source.Extract(start, buffer, 7);
			// In mode 0 a value returned from source storage is copied into a fresh value, so this
			// buffer does not share it with the source.
			if (mode == 0 && found != (object)buffer)
			{
				buffer.aktw(found);
				found = buffer;
			}
			return Add(index, found);
		}
		CellValue2[] array = new CellValue2[count];
		Cursor cursor = source.FindRangeBounded(start, -1, false);
		for (int i = 0; i < array.Length; i++)
		{
			CellValue2 item = source.Extract(cursor.ackx(), buffer, 7);
			// When Extract filled the scratch value, that value now belongs to the array, so a new
			// scratch is made before the next read.
			if (item == buffer)
			{
				array[i] = item;
				buffer = new CellValue2();
			}
			else if (mode == 0)
			{
				buffer.aktw(item);
				array[i] = buffer;
				buffer = new CellValue2();
			}
			else
			{
				array[i] = item;
			}
		}
		return CopyItems(index, array, 0, array.Length);
	}

	/// <summary>
	/// Finds the source positions covering keys first to last and copies them. A negative lower
	/// bound means first is absent and encodes its insert point as -(n+1).
	/// </summary>
	public int CopyRange(int index, ValueBuffer source, int first, int last, int mode)
	{
		int num = source.LowerBound(first);
		int num2;
		if (num < 0)
		{
			if (first == last)
			{
				// An absent key with an empty range has nothing to copy.
				return -1;
			}
			num = -num - 1;
			num2 = source.SearchRangeFrom(last, num, -1);
			if (num2 < 0)
			{
				num2 = -num2 - 1;
				if (num2 == num)
				{
					// The range holds no stored keys when its end point equals its start point.
					return -1;
				}
				num2 = source.FindBound(num2, true);
			}
		}
		else if (first == last)
		{
			num2 = num;
		}
		else
		{
			num2 = source.SearchRangeFrom(last, num, -1);
			if (num2 < 0)
			{
				num2 = source.FindBound(-num2 - 1, true);
			}
		}
		// A single matching position is copied by itself with the same mode 0 copy rule.
		if (num == num2)
		{
			CellValue2 buffer = new CellValue2();
			CellValue2 found = source.Extract(num, buffer, 7);
			if (mode == 0 && found != (object)buffer)
			{
				buffer.aktw(found);
				found = buffer;
			}
			return Add(index, found);
		}
		first = CopyFrom(index, source, num, source.IndexBetween(num, num2), mode);
		if (mode >= 3)
		{
			source.CountBetween(num, num2);
		}
		return first;
	}

	public virtual int CopyTo(ValueBuffer source, int mode)
	{
		// Everything is removed first, so this buffer ends up holding only the source's values.
		RemoveAt(-1);
		return CopyFrom(-1, source, -1, source.Count(), mode);
	}

	public bool GetFlag()
	{
		return BorderInfo.ReadOutlined(GetByte(0));
	}

	public void SetFlag(bool value)
	{
		byte b = GetByte(0);
		// The flag byte is written only when the outlined bit actually changes.
		if (BorderInfo.ReadOutlined(b) != value)
		{
			SetByte(0, BorderInfo.WriteOutlined(b, value));
		}
	}

	public int Write(CellValue2 value, int mode)
	{
		// A missing key is inserted at its encoded insert point; an existing key is replaced only
		// when mode is not zero, and its position is returned either way.
		int num = LowerBound((int)value.aktq);
		if (num < 0)
		{
			return Add(-num - 1, value);
		}
		if (mode != 0)
		{
			Store(num, value, mode);
		}
		return num;
	}
}
