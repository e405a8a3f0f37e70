/*
 * Reads and renders shape data and formats object trees as text, through six unrelated types.
 * BinaryGeometryReader turns a byte stream into colors, rectangles, points, point lists and
 * matrices. ImageRenderRecord draws a callout shape from static geometry tables and the shape's
 * adjustment values. ObjectTreeDumper walks a tree of nested objects recursively and writes one
 * indented line per node, with optional hex dumps. ShapeState fills its fields from a tagged field
 * stream, SampleData only holds values, and TargetWriter passes a stored key block and a handle to
 * a signature check.
 */
namespace Aspose.Cells.GridDesktop
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Collections;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Each read method consumes a fixed sequence of primitives from the inherited stream, so
    /// callers must call them in the order the data was written; nothing here seeks or checks
    /// remaining length.
    /// </summary>
    internal sealed class BinaryGeometryReader : PaletteStream
    {
        /// <summary>
        /// Consumes four bytes in blue, green, red, alpha order. Example: bytes 10, 20, 30, 255
        /// give an opaque color with R=30, G=20, B=10.
        /// </summary>
        internal Color ReadColor()
        {
            Byte num = ReadByte();
            Byte num1 = ReadByte();
            Byte num2 = ReadByte();
            return Color.FromArgb((int)ReadByte(), (int)num2, (int)num1, (int)num);
        }

        /// <summary>
        /// Consumes 16 bytes as four floats in x, y, width, height order.
        /// </summary>
        internal RectangleF ReadRectangleF()
        {
            Single single; Single single1; Single single2;
            Single single3 = ReadSingle();
            single = ReadSingle();
            single1 = ReadSingle();
            single2 = ReadSingle();
            RectangleF rectangleF = new RectangleF(single3, single, single1, single2);
            return rectangleF;
        }

        /// <summary>
        /// Consumes 8 bytes as four signed 16-bit values widened to int, so each coordinate is
        /// limited to -32768..32767.
        /// </summary>
        internal Rectangle ReadRectangle()
        {
            Int32 num; Int32 num1; Int32 num2;
            Int16 num3 = ReadInt16();
            num = ReadInt16();
            num1 = ReadInt16();
            num2 = ReadInt16();
            Rectangle rectangle = new Rectangle((int)num3, num, num1, num2);
            return rectangle;
        }

        /// <summary>
        /// Consumes 8 bytes as two floats, x then y.
        /// </summary>
        internal PointF ReadPointF()
        {
            Single single;
            Single single1 = ReadSingle();
            single = ReadSingle();
            PointF pointF = new PointF(single1, single);
            return pointF;
        }

        /// <summary>
        /// Consumes 4 bytes as two signed 16-bit values, x then y.
        /// </summary>
        internal Point ReadPoint()
        {
            Int32 num;
            Int16 num1 = ReadInt16();
            num = ReadInt16();
            Point point = new Point((int)num1, num);
            return point;
        }

        /// <summary>
        /// Each coordinate takes one or two bytes depending on its first byte's high bit, so a
        /// delta point takes two to four bytes.
        /// </summary>
        internal Point ReadPointDelta()
        {
            Int32 num;
            Int32 num1 = ReadCompressedInt();
            num = ReadCompressedInt();
            Point point = new Point(num1, num);
            return point;
        }

        private Int32 ReadCompressedInt()
        {
            Byte num = ReadByte();
            if ((Int32)((num & 128) >> 7) > 0)
            {
                Byte num1 = ReadByte();
                // High bit set means a two-byte value: the low 7 bits of the first byte are the
                // high byte and the second byte is the low byte, a signed 15-bit value giving
                // -16384..16383. Example: 0x81 0x02 reads as (1 << 8) + 2 = 258.
                Int32 value = (Int32)((Int32)((num & 127) << 8) + (num1 & 255));
                // Bit 14 is the sign of the 15-bit value. Example: 0xFF 0xFF reads as 32767, bit
                // 14 is set, so the result is 32767 - 32768 = -1.
                return (value & 16384) != 0 ? value - 32768 : value;
            }
            // High bit clear means a single-byte signed 7-bit value in -64..63, so deltas read
            // this way can move in either direction.
            return (num & 64) != 0 ? (Int32)(num & 127) - 128 : (Int32)(num & 127);
        }

        /// <summary>
        /// The compressed form reads the 8-byte integer rectangle and widens it to float, so it can
        /// carry no fractional part; otherwise the 16-byte float form is read.
        /// </summary>
        internal RectangleF ReadRectangleFFlagged(Boolean compressed)
        {
            RectangleF rectangleF;
            if (compressed)
            {
                Rectangle rectangle = ReadRectangle();
                rectangleF = new RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height);
            }
            else
            {
                rectangleF = ReadRectangleF();
            }
            return rectangleF;
        }

        /// <summary>
        /// Picks one layout for the whole array: relative deltas win over the compressed flag, then
        /// 16-bit integer points, otherwise float points. A count of 0 returns an empty array
        /// without reading anything.
        /// </summary>
        internal PointF[] ReadPointFArray(Boolean relative, Boolean compressed, Int32 count)
        {
            PointF[] pointFArray = new PointF[count];
            for (Int32 i = 0; i < count; i++)
            {
                if (relative)
                {
                    // The first delta is taken as an absolute point and each later delta is added
                    // to the previous result. Example: deltas (10,5), (3,-2), (-1,0) give points
                    // (10,5), (13,3), (12,3).
                    Point point = ReadPointDelta();
                    if (i != 0)
                    {
                        pointFArray[i] = new PointF(pointFArray[i - 1].X + (float)point.X, pointFArray[i - 1].Y + (float)point.Y);
                    }
                    else
                    {
                        pointFArray[i] = new PointF((float)point.X, (float)point.Y);
                    }
                }
                else if (compressed)
                {
                    Point point1 = ReadPoint();
                    pointFArray[i] = new PointF((float)point1.X, (float)point1.Y);
                }
                else
                {
                    pointFArray[i] = ReadPointF();
                }
            }
            return pointFArray;
        }

        /// <summary>
        /// Works like the point reader but has no relative form; each rectangle is either 8 bytes
        /// of 16-bit values or 16 bytes of floats.
        /// </summary>
        internal RectangleF[] ReadRectangleFArray(Boolean compressed, Int32 count)
        {
            RectangleF[] rectangleFArray = new RectangleF[count];
            for (Int32 i = 0; i < count; i++)
            {
                if (compressed)
                {
                    Rectangle rectangle = ReadRectangle();
                    rectangleFArray[i] = new RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height);
                }
                else
                {
                    rectangleFArray[i] = ReadRectangleF();
                }
            }
            return rectangleFArray;
        }

        /// <summary>
        /// Consumes 24 bytes as six floats passed in the order the Matrix constructor takes them:
        /// m11, m12, m21, m22, dx, dy. The returned Matrix is a new disposable object the caller
        /// owns.
        /// </summary>
        internal Matrix ReadMatrix()
        {
            Single single; Single single1; Single single2;
            Single single3 = ReadSingle();
            single = ReadSingle();
            single1 = ReadSingle();
            single2 = ReadSingle();
            Single single4 = ReadSingle();
            Single single5 = ReadSingle();
            Matrix matrix = new Matrix(single3, single, single1, single2, single4, single5);
            return matrix;
        }
    }

    /// <summary>
    /// Draws one callout shape kind by feeding static vertex, segment, guide and handle tables plus
    /// four adjustment values into a geometry object, then draws it and the shape's text.
    /// </summary>
    internal sealed class ImageRenderRecord : ShapeBase2
    {
        private static readonly Point[] Vertices;
        private static readonly ushort[] SegmentInfo;
        private static readonly Point[] Handles;
        private static readonly SegmentType[] Segments;
        private int[] adjustValues;
        private static readonly Guide[] Guides;
        /// <summary>
        /// Bounds come from the render context, the graphics state is saved before drawing and
        /// restored after, and the fill color defaults to white when unset.
        /// </summary>
        internal override void Render()
        {
            // The context's bounds are truncated to int before the float rectangle is built, so
            // fractional positions and sizes are dropped.
            Int32 num = (int)RenderContext.GetLeft();
            Int32 num1 = (int)RenderContext.GetTop();
            Int32 num2 = (int)RenderContext.GetWidth();
            Int32 num3 = (int)RenderContext.GetHeight();
            RectangleF rectangleF = new RectangleF((float)num, (float)num1, (float)num2, (float)num3);
            // The saved state is restored at the end so the antialiasing switch does not leak into
            // later drawing on the same canvas.
            GraphicsState graphicsState = Canvas3.Save();
            Canvas3.SetSmoothing(SmoothingMode.AntiAlias, true);
            ArrayList arrayLists = RenderContext.Shape.Adjustments;
            // Defaults for the four adjustment values, used for any of the four ids the shape's
            // list does not contain.
            Int32 num4 = -1800;
            Int32 num5 = 24300;
            Int32 num6 = -1800;
            Int32 num7 = 4050;
            if (RenderContext.Shape.Adjustments.Count > 0)
            {
                // Every entry is checked against all four ids; if an id appears more than once,
                // the last entry wins.
                for (int i = 0; i < arrayLists.Count; i++)
                {
                    if (((ShapeAdjustment)arrayLists[i]).GetId() == 327)
                    {
                        num4 = Convert.ToInt32(((ShapeAdjustment)arrayLists[i]).GetValue());
                    }
                    if (((ShapeAdjustment)arrayLists[i]).GetId() == 328)
                    {
                        num5 = Convert.ToInt32(((ShapeAdjustment)arrayLists[i]).GetValue());
                    }
                    if (((ShapeAdjustment)arrayLists[i]).GetId() == 329)
                    {
                        num6 = Convert.ToInt32(((ShapeAdjustment)arrayLists[i]).GetValue());
                    }
                    if (((ShapeAdjustment)arrayLists[i]).GetId() == 330)
                    {
                        num7 = Convert.ToInt32(((ShapeAdjustment)arrayLists[i]).GetValue());
                    }
                }
                // The array is rebuilt only when the list has at least one entry; with an empty
                // list the field keeps whatever it held before.
                adjustValues = new int[] { (int)num4, (int)num5, (int)num6, (int)num7 };
            }
            ShapeGeometry3 geometry = new ShapeGeometry3(Vertices, SegmentInfo, Segments, adjustValues, Guides, 21600, 21600, Int32.MinValue, Int32.MinValue, Handles);
            // The white default is written into the context's fill format before its color is
            // read, so the change stays on the context after this call.
            if (RenderContext.GetFillFormat().IsUnset())
            {
                RenderContext.GetFillFormat().SetColor(Color.White);
            }
            // Passes the truncated bounds, the line color and width, the fill color and the
            // geometry; the same rectangle is passed again when drawing.
            ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BorderCallout90, (int)num, (int)num1, (int)num2, (int)num3, RenderContext.GetLineFormat().GetColor(), RenderContext.GetLineFormat().GetWidth(), RenderContext.GetFillFormat().GetColor(), geometry);
            drawing.SetRotation((float)RenderContext.GetRotation());
            drawing.Draw(Canvas3, RenderContext, rectangleF);
            // Text is drawn before the graphics state is restored, so it is also drawn with
            // antialiasing on.
            base.RenderText();
            Canvas3.Restore(graphicsState);
        }
    }

    /// <summary>
    /// Converts an object tree into indented text, one node per line. All three public entry points
    /// build a StringBuilder and go through AppendObject, which recurses into containers with a
    /// longer indent. The verbose flag only adds hex dumps under byte-valued nodes and is passed
    /// down unchanged to every level.
    /// </summary>
    internal sealed class ObjectTreeDumper
    {
        /// <summary>
        /// Ends every line written here, including the leading line break of each hex dump.
        /// </summary>
        private static readonly string NewLine = StreamUtil.LineSeparator;

        /// <summary>
        /// Dispatches on the runtime type of obj; the first matching test wins, so the order of
        /// branches decides the label an object gets when it matches more than one. Container types
        /// write a header line and recurse, leaf types write one line and return, and anything
        /// unmatched falls back to ToString.
        /// </summary>
        private static void AppendObject(string indent, Boolean verbose, Asn1Object obj, StringBuilder buffer)
        {
            IEnumerator enumerator;
            string unknownText;
            if (obj is ElementSet)
            {
                // Child lines use the current indent plus one pooled indent unit, so each nesting
                // level adds one unit.
                string str = indent + StringPool.Lookup(-187745175);
                buffer.Append(indent);
                if (obj is NodeWrapper)
                {
                    buffer.Append(StringPool.Lookup(-188306084));
                }
                else if (obj is DerSequence)
                {
                    buffer.Append(StringPool.Lookup(-188306135));
                }
                else
                {
                    buffer.Append(StringPool.Lookup(-188306118));
                }
                buffer.Append(ObjectTreeDumper.NewLine);
                // The enumerator is disposed in the finally block, as a foreach loop would do,
                // even if a nested call throws.
                enumerator = ((ElementSet)obj).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        SerializableBase current = (SerializableBase)enumerator.Current;
                        // Null elements and DescribedBase elements are not recursed into; each
                        // gets a placeholder line at the child indent.
                        if (current == null || current is DescribedBase)
                        {
                            buffer.Append(str);
                            buffer.Append(StringPool.Lookup(-187854747));
                            buffer.Append(ObjectTreeDumper.NewLine);
                            continue;
                        }
                        // Recursion runs on the element's GetIdentity result rather than on the
                        // element itself, which is how every level reaches the type tests above.
                        ObjectTreeDumper.AppendObject(str, verbose, current.GetIdentity(), buffer);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            else if (obj is Source)
            {
                unknownText = indent + StringPool.Lookup(-187745175);
                buffer.Append(indent);
                if (obj is CollectionSerializer)
                {
                    buffer.Append(StringPool.Lookup(-188306165));
                }
                else
                {
                    buffer.Append(StringPool.Lookup(-188305948));
                }
                Source source = obj as Source;
                // The header carries the count followed by a closing bracket, plus an extra pooled
                // marker when the source is not nullable.
                buffer.Append(source.GetCount().ToString());
                buffer.Append(']');
                if (!source.IsNullable())
                {
                    buffer.Append(StringPool.Lookup(-188305931));
                }
                buffer.Append(ObjectTreeDumper.NewLine);
                // An empty source writes a placeholder line at the child indent and stops;
                // otherwise only the single inner object is written, one level deeper.
                if (source.IsEmpty())
                {
                    buffer.Append(unknownText);
                    buffer.Append(StringPool.Lookup(-188305980));
                    buffer.Append(ObjectTreeDumper.NewLine);
                    return;
                }
                ObjectTreeDumper.AppendObject(unknownText, verbose, source.GetInner(), buffer);
                return;
            }
            else if (obj is ItemSequence)
            {
                unknownText = indent + StringPool.Lookup(-187745175);
                buffer.Append(indent);
                buffer.Append(StringPool.Lookup(-188305976));
                buffer.Append(ObjectTreeDumper.NewLine);
                // The object is enumerated through the AttributeSet2 cast; null items get a
                // placeholder line instead of recursion.
                enumerator = ((AttributeSet2)obj).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        SerializableBase item = (SerializableBase)enumerator.Current;
                        if (item != null)
                        {
                            ObjectTreeDumper.AppendObject(unknownText, verbose, item.GetIdentity(), buffer);
                        }
                        else
                        {
                            buffer.Append(unknownText);
                            buffer.Append(StringPool.Lookup(-187854747));
                            buffer.Append(ObjectTreeDumper.NewLine);
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            else
            {
                // Handled the same way as the branch above, with only a different header label.
                if (obj is RecordList)
                {
                    unknownText = indent + StringPool.Lookup(-187745175);
                    buffer.Append(indent);
                    buffer.Append(StringPool.Lookup(-188305954));
                    buffer.Append(ObjectTreeDumper.NewLine);
                    enumerator = ((AttributeSet2)obj).GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            SerializableBase item1 = (SerializableBase)enumerator.Current;
                            if (item1 != null)
                            {
                                var identity = item1.GetIdentity();
                                ObjectTreeDumper.AppendObject(unknownText, verbose, identity, buffer);
                            }
                            else
                            {
                                buffer.Append(unknownText);
                                buffer.Append(StringPool.Lookup(-187854747));
                                buffer.Append(ObjectTreeDumper.NewLine);
                            }
                        }
                    }
                    finally
                    {
                        IDisposable disposable = enumerator as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
                else if (obj is ObjectIdentifier)
                {
                    // Leaf nodes write a single line of indent, pooled prefix, value and pooled
                    // suffix, then return without recursion.
                    buffer.Append(indent + StringPool.Lookup(-188306004) + (obj as ObjectIdentifier).GetIdentifier() + StringPool.Lookup(-187749573) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is NullFilter)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306044) + ((obj) as NullFilter).IsTrue().ToString() + StringPool.Lookup(-187749573) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is Header)
                {
                    // The null-conditional call leaves the value part empty when the header has no
                    // value.
                    buffer.Append(indent + StringPool.Lookup(-188306027) + ((obj) as Header).GetValue()?.ToString() + StringPool.Lookup(-187749573) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is ChunkedByteArray)
                {
                    // In verbose mode the hex dump follows the byte count on the same logical
                    // entry; otherwise only the length is written.
                    byte[] numArray = ((BlobValue)(obj)).GetOctets();
                    string unknownText1 = (verbose ? ObjectTreeDumper.DumpBinaryData(indent, numArray) : string.Empty);
                    buffer.Append(indent + StringPool.Lookup(-188306022) + numArray.Length + StringPool.Lookup(-187833577) + unknownText1 + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is AsnOctetString)
                {
                    byte[] numArray1 = ((BlobValue)obj).GetOctets();
                    string unknownText2 = (verbose ? ObjectTreeDumper.DumpBinaryData(indent, numArray1) : string.Empty);
                    buffer.Append(indent + StringPool.Lookup(-188306318) + numArray1.Length + StringPool.Lookup(-187833577) + unknownText2 + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is DerBitString)
                {
                    DerBitString bitString = obj as DerBitString;
                    byte[] numArray2 = bitString.GetBytes();
                    string unknownText3 = (verbose ? ObjectTreeDumper.DumpBinaryData(indent, numArray2) : string.Empty);
                    // Writes both the byte count and the pad-bit count of the bit string before
                    // the optional dump.
                    buffer.Append(indent + StringPool.Lookup(-188306358) + numArray2.Length + StringPool.Lookup(-187749600) + bitString.GetPadBits() + StringPool.Lookup(-187833577) + unknownText3 + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is DescriptorBase2)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306400) + ((obj) as DescriptorBase2).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is DerUtf8String)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306381) + ((obj) as DerUtf8String).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is PointerTypeRef)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306419) + ((obj) as PointerTypeRef).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is TextValue3)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306406) + ((obj) as TextValue3).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is PrintableTextValue)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306191) + ((obj) as PrintableTextValue).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is AsciiTextValue)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306240) + ((obj) as AsciiTextValue).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is BinaryValue)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306221) + ((obj) as BinaryValue).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is OctetString)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306258) + ((obj) as OctetString).GetValue() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is PaintValue)
                {
                    // Time values are written through their own formatting methods rather than raw
                    // ToString output.
                    buffer.Append(indent + StringPool.Lookup(-188306300) + ((obj) as PaintValue).GetFormattedTime() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is IsoDateTimeValue)
                {
                    buffer.Append(indent + StringPool.Lookup(-188306283) + ((obj) as IsoDateTimeValue).NormalizeTimeZone() + StringPool.Lookup(-187833207) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is BerApplicationTag)
                {
                    // Both tag branches share FormatApplicationTag and differ only in the label
                    // passed in, which depends on which test matched first.
                    buffer.Append(ObjectTreeDumper.FormatApplicationTag(StringPool.Lookup(-188305566), indent, verbose, (ApplicationTag)(obj as BerApplicationTag)));
                    return;
                }
                else if (obj is ApplicationTag)
                {
                    buffer.Append(ObjectTreeDumper.FormatApplicationTag(StringPool.Lookup(-188219456), indent, verbose, (obj as ApplicationTag)));
                    return;
                }
                else if (obj is ItemFactory)
                {
                    ItemFactory itemFactory = obj as ItemFactory;
                    buffer.Append(indent + StringPool.Lookup(-188305548) + itemFactory.GetValue()?.ToString() + StringPool.Lookup(-187749573) + ObjectTreeDumper.NewLine);
                    return;
                }
                else if (obj is OperandSequence)
                {
                    // The primary marker, secondary marker and payload are each written only when
                    // present; the variant line and the tail are written every time.
                    OperandSequence sequence = obj as OperandSequence;
                    buffer.Append(indent + StringPool.Lookup(-188305598) + ObjectTreeDumper.NewLine);
                    unknownText = indent + StringPool.Lookup(-187745175);
                    if (sequence.GetPrimaryMarker() != null)
                    {
                        buffer.Append(unknownText + StringPool.Lookup(-188305582) + sequence.GetPrimaryMarker().GetIdentifier() + ObjectTreeDumper.NewLine);
                    }
                    if (sequence.GetSecondaryMarker() != null)
                    {
                        buffer.Append(unknownText + StringPool.Lookup(-188305611) + sequence.GetSecondaryMarker().ToString() + ObjectTreeDumper.NewLine);
                    }
                    if (sequence.GetPayload() != null)
                    {
                        ObjectTreeDumper.AppendObject(unknownText, verbose, sequence.GetPayload(), buffer);
                    }
                    int variant = sequence.GetVariant();
                    buffer.Append(unknownText + StringPool.Lookup(-188305650) + variant.ToString() + ObjectTreeDumper.NewLine);
                    // The tail is recursed at the child indent like any other node.
                    ObjectTreeDumper.AppendObject(unknownText, verbose, sequence.GetTail(), buffer);
                    return;
                }
                else
                {
                    // Any type not matched above is written as its ToString result on a single
                    // line.
                    buffer.Append(indent + obj.ToString() + ObjectTreeDumper.NewLine);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the text rather than appending it, so the caller adds it to its own buffer. A
        /// primitive tag becomes one line with its tag number and hex contents; a constructed tag
        /// gets a header line and each element of its contents is dumped one level deeper.
        /// </summary>
        private static string FormatApplicationTag(string label, string indent, Boolean verbose, ApplicationTag tag)
        {
            IEnumerator enumerator;
            if (!tag.IsConstructed())
            {
                return indent + label + StringPool.Lookup(-188305639) + tag.GetTag() + StringPool.Lookup(-188305411) + ByteEncoder2.ToHex(tag.GetContents()) + StringPool.Lookup(-187749573) + ObjectTreeDumper.NewLine;
            }
            else
            {
                StringBuilder stringBuilder = new StringBuilder();
                try
                {
                    // The tag's contents are re-read as an element set before the header is
                    // written, so a read failure here leaves the builder empty.
                    ElementSet elements = ElementSet.FromObject((object)tag.GetObject(16));
                    stringBuilder.Append(indent + label + StringPool.Lookup(-188305639) + tag.GetTag() + StringPool.Lookup(-187794014) + ObjectTreeDumper.NewLine);
                    enumerator = elements.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            SerializableBase item = (SerializableBase)enumerator.Current;
                            ObjectTreeDumper.AppendObject(indent + StringPool.Lookup(-187745175), verbose, item.GetIdentity(), stringBuilder);
                        }
                        // The return inside the try still runs the finally block, so the
                        // enumerator is disposed before the text is handed back.
                        return stringBuilder.ToString();
                    }
                    finally
                    {
                        IDisposable disposable = enumerator as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
                catch (IOException ioException)
                {
                    stringBuilder.Append(ioException);
                    return stringBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Objects of other types are not walked; they get one pooled prefix followed by their
        /// ToString result. Tree output here is never verbose.
        /// </summary>
        public static string FormatObject(object obj)
        {
            if (obj is SerializableBase)
            {
                StringBuilder stringBuilder = new StringBuilder();
                ObjectTreeDumper.AppendObject(string.Empty, false, ((SerializableBase)obj).GetIdentity(), stringBuilder);
                return stringBuilder.ToString();
            }
            return StringPool.Lookup(-188305465) + obj.ToString();
        }

        /// <summary>
        /// Same as the flagged overload with verbose off, so no hex dumps are produced.
        /// </summary>
        public static string FormatEntry(SerializableBase entry)
        {
            return ObjectTreeDumper.FormatEntryWithFlag(entry, false);
        }

        /// <summary>
        /// Walks the tree from the entry's identity with an empty starting indent.
        /// </summary>
        public static string FormatEntryWithFlag(SerializableBase entry, Boolean verbose)
        {
            StringBuilder stringBuilder = new StringBuilder();
            ObjectTreeDumper.AppendObject(string.Empty, verbose, entry.GetIdentity(), stringBuilder);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Rows hold 32 bytes each, shown as hex followed by the printable characters. The builder
        /// starts with a line break so the dump begins below its header line, and an empty array
        /// yields only that line break. Example: 70 bytes give full rows at offsets 0 and 32, then
        /// a last row of 6 bytes padded with 26 fillers.
        /// </summary>
        private static string DumpBinaryData(string indent, byte[] data)
        {
            indent = indent + StringPool.Lookup(-187745175);
            StringBuilder stringBuilder = new StringBuilder(ObjectTreeDumper.NewLine);
            for (Int32 i = 0; i < data.Length; i = i + 32)
            {
                // The last row is any row with 32 or fewer bytes left, so a length that is an
                // exact multiple of 32 ends on a full row that needs no padding.
                if (data.Length - i <= 32)
                {
                    stringBuilder.Append(indent);
                    stringBuilder.Append(ByteEncoder2.ToHex(data, i, data.Length - i));
                    // One filler string is added per missing byte so the printable column lines up
                    // with the full rows above it.
                    for (Int32 j = data.Length - i; j != 32; j++)
                    {
                        stringBuilder.Append(StringPool.Lookup(-187795369));
                    }
                    stringBuilder.Append(StringPool.Lookup(-187745175));
                    stringBuilder.Append(ObjectTreeDumper.ToPrintable(data, i, data.Length - i));
                    stringBuilder.Append(ObjectTreeDumper.NewLine);
                }
                else
                {
                    stringBuilder.Append(indent);
                    stringBuilder.Append(ByteEncoder2.ToHex(data, i, 32));
                    stringBuilder.Append(StringPool.Lookup(-187745175));
                    stringBuilder.Append(ObjectTreeDumper.ToPrintable(data, i, 32));
                    stringBuilder.Append(ObjectTreeDumper.NewLine);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Keeps only bytes from space to tilde; other bytes are dropped rather than replaced, so a
        /// row's printable text can be shorter than its byte count.
        /// </summary>
        private static string ToPrintable(byte[] data, Int32 offset, Int32 count)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (Int32 i = offset; i != offset + count; i++)
            {
                Char chr = (Char)data[i];
                if (chr >= ' ')
                {
                    if (chr <= '~')
                    {
                        stringBuilder.Append(chr);
                    }
                }
            }
            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Plain holder with a getter and setter per field; the stored length is set on its own and is
    /// not derived from the payload array.
    /// </summary>
    internal sealed class SampleData : SampleDataBase
    {
        private int index;
        private byte[] payload;
        private long timestamp;
        private int length;
        public int Index
        {
            get { return this.index; }
        }
        public void SetIndex(int value)
        {
            this.index = value;
        }
        public byte[] Payload
        {
            get { return this.payload; }
        }
        public void SetPayload(byte[] value)
        {
            this.payload = value;
        }
        public long Timestamp
        {
            get { return this.timestamp; }
        }
        public void SetTimestamp(long value)
        {
            this.timestamp = value;
        }
        public int GetLength()
        {
            return this.length;
        }
        public void SetLength(int value)
        {
            this.length = value;
        }
    }

    /// <summary>
    /// Holds the values read by ReadProperties, one field per known field number, with an optional
    /// nested instance of the same type.
    /// </summary>
    internal sealed class ShapeState
    {
        internal int Value18;
        internal int Value19;
        internal int Value20;
        internal int Value21;
        internal int Value22;
        internal int Value23;
        internal float Value24;
        internal int Value25;
        internal int Value26;
        internal int Value27;
        internal int Value28;
        internal int Value29;
        internal bool Flag60;
        internal bool Flag61;
        internal bool Flag62;
        internal bool Flag63;
        internal bool Flag64;
        internal bool Flag65;
        internal bool Flag66;
        internal bool Flag67;
        internal bool Flag68;
        internal bool Flag69;
        internal float Value70;
        internal float Value71;
        internal float Value72;
        internal float Value73;
        internal float Value74;
        internal float Value81;
        internal int Value82;
        internal float Value83;
        internal int Value84;
        internal int Value87;
        internal int Value88;
        internal int Value89;
        internal int Value90;
        internal int Value91;
        internal int Value92;
        internal int Value93;
        internal int Value94;
        internal int Value95;
        internal int Value96;
        internal int Value97;
        private ShapeState child;
        /// <summary>
        /// Reads the length prefix, then tagged fields until the reader returns field number 0.
        /// Each known number overwrites its field, so a repeated number keeps the last value, and
        /// field 128 starts a nested instance read from the same reader. Unknown numbers are
        /// skipped according to their wire type.
        /// </summary>
        internal void ReadProperties(ByteReader2 reader)
        {
            // The prefix value is read but not kept; the loop below relies only on field number 0
            // to stop.
            reader.ReadLengthPrefix();
            while (true)
            {
                ReadToken token = reader.ReadTagWire();
                Int32 num = token.FieldNumber;
                // Field number 0 ends this level and returns to the caller, which for a nested
                // instance is the parent's loop.
                if (num == 0)
                {
                    return;
                }
                switch (num)
                {
                    case 18:
                        this.Value18 = reader.ReadVarInt32();
                        continue;
                    case 19:
                        this.Value19 = reader.ReadVarInt32();
                        continue;
                    case 20:
                        this.Value20 = reader.ReadVarInt32();
                        continue;
                    case 21:
                        this.Value21 = reader.ReadVarInt32();
                        continue;
                    case 22:
                        this.Value22 = reader.ReadVarInt32();
                        continue;
                    case 23:
                        this.Value23 = reader.ReadVarInt32();
                        continue;
                    case 24:
                        this.Value24 = reader.ReadFloat();
                        continue;
                    case 25:
                        this.Value25 = reader.ReadVarInt32();
                        continue;
                    case 26:
                        this.Value26 = reader.ReadVarInt32();
                        continue;
                    case 27:
                        this.Value27 = reader.ReadVarInt32();
                        continue;
                    case 28:
                        this.Value28 = reader.ReadVarInt32();
                        continue;
                    case 29:
                        this.Value29 = reader.ReadVarInt32();
                        continue;
                    case 60:
                        this.Flag60 = reader.ReadBool();
                        continue;
                    case 61:
                        this.Flag61 = reader.ReadBool();
                        continue;
                    case 62:
                        this.Flag62 = reader.ReadBool();
                        continue;
                    case 63:
                        this.Flag63 = reader.ReadBool();
                        continue;
                    case 64:
                        this.Flag64 = reader.ReadBool();
                        continue;
                    case 65:
                        this.Flag65 = reader.ReadBool();
                        continue;
                    case 66:
                        this.Flag66 = reader.ReadBool();
                        continue;
                    case 67:
                        this.Flag67 = reader.ReadBool();
                        continue;
                    case 68:
                        this.Flag68 = reader.ReadBool();
                        continue;
                    case 69:
                        this.Flag69 = reader.ReadBool();
                        continue;
                    case 70:
                        this.Value70 = reader.ReadFloat();
                        continue;
                    case 71:
                        this.Value71 = reader.ReadFloat();
                        continue;
                    case 72:
                        this.Value72 = reader.ReadFloat();
                        continue;
                    case 73:
                        this.Value73 = reader.ReadFloat();
                        continue;
                    case 74:
                        this.Value74 = reader.ReadFloat();
                        continue;
                    case 81:
                        this.Value81 = reader.ReadFloat();
                        continue;
                    case 82:
                        this.Value82 = reader.ReadVarInt32();
                        continue;
                    case 83:
                        this.Value83 = reader.ReadFloat();
                        continue;
                    case 84:
                        this.Value84 = reader.ReadVarInt32();
                        continue;
                    case 87:
                        this.Value87 = reader.ReadVarInt32();
                        continue;
                    case 88:
                        this.Value88 = reader.ReadVarInt32();
                        continue;
                    case 89:
                        this.Value89 = reader.ReadVarInt32();
                        continue;
                    case 90:
                        this.Value90 = reader.ReadVarInt32();
                        continue;
                    case 91:
                        this.Value91 = reader.ReadVarInt32();
                        continue;
                    case 92:
                        this.Value92 = reader.ReadVarInt32();
                        continue;
                    case 93:
                        this.Value93 = reader.ReadVarInt32();
                        continue;
                    case 94:
                        this.Value94 = reader.ReadVarInt32();
                        continue;
                    case 95:
                        this.Value95 = reader.ReadVarInt32();
                        continue;
                    case 96:
                        this.Value96 = reader.ReadVarInt32();
                        continue;
                    case 97:
                        this.Value97 = reader.ReadVarInt32();
                        continue;
                    // Each occurrence of field 128 replaces any earlier child, and the child keeps
                    // reading from the shared reader until it sees field 0.
                    case 128:
                        this.child = new ShapeState();
                        this.child.ReadProperties(reader);
                        continue;
                    // Skipping by wire type consumes exactly the unknown field's bytes, so the
                    // following tags are still read in step.
                    default:
                        reader.SkipField(token.WireType);
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Holds one key block set through SetTarget and uses it in Write to verify a signature against
    /// a key handle.
    /// </summary>
    internal sealed class TargetWriter : EntryWriterBase
    {
        private KeyBlock2 key;
        /// <summary>
        /// The cast throws InvalidCastException when the parameters are not a KeyBlock2, and
        /// nothing is stored in that case.
        /// </summary>
        public void SetTarget(CipherParameters target)
        {
            key = (KeyBlock2)target;
        }
        /// <summary>
        /// Comes from a static value on KeyBlock2, so it does not depend on whether a target has
        /// been set.
        /// </summary>
        public int Kind
        {
            get { return KeyBlock2.DigestLength; }
        }
        /// <summary>
        /// SetTarget must be called first, since the stored key block does the work; the argument
        /// is cast through object to KeyHandle2 and passed on with the data and offset. The
        /// verification result is not returned.
        /// </summary>
        public void Write(CipherParameters target, Byte[] data, Int32 offset)
        {
            KeyBlock2 keyBlock = this.key;
            KeyHandle2 handle = (KeyHandle2)(object)target;
            keyBlock.VerifySignature(handle, data, offset);
        }
    }
}
