using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Collections;
using System.Buffers;
/// <summary>
/// Wraps a single byte code in the range 0 to 8, exposed only through the static instances below,
/// so equality and hashing reduce to comparing that byte.
/// </summary>
internal struct ClearValue : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<ClearValue>
{
    public const string Name = "clear";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    private ClearValue(byte value)
    {
        this.value = value;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue None = new ClearValue(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue Left = new ClearValue(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue Right = new ClearValue(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue Both = new ClearValue(3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue InlineStart = new ClearValue(4);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue InlineEnd = new ClearValue(5);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue Inherit = new ClearValue(6);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue Initial = new ClearValue(7);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ClearValue Unset = new ClearValue(8);
    [System.Runtime.CompilerServices.SpecialName]
    public string Version()
    {
        return Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDeprecated()
    {
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind Origin()
    {
        return default(ValueKind);
    }
    /// <summary>
    /// True only for None (code 0).
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey()
    {
        return value == 0;
    }
    /// <summary>
    /// True only for the codes 6 to 8 (Inherit, Initial, Unset); the six layout keywords with codes
    /// 0 to 5 all return false.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsStable()
    {
        if (value < 6)
        {
            return false;
        }
        return value <= 8;
    }
    /// <summary>
    /// Maps the byte back to its keyword, so each static instance round-trips to the text it is
    /// serialized as. The throw after the switch is reached only by a code outside 0 to 8.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string Revision()
    {
        switch (value)
        {
            default:
            break;
            case 0:
            {
                return "none";
            }
            case 1:
            {
                return "left";
            }
            case 2:
            {
                return "right";
            }
            case 3:
            {
                return "both";
            }
            case 4:
            {
                return "inline-start";
            }
            case 5:
            {
                return "inline-end";
            }
            case 6:
            {
                return "inherit";
            }
            case 7:
            {
                return "initial";
            }
            case 8:
            {
                return "unset";
            }
        }
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object)value));
    }
    /// <summary>
    /// Both overloads pass the fixed property name and the keyword from Revision to CssWriter; one
    /// returns the text and the other writes it to the given writer.
    /// </summary>
    public string Serialize(FormatOptions options)
    {
        return CssWriter.Write(Name, Revision(), options);
    }
    public void Serialize(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.Write(Name, Revision(), options, writer);
    }
    public bool Equals(ClearValue other)
    {
        return value == other.value;
    }
    /// <summary>
    /// Boxes the interface value and defers to Equals(object), so any IVersionedItem that is not a
    /// ClearValue compares unequal rather than throwing.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return Equals((object)other);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is ClearValue))
        {
            return false;
        }
        return Equals((ClearValue)obj);
    }
    public override int GetHashCode()
    {
        return value.GetHashCode();
    }
    public static bool operator ==(ClearValue left, ClearValue right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(ClearValue left, ClearValue right)
    {
        return !left.Equals(right);
    }
    /// <summary>
    /// Matches keywords ignoring case, so "LEFT" gives Left. Only the six layout keywords are
    /// recognised: "inherit", "initial" and "unset" return null even though matching instances
    /// exist. A null keyword also returns null, because string.Equals with a comparison type
    /// returns false for null.
    /// </summary>
    public static System.Nullable<ClearValue> TryFromKeyword(string keyword)
    {
        if ("none".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<ClearValue>(None);
        }
        if ("left".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<ClearValue>(Left);
        }
        if ("right".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<ClearValue>(Right);
        }
        if ("both".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<ClearValue>(Both);
        }
        if ("inline-start".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<ClearValue>(InlineStart);
        }
        if ("inline-end".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<ClearValue>(InlineEnd);
        }
        return default(System.Nullable<ClearValue>);
    }
}
internal sealed class QueryExecutor : MetafileRenderer
{
    protected override CloneableNode Render(FieldState state)
    {
        // The using block disposes the host once Load returns or throws, so the host lives only
        // for this one render call.
        using (ScopedResourceHost host = new ScopedResourceHost(GetMetafile(), RenderSettings))
        {
            // The two state flags are read here and passed straight to the host as its load
            // arguments.
            return host.Load(state.IsContentKindNone(), state.GetIsActive());
        }
    }
}
internal sealed class ConversionTargets : ConversionPipeline3
{
    /// <summary>
    /// Built once when the type initializes, from five page-description source types and the PDF
    /// target set that CreateExcludingEnumerable returns after removing
    /// PdfFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs((System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Oxps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Tex
    }, GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedTargetTypes));
    /// <summary>
    /// An iterator method, so each enumeration creates a new preprocessor instance rather than
    /// sharing one.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
    }
    /// <summary>
    /// Because this is an iterator, GetConverterSettings is not called when the method is invoked.
    /// It runs only when the sequence is first enumerated, so the trimmer sees the settings current
    /// at that time.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetPostprocessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }
    /// <summary>
    /// Unlike the two iterators above, this calls CreateSteps and reads the settings as soon as the
    /// method is invoked.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(GetConverterSettings());
    }
}
internal abstract class SerializableDocument : GalnoRas.Search.Common.Document
{
    /// <summary>
    /// Reads the layout that WriteSourceKind writes after the base data. First comes a var-int
    /// count followed by that many fields, then a var-int count followed by that many nullable
    /// strings. The two reads must stay in this order, matching the writer. A count of zero yields
    /// an empty array, not null.
    /// </summary>
    public SerializableDocument(System.IO.Stream stream)
    {
        int fieldCount = BinarySerializer.ReadVarInt(stream);
        AdditionalFields = new GalnoRas.Search.Common.DocumentField[fieldCount];
        for (int i = 0; i < fieldCount; i++)
        {
            // Each DocumentField consumes its own bytes from the stream, so the loop depends on
            // every field reading exactly what WriteTo produced.
            AdditionalFields[i] = new GalnoRas.Search.Common.DocumentField(stream);
        }
        int attributeCount = BinarySerializer.ReadVarInt(stream);
        Attributes = new string[attributeCount];
        for (int i = 0; i < attributeCount; i++)
        {
            Attributes[i] = BinarySerializer.ReadNullableString(stream);
        }
    }
    internal override void WriteSourceKind(System.IO.Stream stream)
    {
        // The base class's data is written before this type's fields and attributes. Any reader
        // must consume it first before the counts that follow.
        base.WriteSourceKind(stream);
        // A null array is written as count 0, so after a round trip it comes back as an empty
        // array rather than null.
        if (AdditionalFields == null)
        {
            BinarySerializer.WriteVarInt(0, stream);
        }
        else
        {
            BinarySerializer.WriteVarInt(AdditionalFields.Length, stream);
            for (int i = 0; i < AdditionalFields.Length; i++)
            {
              AdditionalFields[i].WriteTo(stream);
            }
        }
        // Same null handling as for the fields. The early return skips the loop, because nothing
        // follows the zero count.
        if (Attributes == null)
        {
            BinarySerializer.WriteVarInt(0, stream);
            return;
        }
        BinarySerializer.WriteVarInt(Attributes.Length, stream);
        for (int i = 0; i < Attributes.Length; i++)
        {
             // Nullable strings keep null entries distinct from empty ones, so an array such as
             // {"a", null} reads back with the null in place.
             BinarySerializer.WriteNullableString(Attributes[i], stream);
        }
    }
}
