/*
 * Declares two types: a conversion pipeline and a negating document filter. The pipeline pairs
 * every ProjectManagementFileType with four web formats and supplies its target, project and item
 * processors from the converter settings. The filter inverts both match checks of a wrapped filter
 * and serializes a kind marker followed by the wrapped filter.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Search.Options;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class FileFormatProvider : ConversionPipeline3
{
    /// <summary>
    /// Built once from all ProjectManagementFileType values and the Htm, Html, Mhtml and Mht web
    /// types.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<ProjectManagementFileType>(), new FileType[]
    {
        WebFileType.Htm,
        WebFileType.Html,
        WebFileType.Mhtml,
        WebFileType.Mht
    });

    /// <summary>
    /// Each enumeration yields a new router built from the current converter settings.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new WebConvertRouter(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetProjectProcessors()
    {
        yield return new ConverterSettingsHolder(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterSteps.GetConverterSteps(this.GetConverterSettings());
    }
}

internal sealed class NegatedDocumentFilter : DocumentFilter, ISearchDocumentFilter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DocumentFilter filter;

    public NegatedDocumentFilter(DocumentFilter filter) => this.filter = filter;

    /// <summary>
    /// Reads the wrapped filter from the stream; Save writes it after the filter kind.
    /// </summary>
    internal NegatedDocumentFilter(Stream stream) => this.filter = DocumentFilter.Load(stream);

    [SpecialName]
    internal override FileFilterKind GetFilterType() => FileFilterKind.InvertingFilter;

    /// <summary>
    /// Inverts the wrapped result, so a file excluded by the inner filter is matched here.
    /// </summary>
    internal override bool MatchesFile(FileInfo file) => !this.filter.MatchesFile(file);

    internal override bool MatchesDocument(SearchIndex4 index, string path) => !this.filter.MatchesDocument(index, path);

    internal override void Accept(BinaryStreamCodec codec)
    {
        // A fixed tag byte precedes the wrapped filter's own encoding.
        codec.WriteByte((byte)12);
        this.filter.Accept(codec);
    }

    internal override void Save(Stream stream)
    {
        // The kind goes first as a variable-length integer, so a reader can choose the filter type
        // before reading the wrapped filter.
        BinarySerializer.WriteVarInt((int)this.GetFilterType(), stream);
        this.filter.Save(stream);
    }

    internal static DocumentFilter FromReader(DocumentFilterReader reader) => new NegatedDocumentFilter(reader.ReadFilter());

    /// <summary>
    /// Equivalent only to another negation whose inner filters are equivalent; a negation is never
    /// equivalent to a non-negated filter.
    /// </summary>
    internal override bool IsEquivalentTo(DocumentFilter other) => other is NegatedDocumentFilter negated && this.filter.IsEquivalentTo(negated.filter);

    /// <summary>
    /// A wrapped filter printing as "x" gives "(NOT x)".
    /// </summary>
    public override string ToString() => "(NOT " + this.filter.ToString() + ")";
}
