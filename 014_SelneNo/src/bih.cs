/*
 * These are small, separate types used by a document and graphics pipeline. An association manager
 * host registers one boolean column on construction, and a palette image factory hands its
 * arguments to a resource invoker. Two EMF+ record codecs read and write record fields in a fixed
 * order, so each writer reproduces its reader's layout. A value model rooted in ValueBase, where
 * kind codes drive equality, supplies function and pair values. Several property definitions map
 * keyword strings to shared catalog values through static registries, StyleFlags wraps a 16-bit
 * mask with an "initial" marker, and a validator checks an element name and one attribute.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

[Tag]
internal sealed partial class AssociationManagerHost : SubentityManagerData
{
    /// <summary>
    /// Sets the style reference, then creates a Cad290 column bound to this instance and keeps it
    /// as currentSession; the cast requires the factory to return a BoolProperty for this group
    /// code, otherwise an InvalidCastException is thrown.
    /// </summary>
    public AssociationManagerHost()
    {
        SetStyleRef(ObjectType.ACDBASSOCPERSSUBENTMANAGER);
        currentSession = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312964839));
    }

    public BoolProperty GetSession() { return currentSession; }

    /// <summary>
    /// Replaces only the stored reference; it does not call ColumnFactory again the way the
    /// constructor does.
    /// </summary>
    public void SetSession(BoolProperty value) { currentSession = value; }
}

internal static class ColorPaletteImageFactory
{
    /// <summary>
    /// Packs the container, file and palette into an object array in that order, runs the invoker
    /// on the opened resource with a fixed key, and casts the result to PackedPaletteCodec.
    /// </summary>
    public static PackedPaletteCodec CreateImage(StreamContainer container, BitmapFile file, IColorPalette palette)
    {
        return (PackedPaletteCodec)Resources.GetInvoker().Invoke(Resources.OpenResource(), "G;_981,CTl", new object[] { container, file, palette });
    }
}

internal sealed class BeginContainerNoParamsRecordHandler : EmfPlusRecordCodec
{
    /// <summary>
    /// After the record header, the payload is a single 32-bit stack index; the caller's record is
    /// replaced by a typed record built from the original, and the method always reports success.
    /// </summary>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusBeginContainerNoParams emf = new EmfPlusBeginContainerNoParams(record);
        emf.StackIndex = reader.ReadInt32();
        record = emf;

        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        // The record must be an EmfPlusBeginContainerNoParams; for any other type the as-cast
        // yields null and the next line throws.
        EmfPlusBeginContainerNoParams emf = record as EmfPlusBeginContainerNoParams;
        writer.Write(emf.StackIndex);
    }
}

internal sealed class DrawImagePointsRecordHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        // Fields are read in the order attributes id, source unit, source rectangle, point count,
        // then points; the point encoding is picked from the record's Relative and Compressed
        // flags.
        EmfPlusDrawImagePoints emf = new EmfPlusDrawImagePoints(record);
        emf.ImageAttributesId = reader.ReadInt32();
        emf.SrcUnit = (EmfPlusUnitType)reader.ReadInt32();
        emf.SrcRect = RectangleFSerializer2.ReadRectangleF(reader);
        int length = reader.ReadInt32();
        // Relative is tested first, so when both flags are set the relative path-point encoding
        // wins and Compressed is ignored.
        if (emf.Relative)
        {
            emf.PointData = PathPointCodec.ReadPoints(length, reader);
        }
        else
        {
            emf.PointData = emf.Compressed
                ? CompressedPointCodec.ReadPoints(length, reader)
                : PointFSerializer.ReadPointFArray(length, reader);
        }

        record = emf;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusDrawImagePoints emf = record as EmfPlusDrawImagePoints;
        writer.Write(emf.ImageAttributesId);
        writer.Write((Int32)emf.SrcUnit);
        RectangleFSerializer2.WriteRectangleF(emf.SrcRect, writer);
        // The count is taken from PointData.Length, so it always matches the array written, and
        // the branch order below matches the reader so a record round-trips unchanged.
        writer.Write(emf.PointData.Length);
        if (emf.Relative)
        {
            PathPointCodec.WritePoints(emf.PointData, writer);
        }
        else if (emf.Compressed)
        {
            CompressedPointCodec.WritePoints(emf.PointData, writer);
        }
        else
        {
            PointFSerializer.WritePointFArray(emf.PointData, writer);
        }
    }
}

internal sealed class BinaryPayloadHolder
{
    byte[] _payload;

    /// <summary>
    /// The getter and setter pass the same array reference, so a caller who changes the returned
    /// bytes changes the held payload.
    /// </summary>
    public byte[] GetPayload() { return _payload; }

    public void SetPayload(byte[] value) { _payload = value; }
}

internal sealed class FunctionValue : ValueBase
{
    string _name;
    ValueBase[] _arguments;

    /// <summary>
    /// Passes kind code 3 to the base; because of params, a call with no arguments stores an empty
    /// array, and the array is stored as given.
    /// </summary>
    public FunctionValue(string name, params ValueBase[] arguments) : base(3)
    {
        _name = name;
        _arguments = arguments;
    }

    public string GetName() { return _name; }

    public ValueBase[] GetArguments() { return _arguments; }

    /// <summary>
    /// Renders the name, an opening parenthesis, the arguments joined by a decoded separator, then
    /// a closing parenthesis; with name f and no arguments the result is "f()", and with two
    /// arguments it is "f(" + a + separator + b + ")".
    /// </summary>
    public override string ToDisplayString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(_name).Append('(');
        if (_arguments.Length != 0)
        {
            builder.Append(_arguments[0].ToDisplayString());
            for (int i = 1; i < _arguments.Length; i++)
            {
                builder.Append(StringDecoder.DecodeString(312690111)).Append(_arguments[i].ToDisplayString());
            }
        }
        builder.Append(')');
        return builder.ToString();
    }

    public override void AssignText(string text)
    {
        // Function values cannot be set from text; this always throws code 9.
        throw new CodedException(9);
    }

    protected override bool IsEquivalentTo(ValueBase other)
    {
        FunctionValue function = other as FunctionValue;
        if (function == null)
        {
            return false;
        }
        if ((object)this == (object)function)
        {
            return true;
        }
        // Only the names are compared and the arguments are ignored, so f(a) and f(b) count as
        // equal; this matches the base hash, which depends only on kind code 3.
        return _name.Equals(function._name);
    }
}

internal sealed class KilPair : UnsupportedDataReader
{
    internal LineStyleBase first;
    internal LineStyleBase second;

    /// <summary>
    /// Kind code 31 is passed to the base.
    /// </summary>
    public KilPair(LineStyleBase first, LineStyleBase second) : base(31)
    {
        this.first = first;
        this.second = second;
    }

    public static KilPair Create(LineStyleBase first, LineStyleBase second)
    {
        return new KilPair(first, second);
    }

    public override KilPair2 CreatePair()
    {
        return KilPair2.Create(first, second);
    }

    /// <summary>
    /// The first style is always rendered; the second is added after a decoded separator only when
    /// it is non-null.
    /// </summary>
    public override string ToDisplayString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(first.ToDisplayString());
        if (second != null)
        {
            builder.Append(StringDecoder.DecodeString(312691584) + second.ToDisplayString());
        }
        return builder.ToString();
    }

    public override void AssignText(string text)
    {
        // Pairs cannot be set from text; this always throws code 15, unlike the code 9 used by
        // FunctionValue.
        throw new CodedException(15);
    }
}

internal sealed class BorderTopColorDefinition : ColorSpecBase
{
    public override string PropertyName()
    {
        return StringDecoder.DecodeString(312701871);
    }

    public override CssProperty PropertyId()
    {
        return CssProperty.BorderTopColor;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase GetInitialValue()
    {
        return ValueCatalog.StandardProperties.CurrentColor;
    }

    public override ValueBase ResolveComputedValue(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase value, int index)
    {
        // These checks compare references, so only the shared catalog instances of CurrentColor
        // and Initial match; a null or either of them resolves to the element's own Color property
        // value.
        if (value == null
            || (object)ValueCatalog.StandardProperties.CurrentColor == (object)value
            || (object)ValueCatalog.StandardProperties.Initial == (object)value)
        {
            return context.ResolveColor(container, name, context.GetPropertyValue(CssProperty.Color));
        }
        return base.ResolveComputedValue(container, context, name, table, value, index);
    }
}

internal sealed class BackgroundOriginDefinition : NamedValueReader
{
    /// <summary>
    /// This registry is built once in the static constructor and shared by all instances; it maps
    /// three keywords to the catalog's box values.
    /// </summary>
    static Registry<ValueBase> _values;

    static BackgroundOriginDefinition()
    {
        _values = new Registry<ValueBase>();
        _values.Add(StringDecoder.DecodeString(312695575), ValueCatalog.StandardProperties.BorderBox);
        _values.Add(StringDecoder.DecodeString(312695588), ValueCatalog.StandardProperties.PaddingBox);
        _values.Add(StringDecoder.DecodeString(312695602), ValueCatalog.StandardProperties.ContentBox);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312674572);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BackgroundOrigin;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        // The default origin is PaddingBox, which is one of the three registered values.
        return ValueCatalog.StandardProperties.PaddingBox;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return _values;
    }
}

internal sealed class WordBreakDefinition : NamedValueReader
{
    static Registry<ValueBase> _values;

    static WordBreakDefinition()
    {
        // Word-break keywords map to Normal, BreakAll and KeepAll, and the default below is
        // Normal.
        _values = new Registry<ValueBase>();
        _values.Add(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.Normal);
        _values.Add(StringDecoder.DecodeString(312701209), ValueCatalog.StandardProperties.BreakAll);
        _values.Add(StringDecoder.DecodeString(312701193), ValueCatalog.StandardProperties.KeepAll);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312676498);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.WordBreak;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Normal;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return _values;
    }
}

internal sealed class WordSpacingDefinition : TypeNameReader
{
    /// <summary>
    /// Normal is the only keyword registered; other inputs are left to the base TypeNameReader
    /// parsing.
    /// </summary>
    static Registry<ValueBase> _values;

    static WordSpacingDefinition()
    {
        _values = new Registry<ValueBase>();
        _values.Add(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.Normal);
    }

    public override string PropertyName()
    {
        return StringDecoder.DecodeString(312703206);
    }

    public override CssProperty PropertyId()
    {
        return CssProperty.WordSpacing;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueBase GetInitialValue()
    {
        return ValueCatalog.StandardProperties.Normal;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return _values;
    }

    /// <summary>
    /// After the base parse, a value with code 1 whose GetCode2 is 2 is rejected by throwing the
    /// result of CreateFontFromString with its display text; every other value is returned
    /// unchanged.
    /// </summary>
    public override ValueBase ReadValue(Context2 source, ParseContext context)
    {
        ValueBase value = base.ReadValue(source, context);
        if (value.GetCode() == 1)
        {
            if (((LineStyleBase)value).GetCode2() == 2)
            {
                throw CreateFontFromString(value.ToDisplayString());
            }
        }
        return value;
    }
}

/// <summary>
/// Wraps a 16-bit flag mask; _initial marks instances made with the parameterless constructor, as
/// opposed to those given an explicit mask.
/// </summary>
internal sealed class StyleFlags
{
    ushort _flags;
    readonly bool _initial;

    internal StyleFlags(ushort flags)
    {
        _flags = flags;
        _initial = false;
    }

    internal StyleFlags()
    {
        _flags = 0;
        _initial = true;
    }

    public ushort GetFlags() { return _flags; }

    /// <summary>
    /// Returns true only when no bit is set and the instance is not initial: new StyleFlags(0) is
    /// empty, while new StyleFlags() is not, even though both masks are 0.
    /// </summary>
    public bool IsEmpty()
    {
        if (_flags != 0)
        {
            return false;
        }
        return !_initial;
    }

    /// <summary>
    /// Each HasFlag method tests the single bit named by its number, for example HasFlag256 checks
    /// 0x100.
    /// </summary>
    public bool HasFlag2() { return (_flags & 2) != 0; }

    public bool HasFlag4() { return (_flags & 4) != 0; }

    public bool HasFlag8() { return (_flags & 8) != 0; }

    public bool HasFlag256() { return (_flags & 256) != 0; }

    public bool HasFlag512() { return (_flags & 512) != 0; }

    public bool HasFlag1() { return (_flags & 1) != 0; }

    public bool IsInitial() { return _initial; }
}

/// <summary>
/// Base of the value model: the short code identifies the value kind, and default equality and
/// hashing use only that code.
/// </summary>
internal abstract class ValueBase
{
    short _code;

    public abstract string ToDisplayString();

    public abstract void AssignText(string text);

    protected internal ValueBase(short code)
    {
        _code = code;
    }

    public short GetCode() { return _code; }

    public override string ToString()
    {
        return ToDisplayString();
    }

    public override bool Equals(object obj)
    {
        return IsEquivalentTo(obj as ValueBase);
    }

    public override int GetHashCode()
    {
        // The hash uses only the code, so values of the same kind share a hash, which agrees with
        // IsEquivalentTo treating equal codes as equal.
        return _code.GetHashCode();
    }

    /// <summary>
    /// By default two values are equal when their codes match, whatever else they hold; Equals
    /// routes through here with a null for non-ValueBase objects, which returns false.
    /// </summary>
    protected virtual bool IsEquivalentTo(ValueBase other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)this == (object)other)
        {
            return true;
        }
        return _code == other._code;
    }
}

internal sealed class NamedPropertyValidator : LabeledValue
{
    /// <summary>
    /// Matches only when the store's upper-cased name equals a decoded constant and a decoded
    /// attribute is both present and non-empty; the key argument plays no part in the result.
    /// </summary>
    public override bool Matches(IDocumentStore store, string key)
    {
        if (!store.GetName().ToUpperInvariant().Equals(StringDecoder.DecodeString(312676896)))
        {
            return false;
        }
        if (!store.HasAttribute(StringDecoder.DecodeString(312676920)))
        {
            return false;
        }
        return !string.IsNullOrEmpty(store.GetAttribute(StringDecoder.DecodeString(312676920)));
    }
}
