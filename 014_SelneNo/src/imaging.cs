using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using SelneNo;
using wmi = SelneNo.FileFormats.Wmf;
using wmio = SelneNo.FileFormats.Wmf.Objects;

/// <summary>A bounded read window over a byte buffer.</summary>
internal abstract class ReadWindow
{
  /// <summary>The value used when the window has no length limit.</summary>
  protected static int NoLimit = int.MaxValue;

  /// <summary>The underlying buffer.</summary>
  internal ByteBuffer4 Source;

  private int position;
  private int limit = NoLimit;

  /// <summary>Initializes a new instance of the <see cref="ReadWindow" /> class.</summary>
  /// <param name="source">The underlying buffer.</param>
  protected ReadWindow(ByteBuffer4 source)
  {
    source.Length();
    this.Source = source;
  }

  /// <summary>Creates a window moved by the offset and limited to the count.</summary>
  /// <param name="offset">The offset.</param>
  /// <param name="count">The count.</param>
  /// <returns>The result.</returns>
  public abstract ReadWindow Skip(int offset, int count);

  /// <summary>Creates a window moved by the offset.</summary>
  /// <param name="offset">The offset.</param>
  /// <returns>The result.</returns>
  public abstract ReadWindow Skip(int offset);

  /// <summary>Moves the window by the offset and limits it to the count.</summary>
  /// <param name="offset">The offset.</param>
  /// <param name="count">The count.</param>
  /// <returns>true if the window was moved; otherwise, false.</returns>
  public bool TryAdvance(int offset, int count)
  {
    // On false, neither position nor limit changes. The check is made against capacity, not filled
    // length, so the window may move past the filled part.
    if (offset + count > this.GetMaxReadable() || offset < 0 || count < 0)
    {
      return false;
    }
    // The offset is relative to the current position. The limit is then replaced by count, not
    // intersected with the old limit.
    this.position += offset;
    this.limit = count;
    return true;
  }

  /// <summary>Moves the window by the offset.</summary>
  /// <param name="offset">The offset.</param>
  /// <returns>true if the window was moved; otherwise, false.</returns>
  public bool TryAdvance(int offset)
  {
    // This overload keeps the old limit, which now counts from the new position.
    if (offset > this.GetMaxReadable() || offset < 0)
    {
      return false;
    }
    this.position += offset;
    return true;
  }

  /// <summary>Gets the number of bytes that can be read from the filled part of the buffer.</summary>
  /// <returns>The result.</returns>
  public int GetReadableCount()
  {
    // Only counts filled bytes. For example, with length 60, capacity 100, position 10 and no
    // limit, this returns 50 and GetMaxReadable returns 90. With a limit of 20, both return 20.
    var remaining = this.Source.Length() - this.position;
    return Math.Min(remaining, this.limit);
  }

  /// <summary>Gets the number of bytes that can be read up to the buffer capacity.</summary>
  /// <returns>The result.</returns>
  public int GetMaxReadable()
  {
    var remaining = this.Source.Capacity() - this.position;
    return Math.Min(remaining, this.limit);
  }

  /// <summary>Gets the equivalent absolute address for the offset.</summary>
  /// <param name="offset">The offset to the relative address.</param>
  /// <returns>The byte offset.</returns>
  protected int GetAbsolutePosition(int offset)
  {
    var relativeAddress = offset;
    // Offsets are relative to the window start. For example, position 16 and offset 4 give
    // absolute byte 20.
    return relativeAddress + this.position;
  }

  /// <summary>Gets the length clamped to the window.</summary>
  /// <param name="offset">The offset.</param>
  /// <param name="length">The length.</param>
  /// <returns>The result.</returns>
  protected int GetClampedLength(int offset, int length)
  {
    // Clamps only against the limit, not the source length. For example, limit 10, offset 4 and
    // length 8 give 6. An offset beyond the limit gives a negative result.
    var remaining = this.limit;
    return Math.Min(length, remaining - offset);
  }
}

