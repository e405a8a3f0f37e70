/*
 * Implements stack operators for fonts, reads, validates and writes a fixed 26-byte big-endian
 * image header, and adds two small tagged helper types. Each font operator pops its inputs from
 * the shared operand stack in the reverse of the order they were pushed. It then uses the scope
 * stack or graphics state and pushes a result or sets the current font. Fonts defined by name live
 * in a dictionary in the user scope, which is created on first use. The header class picks its
 * concrete type from the version field and sends both reading and writing through one validation
 * routine.
 */
using System;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed partial class FontStackOperator : OperationBase
{
    public void ExecuteTopOperation()
    {
        // Only the top operand is used, and it is removed before its type is checked, so it is
        // gone even when an exception follows.
        object operand = base.GetOperands().Pop();
        NamedCommand command = operand as NamedCommand;
        if (command != null)
        {
            // A named command is run at once in the current context rather than being left on the
            // stack.
            new ItemContainer(command, base.Context).Execute();
            return;
        }
        if (TypeUtilities.IsNumeric(operand))
        {
            // A numeric operand gets its own exception type, so callers can tell it apart from an
            // operand of an unknown type.
            throw new NotImplementedException(StringDecoder.DecodeString(312949734));
        }
        // The message ends with the runtime type name of the operand so that the failing value can
        // be found.
        throw new NotSupportedException(StringDecoder.DecodeString(312949644) + operand.GetType());
    }

    public void PushTextSize()
    {
        ObjectStack operands = this.GetOperands();
        // Expects the string on top; a non-string operand fails inside PopString before any
        // measuring is done.
        string text = operands.PopString();
        // The measuring codec is chosen by the type of the current font in the graphics state, so
        // the same text can measure differently after a font change.
        System.Drawing.SizeF size = CodecRegistry2.GetCodec(FontSpec2.Wrap(this.GetPsState().Font).FontType_).MeasureText(text, base.Context);
        // Width is pushed before height, so the height ends up on top and a caller must pop it
        // first.
        operands.Push(size.Width);
        operands.Push(size.Height);
    }

    public void PushCurrentFont()
    {
        this.GetOperands().Push(this.GetPsState().Font);
    }

    public void StoreTopValue()
    {
        object value = this.GetOperands().Pop();
        // The value was on top and the name sat beneath it; for a stack of [name, dict] the dict
        // is stored under name.
        FontStackOperator.DefineFont(this.GetOperands().PopString(), value, this.GetDictionaries());
        // The defined value is pushed back, so after the call the stack holds [dict] where it held
        // [name, dict].
        this.GetOperands().Push(value);
    }

    public void PushNamedFont()
    {
        string name = this.GetOperands().PopString();
        // When no font of that name is defined, a new font is made from the bare name, so a
        // missing name still pushes a font object.
        FontSpec2 font = FontStackOperator.FindFont(this.GetDictionaries(), name, null) ?? new FontSpec2(name);
        this.GetOperands().Push(font);
    }

    public void ScaleFontAndPush()
    {
        ObjectStack operands = this.GetOperands();
        // The scale factor must be on top, with the font dictionary below it.
        float scale = operands.PopFloat();
        FontSpec2 font = FontSpec2.WrapCopy(operands.Pop() as PropertyDictionary);
        // The same factor is applied on both axes, so scaling by 2 doubles the width and the
        // height alike.
        font.SetScale(scale, scale);
        operands.Push(font);
    }

    public void PushFontWithValue()
    {
        ObjectStack operands = this.GetOperands();
        // The matrix array is on top and the font dictionary is below it; either operand of the
        // wrong type fails its cast.
        ArrayValue matrix = (ArrayValue)operands.Pop();
        FontSpec2 font = FontSpec2.WrapCopy((PropertyDictionary)operands.Pop());
        font.ApplyMatrix((object)matrix);
        operands.Push(font);
    }

    public void SetFontFromStack()
    {
        // The popped dictionary replaces the current font at once, and nothing is pushed back.
        this.GetPsState().Font = FontSpec2.Wrap((PropertyDictionary)this.GetOperands().Pop());
    }

    public void SetNamedFont()
    {
        ObjectStack operands = this.GetOperands();
        // Here the second operand is passed on to FindFont rather than cast, and only the name
        // below it must be a string.
        object value = operands.Pop();
        string name = operands.PopString();
        FontSpec2 font = FontStackOperator.FindFont(this.GetDictionaries(), name, value);
        if (font == null)
        {
            font = new FontSpec2(name);
            // The popped value is applied as a matrix only to a newly made font; a font found by
            // FindFont gets it only through the FindFont call.
            font.ApplyMatrix(value);
        }
        this.GetPsState().Font = font;
    }

    public void PushActiveFont()
    {
        this.GetOperands().Push(this.GetPsState().Font);
    }

    private static void DefineFont(string name, object value, ScopeStack scopes)
    {
        // The value must be a property dictionary; any other type fails this cast before anything
        // is stored.
        FontStackOperator.ValidateFont(FontSpec2.Wrap((PropertyDictionary)value));
        // Defined fonts share one dictionary kept in the user scope under a fixed key.
        PropertyDictionary fonts = (PropertyDictionary)scopes.User[StringDecoder.DecodeString(312949655)];
        if (fonts == null)
        {
            fonts = new PropertyDictionary();
            // The new dictionary is stored back right away, so the next definition finds it
            // instead of making another one.
            scopes.User[StringDecoder.DecodeString(312949655)] = fonts;
        }
        // Defining a name again overwrites the earlier entry, so the last definition wins.
        fonts[name] = value;
    }

    private static T GetValueAs<T>(PropertyDictionary dictionary, object key) where T : PropertyDictionary
    {
        object value;
        if (!dictionary.TryGetValue(key, out value))
        {
            // A missing key gives null rather than an exception; a value of another type fails the
            // cast.
            return default(T);
        }
        return (T)value;
    }

    private static void ValidateFont(FontSpec2 font)
    {
    }
}

