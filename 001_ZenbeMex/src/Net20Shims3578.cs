/*
 * Collects small internal helpers that share no state: reflection lookups for immutable collection
 * factory methods, text formatters, a bit-field decoder, an OLE object writer and small value
 * holders. Most output text is fetched from StringTable.cgza by number, so the emitted strings
 * depend on that table. The resolver finds a companion type in the same assembly as the given
 * type, then scans that type's public methods for a matching generic factory. The OLE writer is
 * the longest path: it opens an object group, writes update, link, size and class data, serializes
 * a package record into memory, and then writes the trailing calls in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

/// <summary>
/// Finds generic factory methods by reflection on a companion type that AssemblyTypeNames names and
/// that is loaded from the same assembly as the input type.
/// </summary>
internal static class ImmutableTypeResolver
{
    /// <summary>
    /// Returns the first public method whose name equals the table entry and that has one parameter
    /// and one generic argument, closed over argumentType. If no companion type is found or no
    /// method matches, the type goes to ErrorReporter3.epit and null is returned.
    /// </summary>
    [ResourceKey("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code."), LookupName("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code.")]
    public static MethodInfo GetCreateMethod(this Type type, Type argumentType)
    {
        Type? immutableType = GetImmutableEnumerableType(type);
        if (immutableType is not null)
        {
            foreach (MethodInfo method in immutableType.GetMethods())
            {
                if (method.Name == StringTable.cgza(1246177846) &&
                    method.GetParameters().Length == 1 &&
                    method.IsGenericMethod &&
                    method.GetGenericArguments().Length == 1)
                {
                    // MakeGenericMethod throws if argumentType breaks the method's generic
                    // constraints.
                    return method.MakeGenericMethod(argumentType);
                }
            }
        }

        // Reached when there is no companion type or none of its methods passed all four checks.
        ErrorReporter3.epit(type);
        return null;
    }

    /// <summary>
    /// Same search as the one-argument overload, but on the dictionary companion type and requiring
    /// two generic arguments, bound as argument1Type then argument2Type.
    /// </summary>
    [ResourceKey("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code."), LookupName("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code.")]
    public static MethodInfo GetCreateMethod(this Type type, Type argument1Type, Type argument2Type)
    {
        Type? immutableType = GetImmutableDictionaryType(type);
        if (immutableType is not null)
        {
            foreach (MethodInfo method in immutableType.GetMethods())
            {
                // Uses the same name entry as the one-argument overload, so only the
                // generic-argument count separates the two matches.
                if (method.Name == StringTable.cgza(1246177846) &&
                    method.GetParameters().Length == 1 &&
                    method.IsGenericMethod &&
                    method.GetGenericArguments().Length == 2)
                {
                    return method.MakeGenericMethod(argument1Type, argument2Type);
                }
            }
        }

        ErrorReporter3.epit(type);
        return null;
    }

    /// <summary>
    /// A null name from azpq, or a name that the defining assembly does not contain, yields null.
    /// </summary>
    [ResourceKey("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code."), LookupName("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code.")]
    private static Type? GetImmutableEnumerableType(Type type)
    {
        string? typeName = AssemblyTypeNames.azpq(type);
        if (typeName is not null)
        {
            return type.Assembly.GetType(typeName);
        }

        return null;
    }

    /// <summary>
    /// Mirrors GetImmutableEnumerableType but takes its name from azpp.
    /// </summary>
    [ResourceKey("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code."), LookupName("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code.")]
    private static Type? GetImmutableDictionaryType(Type type)
    {
        string? typeName = AssemblyTypeNames.azpp(type);
        if (typeName is not null)
        {
            return type.Assembly.GetType(typeName);
        }

        return null;
    }

    /// <summary>
    /// Tests the type against two interface or base types loaded by name. A type that cannot be
    /// loaded makes the ?. chain yield null, and "is true" counts that as no match.
    /// </summary>
    public static bool IsImmutableCollectionType(this Type type)
    {
        if (GetTypeIfAvailable(StringTable.cgza(1246177828))?.IsAssignableFrom(type) is true)
        {
            return true;
        }

        if (GetTypeIfAvailable(StringTable.cgza(1246177712))?.IsAssignableFrom(type) is true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Type.GetType with throwOnError false returns null instead of throwing when the name cannot
    /// be resolved.
    /// </summary>
    [Metadata("ReflectionAnalysis", "IL2057:TypeGetType",
        Label = "This method exists to allow for 'weak references' to the Stack and Queue types. " +
                "If those types are used in the app, they will be preserved by the app and Type.GetType will return them. " +
                "If those types are not used in the app, we don't want to preserve them here.")]
    private static Type? GetTypeIfAvailable(string typeName) => Type.GetType(typeName, throwOnError: false);
}

internal sealed class DefaultState : BaseOptions
{
    internal DefaultState() : base(0)
    {
    }
}

/// <summary>
/// Maps layout values to output strings taken from the string table.
/// </summary>
internal static class TextFormatter
{
    /// <summary>
    /// Passes the four values read from d to the table's format string in the order azgy, azgz,
    /// azha, azhb.
    /// </summary>
    internal static string FormatMargins(ColorValue d)
    {
        return string.Format(StringTable.cgza(1247375644), d.azgy(), d.azgz(), d.azha(), d.azhb());
    }

    /// <summary>
    /// Justify and Distributed share one string. Left and any unlisted value both fall back to the
    /// Left string.
    /// </summary>
    internal static string AlignmentText(ParagraphAlignment d)
    {
        switch (d)
        {
            case ZenbeMex.ParagraphAlignment.Left:
                return StringTable.cgza(1246829928);
            case ZenbeMex.ParagraphAlignment.Right:
                return StringTable.cgza(1246829948);
            case ZenbeMex.ParagraphAlignment.Center:
                return StringTable.cgza(1247208474);
            case ZenbeMex.ParagraphAlignment.Justify:
            case ZenbeMex.ParagraphAlignment.Distributed:
                return StringTable.cgza(1246829808);
        }

        return StringTable.cgza(1246829928);
    }

    /// <summary>
    /// Left and any value outside the three cases give the Left string.
    /// </summary>
    internal static string TableAlignmentText(TableAlignment d)
    {
        switch (d)
        {
            case ZenbeMex.Tables.TableAlignment.Left:
                return StringTable.cgza(1246829928);
            case ZenbeMex.Tables.TableAlignment.Right:
                return StringTable.cgza(1246829948);
            case ZenbeMex.Tables.TableAlignment.Center:
                return StringTable.cgza(1247208474);
        }

        return StringTable.cgza(1246829928);
    }

    /// <summary>
    /// Values that are zero, negative or NaN are clamped to 0 before formatting, because d &gt; 0
    /// is false for them. Example: -3.5 is formatted as 0, while 2.25 is passed on unchanged, and
    /// each result is combined with unit e.
    /// </summary>
    internal static string FormatMeasure(double d, string e)
    {
        return string.Format(StringTable.cgza(1247028110), FormatHelper.FormatDoubleTwoPlaces(d > 0 ? d : 0), e);
    }

    /// <summary>
    /// All three Arabic styles share one string. Bullets choose among three strings by their
    /// NumberFormat. Styles not listed return an empty string.
    /// </summary>
    internal static string NumberStyleText(ListLevel listLevel)
    {
        NumberStyle d = listLevel.NumberStyle;
        switch (d)
        {
            case ZenbeMex.NumberStyle.Arabic:
            case ZenbeMex.NumberStyle.Arabic1:
            case ZenbeMex.NumberStyle.Arabic2:
                return StringTable.cgza(1247375612);
            case ZenbeMex.NumberStyle.None:
                return StringTable.cgza(1247104682);
            case ZenbeMex.NumberStyle.Bullet:
                {
                    string numberFormat = listLevel.NumberFormat;
                    // Exact string equality is used, so a format that matches none of the three
                    // entries gets the same string as the first one.
                    if (numberFormat == StringTable.cgza(1246942576))
                    {
                        return StringTable.cgza(1247375598);
                    }

                    if (numberFormat == StringTable.cgza(1247024185))
                    {
                        return StringTable.cgza(1247375579);
                    }

                    if (numberFormat == StringTable.cgza(1246942627))
                    {
                        return StringTable.cgza(1247205734);
                    }

                    return StringTable.cgza(1247375598);
                }
            case ZenbeMex.NumberStyle.LowercaseRoman:
                return StringTable.cgza(1247375574);
            case ZenbeMex.NumberStyle.UppercaseRoman:
                return StringTable.cgza(1247375557);
            case ZenbeMex.NumberStyle.LowercaseLetter:
                return StringTable.cgza(1247375540);
            case ZenbeMex.NumberStyle.UppercaseLetter:
                return StringTable.cgza(1247375515);
        }

        return string.Empty;
    }

    internal static bool IsSpecialValue(string d)
    {
        return StringHelper.dwlh(d, StringTable.cgza(1247136160));
    }

    /// <summary>
    /// True when dwlh matches d against any of three table entries, and evaluation stops at the
    /// first match.
    /// </summary>
    internal static bool IsKnownMarker(string d)
    {
        return StringHelper.dwlh(d, StringTable.cgza(1247738811)) || StringHelper.dwlh(d, StringTable.cgza(1247257198)) || StringHelper.dwlh(d, StringTable.cgza(1247208862));
    }
}

/// <summary>
/// Fixed-length float storage whose size is set once at construction. A negative count makes the
/// array allocation throw, and out-of-range indexes throw from the array.
/// </summary>
internal sealed class FloatBuffer : BufferBase
{
    private readonly float[] values;
    public FloatBuffer(int count)
    {
        values = new float[count];
    }

    public float this[int index]
    {
        get
        {
            return values[index];
        }

        set
        {
            values[index] = value;
        }
    }

    public override int GetCount()
    {
        return values.Length;
    }
}

/// <summary>
/// Serializable exception with the usual constructors; the protected one hands deserialization to
/// the base Exception.
/// </summary>
[Serializable]
internal sealed class ReportException : Exception
{
    public ReportException()
    {
    }

    public ReportException(string message) : base(message)
    {
    }

    public ReportException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected ReportException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

internal sealed class StyleInitializer : AttributeWriterBase
{
    public StyleInitializer()
    {
    }

    /// <summary>
    /// Adds two rules to the builder in order: a predefined symbol value, then a CSS length of 40
    /// in LengthUnit.ezcl.
    /// </summary>
    protected override void Configure(IEditableNameTree d, AttributeBuilder e)
    {
        e.crqa(new RuleEntry(StringTable.cgza(1247615198), Value2.TextSymbol058));
        e.crqa(new RuleEntry(StringTable.cgza(1247614591), new CssLength(40, LengthUnit.ezcl)));
    }
}

internal sealed class ValueFactory : ValueParser
{
    public ValueFactory()
    {
    }

    /// <summary>
    /// Text starting with '#' is parsed from index 1 by ParseTail. Any other text first loses one
    /// leading backslash, and then the key d alone picks the object type, with ByteSequence3 as the
    /// fallback.
    /// </summary>
    public override Asn1Object ParseValue(ItemKey2 d, string e)
    {
        Asn1Object f;
        if (e.Length > 0 && e[0] == '#')
        {
            try
            {
                f = ParseTail(e, 1);
            }
            catch (IOException)
            {
                // Turns an IOException from ParseTail into a plain Exception whose message ends
                // with the key's dotted form.
                throw new Exception(StringTable.cgza(1246085424) + d.DottedValue());
            }
        }
        else
        {
            // Lets a value start with '#' without being parsed: "\#ab" becomes "#ab" and is then
            // wrapped according to the key.
            if (e.Length > 0 && e[0] == '\\')
            {
                e = e.Substring(1);
            }

            // The groups are tested in order, so a key in the first group that matches always
            // yields DerIA5String.
            if (d.bqoy(ExpressionNode.apaz) || d.bqoy(ExpressionNode.apbd))
            {
                return new DerIA5String(e);
            }

            if (d.bqoy(ExpressionNode.apao))
            {
                return new Catalog(e);
            }

            if (d.bqoy(ExpressionNode.aozu) || d.bqoy(ExpressionNode.apaa) || d.bqoy(ExpressionNode.apal) || d.bqoy(ExpressionNode.apaw))
            {
                return new DateNode(e);
            }

            return new ByteSequence3(e);
        }

        return f;
    }
}

/// <summary>
/// Passes text through a Builder created from fontStreamStorage, keeping only the code points the
/// builder accepts. It later writes the builder's data and two entries labelled with the escaped
/// tag to a stream.
/// </summary>
internal sealed class EncodedTextWriter
{
    private readonly string encodedName;
    private readonly Builder builder;
    private readonly StreamEmitter emitter;
    private readonly StringBuilder buffer = new StringBuilder();
    internal EncodedTextWriter(TextRunProperties fontStreamStorage)
    {
        builder = fontStreamStorage.CreateWriter(false, true, false);
        emitter = new StreamEmitter(builder);
        // Feeds code point 32 to the builder once at construction, before any EscapeText call; its
        // return value is ignored.
        builder.ewee(32);
        encodedName = CharEscaper.eqty(fontStreamStorage.GetTag());
    }

    internal string EscapeText(string d)
    {
        // Clears the shared buffer, because each call reuses the same StringBuilder.
        buffer.Length = 0;
        foreach (int e in new CodePointEnumerable(d))
        {
            // A negative result from ewee drops the code point. Example: if only the middle code
            // point of a three-code-point string is rejected, the result holds the other two.
            if (builder.ewee(e) >= 0)
            {
                CharAppender.bnck(buffer, e);
            }
        }

        return buffer.ToString();
    }

    /// <summary>
    /// Writes in a fixed order: the builder's own data, then the emitter entry, then the
    /// ContentWriter3 entry, both entries carrying the same encoded name.
    /// </summary>
    internal void WriteTo(Stream d)
    {
        builder.absw(d);
        emitter.brim(d, string.Format(StringTable.cgza(1247210174), GetEncodedName()));
        new ContentWriter3(d).ceqq(StringTable.cgza(1247210158), GetEncodedName());
    }

    internal string GetEncodedName()
    {
        return encodedName;
    }
}

/// <summary>
/// Accumulates across Scan calls whether any Arabic or Hebrew character was seen. Because the flags
/// are combined with |=, they only turn on and are never reset.
/// </summary>
internal sealed class BidiScriptDetector
{
    private bool hasArabic;
    private bool hasHebrew;
    public BidiScriptDetector()
    {
    }

    internal void Scan(char c)
    {
        ZenbeMex.Shaping.UnicodeScript script = ScriptResolver.dojo(c);
        // Characters of Inherited script count as Arabic only when CharClassifier2.apef accepts
        // them.
        hasArabic |= script == ZenbeMex.Shaping.UnicodeScript.Arabic || (script == ZenbeMex.Shaping.UnicodeScript.Inherited && CharClassifier2.apef(c));
        hasHebrew |= script == ZenbeMex.Shaping.UnicodeScript.Hebrew;
    }

    internal bool HasArabic()
    {
        return hasArabic;
    }

    internal bool HasHebrew()
    {
        return hasHebrew;
    }

    internal bool HasRightToLeft()
    {
        return hasArabic || hasHebrew;
    }
}

internal sealed class NullLogger : LoggerBase
{
    public NullLogger()
    {
    }

    /// <summary>
    /// Discards both the message and the optional properties.
    /// </summary>
    public void Log(string d, IDictionary<string, string>? e = null)
    {
    }
}

internal sealed class BitFieldDecoder : IndexedLookupBase
{
    public BitFieldDecoder()
    {
    }

    /// <summary>
    /// Splits a 16-bit value into fields stored under table keys: bits 0 and 1 alone, bits 2-3 and
    /// 4-5, bit 6, bits 7-8, bit 9, a five-bit signed field at bits 10-14, and bit 15. Example:
    /// 0x0005 gives 1, 0, 1, 0 for the first four fields.
    /// </summary>
    public override void Seek(int d)
    {
        position = d;
        cutr[StringTable.cgza(1247516165)] = (d & 1);
        cutr[StringTable.cgza(1247516151)] = (d >> 1 & 1);
        cutr[StringTable.cgza(1247516135)] = (d >> 2 & 3);
        cutr[StringTable.cgza(1247516106)] = (d >> 4 & 3);
        cutr[StringTable.cgza(1247516089)] = (d >> 6 & 1);
        cutr[StringTable.cgza(1247516072)] = (d >> 7 & 3);
        cutr[StringTable.cgza(1247516063)] = (d >> 9 & 1);
        int e = (d >> 10 & 0x1f);
        // Sign-extends the five-bit field, giving a range of -16 to 15. Example: raw 0b10011 (19)
        // becomes 19 | ~15 = -13.
        if ((e & 0x10) != 0)
        {
            e |= ~0xf;
        }

        cutr[StringTable.cgza(1247516044)] = e;
        cutr[StringTable.cgza(1247516017)] = (d >> 15 & 1);
        // When ByteReader.ebxr is set, the whole field map is written to the console after each
        // Seek.
        if (ByteReader.ebxr)
        {
            System.Console.WriteLine(cutr);
        }
    }
}

internal static class OleObjectWriter
{
    /// <summary>
    /// Builds an object group from a field URL. The parsed link supplies the update keyword, the
    /// link kind and the class name. A package is written only when source has a container, and it
    /// carries no preview header.
    /// </summary>
    internal static void WriteObjectTag(ExportContext context, string url, EmbeddedObjectSource source)
    {
        ElementWriter writer = context.agbu();
        writer.bjzb(StringTable.cgza(1247302258));
        OleLinkInfo linkInfo = OleLinkInfo.ParseField(url);
        writer.bjza(linkInfo.AutoUpdate()
                ? StringTable.cgza(1247295161)
                : StringTable.cgza(1247295229));
        // The link kind is written when ParseField found a nonzero kind or when dwld matches url
        // against a table entry.
        if (linkInfo.LinkType() != 0 || StringHelper.dwld(url, StringTable.cgza(1247761466), false))
        {
            WriteLinkKind(writer, linkInfo.LinkType());
        }

        writer.bjzb(StringTable.cgza(1247401821), linkInfo.ProgId());
        if (source.GetContainer() != null)
        {
            WritePackage(writer, new EmbeddedContent(linkInfo.ProgId(), source.GetContainer(), null));
        }

        writer.bjzb(StringTable.cgza(1247302221));
    }

    internal static void WriteEmptyObject(ExportContext context)
    {
        context.agbu().bjzi();
        context.agbu().bjzi();
    }

    /// <summary>
    /// The update keyword comes from fevk first, then from the link's AutoUpdate flag, and
    /// otherwise from a third table keyword.
    /// </summary>
    internal static void WriteShapeObject(ExportContext context, Shape oleShape)
    {
        OleFormat oleFormat = oleShape.OleFormat;
        ElementWriter writer = context.agbu();
        writer.bjzb(StringTable.cgza(1247302258));
        if (oleShape.fevk())
        {
            writer.bjza(StringTable.cgza(1247295235));
        }
        else if (oleFormat.IsLink)
        {
            writer.bjza(oleFormat.AutoUpdate
                    ? StringTable.cgza(1247295161)
                    : StringTable.cgza(1247295229));
        }
        else
        {
            writer.bjza(StringTable.cgza(1247401795));
        }

        if (oleFormat.IsLink)
        {
            WriteLinkKind(writer, oleFormat.feli());
        }

        writer.bjza(StringTable.cgza(1247295133), UnitConverter4.dosp(oleShape.Width));
        writer.bjza(StringTable.cgza(1247295113), UnitConverter4.dosp(oleShape.Height));
        writer.bjzb(StringTable.cgza(1247401821), oleFormat.ProgId);
        ITextFormatter formatter = oleFormat.fele();
        // Package data comes from the formatter when one exists and femi is false, through the
        // context's exnc storage. Otherwise a link gets a LinkedContent, and anything else gets no
        // package.
        if (formatter != null && !oleShape.femi())
        {
            CompoundStorage storage = context.agbs().bxbv.exnc(OleContainerBuilder.FormatAsLabel(formatter));
            WritePackage(writer, new EmbeddedContent(oleFormat.ProgId, storage, GetPreviewHeader(oleShape)));
        }
        else if (oleFormat.IsLink)
        {
            WritePackage(writer, new LinkedContent(oleFormat, GetPreviewHeader(oleShape)));
        }

        writer.bjzb(StringTable.cgza(1247302221));
        // After the object group ends, the shape image is exported between bjzg and bjzh. The two
        // final bjzi calls follow it.
        writer.bjzg();
        context.agbw().cesn(oleShape.feri(0), true);
        ImageExporter imageExporter = new ImageExporter(context, oleShape);
        imageExporter.aped(true, false, EncodingKind.Default);
        writer.bjzh();
        writer.bjzi();
        writer.bjzi();
    }

    /// <summary>
    /// Kinds outside the five listed cases write nothing.
    /// </summary>
    private static void WriteLinkKind(ElementWriter writer, MarkerState kind)
    {
        switch (kind)
        {
            case MarkerState.Text:
                writer.bjza(StringTable.cgza(1247295214));
                return;
            case MarkerState.Bitmap:
                writer.bjza(StringTable.cgza(1247295199));
                return;
            case MarkerState.Rtf:
                writer.bjza(StringTable.cgza(1247295109));
                return;
            case MarkerState.Html:
                writer.bjza(StringTable.cgza(1247295176));
                return;
            case MarkerState.Picture:
                writer.bjza(StringTable.cgza(1247295077));
                return;
        }
    }

    /// <summary>
    /// A null record writes nothing. Otherwise the record is serialized into memory and written as
    /// one byte array, enclosed by bjzb and bjzd before it and bjzi after it.
    /// </summary>
    private static void WritePackage(ElementWriter writer, PackageRecord record)
    {
        if (record != null)
        {
            writer.bjzb(StringTable.cgza(1247401789));
            writer.bjzd();

            MemoryStream ms = new MemoryStream();
            record.WriteRecord(new BinaryWriter(ms));
            writer.bjza(ms.ToArray());

            writer.bjzi();
        }
    }

    /// <summary>
    /// WMF images give transformed image bytes. EMF images give a header built from pixel size, but
    /// only when OleFormat.feld is true. Every other case returns null.
    /// </summary>
    private static byte[]? GetPreviewHeader(Shape sourceShape)
    {
        if (sourceShape == null)
        {
            return null;
        }

        ImageData imageData = sourceShape.ImageData;
        if (imageData == null || !imageData.fehv())
        {
            return null;
        }

        if (imageData.ImageType == ImageType.Wmf)
        {
            return ByteTransform.abps(imageData.ImageBytes);
        }

        if (sourceShape.OleFormat.feld() && imageData.ImageType == ImageType.Emf)
        {
            return ByteTransform.abom(imageData.ImageSize.WidthPixels, imageData.ImageSize.HeightPixels);
        }

        return null;
    }
}

/// <summary>
/// Ordered sequence of Element3 values compared element by element. The array constructor keeps the
/// caller's array, so later changes to that array show through.
/// </summary>
internal sealed class ElementSequence
{
    private readonly Element3[] elements;
    public ElementSequence()
    {
        this.elements = new Element3[0];
    }

    public ElementSequence(Element3 c)
    {
        this.elements = new Element3[] { c };
    }

    public ElementSequence(Element3[] s)
    {
        this.elements = s;
    }

    public ElementSequence(int[] l)
    {
        this.elements = new Element3[l.Length];
        for (int i = 0; i < l.Length; i++)
        {
            // Converts each int with an explicit cast, in order, into a new array.
            this.elements[i] = (Element3)l[i];
        }
    }

    public override bool Equals(object? e)
    {
        if (e == null) {
            return false;
        }

        if (this == e) {
            return true;
        }

        // Requires the exact runtime type before comparing contents.
        if (e.GetType() != typeof(ElementSequence)) {
            return false;
        }

        return this.SameElements((ElementSequence)e);
    }

    /// <summary>
    /// Equal only when both sequences have the same length and the same value at every index; two
    /// empty sequences are equal.
    /// </summary>
    internal bool SameElements(ElementSequence d)
    {
        if (d == null) {
            return false;
        }

        if (this == d) {
            return true;
        }

        if (this.elements.Length != d.elements.Length) {
            return false;
        }

        for (int i = 0; i < this.elements.Length; i++) {
            if (this.elements[i] != d.elements[i]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Folds the elements in order into a seed by multiply-and-add, so equal sequences hash equally
    /// while reordered ones usually differ. An empty sequence hashes to the seed itself.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = unchecked((int)0xb73dc044);
        for (int i = 0; i < this.elements.Length; i++)
        {
            hash = hash * unchecked((int)0xa5555529) + (int)this.elements[i];
        }

        return hash;
    }

    public int Length()
    {
        return this.elements.Length;
    }

    public Element3 this[int index] => this.elements[index];
}