/// <summary>Creates style sheet entries.</summary>
internal sealed class EntryFactory
{
  /// <summary>Creates the entry.</summary>
  /// <param name="namespaceUri">The namespace URI.</param>
  /// <param name="prefix">The prefix.</param>
  /// <returns>The result.</returns>
  public IRuleContainer CreateEntry(string namespaceUri, string prefix)
  {
    var context = new StyleSheetContext();
    // Only the namespace URI is set on the new context.
    context.SetNamespaceUri(namespaceUri);
    return context;
  }
}

/// <summary>A pixel blender that works on luminance.</summary>
internal sealed class PixelBlender2 : PixelBlender3
{
  /// <summary>Blends the channel.</summary>
  /// <param name="source">The source value.</param>
  /// <param name="backdrop">The backdrop value.</param>
  /// <param name="opacity">The opacity.</param>
  /// <param name="sourceAlpha">The source alpha.</param>
  /// <param name="backdropAlpha">The backdrop alpha.</param>
  /// <returns>The result.</returns>
  public override byte BlendChannel(byte source, byte backdrop, byte opacity, byte sourceAlpha, byte backdropAlpha)
  {
    // MixChannels takes the opacity last, unlike this method's parameter order.
    return MixChannels(source, backdrop, sourceAlpha, backdropAlpha, opacity);
  }

  /// <summary>Blends the color keeping the luminance of the backdrop.</summary>
  /// <param name="backdrop">The backdrop color.</param>
  /// <param name="source">The source color.</param>
  /// <param name="opacity">The opacity.</param>
  /// <returns>The result.</returns>
  public override int BlendColor(int backdrop, int source, byte opacity)
  {
    // A source of 0 returns the backdrop unchanged, with no luminance shift or blend.
    if (source != 0)
    {
      // The source is recoloured to the backdrop's luminance before the base blend, so the result
      // keeps the backdrop's brightness.
      float luma = ColorMath.ToLumaFromArgb(backdrop);
      int shifted = ColorMath.ShiftLuminance(source, luma);
      return base.BlendColor(backdrop, shifted, opacity);
    }
    return backdrop;
  }
}

/// <summary>Describes the text emphasis position property.</summary>
internal sealed class TextEmphasisDescriptor : NamedValueReader
{
  /// <summary>
  /// The registry is static, so every instance shares the same four keyword entries.
  /// </summary>
  private static Registry<ValueBase> lookup;

  static TextEmphasisDescriptor()
  {
    lookup = new Registry<ValueBase>();
    // Each keyword maps to one position value, and only these four are recognised through the
    // lookup.
    lookup.Add(StringDecoder.DecodeString(312700015), ValueCatalog.StandardProperties.Over);
    lookup.Add(StringDecoder.DecodeString(312700002), ValueCatalog.StandardProperties.Under);
    lookup.Add(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
    lookup.Add(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
  }

  /// <summary>Gets the name.</summary>
  /// <returns>The result.</returns>
  public override string GetName()
  {
    return StringDecoder.DecodeString(312676794);
  }

  /// <summary>Gets the kind.</summary>
  /// <returns>The result.</returns>
  public override CssProperty GetKind()
  {
    return CssProperty.TextEmphasisPosition;
  }

  /// <summary>Gets a value indicating whether an empty value is allowed.</summary>
  /// <returns>true if an empty value is allowed; otherwise, false.</returns>
  public override bool IsEmptyAllowed()
  {
    // The property may be empty.
    return true;
  }

  /// <summary>Creates the default value.</summary>
  /// <returns>The result.</returns>
  public override ValueBase CreateRoot()
  {
    // The default is the pair Over and Right, in that order.
    return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.Over, ValueCatalog.StandardProperties.Right });
  }

  /// <summary>Gets the lookup of known values.</summary>
  /// <returns>The result.</returns>
  public override Registry<ValueBase> GetLookup()
  {
    return lookup;
  }

