/*
 * Several independent helpers that share no state. Glyph names and character codes are mapped both
 * ways through two static dictionaries, built once before the type's first use. A binary reader
 * yields embedded or linked object records, chosen by the kind in a record header. A two-element
 * value list is wrapped as key bytes plus an integer parameter that can be encoded again in the
 * same order. Colours are reduced to one grey level. An attribute carries alias names for methods
 * and properties. An archive's parts are listed by content type in a new XML part.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Maps glyph names to character codes and back.
/// </summary>
internal sealed class GlyphNameTable
{
    /// <summary>
    /// Reverse of CodeByGlyphName, filled from it at the end of the static constructor. If two
    /// names shared a code, only one of them would remain here.
    /// </summary>
    internal static readonly Dictionary<int, string> GlyphNameByCode;

    /// <summary>
    /// Covers codes 32 to 126 and 161 to 254, except 240. Codes below 32, 127 to 160, 240 and 255
    /// have no name, so lookups for them fail. The collection initializer calls Add, so a repeated
    /// name would throw during type initialization and leave the type unusable.
    /// </summary>
    internal static readonly Dictionary<string, int> CodeByGlyphName;

    static GlyphNameTable()
    {
        GlyphNameByCode = new Dictionary<int, string>();
        CodeByGlyphName = new Dictionary<string, int>
        {
            { StringTable.GetString(1247024978), 32 },
            { StringTable.GetString(1246959416), 33 },
            { StringTable.GetString(1246959238), 34 },
            { StringTable.GetString(1246959385), 35 },
            { StringTable.GetString(1246959121), 36 },
            { StringTable.GetString(1246959020), 37 },
            { StringTable.GetString(1246958911), 38 },
            { StringTable.GetString(1246958357), 39 },
            { StringTable.GetString(1246958360), 40 },
            { StringTable.GetString(1246958371), 41 },
            { StringTable.GetString(1246958338), 42 },
            { StringTable.GetString(1246958218), 43 },
            { StringTable.GetString(1246958098), 44 },
            { StringTable.GetString(1246957978), 45 },
            { StringTable.GetString(1246957858), 46 },
            { StringTable.GetString(1246957738), 47 },
            { StringTable.GetString(1246958477), 48 },
            { StringTable.GetString(1246957618), 49 },
            { StringTable.GetString(1246959546), 50 },
            { StringTable.GetString(1246959426), 51 },
            { StringTable.GetString(1246959330), 52 },
            { StringTable.GetString(1246959320), 53 },
            { StringTable.GetString(1246959318), 54 },
            { StringTable.GetString(1246959308), 55 },
            { StringTable.GetString(1246959290), 56 },
            { StringTable.GetString(1246959280), 57 },
            { StringTable.GetString(1246959278), 58 },
            { StringTable.GetString(1246959268), 59 },
            { StringTable.GetString(1246959250), 60 },
            { StringTable.GetString(1246958794), 61 },
            { StringTable.GetString(1246958693), 62 },
            { StringTable.GetString(1246956538), 63 },
            { StringTable.GetString(1246956437), 64 },
            { StringTable.GetString(1246958422), 65 },
            { StringTable.GetString(1246959240), 66 },
            { StringTable.GetString(1246959229), 67 },
            { StringTable.GetString(1246959211), 68 },
            { StringTable.GetString(1246959201), 69 },
            { StringTable.GetString(1246959199), 70 },
            { StringTable.GetString(1246959189), 71 },
            { StringTable.GetString(1246959171), 72 },
            { StringTable.GetString(1246959161), 73 },
            { StringTable.GetString(1246959159), 74 },
            { StringTable.GetString(1246959149), 75 },
            { StringTable.GetString(1246959131), 76 },
            { StringTable.GetString(1246959112), 77 },
            { StringTable.GetString(1246959110), 78 },
            { StringTable.GetString(1246959100), 79 },
            { StringTable.GetString(1246959082), 80 },
            { StringTable.GetString(1246959072), 81 },
            { StringTable.GetString(1246959070), 82 },
            { StringTable.GetString(1246959060), 83 },
            { StringTable.GetString(1246959042), 84 },
            { StringTable.GetString(1246959032), 85 },
            { StringTable.GetString(1246959030), 86 },
            { StringTable.GetString(1246959003), 87 },
            { StringTable.GetString(1246958993), 88 },
            { StringTable.GetString(1246958991), 89 },
            { StringTable.GetString(1246958981), 90 },
            { StringTable.GetString(1246958963), 91 },
            { StringTable.GetString(1246958953), 92 },
            { StringTable.GetString(1246958951), 93 },
            { StringTable.GetString(1246958941), 94 },
            { StringTable.GetString(1246958923), 95 },
            { StringTable.GetString(1246958913), 96 },
            { StringTable.GetString(1246958902), 97 },
            { StringTable.GetString(1246958892), 98 },
            { StringTable.GetString(1246958874), 99 },
            { StringTable.GetString(1246958864), 100 },
            { StringTable.GetString(1246958862), 101 },
            { StringTable.GetString(1246958852), 102 },
            { StringTable.GetString(1246958834), 103 },
            { StringTable.GetString(1246958824), 104 },
            { StringTable.GetString(1246958822), 105 },
            { StringTable.GetString(1246958812), 106 },
            { StringTable.GetString(1246958785), 107 },
            { StringTable.GetString(1246958783), 108 },
            { StringTable.GetString(1246958773), 109 },
            { StringTable.GetString(1246958755), 110 },
            { StringTable.GetString(1246958745), 111 },
            { StringTable.GetString(1246959382), 112 },
            { StringTable.GetString(1246958743), 113 },
            { StringTable.GetString(1246959363), 114 },
            { StringTable.GetString(1246958733), 115 },
            { StringTable.GetString(1246958715), 116 },
            { StringTable.GetString(1246958705), 117 },
            { StringTable.GetString(1246958703), 118 },
            { StringTable.GetString(1246958684), 119 },
            { StringTable.GetString(1246958666), 120 },
            { StringTable.GetString(1246958656), 121 },
            { StringTable.GetString(1246958654), 122 },
            { StringTable.GetString(1246956459), 123 },
            { StringTable.GetString(1246956449), 124 },
            { StringTable.GetString(1246956447), 125 },
            { StringTable.GetString(1246958532), 126 },
            { StringTable.GetString(1246958513), 161 },
            { StringTable.GetString(1246958510), 162 },
            { StringTable.GetString(1246958491), 163 },
            { StringTable.GetString(1246958480), 164 },
            { StringTable.GetString(1246958458), 165 },
            { StringTable.GetString(1246958455), 166 },
            { StringTable.GetString(1246958444), 167 },
            { StringTable.GetString(1246958390), 168 },
            { StringTable.GetString(1246958393), 169 },
            { StringTable.GetString(1246958412), 170 },
            { StringTable.GetString(1246958425), 171 },
            { StringTable.GetString(1246958328), 172 },
            { StringTable.GetString(1246958325), 173 },
            { StringTable.GetString(1246958306), 174 },
            { StringTable.GetString(1246958303), 175 },
            { StringTable.GetString(1246958292), 176 },
            { StringTable.GetString(1246958273), 177 },
            { StringTable.GetString(1246958270), 178 },
            { StringTable.GetString(1246958251), 179 },
            { StringTable.GetString(1246958240), 180 },
            { StringTable.GetString(1246958237), 181 },
            { StringTable.GetString(1246958208), 182 },
            { StringTable.GetString(1246958205), 183 },
            { StringTable.GetString(1246958186), 184 },
            { StringTable.GetString(1246958183), 185 },
            { StringTable.GetString(1246958172), 186 },
            { StringTable.GetString(1246958153), 187 },
            { StringTable.GetString(1246958150), 188 },
            { StringTable.GetString(1246958131), 189 },
            { StringTable.GetString(1246958120), 190 },
            { StringTable.GetString(1246958117), 191 },
            { StringTable.GetString(1246958088), 192 },
            { StringTable.GetString(1246958085), 193 },
            { StringTable.GetString(1246958066), 194 },
            { StringTable.GetString(1246958063), 195 },
            { StringTable.GetString(1246958052), 196 },
            { StringTable.GetString(1246958033), 197 },
            { StringTable.GetString(1246958030), 198 },
            { StringTable.GetString(1246958011), 199 },
            { StringTable.GetString(1246958000), 200 },
            { StringTable.GetString(1246957997), 201 },
            { StringTable.GetString(1246957968), 202 },
            { StringTable.GetString(1246957965), 203 },
            { StringTable.GetString(1246957946), 204 },
            { StringTable.GetString(1246957943), 205 },
            { StringTable.GetString(1246957932), 206 },
            { StringTable.GetString(1246957913), 207 },
            { StringTable.GetString(1246957910), 208 },
            { StringTable.GetString(1246957891), 209 },
            { StringTable.GetString(1246957880), 210 },
            { StringTable.GetString(1246957877), 211 },
            { StringTable.GetString(1246957848), 212 },
            { StringTable.GetString(1246957845), 213 },
            { StringTable.GetString(1246957823), 214 },
            { StringTable.GetString(1246957812), 215 },
            { StringTable.GetString(1246959478), 216 },
            { StringTable.GetString(1246957793), 217 },
            { StringTable.GetString(1246959514), 218 },
            { StringTable.GetString(1246957790), 219 },
            { StringTable.GetString(1246957771), 220 },
            { StringTable.GetString(1246957760), 221 },
            { StringTable.GetString(1246957757), 222 },
            { StringTable.GetString(1246957728), 223 },
            { StringTable.GetString(1246957725), 224 },
            { StringTable.GetString(1246957706), 225 },
            { StringTable.GetString(1246957703), 226 },
            { StringTable.GetString(1246957826), 227 },
            { StringTable.GetString(1246957692), 228 },
            { StringTable.GetString(1246957673), 229 },
            { StringTable.GetString(1246957670), 230 },
            { StringTable.GetString(1246957651), 231 },
            { StringTable.GetString(1246957640), 232 },
            { StringTable.GetString(1246957637), 233 },
            { StringTable.GetString(1246959511), 234 },
            { StringTable.GetString(1246957608), 235 },
            { StringTable.GetString(1246959445), 236 },
            { StringTable.GetString(1246957605), 237 },
            { StringTable.GetString(1246959415), 238 },
            { StringTable.GetString(1246957586), 239 },
            { StringTable.GetString(1246959404), 241 },
            { StringTable.GetString(1246957583), 242 },
            { StringTable.GetString(1246957572), 243 },
            { StringTable.GetString(1246959459), 244 },
            { StringTable.GetString(1246959601), 245 },
            { StringTable.GetString(1246959500), 246 },
            { StringTable.GetString(1246959448), 247 },
            { StringTable.GetString(1246959598), 248 },
            { StringTable.GetString(1246959481), 249 },
            { StringTable.GetString(1246959579), 250 },
            { StringTable.GetString(1246959568), 251 },
            { StringTable.GetString(1246959565), 252 },
            { StringTable.GetString(1246959536), 253 },
            { StringTable.GetString(1246959533), 254 },
        };

        // Runs only after the forward dictionary is complete, so each name-code pair in it is
        // copied once.
        foreach (KeyValuePair<string, int> entry in CodeByGlyphName)
        {
            GlyphNameByCode[entry.Value] = entry.Key;
        }
    }
}

/// <summary>
/// Base of an embedded or linked object record read from a binary stream.
/// </summary>
internal abstract class PackageRecord
{
    /// <summary>
    /// Never assigned in this class; GetRecordName returns null unless a derived record sets it.
    /// </summary>
    protected string recordName;

    internal abstract OleKind ReadKind();

    internal abstract void WriteRecord(BinaryWriter writer);

    protected PackageRecord()
    {
    }

    /// <summary>
    /// A null header gives a null result rather than an exception. Only the Embedded and Linked
    /// kinds are built, and any other kind throws InvalidOperationException. The chosen record
    /// receives both the parsed header and the reader, and continues reading from that reader.
    /// </summary>
    internal static PackageRecord ReadRecord(BinaryReader reader)
    {
        RecordHeader3 header = RecordHeader3.Read(reader);

        if (header == null)
        {
            return null;
        }

        OleKind kind = header.GetKind();

        if (kind == OleKind.Embedded)
        {
            return new EmbeddedContent(header, reader);
        }

        if (kind == OleKind.Linked)
        {
            return new LinkedContent(header, reader);
        }

        throw new InvalidOperationException(StringTable.GetString(1247312100));
    }

    internal string GetRecordName()
    {
        return recordName;
    }
}

/// <summary>
/// Fixed named format whose name comes from the string table and whose value list always holds
/// TextSymbol185 and then TextSymbol186.
/// </summary>
internal sealed class FormatDescriptor : NamedFormat
{
    internal FormatDescriptor()
        : base(StringTable.GetString(1247612851), false, null, ArrayBuilder.Create(new Value2[] { Value2.TextSymbol185, Value2.TextSymbol186 }))
    {
    }
}

/// <summary>
/// Holds exactly two values, a key and an integer parameter. GetDataHandle writes them back in the
/// order the private constructor reads them, so a decoded pair encodes again as a two-item list.
/// </summary>
internal sealed class KeyAgreementPair2 : DocumentHandleBase
{
    private readonly Asn1Factory _publicKey;

    private readonly IntegerValue _parameters;

    /// <summary>
    /// Throws ArgumentException for any count other than 2, with the actual count appended to the
    /// message; a three-element list gives a message ending in 3. Element 0 becomes the key and
    /// element 1 the parameter.
    /// </summary>
    private KeyAgreementPair2(ValueList2 values)
    {
        int count = values.Count;
        if (count != 2)
        {
            throw new ArgumentException(StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1245982223));
        }

        _publicKey = Asn1Factory.FromObject(values[0]);
        _parameters = IntegerValue.FromObject(values[1]);
    }

    /// <summary>
    /// Builds the pair from raw key bytes through BinaryValue.FromBytesChecked and wraps the
    /// integer in a new IntegerValue.
    /// </summary>
    public KeyAgreementPair2(byte[] keyBytes, int parameter)
    {
        _publicKey = BinaryValue.FromBytesChecked(keyBytes);
        _parameters = new IntegerValue(parameter);
    }

    /// <summary>
    /// Null maps to null, and an existing instance is returned as it is. Anything else is converted
    /// to a value list and must hold exactly two elements.
    /// </summary>
    public static KeyAgreementPair2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        KeyAgreementPair2 pair = value as KeyAgreementPair2;
        if (pair != null)
        {
            return pair;
        }

        return new KeyAgreementPair2(ValueList2.FromObject(value));
    }

    /// <summary>
    /// FromReader and FromStream both pass through the two-element check. They differ only in the
    /// ValueList2 factory used: FromObject here, FromSource below.
    /// </summary>
    public static KeyAgreementPair2 FromReader(ValueSource2 source, bool isExplicit)
    {
        return new KeyAgreementPair2(ValueList2.FromObject(source, isExplicit));
    }

    public static KeyAgreementPair2 FromStream(ValueSource2 source, bool isExplicit)
    {
        return new KeyAgreementPair2(ValueList2.FromSource(source, isExplicit));
    }

    public byte[] GetKeyBytes()
    {
        return _publicKey.GetOctets();
    }

    /// <summary>
    /// Returns the numeric value held by the parameter that GetParameters exposes.
    /// </summary>
    public BigNumber2 GetAlgorithmId()
    {
        return _parameters.GetValue();
    }

    public IntegerValue GetParameters()
    {
        return _parameters;
    }

    public Asn1Factory GetPublicKey()
    {
        return _publicKey;
    }

    /// <summary>
    /// Builds a new two-item list on each call, key first and parameter second.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(_publicKey, _parameters);
    }
}

/// <summary>
/// Converts colours to a single grey level.
/// </summary>
internal sealed class GrayscaleConverter : ColorConverterBase
{
    /// <summary>
    /// Name, code and alias are fixed string-table entries, and the converter keeps no state.
    /// </summary>
    internal override string ConverterName()
    {
        return StringTable.GetString(1247090735);
    }

    internal override string ConverterCode()
    {
        return StringTable.GetString(1247024513);
    }

    internal override string ConverterAlias()
    {
        return StringTable.GetString(1247080718);
    }

    /// <summary>
    /// Weights red by 0.3, green by 0.59 and blue by 0.11, which sum to 1, then divides by 255.
    /// Channels from 0 to 255 therefore give a level from 0 to 1: white (255, 255, 255) gives 1.0,
    /// pure red gives 0.3 and pure green gives 0.59.
    /// </summary>
    internal override float[] ToGrayLevel(ColorValue color)
    {
        return new float[] { (float)((0.3 * color.GetRed() + 0.59 * color.GetGreen() + 0.11 * color.GetBlue()) / 255d) };
    }

    /// <summary>
    /// Must equal the length of the array ToGrayLevel returns, which is one element.
    /// </summary>
    internal override int ChannelCount()
    {
        return 1;
    }
}

/// <summary>
/// May appear several times on one method or property, and is not inherited by derived or
/// overriding members.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class LookupKeyAttribute : Attribute
{
    /// <summary>
    /// Hidden from the debugger's variable views.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string[] _aliases;

    /// <summary>
    /// A single alias is wrapped in a one-element array, so GetAliases returns an array whichever
    /// constructor was used.
    /// </summary>
    public LookupKeyAttribute(string alias)
    {
        _aliases = new string[] { alias };
    }

    /// <summary>
    /// The array is stored as given, so GetAliases returns that same instance to callers.
    /// </summary>
    public LookupKeyAttribute(params string[] aliases)
    {
        _aliases = aliases;
    }

    public string[] GetAliases()
    {
        return _aliases;
    }
}

/// <summary>
/// Writes the content type list of a package.
/// </summary>
internal static class MetadataExporter
{
    /// <summary>
    /// Sorts each archive part into one of three groups by content type. One type is skipped
    /// because a default entry for it is always written. Eleven listed types become defaults keyed
    /// by file extension. Every other type becomes an override keyed by part name. The new part is
    /// added only after the loop, so it does not list itself and the collection is not changed
    /// while being enumerated.
    /// </summary>
    public static void ExportMetadata(ResourceArchive archive, bool indent)
    {
        SortedStringList<string> defaults = new SortedStringList<string>();
        SortedStringList<string> overrides = new SortedStringList<string>();

        foreach (DocumentSource3 source in archive.GetParts())
        {
            string contentType = source.GetContentType();

            if (contentType == StringTable.GetString(1247110303))
            {
                continue;
            }

            if (contentType == StringTable.GetString(1247037186)
                || contentType == StringTable.GetString(1247036938)
                || contentType == StringTable.GetString(1247037158)
                || contentType == StringTable.GetString(1247037065)
                || contentType == StringTable.GetString(1247110232)
                || contentType == StringTable.GetString(1247037027)
                || contentType == StringTable.GetString(1247037113)
                || contentType == StringTable.GetString(1247036909)
                || contentType == StringTable.GetString(1247034750)
                || contentType == StringTable.GetString(1247110222)
                || contentType == StringTable.GetString(1247110144))
            {
                // Assigning through the indexer keys defaults by extension; a later part with the
                // same extension assigns to the same key again.
                defaults[source.GetExtension()] = source.GetContentType();
                continue;
            }

            overrides.Add(source.GetPartName(), source.GetContentType());
        }

        // Created with an empty content type, then filled through its stream by the writer below.
        DocumentSource3 contentTypes = new DocumentSource3(StringTable.GetString(1247108029), string.Empty);
        archive.GetParts().Add(contentTypes);

        XmlDocumentWriter writer = new XmlDocumentWriter(contentTypes.GetStream(), indent);
        writer.WriteRootStart(StringTable.GetString(1247107994));
        writer.WriteAttribute(StringTable.GetString(1247149411), StringTable.GetString(1247107990));

        // Collected defaults are written first, then the two fixed defaults, then the overrides,
        // each list in its own enumeration order.
        foreach (KeyValuePair<string, string> entry in defaults)
        {
            WriteDefaultEntry(entry.Key, entry.Value, writer);
        }

        WriteDefaultEntry(StringTable.GetString(1247107915), StringTable.GetString(1247110303), writer);
        WriteDefaultEntry(StringTable.GetString(1247034026), StringTable.GetString(1247037267), writer);

        foreach (KeyValuePair<string, string> entry in overrides)
        {
            WriteOverrideEntry(entry.Key, entry.Value, writer);
        }

        writer.FinishDocument();
    }

    /// <summary>
    /// One element whose attributes hold the extension and the content type.
    /// </summary>
    private static void WriteDefaultEntry(string extension, string contentType, XmlDocumentWriter writer)
    {
        writer.WriteStartElement(StringTable.GetString(1247032536));
        writer.WriteAttribute(StringTable.GetString(1247107904), extension);
        writer.WriteAttribute(StringTable.GetString(1247107888), contentType);
        writer.EndElement();
    }

    /// <summary>
    /// Same form as a default entry, with the part name in place of the extension; both kinds share
    /// the content-type attribute name.
    /// </summary>
    private static void WriteOverrideEntry(string partName, string contentType, XmlDocumentWriter writer)
    {
        writer.WriteStartElement(StringTable.GetString(1247107878));
        writer.WriteAttribute(StringTable.GetString(1247107863), partName);
        writer.WriteAttribute(StringTable.GetString(1247107888), contentType);
        writer.EndElement();
    }
}