/// <summary>
/// Opt-in serialization: only the fields marked with JsonProperty are written, so the plain
/// read-only field is serialized through its property.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal class PsdHeader
{
    [Newtonsoft.Json.JsonProperty]
    private readonly int signature;

    [Newtonsoft.Json.JsonProperty]
    private short channels;

    [Newtonsoft.Json.JsonProperty]
    private int height;

    [Newtonsoft.Json.JsonProperty]
    private int width;

    [Newtonsoft.Json.JsonProperty]
    private short bitDepth;

    [Newtonsoft.Json.JsonProperty]
    private ColorModes colorMode;

    private bool isOpenInReadOnlyMode;

    /// <summary>
    /// The signature field is read-only, so the deserializer has to pass it in through this
    /// constructor; the other fields are filled in after construction.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    private protected PsdHeader(int signature)
    {
        this.signature = signature;
    }

    /// <summary>
    /// A new header always starts from the fixed signature constant, and its other fields stay at
    /// zero until they are set.
    /// </summary>
    public PsdHeader()
        : this(943870035)
    {
    }

    /// <summary>
    /// The copy takes the signature and all five image fields, but not the read-only-mode flag,
    /// which stays false.
    /// </summary>
    public PsdHeader(PsdHeader other)
        : this(other.signature)
    {
        this.channels = other.channels;
        this.height = other.height;
        this.width = other.width;
        this.bitDepth = other.bitDepth;
        this.colorMode = other.colorMode;
    }

    public int GetSignature()
    {
        return this.signature;
    }

    /// <summary>
    /// Written into the header by WriteTo; types derived from this one can report another value.
    /// </summary>
    public virtual short Version
    {
        get
        {
            return 1;
        }
    }

    public short GetChannels()
    {
        return this.channels;
    }

    public void SetChannels(short value)
    {
        this.channels = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public short GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(short value)
    {
        this.bitDepth = value;
    }

    public ColorModes GetColorMode()
    {
        return this.colorMode;
    }

    public void SetColorMode(ColorModes value)
    {
        this.colorMode = value;
    }

    /// <summary>
    /// Both height and width are checked against this limit, so a derived header that overrides it
    /// changes what Validate accepts.
    /// </summary>
    public virtual int MaximalSideDimension
    {
        get
        {
            return 30000;
        }
    }

    public PixelDataFormat GetPixelDataFormat()
    {
        // Each channel gets the same bit depth; for 3 channels at 8 bits the array is {8, 8, 8}.
        int[] bits = new int[this.channels];
        for (int i = 0; i < this.channels; i++)
        {
            bits[i] = this.bitDepth;
        }
        switch (this.GetColorMode())
        {
            case ColorModes.Bitmap:
                return new PixelDataFormat(bits, PixelFormat.Rgb, StringDecoder.DecodeString(312874922), false);
            case ColorModes.Grayscale:
                return new PixelDataFormat(bits, PixelFormat.Grayscale, StringDecoder.DecodeString(312874943), false);
            case ColorModes.Indexed:
                return new PixelDataFormat(bits, PixelFormat.Ycck, StringDecoder.DecodeString(312943656), false);
            case ColorModes.Rgb:
                return new PixelDataFormat(bits, PixelFormat.Rgb, StringDecoder.DecodeString(312874831), false);
            case ColorModes.Cmyk:
                return new PixelDataFormat(bits, PixelFormat.Cmyk, StringDecoder.DecodeString(312508919), false);
            default:
                // Color modes not listed above fall back to a fixed 32-bit-per-pixel RGB format
                // instead of throwing.
                return PixelDataFormat.Rgb32Bpp;
        }
    }

    [Newtonsoft.Json.JsonProperty]
    internal bool IsOpenInReadOnlyMode
    {
        get
        {
            return this.isOpenInReadOnlyMode;
        }

        set
        {
            this.isOpenInReadOnlyMode = value;
        }
    }

    public static PsdHeader LoadStrict(StreamContainer stream)
    {
        return PsdHeader.ReadHeader(stream, true);
    }

    public static PsdHeader TryLoad(StreamContainer stream)
    {
        return PsdHeader.ReadHeader(stream, false);
    }

    public static PsdHeader ReadHeader(StreamContainer stream, bool silent)
    {
        PsdHeader result = null;
        if (stream != null)
        {
            // Layout: signature at 0, version at 4, six reserved bytes at 6–11, then channels,
            // height, width, depth and color mode ending at byte 26.
            byte[] bytes = new byte[26];
            // A short read is treated as a bad header; with silent set, the method returns null
            // instead of throwing.
            if (stream.Read(bytes) == 26)
            {
                if (ByteOrderConverter.ReadInt32BigEndian(bytes, 0) == 943870035)
                {
                    short version = ByteOrderConverter.ReadInt16BigEndian(bytes, 4);
                    if (version == 1 || version == 2)
                    {
                        PsdHeader item;
                        if (version == 2)
                        {
                            // Version 2 gets the derived header type, so its own
                            // MaximalSideDimension is used during validation.
                            item = new MaxDimensionFormat();
                        }
                        else
                        {
                            item = new PsdHeader();
                        }
                        item.channels = ByteOrderConverter.ReadInt16BigEndian(bytes, 12);
                        item.height = ByteOrderConverter.ReadInt32BigEndian(bytes, 14);
                        item.width = ByteOrderConverter.ReadInt32BigEndian(bytes, 18);
                        item.bitDepth = ByteOrderConverter.ReadInt16BigEndian(bytes, 22);
                        short color = ByteOrderConverter.ReadInt16BigEndian(bytes, 24);
                        // The raw value is cast without a check; whether it is a defined mode is
                        // tested later in Validate.
                        item.colorMode = (ColorModes)color;
                        // A header that fails validation in silent mode is dropped, so the caller
                        // gets null rather than a partly valid object.
                        if (PsdHeader.Validate(item, silent))
                        {
                            result = item;
                        }
                    }
                    else
                    {
                        throw new PsdImageException(StringDecoder.DecodeString(312874821));
                    }
                }
                else if (!silent)
                {
                    throw new PsdImageException(StringDecoder.DecodeString(312874804));
                }
            }
            else if (!silent)
            {
                throw new PsdImageException(StringDecoder.DecodeString(312874635));
            }
        }
        else if (!silent)
        {
            throw new global::System.ArgumentNullException(StringDecoder.DecodeString(312874567));
        }
        return result;
    }

    public void Validate()
    {
        // Always runs in throwing mode, so a bad field raises an exception instead of returning
        // false.
        PsdHeader.Validate(this, false);
    }

    public void WriteTo(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new global::System.ArgumentNullException(StringDecoder.DecodeString(312874586));
        }
        // Validation runs before any byte is written, so an invalid header leaves the stream
        // untouched.
        this.Validate();
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(signature));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Version));
        // Six zero bytes fill the reserved area that ReadHeader skips, keeping channels at offset
        // 12.
        stream.Write(new byte[6]);
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.channels));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.height));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.width));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.bitDepth));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes((short)this.colorMode));
    }

    public virtual PsdHeader Clone()
    {
        return new PsdHeader(this);
    }

    private static bool Validate(PsdHeader header, bool silent)
    {
        // Channel counts from 1 to 56 are accepted; 0 or 57 are rejected.
        if (header.channels < 1 || header.channels > 56)
        {
            if (!silent)
            {
                throw new PsdImageException(StringDecoder.DecodeString(312875143));
            }
            return false;
        }
        // With the base limit of 30000, a height of 30000 passes and 30001 fails.
        if (header.height < 1 || header.height > header.MaximalSideDimension)
        {
            if (silent)
            {
                return false;
            }
            throw new PsdImageException(string.Format(StringDecoder.DecodeString(312875221), header.MaximalSideDimension));
        }
        if (header.width < 1 || header.width > header.MaximalSideDimension)
        {
            if (silent)
            {
                return false;
            }
            throw new PsdImageException(string.Format(StringDecoder.DecodeString(312875296), header.MaximalSideDimension));
        }
        if (header.bitDepth != 1 && header.bitDepth != 8 && header.bitDepth != 16 && header.bitDepth != 32)
        {
            if (silent)
            {
                return false;
            }
            throw new PsdImageException(StringDecoder.DecodeString(312875385));
        }
        if (!Enum.IsDefined(typeof(ColorModes), header.colorMode))
        {
            if (silent)
            {
                return false;
            }
            throw new PsdImageException(StringDecoder.DecodeString(312875495));
        }
        // A 1-bit depth is accepted only with the color mode whose raw value is 0.
        if (header.bitDepth == 1 && (short)header.colorMode != 0)
        {
            if (silent)
            {
                return false;
            }
            throw new PsdImageException(StringDecoder.DecodeString(312874577));
        }
        // Indexed and Duotone headers need 8 bits per channel; this check throws whatever the
        // silent flag says.
        if (header.colorMode == ColorModes.Indexed || header.colorMode == ColorModes.Duotone)
        {
            if (header.bitDepth != 8)
            {
                throw new PsdImageException(StringDecoder.DecodeString(312874538));
            }
        }
        return true;
    }
}

[Tag]
internal sealed class ObjectFactory5 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        // Each call returns a new model definition object, so builders are not shared between
        // callers.
        return new NavisworksModelDefinition();
    }
}

[Tag]
internal sealed class ByteArrayContainer : BinaryBufferReader
{
    public ByteArrayContainer(byte[] data)
        : base(data)
    {
        // Marks the reader's owner as a byte array right after the base constructor has taken the
        // data.
        SetOwner(ParameterKind.ByteArray);
    }
}