  /// <summary>Creates the expression.</summary>
  /// <param name="context">The context.</param>
  /// <param name="parseContext">The parse context.</param>
  /// <returns>The result.</returns>
  public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
  {
    var list = new OptionList();
    // Walks the chain through GetNext and adds one value per entry, keeping their order. A null
    // context gives an empty list.
    for (var current = context; current != null; current = current.GetNext())
    {
      list.Add(base.CreateExpression(current, parseContext));
    }
    return list;
  }
}

/// <summary>Holds a drawing state.</summary>
internal sealed class DrawingState
{
  private ushort style;
  private string name;
  private uint colorValue;
  private RectangleF bounds;
  private ushort weight;
  private uint flags;
  private Matrix transform;
  private float scaleX;
  private float scaleY;
  private bool visible;

  /// <summary>Gets the style.</summary>
  /// <returns>The result.</returns>
  public ushort GetStyle()
  {
    return this.style;
  }

  /// <summary>Sets the style.</summary>
  /// <param name="style">The style.</param>
  public void SetStyle(ushort style)
  {
    this.style = style;
  }

  /// <summary>Gets the name.</summary>
  /// <returns>The result.</returns>
  public string GetName()
  {
    return this.name;
  }

  /// <summary>Sets the name.</summary>
  /// <param name="name">The name.</param>
  public void SetName(string name)
  {
    this.name = name;
  }

  /// <summary>Gets the color value.</summary>
  /// <returns>The result.</returns>
  public uint GetColorValue()
  {
    return this.colorValue;
  }

  /// <summary>Sets the color value.</summary>
  /// <param name="colorValue">The color value.</param>
  public void SetColorValue(uint colorValue)
  {
    this.colorValue = colorValue;
  }

  /// <summary>Gets the bounds.</summary>
  /// <returns>The bounds.</returns>
  public RectangleF GetBounds()
  {
    return this.bounds;
  }

  /// <summary>Sets the bounds.</summary>
  /// <param name="bounds">The bounds.</param>
  public void SetBounds(RectangleF bounds)
  {
    this.bounds = bounds;
  }

  /// <summary>Gets the weight.</summary>
  /// <returns>The result.</returns>
  public ushort GetWeight()
  {
    return this.weight;
  }

  /// <summary>Sets the weight.</summary>
  /// <param name="weight">The weight.</param>
  public void SetWeight(ushort weight)
  {
    this.weight = weight;
  }

  /// <summary>Gets the flags.</summary>
  /// <returns>The result.</returns>
  public uint GetFlags()
  {
    return this.flags;
  }

  /// <summary>Sets the flags.</summary>
  /// <param name="flags">The flags.</param>
  public void SetFlags(uint flags)
  {
    this.flags = flags;
  }

  /// <summary>Gets the transform.</summary>
  /// <returns>The result.</returns>
  public Matrix GetTransform()
  {
    return this.transform;
  }

  /// <summary>Sets the transform.</summary>
  /// <param name="transform">The transform.</param>
  public void SetTransform(Matrix transform)
  {
    this.transform = transform;
  }

  /// <summary>Gets the horizontal scale.</summary>
  /// <returns>The result.</returns>
  public float GetScaleX()
  {
    return this.scaleX;
  }

  /// <summary>Sets the horizontal scale.</summary>
  /// <param name="scaleX">The horizontal scale.</param>
  public void SetScaleX(float scaleX)
  {
    this.scaleX = scaleX;
  }

  /// <summary>Gets the vertical scale.</summary>
  /// <returns>The result.</returns>
  public float GetScaleY()
  {
    return this.scaleY;
  }

  /// <summary>Sets the vertical scale.</summary>
  /// <param name="scaleY">The vertical scale.</param>
  public void SetScaleY(float scaleY)
  {
    this.scaleY = scaleY;
  }

