/*
 * Gathers unrelated internal helpers: a reader that checks for and parses a GIF graphic control
 * extension block, a formatter that turns values into text, binary serializers for callback slots
 * and raw payload records, a style provider that adds a default colour fill layer, a writer that
 * puts pixels into a transposed buffer, a keyword-to-value style resolver and plain data holders.
 * The types share no state with one another. Each static lookup lives inside its own class.
 * FormatValue and FormatArray call each other, so nested arrays are formatted recursively.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
#pragma warning restore
internal sealed class GifGraphicControlExtension2 : HandleBase
{
    /// <summary>
    /// Peeks at two bytes and reports a match only for the GIF extension introducer 0x21 followed
    /// by the graphic control label 0xF9. A short read of fewer than two bytes yields false instead
    /// of throwing.
    /// </summary>
    public override bool CanRead(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684661));
        }
        bool flag = false;
        byte[] array = new byte[2];
        if (stream.Read(array) == array.Length)
        {
            flag = array[0] == 33 && array[1] == 249;
        }
        return flag;
    }

    public override IStreamWriter Read(StreamContainer stream, IColorPalette palette)
    {
        // The block is eight bytes: introducer, label, block size (4), packed fields, a two-byte
        // delay, transparent index and a zero block terminator. Each fixed byte is checked before
        // any field is taken.
        byte[] buffer = GifIoHelper.ReadBlock(stream, 8);
        if (buffer[0] != 33)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684656));
        }
        if (buffer[1] != 249)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684709));
        }
        if (buffer[2] != 4)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684773));
        }
        if (buffer[7] != 0)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923684378));
        }
        byte packedFields = buffer[3];
        // The delay comes from bytes 4 and 5 through BitConverter, so it follows host byte order.
        // On a little-endian host, bytes 0x0A 0x00 give 10.
        ushort delay = BitConverter.ToUInt16(buffer, 4);
        byte transparentIndex = buffer[6];
        return new GifGraphicControlExtension(packedFields, delay, transparentIndex);
    }
}
internal abstract class ValueFormatter
{
    /// <summary>
    /// The type checks run in a fixed order, so strings, floats, bools and named entities are
    /// handled before the generic enum and array rules. Null throws, and that includes null
    /// elements reached through FormatArray.
    /// </summary>
    protected string FormatValue(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678672));
        }
        if (value is string)
        {
            return QuoteString((string)value);
        }
        if (value is float)
        {
            return FormatFloat((float)value);
        }
        if (value is double)
        {
            // A double is narrowed to float before rounding, so it gets float precision. For
            // example, 0.1234567 becomes "0.12346".
            return FormatFloat(Convert.ToSingle(value));
        }
        if (value is bool)
        {
            // Boolean.ToString gives "True" or "False", which is lowercased here.
            return value.ToString().ToLower();
        }
        if (value is NamedEntityBase)
        {
            return FormatEntity((NamedEntityBase)value);
        }
        Type type = value.GetType();
        if (type.IsEnum)
        {
            // An enum is written as its member name, lowercased and then quoted like any string.
            return QuoteString(value.ToString().ToLower());
        }
        if (type.IsArray)
        {
            // The array body is wrapped between two resource-provided delimiters. Elements go
            // through FormatValue, so an inner array is wrapped again.
            return ResourceStrings2.GetString(-923276259) + FormatArray((Array)value) + ResourceStrings2.GetString(-923330056);
        }
        return value.ToString();
    }

    protected string FormatArray(Array values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678715));
        }
        StringBuilder stringBuilder = new StringBuilder();
        foreach (object item in values)
        {
            // No separator is placed while the builder is still empty, which keeps a separator off
            // the front before the first item.
            string separator = stringBuilder.Length == 0 ? string.Empty : ResourceStrings2.GetString(-923330500);
            stringBuilder.AppendFormat(ResourceStrings2.GetString(-923346521), separator, FormatValue(item));
        }
        return stringBuilder.ToString();
    }

    private static string FormatFloat(float value)
    {
        return Math.Round(value, 5).ToString(CultureInfo.InvariantCulture);
    }

    private static string QuoteString(string value)
    {
        // Double quotes are chosen when the value contains the text of that resource entry, and
        // single quotes otherwise. No escaping is done.
        char quote = (value.Contains(ResourceStrings2.GetString(-923333390)) ? '"' : '\'');
        return string.Format(ResourceStrings2.GetString(-923678710), quote, value);
    }

    private static string FormatEntity(NamedEntityBase entity)
    {
        // An entity with an empty or null name falls back to the ToString of its context.
        if (!string.IsNullOrEmpty(entity.GetName()))
        {
            return entity.GetName();
        }
        return entity.GetContext().ToString();
    }
}
internal sealed class ComponentSerializer2 : RecordSerializer4
{
    /// <summary>
    /// Replaces the caller's component with a CallbackSlot that wraps it, taking the callback from
    /// the next 32-bit integer. It always returns true.
    /// </summary>
    public override bool Read(ref ImageWrapper2 component, BinaryReader reader, DecoderTables3 tables)
    {
        CallbackSlot slot = new CallbackSlot(component);
        slot.SetCallback((ComponentFlags)reader.ReadInt32());
        component = slot;
        return true;
    }

    public override void Write(ImageWrapper2 component, BinaryWriter writer, ResourceHolder7 resources)
    {
        // Write expects the component to be a CallbackSlot like the one Read produces. Any other
        // type gives null here, and the next line dereferences it.
        CallbackSlot slot = component as CallbackSlot;
        writer.Write((int)slot.GetCallback());
    }
}
internal sealed class CounterState3 : Element5
{
    private int counter;

    public int GetCounter()
    {
        return counter;
    }

    public void SetCounter(int value)
    {
        counter = value;
    }
}
internal sealed class OffsetState : NodeBase3
{
    private int offset;

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }
}
internal sealed class DefaultStyleProvider : NestedScopeVisitor
{
    /// <summary>
    /// Guarantees a child exists by adding the default fill layer when the image has none, then
    /// returns the last child. Indexing Length - 1 needs the list to be non-empty once
    /// OnEnterElement has run.
    /// </summary>
    public override ImageSource GetLastSegment(PsdImage2 image)
    {
        if (image.GetChildren().Length == 0)
        {
            OnEnterElement(image);
        }
        return image.GetChildren()[image.GetChildren().Length - 1];
    }

    public override void OnEnterElement(PsdImage2 image)
    {
        // Builds a colour-type fill. It sets two members to zero and passes the vertical
        // resolution, then the horizontal one, before adding it as a layer.
        FillStyle3 fillStyle = FillStyle3.Create(PaintType.Color);
        fillStyle.elti(0);
        fillStyle.eltk(0);
        fillStyle.eltm(image.GetDpiY());
        fillStyle.elto(image.GetDpiX());
        image.AddLayer(fillStyle);
    }
}
internal struct FrameDimensions
{
    internal int Delay;

    internal int Disposal;

    internal int Flags;

    /// <summary>
    /// Nullable, so a frame can carry no transparent index at all.
    /// </summary>
    internal int? TransparentIndex;

    internal FrameDimensions(int delay, int disposal, int flags, int? transparentIndex)
    {
        Delay = delay;
        Disposal = disposal;
        Flags = flags;
        TransparentIndex = transparentIndex;
    }
}
internal struct FloatBox
{
    internal float Left;

    internal float Top;

    internal float Right;

    internal float Bottom;

    internal FloatBox(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
}
internal sealed class PixelBufferWriter : CachedRasterBuffer
{
    /// <summary>
    /// Writes the rectangle transposed. Source column x + left becomes a buffer row counted up from
    /// the bottom, and source row y + top becomes the column within that row. The source pixels
    /// array is row-major with stride width. The start and end arguments are not read.
    /// </summary>
    public override void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        int bufferHeight = GetSize().Height;
        int bufferWidth = GetSize().Width;
        int width = rectangle.Width;
        int height = rectangle.Height;
        int top = rectangle.Top;
        int left = rectangle.Left;
        IList<int> list = GetPixels();
        if (list != null)
        {
            for (int x = 0; x < width; x++)
            {
                // Example: with bufferHeight 10, bufferWidth 8, left 2 and x 0, rowOffset is (10 -
                // 2 - 1) * 8 = 56. With top 1 and y 0, the pixel lands at index 57.
                int rowOffset = (bufferHeight - (x + left) - 1) * bufferWidth;
                for (int y = 0; y < height; y++)
                {
                    int index = y + top;
                    list[index + rowOffset] = pixels[x + y * width];
                }
            }
            return;
        }
        // When no in-memory pixel list exists, the same mapping is applied to the backing stream
        // at 4 bytes per pixel. Here y is the outer loop, so pixelIndex++ walks pixels in the same
        // x + y * width order that the list path uses.
        int pixelIndex = 0;
        for (int y = 0; y < height; y++)
        {
            int index = y + top;
            for (int x = 0; x < width; x++)
            {
                int rowOffset = (bufferHeight - (x + left) - 1) * bufferWidth;
                // Continuing the example above, index 57 becomes byte offset 228. Each int is
                // written in host byte order.
                int offset = (index + rowOffset) * 4;
                GetStream().Seek(offset, ZenviNor.SeekOrigin.Begin);
                GetStream().Write(BitConverter.GetBytes(pixels[pixelIndex++]), 0, 4);
            }
        }
    }
}
internal sealed class CodeBlockWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        // The cast throws when the record is not a PayloadHolder5. BinaryWriter.Write(byte[])
        // writes the raw bytes with no length prefix, so the size must be recorded elsewhere.
        PayloadHolder5 payloadHolder = (PayloadHolder5)record;
        writer.Write(payloadHolder.GetData());
        return true;
    }
}
internal sealed class ColorStyleResolver : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static ColorStyleResolver()
    {
        // Fills the shared lookup once per type, mapping ten resource keywords to coded style
        // values. All instances read the same table.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
        lookupTable.droj(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.fjwn);
        lookupTable.droj(ResourceStrings2.GetString(-923524212), StyleCatalog.Primitives2.fjwo);
        lookupTable.droj(ResourceStrings2.GetString(-923524167), StyleCatalog.Primitives2.fjwp);
        lookupTable.droj(ResourceStrings2.GetString(-923434615), StyleCatalog.Primitives2.fjwq);
        lookupTable.droj(ResourceStrings2.GetString(-923357536), StyleCatalog.Primitives2.fjwr);
        lookupTable.droj(ResourceStrings2.GetString(-923524193), StyleCatalog.Primitives2.fjws);
        lookupTable.droj(ResourceStrings2.GetString(-923524231), StyleCatalog.Primitives2.fjwt);
        lookupTable.droj(ResourceStrings2.GetString(-923524254), StyleCatalog.Primitives2.fjwu);
        lookupTable.droj(ResourceStrings2.GetString(-923524234), StyleCatalog.Primitives2.fjwv);
    }

    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514186);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderTopStyle;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string expression, ObjectFlagTable flags, CodedValue value, int depth)
    {
        // The fjui value is turned into fjst, which is also the default. Every other value goes
        // through the base resolution.
        if (value == StyleCatalog.Primitives2.fjui)
        {
            return StyleCatalog.Primitives2.fjst;
        }
        return base.ResolveExpression(store, resolver, expression, flags, value, depth);
    }
}
internal class ImageBlock3 : SpatialShape
{
    internal int Index;

    internal int Count;

    internal byte[] Data;

    internal bool IsCompressed;

    internal bool IsInterlaced;

    internal BlockMode Mode2;

    public ImageBlock3(int index, int count, byte[] data)
    {
        Index = index;
        Count = count;
        Data = data;
        // Mode2 starts at its default, and the constructor stores the caller's Data array by
        // reference without copying it.
        Mode2 = default(BlockMode);
    }

    public virtual int GetIndex()
    {
        return Index;
    }

    public virtual void SetIndex(int value)
    {
        Index = value;
    }

    public virtual int GetCount()
    {
        return Count;
    }

    public virtual void SetCount(int value)
    {
        Count = value;
    }

    public virtual byte[] GetData()
    {
        return Data;
    }

    public virtual void SetData(byte[] value)
    {
        Data = value;
    }

    public virtual bool GetIsCompressed()
    {
        return IsCompressed;
    }

    public virtual void SetIsCompressed(bool value)
    {
        IsCompressed = value;
    }

    public virtual bool GetIsInterlaced()
    {
        return IsInterlaced;
    }

    public virtual void SetIsInterlaced(bool value)
    {
        IsInterlaced = value;
    }

    public virtual BlockMode GetMode2()
    {
        return Mode2;
    }

    public virtual void SetMode(BlockMode value)
    {
        Mode2 = value;
    }

    internal virtual void CopyInto(ImageBlock3 target)
    {
        // Deep-copies Data into a new array, so the target no longer shares bytes with this block.
        // Data must be non-null.
        base.CopyChildrenTo(target);
        target.Index = Index;
        target.Count = Count;
        target.Data = new byte[Data.Length];
        Array.Copy(Data, target.Data, Data.Length);
        target.IsCompressed = IsCompressed;
        target.IsInterlaced = IsInterlaced;
        target.Mode2 = Mode2;
    }

    internal virtual void CopyExtendedInto(ImageBlock3 target)
    {
        // Matches CopyInto except that the base copy uses CopyPropertiesTo instead of
        // CopyChildrenTo.
        base.CopyPropertiesTo(target);
        target.Index = Index;
        target.Count = Count;
        target.Data = new byte[Data.Length];
        Array.Copy(Data, target.Data, Data.Length);
        target.IsCompressed = IsCompressed;
        target.IsInterlaced = IsInterlaced;
        target.Mode2 = Mode2;
    }

    public override SpatialShape __n42d7d8669ee742fdec15f7dc()
    {
        // The copy shares this block's Data array and copies IsCompressed only. IsInterlaced and
        // Mode2 are left at their defaults.
        ImageBlock3 copy = new ImageBlock3(Index, Count, Data);
        base.CopyChildrenTo(copy);
        copy.IsCompressed = IsCompressed;
        return copy;
    }

    public override object Clone()
    {
        // The clone shares the Data array and copies IsCompressed and IsInterlaced. Mode2 stays at
        // its default.
        ImageBlock3 copy = new ImageBlock3(Index, Count, Data);
        base.CopyPropertiesTo(copy);
        copy.IsCompressed = IsCompressed;
        copy.IsInterlaced = IsInterlaced;
        return copy;
    }
}
