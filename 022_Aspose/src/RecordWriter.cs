/*
 * Serializes drawing data as XML through XmlWriterHelper, formatting numbers with the source's
 * culture. Node methods open an element, write text or nested content, and close it, while Leaf
 * methods pass a name and string value to WriteAttribute instead. Compound values such as
 * rectangles, stroke styles and fonts are split into those calls, and nested objects go to writers
 * created from the source. Byte payloads go to the source's accessor, and the index it returns is
 * recorded through the source's cache rather than this writer.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using Aspose.Rendering;

internal sealed class RecordWriter
{
	/// <summary>
	/// Wraps the stream given to the constructor; all element, attribute and text output passes
	/// through it.
	/// </summary>
	private XmlWriterHelper writer;

	/// <summary>
	/// Supplies the number culture, the byte accessor and cache, and the factories for nested
	/// writers.
	/// </summary>
	private StreamBackedSource2 source;

	public RecordWriter(StreamBackedSource2 source, Stream stream)
	{
		this.writer = new XmlWriterHelper(stream, true);
		this.source = source;
	}

	/// <summary>
	/// Each BeginNode needs a matching EndNode. The node writers below pair their own calls, so
	/// they can nest inside one another.
	/// </summary>
	public void BeginNode(string name)
	{
		this.writer.StartElement(name);
	}

	public void WriteLeaf(string name)
	{
		this.writer.StartDocument(name);
	}

	public void EndNode()
	{
		this.writer.EndElement();
	}

	public void Finish()
	{
		this.writer.EndDocument();
	}

	/// <summary>
	/// Writes the number as the node's text, whereas WriteIntLeaf writes it as an attribute.
	/// </summary>
	public void WriteInt(string name, int value)
	{
		this.BeginNode(name);
		this.WriteRawText(value.ToString(this.source.Culture));
		this.EndNode();
	}

	public void WriteMatrix(string name, AffineMatrix2 matrix)
	{
		this.BeginNode(name);
		// The six components fill the shared format in the order M11, M12, M21, M22, Dx, Dy, each
		// with the same numeric format and culture. WriteMatrixLeaf builds the same string as an
		// attribute.
		string format = StringTable.DecodeString(2109718115);
		object[] values = new object[6];
		values[0] = matrix.GetM11().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[1] = matrix.GetM12().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[2] = matrix.GetM21().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[3] = matrix.GetM22().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[4] = matrix.GetDx().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[5] = matrix.GetDy().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		this.WriteRawText(string.Format(format, values));
		this.EndNode();
	}

	public void WriteOffset(string name, ColorRange range)
	{
		this.BeginNode(name);
		// Upper is written before lower, each as a color attribute through WriteName.
		this.WriteName(StringTable.DecodeString(2109716673), range.GetUpper());
		this.WriteName(StringTable.DecodeString(2109716721), range.GetLower());
		this.EndNode();
	}

	public void WriteBounds(string name, RelativeBounds bounds)
	{
		this.BeginNode(name);
		// Fractions are written in the order left, right, top, bottom.
		this.WriteFloat(StringTable.DecodeString(2109716615), bounds.ReadLeftFraction());
		this.WriteFloat(StringTable.DecodeString(2109716662), bounds.ReadRightFraction());
		this.WriteFloat(StringTable.DecodeString(2109716646), bounds.ReadTopFraction());
		this.WriteFloat(StringTable.DecodeString(2109716688), bounds.ReadBottomFraction());
		this.EndNode();
	}

	public void WriteRenderNode(string name, GarmenixNode node)
	{
		this.BeginNode(name);
		// A fresh reader from the source writes the node's content inside this element.
		this.source.CreateReader().Write(node);
		this.EndNode();
	}

	public void WriteObject(string name, BrushBase brush)
	{
		this.BeginNode(name);
		// A new BrushWriter per call writes the brush inside this element; WriteShapeStyle relies
		// on this for its brush.
		new BrushWriter(this.source).WriteBrush(brush);
		this.EndNode();
	}

	public void WriteEnum(string name, Enum value)
	{
		this.BeginNode(name);
		this.WriteRawText(EnumConverterRegistry.FormatEnumValue(value));
		this.EndNode();
	}

	public void WriteFloatArray(string name, float[] values)
	{
		this.BeginNode(name);
		StringBuilder builder = new StringBuilder();
		// Values are joined by single spaces with none trailing, so three values give two
		// separators and an empty array yields empty text.
		for (int i = 0; i < values.Length; i++)
		{
			builder.Append(values[i].ToString(StringTable.DecodeString(2109493829), this.source.Culture));
			if (i != values.Length - 1)
			{
				builder.Append(' ');
			}
		}
		this.WriteRawText(builder.ToString());
		this.EndNode();
	}

	public void WriteFontStyle(string name, JumpLink link)
	{
		this.BeginNode(name);
		this.WriteEnumLeaf(StringTable.DecodeString(2109716843), link.GetJumpType());
		// A page number of -1 means none, so that attribute is omitted. The destination is written
		// only when it has text, while the link type and bounds are always written.
		if (link.GetPageNumber() != -1)
		{
			this.WriteIntLeaf(StringTable.DecodeString(2109584033), link.GetPageNumber());
		}
		if (StringUtil.HasText(link.GetDestination()))
		{
			this.WriteStringLeaf(StringTable.DecodeString(2109716634), link.GetDestination());
		}
		this.WriteRectangleF(StringTable.DecodeString(2109716858), link.GetBounds());
		this.EndNode();
	}

	public void WriteRectangleF(string name, RectangleF rectangle)
	{
		this.BeginNode(name);
		this.WriteFloat(StringTable.DecodeString(2109493925), rectangle.X);
		this.WriteFloat(StringTable.DecodeString(2109489797), rectangle.Y);
		this.WriteFloat(StringTable.DecodeString(2109501654), rectangle.Width);
		this.WriteFloat(StringTable.DecodeString(2109501807), rectangle.Height);
		this.EndNode();
	}

	public void WritePointF(string name, PointF point)
	{
		this.BeginNode(name);
		this.WriteFloat(StringTable.DecodeString(2109493925), point.X);
		this.WriteFloat(StringTable.DecodeString(2109489797), point.Y);
		this.EndNode();
	}

	public void WriteSizeF(string name, SizeF size)
	{
		this.BeginNode(name);
		this.WriteFloat(StringTable.DecodeString(2109501654), size.Width);
		this.WriteFloat(StringTable.DecodeString(2109501807), size.Height);
		this.EndNode();
	}

	public void WriteShapeStyle(string name, StrokeStyle style)
	{
		this.BeginNode(name);
		this.WriteEnumLeaf(StringTable.DecodeString(2109716704), style.Alignment());
		// Compound and dash patterns are omitted when null or empty. Every other stroke property
		// is always written, ending with the brush as a nested node.
		if (style.CompoundPattern() != null)
		{
			if (style.CompoundPattern().Length > 0)
			{
				this.WriteFloatArrayLeaf(StringTable.DecodeString(2109716496), style.CompoundPattern());
			}
		}
		this.WriteEnumLeaf(StringTable.DecodeString(2109716484), style.CapStyle());
		this.WriteFloat(StringTable.DecodeString(2109716534), style.DashOffset());
		if (style.DashPattern() != null)
		{
			if (style.DashPattern().Length > 0)
			{
				this.WriteFloatArrayLeaf(StringTable.DecodeString(2109716519), style.DashPattern());
			}
		}
		this.WriteEnumLeaf(StringTable.DecodeString(2109716565), style.DashStyle());
		this.WriteEnumLeaf(StringTable.DecodeString(2109716549), style.EndCap());
		this.WriteEnumLeaf(StringTable.DecodeString(2109639549), style.LineJoin());
		this.WriteFloat(StringTable.DecodeString(2109639346), style.MiterLimit());
		this.WriteEnumLeaf(StringTable.DecodeString(2109716598), style.StartCap());
		this.WriteFloat(StringTable.DecodeString(2109501654), style.Width());
		this.WriteObject(StringTable.DecodeString(2109624017), style.Brush());
		this.EndNode();
	}

	public void WriteImageData(string name, TextFontMetrics font)
	{
		this.BeginNode(name);
		this.WriteFloat(StringTable.DecodeString(2109716577), font.GetSize());
		this.WriteEnumLeaf(StringTable.DecodeString(2109718422), font.GetStyle());
		this.WriteStringLeaf(StringTable.DecodeString(2109482106), font.GetFamilyName());
		this.WriteEnumLeaf(StringTable.DecodeString(2109718402), font.GetCapitals());
		// Font bytes are stored only when the source is buffered; otherwise only size, style,
		// family and capitals are written.
		if (this.source.IsBuffered())
		{
			using (Stream stream = font.GetFont().GetSource().OpenStream())
			{
				// The stream is rewound so the copy starts at byte 0. A MemoryStream hands back
				// its whole contents through ToArray, and any other stream is read to the end.
				stream.Seek(0L, SeekOrigin.Begin);
				MemoryStream memoryStream = stream as MemoryStream;
				byte[] data;
				if (memoryStream != null)
				{
					data = memoryStream.ToArray();
				}
				else
				{
					data = StringUtil.ReadAllBytes(stream);
				}
				// The accessor keeps the bytes and returns an index, and the cache writes that
				// index rather than the bytes.
				int index = this.source.GetAccessor().Add(data);
				this.source.GetCache().WriteIntLeaf(StringTable.DecodeString(2109718413), index);
			}
		}
		this.EndNode();
	}

	public void WriteBytes(string name, byte[] data)
	{
		this.BeginNode(name);
		// Uses the same scheme as font data: only the accessor's index is recorded.
		int index = this.source.GetAccessor().Add(data);
		this.source.GetCache().WriteIntLeaf(StringTable.DecodeString(2109718413), index);
		this.EndNode();
	}

	public void WriteString(string name, string value)
	{
		this.BeginNode(name);
		this.WriteRawText(value);
		this.EndNode();
	}

	public void WriteStringArray(string name, string[] values)
	{
		this.BeginNode(name);
		// Each value becomes its own child node, and all of them share one fixed element name.
		foreach (string value in values)
		{
			this.WriteString(StringTable.DecodeString(2109717917), value);
		}
		this.EndNode();
	}

	public void WriteItems(FillStyle items)
	{
		// An empty collection writes nothing, not even the wrapper node. Each pair becomes a child
		// node with key and value attributes.
		if (items.GetCount() != 0)
		{
			this.BeginNode(StringTable.DecodeString(2109623967));
			foreach (NamePair2 pair in items)
			{
				this.BeginNode(StringTable.DecodeString(2109717896));
				this.WriteStringLeaf(StringTable.DecodeString(2109505418), pair.GetKey());
				this.WriteStringLeaf(StringTable.DecodeString(2109655362), pair.GetValue());
				this.EndNode();
			}
			this.EndNode();
		}
	}

	public void WriteDouble(string name, double value)
	{
		// Double and float share one format string and the source culture with WriteMatrix and
		// WriteFloatArray.
		this.WriteStringLeaf(name, value.ToString(StringTable.DecodeString(2109493829), this.source.Culture));
	}

	public void WriteFloat(string name, float value)
	{
		this.WriteStringLeaf(name, value.ToString(StringTable.DecodeString(2109493829), this.source.Culture));
	}

	public void WriteIntLeaf(string name, int value)
	{
		this.WriteStringLeaf(name, value.ToString(this.source.Culture));
	}

	public void WriteBool(string name, bool value)
	{
		this.WriteStringLeaf(name, value.ToString(this.source.Culture));
	}

	public void WriteStringLeaf(string name, string value)
	{
		this.writer.WriteAttribute(name, value);
	}

	public void WriteMatrixLeaf(string name, AffineMatrix2 matrix)
	{
		string key = name;
		string format = StringTable.DecodeString(2109718115);
		object[] values = new object[6];
		values[0] = matrix.GetM11().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[1] = matrix.GetM12().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[2] = matrix.GetM21().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[3] = matrix.GetM22().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[4] = matrix.GetDx().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		values[5] = matrix.GetDy().ToString(StringTable.DecodeString(2109493829), this.source.Culture);
		this.WriteStringLeaf(key, string.Format(format, values));
	}

	public void WriteEnumLeaf(string name, Enum value)
	{
		this.WriteStringLeaf(name, EnumConverterRegistry.FormatEnumValue(value));
	}

	public void WriteName(string name, RgbColor color)
	{
		// FormatIntK formats the ARGB integer, and the result is placed into a fixed format
		// string.
		this.WriteStringLeaf(name, string.Format(StringTable.DecodeString(2109717944), ValueConverter2.FormatIntK(color.ToArgb())));
	}

	public void WriteFloatArrayLeaf(string name, float[] values)
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < values.Length; i++)
		{
			// Items here use only the culture with no format string, and are still joined by
			// single spaces.
			builder.Append(values[i].ToString(this.source.Culture));
			if (i != values.Length - 1)
			{
				builder.Append(' ');
			}
		}
		this.WriteStringLeaf(name, builder.ToString());
	}

	public void WriteRawText(string text)
	{
		// The text goes into whichever node is currently open.
		this.writer.WriteText(text);
	}
}