  /// <summary>Gets a value indicating whether this instance is visible.</summary>
  /// <returns>true if this instance is visible; otherwise, false.</returns>
  public bool IsVisible()
  {
    return this.visible;
  }

  /// <summary>Sets the visibility.</summary>
  /// <param name="visible">true if visible; otherwise, false.</param>
  public void SetVisible(bool visible)
  {
    this.visible = visible;
  }

  /// <inheritdoc />
  public override string ToString()
  {
    return ObjectDescriber.DescribeProperties<DrawingState>(this);
  }
}

/// <summary>Reads and writes the logical color space.</summary>
internal sealed class LogColorSpaceSerializer
{
  /// <summary>Reads the logical color space.</summary>
  /// <param name="reader">The reader.</param>
  /// <returns>The result.</returns>
  public static wmio.WmfLogColorSpace ReadLogColorSpace(BinaryReader reader)
  {
    // initialPos points 8 bytes before the first field, so the name length read below is those 8
    // bytes plus every byte the fixed fields consumed.
    var initialPos = reader.BaseStream.Position - 8;

    var colorSpace = new wmio.WmfLogColorSpace
    {
      Signature = reader.ReadInt32(),
      Version = reader.ReadInt32(),
      ColorSpaceType = (wmi.Consts.WmfLogicalColorSpaceEnum)reader.ReadInt32(),
      Intent = (wmi.Consts.WmfGamutMappingIntent)reader.ReadInt32(),
      Endpoints = WmfColorSpaceIo.ReadCiePelviliaTriple(reader),
      GammaRed = reader.ReadInt32(),
      GammaGreen = reader.ReadInt32(),
      GammaBlue = reader.ReadInt32()
    };

    // The name is as long as the bytes consumed since initialPos. It depends on how many bytes
    // ReadCiePelviliaTriple consumes, so changing that reader changes the name length too.
    var offset = (int)(reader.BaseStream.Position - initialPos);
    if (offset > 0)
    {
      var nameBytes = reader.ReadBytes(offset);
      colorSpace.Filename = Encoding.ASCII.GetString(nameBytes);
    }
    return colorSpace;
  }

  /// <summary>Writes the logical color space.</summary>
  /// <param name="writer">The writer.</param>
  /// <param name="record">The record.</param>
  public static void WriteLogColorSpace(BinaryWriter writer, wmio.WmfLogColorSpace record)
  {
    // The field order must match ReadLogColorSpace exactly, because neither side writes tags or
    // sizes.
    writer.Write(record.Signature);
    writer.Write(record.Version);
    writer.Write((int)record.ColorSpaceType);
    writer.Write((int)record.Intent);
    WmfColorSpaceIo.WriteCiePelviliaTriple(writer, record.Endpoints);
    writer.Write(record.GammaRed);
    writer.Write(record.GammaGreen);
    writer.Write(record.GammaBlue);

    // The name goes out as raw ASCII with no length prefix or terminator, so the reader must work
    // out its length on its own. Characters outside ASCII are written as '?'.
    byte[] bytes = Encoding.ASCII.GetBytes(record.Filename);
    if (bytes != null)
    {
      writer.Write(bytes, 0, bytes.Length);
    }
  }
}

/// <summary>A block move action.</summary>
[TagAttribute]
internal sealed class BlockMoveAction : ActionContainer
{
  private List<ValueDescriptorBase> items;

  /// <summary>Initializes a new instance of the <see cref="BlockMoveAction" /> class.</summary>
  public BlockMoveAction()
  {
    // The data type is set before the list is created, so it is already in place when the
    // constructor ends.
    base.SetDataType(ObjectType.BLOCKMOVEACTION);
    this.items = new List<ValueDescriptorBase>();
  }

  /// <summary>Gets the items.</summary>
  /// <returns>The items.</returns>
  public List<ValueDescriptorBase> GetItems()
  {
    // Returns the stored list itself, not a copy, so changes made by callers show in this action.
    return this.items;
  }

