/*
 * Holds a set of independent internal helpers: font output, exponent-driven expression transforms,
 * bibliography XML, sibling-position filtering, a binary record, colour conversion, a save
 * pipeline, spelling numbers in words, a pooled character buffer and layout checks on document
 * nodes. The types do not call one another, and element names, messages and words are fetched from
 * StringTable2 by integer key. Call-order rules stay inside each type. DocumentStreamWriter
 * registers its glyphs in its constructor, and PclSaveHandler needs Start before WriteChunk and
 * Complete. CharBuffer rents and returns arrays through the pool passed to each call, and
 * DocumentFactory keeps one static flag shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Numerics;
using ZenbeMex;
using ZenbeMex.Bibliography;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

/// <summary>
/// A glyph mapper that keeps the font's own glyph indices and emits the whole font rather than a
/// subset.
/// </summary>
internal sealed class DocumentStreamWriter : GlyphMapperBase
{
    /// <summary>
    /// Glyph registration happens once, here, which fits IsLoaded returning true without any
    /// further check.
    /// </summary>
    public DocumentStreamWriter(FontMatch font) : base(font)
    {
        this.LoadGlyphs();
    }

    /// <summary>
    /// First registers every glyph of the glyph table by its index, then copies each key of the
    /// glyph map to the index of its glyph into the cache. The glyph table is walked before the
    /// map.
    /// </summary>
    private void LoadGlyphs()
    {
        foreach (GlyphEntry entry in this.Font().GetTables().GetGlyphs().GetValues())
        {
            this.GetGlyph(entry.GetIndex());
        }

        IndexedList<GlyphEntry>.Enumerator mapped = this.Font().GetTables().GetGlyphMap().GetEnumerator();
        while (mapped.MoveNext())
        {
            this.SetCachedGlyph(mapped.GetKey(), mapped.GetValue().GetIndex());
        }
    }

    /// <summary>
    /// Identity mapping: glyph 42 stays 42, because LoadGlyphs registered the font's full glyph
    /// set.
    /// </summary>
    protected override int GetGlyphIndex(int glyph)
    {
        return glyph;
    }

    public override bool IsLoaded()
    {
        return true;
    }

    /// <summary>
    /// The branch is chosen by font info. A collection is re-serialized by FontFaceLoader, a
    /// compressed font goes out as a minimal package with a BinaryEntryWriter, and any other font
    /// is copied byte for byte from its source. The collection test comes first, so a font that is
    /// both a collection and compressed takes the first path.
    /// </summary>
    public override void WriteTo(Stream output)
    {
        if (this.Font().GetFontInfo().IsCollection())
        {
            FontFaceLoader.WriteFontFile(this.Font(), output);
            return;
        }

        if (this.Font().GetFontInfo().IsCompressed())
        {
            ArchiveWriter.WriteMinimalPackage(this.Font(), output, new BinaryEntryWriter());
            return;
        }

        // Only the source stream is disposed here; the output stream is left open for the caller.
        using (Stream source = this.Font().GetSource().OpenStream())
        {
            StreamUtil.CopyStreamTo(source, output);
        }
    }

    /// <summary>
    /// Writes into the given stream even though it is named output. A subset font is serialized to
    /// memory and then repacked, and a compressed font goes through WriteMinimalPackage with a
    /// TextEntryWriter. Any other font has its source repacked instead of copied raw, unlike
    /// WriteTo.
    /// </summary>
    public override void ReadFrom(Stream output)
    {
        if (this.Font().IsSubset())
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                FontFaceLoader.WriteFontFile(this.Font(), buffer);
                // Rewinding is required, because after WriteFontFile the position sits at the end
                // and PackageReader would see no data.
                buffer.Position = 0L;
                Repack(buffer, output);
            }
        }
        else
        {
            if (this.Font().GetFontInfo().IsCompressed())
            {
                ArchiveWriter.WriteMinimalPackage(this.Font(), output, new TextEntryWriter());
                return;
            }

            using (Stream source = this.Font().GetSource().OpenStream())
            {
                Repack(source, output);
            }
        }
    }

    /// <summary>
    /// Read must run before GetManifest and GetEntries are used. Each entry is copied by name into
    /// a TextEntryWriter that carries the manifest's content type, and Load then emits the result
    /// to output.
    /// </summary>
    private static void Repack(Stream input, Stream output)
    {
        PackageReader reader = new PackageReader(input);
        reader.Read();
        TextEntryWriter writer = new TextEntryWriter(reader.GetManifest().GetContentType());
        foreach (KeyValuePair<string, PackageEntry> entry in reader.GetEntries())
        {
            string name = entry.Key;
            writer.AddEntry(name, reader.ReadEntry(name));
        }

        writer.Load(output);
    }

    /// <summary>
    /// Reading glyph data is not supported by this mapper; every call throws.
    /// </summary>
    public override void ReadGlyphData(Stream input)
    {
        throw new NotSupportedException(StringTable2.Lookup(-2076915520));
    }
}

/// <summary>
/// Base for transforms driven by a signed exponent. Subclasses supply only the positive-magnitude
/// step, and this class handles sign, trivial cases and the final simplification.
/// </summary>
internal abstract class NodeTransformer : IShapeTransformer
{
    /// <summary>
    /// When called from Transform it receives the absolute value of a nonzero exponent.
    /// </summary>
    protected abstract Expression3 ApplyTransform(Expression3 expression, BigNumber exponent);

    protected NodeTransformer()
    {
    }

    /// <summary>
    /// A zero exponent or a constant expression returns the normalized identity without calling the
    /// subclass. For exponent -3, ApplyTransform gets 3, the result is inverted, and ApplyDefault
    /// then runs on the inverted value.
    /// </summary>
    public virtual Expression3 Transform(Expression3 expression, BigNumber exponent)
    {
        int sign = exponent.GetSign();
        if (sign == 0 || expression.IsConstant())
        {
            return expression.GetIdentity().Normalize();
        }

        Expression3 result = ApplyTransform(expression, exponent.Abs());
        Expression3 signedResult = sign > 0 ? result : result.Invert();
        return ApplyDefault(signedResult);
    }

    /// <summary>
    /// Last step of every nonzero transform; overriding it replaces the simplification.
    /// </summary>
    protected virtual Expression3 ApplyDefault(Expression3 expression)
    {
        return FieldOperations.Simplify(expression);
    }
}

/// <summary>
/// Serializes one bibliography Source as a single wrapping element whose children follow a fixed
/// field order.
/// </summary>
internal static class BibliographyWriter
{
    internal static void WriteSource(Source source, IndentedXmlWriter writer)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076782007));
        WriteSourceFields(source, writer);
        writer.EndElement();
    }

    /// <summary>
    /// Output element order is exactly the call order, with contributors placed between Publisher
    /// and StateOrProvince, so reordering these calls changes the XML. Only the source type goes
    /// through WriteElementString; every other field uses WriteOptionalElement.
    /// </summary>
    private static void WriteSourceFields(Source source, IndentedXmlWriter writer)
    {
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781958), source.Tag);
        writer.WriteElementString(StringTable2.Lookup(-2076781962), SourceTypeMap.ToName(source.SourceType));
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781925), source.Lcid);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781930), source.Title);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781952), source.Year);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781901), source.City);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781906), source.Publisher);
        WriteContributors(source, writer);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781860), source.StateOrProvince);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781882), source.CountryOrRegion);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781848), source.Volume);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781287), source.NumberVolumes);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781309), source.ShortTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781264), source.StandardNumber);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781223), source.Pages);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781237), source.Edition);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781189), source.Comments);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781206), source.Medium);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781157), source.YearAccessed);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781170), source.MonthAccessed);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781136), source.DayAccessed);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781148), source.Url);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781104), source.Doi);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781108), source.Guid);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781057), source.Department);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781076), source.Institution);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781552), source.ThesisType);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781563), source.CaseNumber);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781526), source.Court);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781532), source.PeriodicalTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781492), source.PublicationTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781461), source.InternetSiteTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781423), source.Theater);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781439), source.Month);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781389), source.Day);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781393), source.AbbreviatedCaseNumber);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781367), source.AlbumTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781314), source.BookTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781332), source.Broadcaster);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780784), source.BroadcastTitle);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780743), source.ChapterNumber);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780765), source.ConferenceName);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780716), source.Distributor);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780680), source.Issue);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780694), source.JournalName);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780642), source.PatentNumber);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780671), source.ProductionCompany);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780625), source.RecordingNumber);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780585), source.Reporter);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780602), source.Station);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780554), source.Type);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780575), source.Version);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076781039), source.RefOrder);
    }

    /// <summary>
    /// An empty contributor set produces no wrapper element. Otherwise each role yields one child
    /// in the order GetRoles returns.
    /// </summary>
    private static void WriteContributors(Source source, IndentedXmlWriter writer)
    {
        if (source.Contributors.IsEmpty())
        {
            return;
        }

        writer.WriteStartElement(StringTable2.Lookup(-2076781056));
        foreach (ContributorRole role in source.Contributors.GetRoles())
        {
            WriteContributor(source.Contributors.Get(role), role, writer);
        }

        writer.EndElement();
    }

    /// <summary>
    /// The element name is a fixed string-table prefix joined directly to the role name from
    /// RoleParser.
    /// </summary>
    private static void WriteContributor(Contributor contributor, ContributorRole role, IndentedXmlWriter writer)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076781007) + RoleParser.ToName(role));
        WriteContributorValue(contributor, writer);
        writer.EndElement();
    }

    /// <summary>
    /// Corporate is tested first, then PersonCollection. A contributor of any other type leaves its
    /// role element empty.
    /// </summary>
    private static void WriteContributorValue(Contributor contributor, IndentedXmlWriter writer)
    {
        Corporate corporate = contributor as Corporate;
        if (corporate != null)
        {
            WriteCorporate(corporate, writer);
            return;
        }

        PersonCollection persons = contributor as PersonCollection;
        if (persons != null)
        {
            WritePersons(persons, writer);
            return;
        }
    }

    /// <summary>
    /// One wrapper, with one child per person in the collection's enumeration order.
    /// </summary>
    private static void WritePersons(PersonCollection persons, IndentedXmlWriter writer)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076781016));
        foreach (Person person in persons)
        {
            WritePerson(person, writer);
        }

        writer.EndElement();
    }

    /// <summary>
    /// Name parts are written last, first, then middle.
    /// </summary>
    private static void WritePerson(Person person, IndentedXmlWriter writer)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076780961));
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780984), person.Last);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780933), person.First);
        writer.WriteOptionalElement(StringTable2.Lookup(-2076780939), person.Middle);
        writer.EndElement();
    }

    /// <summary>
    /// A corporate name sits directly inside the role element, with no wrapper, and is written with
    /// WriteElementString rather than the optional form.
    /// </summary>
    private static void WriteCorporate(Corporate corporate, IndentedXmlWriter writer)
    {
        writer.WriteElementString(StringTable2.Lookup(-2076780954), corporate.Name);
    }
}

/// <summary>
/// Filter that matches a node by its position among siblings of the same name and prefix, tested
/// against an arithmetic progression.
/// </summary>
internal sealed class NodeOccurrenceMatcher : FilterBase
{
    private readonly ArithmeticProgression progression;

    internal NodeOccurrenceMatcher(ArithmeticProgression progression)
    {
        this.progression = progression;
    }

    /// <summary>
    /// The index counts earlier siblings with the same name and prefix, starting at 0. For children
    /// a, b, a where the node is the second a, the index reaches 1 and progression.Matches(1)
    /// decides. A node without a parent, or one not found among its parent's children, does not
    /// match.
    /// </summary>
    internal override bool MatchOccurrence(INode2 node, MatchContext context)
    {
        INode2 parent = node.Parent2();
        if (parent == null)
        {
            return false;
        }

        int index = 0;
        foreach (INode2 child in parent.GetChildren())
        {
            // The object casts force reference comparison, so any overloaded == on the node types
            // is bypassed.
            if ((object)child == (object)node)
            {
                return progression.Matches(index);
            }

            if (child.GetName() == node.GetName() && child.GetPrefix() == node.GetPrefix())
            {
                index++;
            }
        }

        return false;
    }

    /// <summary>
    /// The progression's expression is wrapped between two string-table pieces. GetAltDisplayName
    /// uses a different prefix and the same suffix.
    /// </summary>
    internal override string GetDisplayName()
    {
        return StringTable2.Lookup(-2076432037) + progression.ToExpression() + StringTable2.Lookup(-2076844136);
    }

    protected override string GetAltDisplayName()
    {
        return StringTable2.Lookup(-2076432049) + progression.ToExpression() + StringTable2.Lookup(-2076844136);
    }
}

/// <summary>
/// One binary record: a header from type and version, the data length, then the data with its final
/// byte replaced by lastByte.
/// </summary>
internal sealed class ChunkWriter2 : IFrameSink
{
    private readonly int recordType;

    private readonly int recordVersion;

    private readonly byte[] data;

    private readonly byte lastByte;

    internal ChunkWriter2(int recordType, int recordVersion, byte[] data, byte lastByte)
    {
        this.recordType = recordType;
        this.recordVersion = recordVersion;
        this.data = data;
        this.lastByte = lastByte;
    }

    /// <summary>
    /// The array supplies data.Length - 1 bytes and lastByte supplies the last one, so the body
    /// still matches the written length. For 4 data bytes, 3 come from the array plus lastByte.
    /// data needs at least one byte.
    /// </summary>
    void IFrameSink.ApplyStyle(BinaryWriter2 writer)
    {
        writer.WriteHeader(recordType, recordVersion);
        writer.WriteLength(data.Length);
        writer.Write(data, 0, data.Length - 1);
        writer.WriteByte(lastByte);
    }

    /// <summary>
    /// Returns what BinaryWriter2.SizeOf2 computes from the record version and data length.
    /// </summary>
    int IFrameSink.GetStyleIndex()
    {
        return BinaryWriter2.SizeOf2(recordVersion, data.Length);
    }
}

/// <summary>
/// Three-component colour format that scales 0–255 channel values to the 0–1 range.
/// </summary>
internal sealed class RgbColorModel : ColorFormat
{
    public RgbColorModel()
    {
    }

    internal override string ColorSpaceName()
    {
        return StringTable2.Lookup(-2076951751);
    }

    internal override string ColorSpaceKey()
    {
        return StringTable2.Lookup(-2076951768);
    }

    internal override string ColorSpaceTag()
    {
        return StringTable2.Lookup(-2076951769);
    }

    /// <summary>
    /// Each channel is divided by 255, so 255 becomes 1.0 and 128 about 0.502. Components come out
    /// in red, green, blue order.
    /// </summary>
    internal override float[] ToComponents(ColorValue2 color)
    {
        return new float[] { color.GetRed() / 255f, color.GetGreen() / 255f, color.GetBlue() / 255f };
    }

    /// <summary>
    /// Matches the three entries built by ToComponents.
    /// </summary>
    internal override int ComponentCount()
    {
        return 3;
    }
}

/// <summary>
/// Carries a label string. AllowMultiple permits several labels on one property, parameter or
/// return value, and derived members do not inherit them.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
internal sealed class TextLabelAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string label;

    public TextLabelAttribute(string label)
    {
        this.label = label;
    }

    public string GetLabel()
    {
        return this.label;
    }
}

/// <summary>
/// Converts calibrated RGB input by applying per-channel gamma, then a 3×3 matrix, then white-point
/// adaptation.
/// </summary>
internal sealed class GammaColorConverter : ColorMapBase
{
    /// <summary>
    /// Per-channel exponents for red, green and blue; null when none were read, in which case
    /// values pass through unchanged.
    /// </summary>
    private readonly float[] gamma;

    /// <summary>
    /// Nine matrix entries; null when none were read, in which case the matrix step is skipped.
    /// </summary>
    private readonly float[] matrix;

    /// <summary>
    /// Starts at ColorMath.DefaultWhitePoint and is replaced only when a parameter dictionary is
    /// present.
    /// </summary>
    private readonly Vector4 whitePoint;

    /// <summary>
    /// Parameters are read only when source holds at least two items and the second is a
    /// NamedItemCollection. Otherwise gamma and matrix stay null and the default white point is
    /// kept.
    /// </summary>
    internal GammaColorConverter(CollectionProvider source, DocumentLoader loader, int componentCount, CollectionProvider alternate)
        : base(ColorMapConfig.CalRgb, componentCount, alternate)
    {
        this.whitePoint = ColorMath.DefaultWhitePoint;
        if (source != null)
        {
            if (source.GetCollection().Count() >= 2)
            {
                NamedItemCollection parameters = source.GetCollection()[1] as NamedItemCollection;
                if (parameters != null)
                {
                    ColorMapBase.ReadGamma(parameters, ref this.gamma, loader);
                    ColorMapBase.ReadMatrix(parameters, ref this.matrix, loader);
                    this.whitePoint = ColorMapBase.ReadWhitePoint(parameters);
                }
            }
        }
    }

    /// <summary>
    /// Expects at least three values. Each is raised to its own gamma, so 0.5 with gamma 2 gives
    /// 0.25, before the matrix and white-point steps.
    /// </summary>
    internal override Vector4 ToVector4(SpanView<float> values)
    {
        float red = this.gamma == null ? values[0] : (float)Math.Pow(values[0], this.gamma[0]);
        float green = this.gamma == null ? values[1] : (float)Math.Pow(values[1], this.gamma[1]);
        float blue = this.gamma == null ? values[2] : (float)Math.Pow(values[2], this.gamma[2]);
        return ColorMath.AdaptWhitePoint(this.ApplyMatrix(red, green, blue), this.whitePoint);
    }

    /// <summary>
    /// Entries 0–2 are red's contributions to the three outputs, 3–5 green's and 6–8 blue's. The
    /// identity 1,0,0,0,1,0,0,0,1 returns the input unchanged. Alpha is fixed at 1.
    /// </summary>
    private Vector4 ApplyMatrix(float red, float green, float blue)
    {
        if (this.matrix == null)
        {
            return new Vector4(red, green, blue, 1f);
        }

        return new Vector4(
            red * this.matrix[0] + green * this.matrix[3] + blue * this.matrix[6],
            red * this.matrix[1] + green * this.matrix[4] + blue * this.matrix[7],
            red * this.matrix[2] + green * this.matrix[5] + blue * this.matrix[8],
            1f);
    }
}

/// <summary>
/// Save pipeline in three steps: Start builds the content writer, WriteChunk feeds it blocks, and
/// Complete writes the footer. Start must run first, since the writer field is null until then.
/// </summary>
internal sealed class PclSaveHandler : SaveOperation
{
    private ContentStreamWriter writer;

    public PclSaveHandler()
    {
    }

    protected override void Start(SaveContext context, SaveArgs args)
    {
        // The save options must be PclSaveOptions; any other options type makes the cast throw
        // InvalidCastException.
        PclRenderContext renderContext = ((PclSaveOptions)context.saveOptions).CreateRenderContext(context.SourceDocument);
        this.writer = new ContentStreamWriter(context.outputStream, renderContext);
    }

    protected override void WriteChunk(BlockData block)
    {
        // Each block must be a Drawable; any other block type throws InvalidCastException.
        this.writer.Accept((Drawable)block);
    }

    protected override SaveOutputParameters Complete()
    {
        this.writer.WriteFooter();
        // The footer is written before the result parameters are built.
        return new SaveOutputParameters(StringTable2.Lookup(-2076620245));
    }
}

/// <summary>
/// Spells whole numbers from 1 to 1000 as words built from string-table entries.
/// </summary>
internal static class NumberWords
{
    /// <summary>
    /// Slot 0 is null so a digit value indexes its own word directly. Zero digits are skipped
    /// before any lookup, so slot 0 is not read.
    /// </summary>
    private static readonly string[] Digits = new string[]
    {
        null,
        StringTable2.Lookup(-2076949289),
        StringTable2.Lookup(-2076949312),
        StringTable2.Lookup(-2076949250),
        StringTable2.Lookup(-2076949259),
        StringTable2.Lookup(-2076949274),
        StringTable2.Lookup(-2076948719),
        StringTable2.Lookup(-2076948734),
        StringTable2.Lookup(-2076948685),
        StringTable2.Lookup(-2076948692)
    };

    /// <summary>
    /// Negative input gives an empty string. Zero and values above 1000 share one fallback entry,
    /// and 1000 is built from the word for one plus a suffix.
    /// </summary>
    internal static string ToWords(long number)
    {
        if (number < 0L)
        {
            return string.Empty;
        }

        if (number == 0L || number > 1000L)
        {
            return StringTable2.Lookup(-2076948653);
        }

        if (number == 1000L)
        {
            return Digits[1] + StringTable2.Lookup(-2076948657);
        }

        // The code reads groups[0] as units, then tens and hundreds, defaulting missing groups to
        // 0. For 215 that gives units 5, tens 1, hundreds 2: the hundreds digit word plus the
        // hundred suffix, then the single entry used for a tens digit of 1, then the special five
        // form because tens is nonzero.
        List<int> groups = DigitGrouping.Split(number, 1);
        int units = groups[0];
        int tens = groups.Count > 1 ? groups[1] : 0;
        int hundreds = groups.Count > 2 ? groups[2] : 0;
        List<string> words = new List<string>();
        if (hundreds != 0)
        {
            words.Add(Digits[hundreds]);
            words.Add(StringTable2.Lookup(-2076948612));
        }

        if (tens != 0)
        {
            // A tens digit of 1 uses one entry of its own instead of a digit word plus the tens
            // suffix.
            if (tens == 1)
            {
                words.Add(StringTable2.Lookup(-2076948627));
            }
            else
            {
                words.Add(Digits[tens]);
                words.Add(StringTable2.Lookup(-2076948580));
            }
        }

        if (units != 0)
        {
            // A connector word is added when the tens digit is 0 under a nonzero hundreds digit,
            // such as 105 or 205.
            if (hundreds != 0 && tens == 0)
            {
                words.Add(StringTable2.Lookup(-2076948595));
            }

            // Units of 1 after a tens digit of 2 or more, as in 21, and units of 5 after any
            // nonzero tens, as in 15 or 45, take dedicated entries. Every other units digit uses
            // its plain digit word.
            if (units == 1 && tens > 1)
            {
                words.Add(StringTable2.Lookup(-2076948552));
            }
            else if (units == 5 && tens != 0)
            {
                words.Add(StringTable2.Lookup(-2076948567));
            }
            else
            {
                words.Add(Digits[units]);
            }
        }

        // The words are joined with a string-table separator.
        return string.Join(StringTable2.Lookup(-2076895500), words);
    }
}

/// <summary>
/// Immutable holder for seven table-counter values that are handed over unchanged to
/// TreeParameters.
/// </summary>
internal sealed class LevelSettings : ITableCounter
{
    private readonly bool enabled;

    private readonly int count;

    private readonly uint firstValue;

    private readonly uint secondValue;

    private readonly int firstOffset;

    private readonly int secondOffset;

    private readonly uint options;

    public LevelSettings(bool enabled, int count, uint firstValue, uint secondValue, int firstOffset, int secondOffset, uint options)
    {
        this.enabled = enabled;
        this.count = count;
        this.firstValue = firstValue;
        this.secondValue = secondValue;
        this.firstOffset = firstOffset;
        this.secondOffset = secondOffset;
        this.options = options;
    }

    public int GetCount()
    {
        return this.count;
    }

    /// <summary>
    /// Builds a new Entry on each call, passing the fields in the same order as the constructor
    /// parameters.
    /// </summary>
    public TreeParameters GetTable()
    {
        return new TreeParameters.Entry(this.enabled, this.count, this.firstValue, this.secondValue, this.firstOffset, this.secondOffset, this.options);
    }
}

/// <summary>
/// Mutable holder for a named style. Only the name is fixed at construction, and every other field
/// stays null until its setter runs. Array getters return the stored array itself, so changes made
/// through it are visible here.
/// </summary>
internal sealed class StyleSettingsBuilder : PropertyHolderBase
{
    private SectionNode primarySection;

    private SectionNode secondarySection;

    private SectionNode extraSection;

    private LabelPair[] primaryLabels;

    private LabelPair[] secondaryLabels;

    private EventItem[] events;

    private string primaryText;

    private string secondaryText;

    private string extraText;

    private ContainerElement content;

    private readonly string name;

    internal StyleSettingsBuilder(string name)
    {
        this.name = name;
    }

    internal string GetName()
    {
        return this.name;
    }

    internal string GetPrimaryText()
    {
        return this.primaryText;
    }

    internal void SetPrimaryText(string value)
    {
        this.primaryText = value;
    }

    internal string GetSecondaryText()
    {
        return this.secondaryText;
    }

    internal void SetSecondaryText(string value)
    {
        this.secondaryText = value;
    }

    internal string GetExtraText()
    {
        return this.extraText;
    }

    internal void SetExtraText(string value)
    {
        this.extraText = value;
    }

    internal ContainerElement GetContent()
    {
        return this.content;
    }

    internal void SetContent(ContainerElement value)
    {
        this.content = value;
    }

    internal EventItem[] GetEvents()
    {
        return this.events;
    }

    internal void SetEvents(EventItem[] value)
    {
        this.events = value;
    }

    internal LabelPair[] GetPrimaryLabels()
    {
        return this.primaryLabels;
    }

    internal void SetPrimaryLabels(LabelPair[] value)
    {
        this.primaryLabels = value;
    }

    internal LabelPair[] GetSecondaryLabels()
    {
        return this.secondaryLabels;
    }

    internal void SetSecondaryLabels(LabelPair[] value)
    {
        this.secondaryLabels = value;
    }

    internal SectionNode GetPrimarySection()
    {
        return this.primarySection;
    }

    internal void SetPrimarySection(SectionNode value)
    {
        this.primarySection = value;
    }

    internal SectionNode GetSecondarySection()
    {
        return this.secondarySection;
    }

    internal void SetSecondarySection(SectionNode value)
    {
        this.secondarySection = value;
    }

    internal SectionNode GetExtraSection()
    {
        return this.extraSection;
    }

    internal void SetExtraSection(SectionNode value)
    {
        this.extraSection = value;
    }
}

/// <summary>
/// Wraps a BinaryBlob. GetSeries returns the fixed ResourceKeys.Blob key and GetCategories returns
/// the blob itself.
/// </summary>
internal sealed class ShapeSource2 : IChartSource
{
    private readonly BinaryBlob blob;

    public ShapeSource2(BinaryBlob blob)
    {
        this.blob = blob;
    }

    public ShapeSource2(string data)
    {
        this.blob = new BinaryBlob(data);
    }

    public ResourceKey2 GetSeries()
    {
        return ResourceKeys.Blob;
    }

    public NodeBase2 GetCategories()
    {
        return this.blob;
    }
}

/// <summary>
/// Growable text buffer backed by arrays rented from a pool. As a mutable struct, a copy shares the
/// array but keeps its own length, so it should be used through a single variable or field.
/// </summary>
internal struct CharBuffer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char[] buffer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int length;

    /// <summary>
    /// Rents an initial array of the requested capacity; the length starts at 0.
    /// </summary>
    public CharBuffer(ITextBuffer2 pool, int capacity) : this(CharBufferHelper.RentBuffer(pool, capacity))
    {
    }

    private CharBuffer(char[] buffer)
    {
        this.buffer = buffer;
        this.length = 0;
    }

    public int GetLength()
    {
        return this.length;
    }

    public void SetLength(int value)
    {
        this.length = value;
    }

    /// <summary>
    /// Reports whether an array is held, not whether any characters were appended.
    /// </summary>
    public bool IsEmpty()
    {
        return this.buffer == null;
    }

    /// <summary>
    /// Grows only when the array is full. At length 16 this rents (16 + 1) × 2 = 34 chars.
    /// </summary>
    public void Append(ITextBuffer2 pool, char c)
    {
        if (this.length == this.buffer.Length)
        {
            this.Grow(pool, 1);
        }

        this.buffer[this.length++] = c;
    }

    /// <summary>
    /// Grows when the appended chars would reach or pass capacity. For length 10, count 6 and
    /// capacity 16 it rents (10 + 6) × 2 = 32 chars.
    /// </summary>
    public void Append(ITextBuffer2 pool, char[] chars, int index, int count)
    {
        if (this.length + count >= this.buffer.Length)
        {
            this.Grow(pool, count);
        }

        Array.Copy(chars, index, this.buffer, this.length, count);
        this.length += count;
    }

    /// <summary>
    /// Returns the array to the pool and drops the reference, so a second call finds null and only
    /// resets the length.
    /// </summary>
    public void Release(ITextBuffer2 pool)
    {
        if (this.buffer != null)
        {
            CharBufferHelper.ReturnBuffer(pool, this.buffer);
            this.buffer = null;
        }

        this.length = 0;
    }

    /// <summary>
    /// Copies the first length chars into the new array, then returns the old one. The new capacity
    /// is double the needed size.
    /// </summary>
    private void Grow(ITextBuffer2 pool, int appendLength)
    {
        char[] newBuffer = CharBufferHelper.RentBuffer(pool, (this.length + appendLength) * 2);
        if (this.buffer != null)
        {
            Array.Copy(this.buffer, newBuffer, this.length);
            CharBufferHelper.ReturnBuffer(pool, this.buffer);
        }

        this.buffer = newBuffer;
    }

    public override string ToString()
    {
        return this.ToString(0, this.length);
    }

    /// <summary>
    /// Only the string constructor checks the bounds.
    /// </summary>
    public string ToString(int start, int count)
    {
        return new string(this.buffer, start, count);
    }

    /// <summary>
    /// The returned array can be longer than the content; only the first GetLength() chars are
    /// valid.
    /// </summary>
    public char[] GetChars()
    {
        return this.buffer;
    }
}

/// <summary>
/// Binds a single DataRow and passes its table's name to the base binder.
/// </summary>
internal sealed class DataRowBinding : DataRowBinderBase
{
    private readonly System.Data.DataRow row;

    internal DataRowBinding(System.Data.DataRow row) : base(row.Table.TableName)
    {
        this.row = row;
    }

    /// <summary>
    /// True when the base's row count is at least 1.
    /// </summary>
    protected override bool HasRows()
    {
        return GetRowCount() >= 1;
    }

    protected override System.Data.DataRow GetRow()
    {
        return this.row;
    }
}

/// <summary>
/// Page strategy that cannot create frames: CreateFrame throws, and BuildPage returns a new
/// PageAccessor built with the given flag.
/// </summary>
internal sealed class EmptyPageSource : RenderStrategy
{
    public EmptyPageSource()
    {
    }

    public override PropertyAccessor CreateFrame()
    {
        throw new InvalidOperationException();
    }

    internal override PropertyAccessor BuildPage(bool create)
    {
        return new PageAccessor(create);
    }
}

internal partial class DocumentFactory : DocumentFactoryBase
{
    /// <summary>
    /// Static and shared by all factories. Every constructor sets it to true, and only
    /// SetInitialized changes it afterwards.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static bool initialized;

    /// <summary>
    /// Owned by this factory. Styles, lists and fonts are all served from it, and it is disposed
    /// with the factory.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WindowMessageHook messageHook = new WindowMessageHook();

    public DocumentFactory()
    {
        SetInitialized(true);
    }

    public static bool GetInitialized()
    {
        return initialized;
    }

    public static void SetInitialized(bool value)
    {
        initialized = value;
    }

    public override IDocumentSession CreateBuilder(int x, int y, int width, int height, string name, CodeResult result, CreateFlags flags, ControlContainer container)
    {
        return new NativeControlHost(x, y, width, height, name, flags, container);
    }

    public override IEvaluator2 CreateEvaluator()
    {
        return new LayoutLoader();
    }

    public override IRawSession CreateSession(CodeResult result, INativeHandleHolder handle, IRawSession parent, bool shared, int width, int height, AccessFlags2 access)
    {
        return new RawSession(result, handle, parent, width, height, access);
    }

    /// <summary>
    /// Sessions keyed by ConnectionKey are not supported; only the CodeResult overload creates one.
    /// </summary>
    public override IRawSession CreateSession(ConnectionKey key, INativeHandleHolder handle, IRawSession parent, bool shared, int width, int height, AccessFlags2 access)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The first call wraps SingletonHolder.Instance.CreateKey in a delegate and stores it in a
    /// static field, and later calls return the stored delegate.
    /// </summary>
    public override ConnectionProxy.KeyFactory GetKeyFactory()
    {
        return SingletonHolder.CachedFactory ?? (SingletonHolder.CachedFactory = new ConnectionProxy.KeyFactory(SingletonHolder.Instance.CreateKey));
    }

    public override IIndexedSource2 GetStyles()
    {
        return this.messageHook.GetRecords();
    }

    public override IPointProvider GetLists()
    {
        return this.messageHook.GetPages();
    }

    public override IIndexLookup GetFonts()
    {
        return this.messageHook.GetCatalog();
    }

    /// <summary>
    /// The isDisposed check makes repeat calls do nothing. The hook is disposed only on the
    /// disposing path, before the base cleanup runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!isDisposed)
        {
            if (disposing)
            {
                this.messageHook.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    [Serializable]
    private sealed partial class SingletonHolder
    {
        /// <summary>
        /// Cached delegate set lazily by GetKeyFactory and shared process-wide.
        /// </summary>
        public static ConnectionProxy.KeyFactory CachedFactory;

        /// <summary>
        /// Target instance whose CreateKey backs the cached delegate.
        /// </summary>
        public static readonly SingletonHolder Instance = new SingletonHolder();

        public SingletonHolder()
        {
        }
    }
}

/// <summary>
/// Static checks and measurements over document nodes used when laying out list labels, headers and
/// cells.
/// </summary>
internal static class ListLabelHelper2
{
    /// <summary>
    /// Empty when the label has no trailing character; otherwise the same string-table separator
    /// that NumberWords uses to join words.
    /// </summary>
    internal static string LabelText(ListLabel label)
    {
        if (label.GetTrailingCharacter() == ListTrailingCharacter.Nothing)
        {
            return string.Empty;
        }

        return StringTable2.Lookup(-2076895500);
    }

    /// <summary>
    /// False for a null run. Otherwise the run's grandparent must be a header or footer and its
    /// text must contain a fixed string-table value.
    /// </summary>
    internal static bool IsHeaderRun(Run run)
    {
        return run != null && run.ParentNode.ParentNode.NodeType == NodeType.HeaderFooter && StringHelper.ContainsText(run.Text, StringTable2.Lookup(-2076354724));
    }

    /// <summary>
    /// Matches only a shape with image bytes exactly 8818 long whose BlobHasher hash code equals a
    /// fixed value. The length test runs first, so the hash is computed only for images of that
    /// length.
    /// </summary>
    internal static bool IsLogoImage(Node node)
    {
        if (node == null || node.NodeType != NodeType.Shape)
        {
            return false;
        }

        ImageData imageData = ((Shape)node).ImageData;
        if (imageData == null || !imageData.HasImageBytes())
        {
            return false;
        }

        byte[] bytes = imageData.ImageBytes;
        return bytes.Length == 8818 && BlobHasher.ComputeHash(bytes).GetHashCode() == 217815787;
    }

    /// <summary>
    /// Checks the section before the node's own section (the body's parent's previous sibling). It
    /// is true when that section starts continuous or on a new column, and false for a node outside
    /// a body or in the first section.
    /// </summary>
    internal static bool IsFirstInSection(Node node)
    {
        CompositeNode body = node.GetAncestor(NodeType.Body);
        if (body == null)
        {
            return false;
        }

        Section section = body.ParentNode.GetPreviousSiblingNode() as Section;
        return section != null && (section.PageSetup.SectionStart == SectionStart.Continuous || section.PageSetup.SectionStart == SectionStart.NewColumn);
    }

    /// <summary>
    /// A node with no children counts as all paragraphs.
    /// </summary>
    internal static bool IsAllParagraphs(CompositeNode node)
    {
        for (Node child = node.GetFirstChildNode(); child != null; child = child.GetNextSiblingNode())
        {
            if (child.NodeType != NodeType.Paragraph)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// An empty paragraph that is also the last sibling does not count as following content. Any
    /// other sibling does.
    /// </summary>
    internal static bool HasFollowingContent(Node node)
    {
        Node next = node.GetNextSiblingNode();
        return next != null && (!(next is Paragraph) || ((Paragraph)next).GetFirstChildNode() != null || next.GetNextSiblingNode() != null);
    }

    /// <summary>
    /// Returns 0 as soon as a paragraph's alignment differs from the first paragraph's or its
    /// indent is zero; otherwise returns the smallest indent. Indents of 36 and 18 give 18.
    /// </summary>
    internal static double CellIndent(Cell cell)
    {
        ParagraphAlignment alignment = cell.FirstParagraph.ParagraphFormat.Alignment;
        double minIndent = double.MaxValue;
        foreach (Paragraph paragraph in cell.Paragraphs)
        {
            if (paragraph.ParagraphFormat.Alignment != alignment)
            {
                return 0d;
            }

            double indent = ParagraphIndent(paragraph);
            if (MathUtil.IsZero(indent))
            {
                return 0d;
            }

            if (indent < minIndent)
            {
                minIndent = indent;
            }
        }

        return minIndent;
    }

    /// <summary>
    /// A negative first-line indent counts as hanging and reduces the indent. With left 36 and
    /// first-line -18, a left-aligned paragraph gives 18. Distributed alignments average both
    /// sides, so left 20, right 10 and no hanging give 15. Alignments not listed give 0.
    /// </summary>
    private static double ParagraphIndent(Paragraph paragraph)
    {
        ParagraphFormat format = paragraph.ParagraphFormat;
        double hanging = format.FirstLineIndent < 0d ? format.FirstLineIndent : 0d;
        switch (format.Alignment)
        {
            case ParagraphAlignment.Left:
                return format.LeftIndent + hanging;
            case ParagraphAlignment.Right:
                return format.RightIndent;
            case ParagraphAlignment.Distributed:
            case ParagraphAlignment.ThaiDistributed:
                return (format.LeftIndent + format.RightIndent + hanging) / 2d;
            default:
                return 0d;
        }
    }
}