  /// <summary>Sets the items.</summary>
  /// <param name="items">The items.</param>
  public void SetItems(List<ValueDescriptorBase> items)
  {
    // The list is stored as given. A null here makes GetItems return null.
    this.items = items;
  }

  /// <summary>Accepts the specified visitor.</summary>
  /// <param name="visitor">The visitor.</param>
  internal override void Accept(RecordVisitor visitor)
  {
    // The visitor picks the handler by the method name VisitRecord39, so it must stay in step with
    // the visitor.
    visitor.VisitRecord39(this);
  }
}

/// <summary>A pair of a string value holder and a state holder.</summary>
internal sealed class ObjectPair : ElementContainer
{
  private StringValueHolder first;
  private StateHolder2 second;

  /// <summary>Gets the first object.</summary>
  /// <returns>The result.</returns>
  public StringValueHolder GetFirst()
  {
    return this.first;
  }

  /// <summary>Sets the first object.</summary>
  /// <param name="first">The first object.</param>
  public void SetFirst(StringValueHolder first)
  {
    this.first = first;
  }

  /// <summary>Gets the second object.</summary>
  /// <returns>The result.</returns>
  public StateHolder2 GetSecond()
  {
    return this.second;
  }

  /// <summary>Sets the second object.</summary>
  /// <param name="second">The second object.</param>
  public void SetSecond(StateHolder2 second)
  {
    this.second = second;
  }

  private object GetFirstObject()
  {
    return this.GetFirst();
  }

  private void SetFirstObject(object value)
  {
    // A value of another type throws InvalidCastException. A null is stored as null.
    this.SetFirst((StringValueHolder)value);
  }

  private object GetSecondObject()
  {
    return this.GetSecond();
  }

  private void SetSecondObject(object value)
  {
    // A value of another type throws InvalidCastException. A null is stored as null.
    this.SetSecond((StateHolder2)value);
  }
}

/// <summary>A binary reader that can read values in big-endian order.</summary>
internal class BigEndianReader5 : BinaryReader
{
  private bool bigEndian;

  /// <summary>Initializes a new instance of the <see cref="BigEndianReader5" /> class.</summary>
  /// <param name="input">The input stream.</param>
  public BigEndianReader5(Stream input)
    : base(input)
  {
  }

  /// <summary>Gets a value indicating whether values are read in big-endian order.</summary>
  /// <returns>true if big-endian; otherwise, false.</returns>
  public bool GetBigEndian()
  {
    return this.bigEndian;
  }

  /// <summary>Sets a value indicating whether values are read in big-endian order.</summary>
  /// <param name="bigEndian">true if big-endian; otherwise, false.</param>
  public void SetBigEndian(bool bigEndian)
  {
    // Takes effect on the next read. Values already read are not changed.
    this.bigEndian = bigEndian;
  }

  private TValue ReadValue<TValue>(ResultProvider<TValue> readDefault, ByteConverter<TValue> converter)
  {
    // In little-endian mode the base BinaryReader method reads the value, and the converter is
    // never called.
    if (!this.GetBigEndian())
    {
      return readDefault.Invoke();
    }
    // Reads the value's unmanaged size (4 bytes for int, 8 for double) and reverses it for a
    // converter that reads low byte first. For example, 00 00 01 02 becomes 02 01 00 00, which
    // reads as 258. Near the end of the stream, ReadBytes can return fewer bytes than asked for.
    byte[] bytes = this.ReadBytes(Marshal.SizeOf(typeof(TValue)));
    Array.Reverse<byte>(bytes);
    return converter.Invoke(bytes, 0);
  }

  private delegate T ByteConverter<T>(byte[] bytes, int startIndex);

  private static class ConverterCache
  {
    public static ByteConverter<int> Int32Converter;
    public static ByteConverter<uint> UInt32Converter;
    public static ByteConverter<short> Int16Converter;
    public static ByteConverter<ushort> UInt16Converter;
    public static ByteConverter<double> DoubleConverter;
  }
}
