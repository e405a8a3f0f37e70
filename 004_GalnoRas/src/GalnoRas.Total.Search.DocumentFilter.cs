/// <summary>
/// Defines a conversion pipeline and a file filter on creation time. ConversionRegistry14 builds a
/// static set of conversion pairs with ConversionPair.CreateSecondaryPairs. One side is the image
/// file types plus three page-description types, and the other is four web types. Its targets,
/// post-processors and steps are each built from GetConverterSettings. CreationTimeFilter2 matches
/// files created no later than a stored bound. It can be built from a value, from a stream, or from
/// a reader's codec, and it writes itself back in matching layouts.
/// </summary>
internal sealed class ConversionRegistry14 : ConversionPipeline3
{
    /// <summary>
    /// The first argument is every image type except ImageFileType.ExcludedSourceTypes, followed by
    /// EPS, SVG and CGM. The second is the four HTML and MHTML variants.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        System.Linq.Enumerable.Concat<GalnoRas.Conversion.FileTypes.FileType>(
            GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(
                GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedSourceTypes
            ),
            new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Eps,
                GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg,
                GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Cgm
            }
        ),
        new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.WebFileType.Htm,
            GalnoRas.Conversion.FileTypes.WebFileType.Html,
            GalnoRas.Conversion.FileTypes.WebFileType.Mhtml,
            GalnoRas.Conversion.FileTypes.WebFileType.Mht
        }
    );

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        // This is an iterator, so each processor is created only when the caller enumerates that
        // far. Each one gets the result of its own GetConverterSettings call.
        yield return new ImageConverter2(GetConverterSettings());
        yield return new OcrRasterConverter(GetConverterSettings());
        yield return new VectorizationConverter(GetConverterSettings());
        yield return new WebConversionProcessor(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterSteps.GetConverterSteps(
            GetConverterSettings()
        );
    }
}

/// <summary>
/// Filters files by a creation-time upper bound. It supports file matching but not index-document
/// matching.
/// </summary>
internal sealed class CreationTimeFilter2 : GalnoRas.Search.Options.DocumentFilter
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.DateTime upperBound;

    public CreationTimeFilter2(System.DateTime upperBound)
    {
        this.upperBound = upperBound;
    }

    internal CreationTimeFilter2(System.IO.Stream stream)
    {
        upperBound = BinarySerializer.ReadDateTime(stream);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FileFilterKind GetFilterType()
    {
        return FileFilterKind.CreationTimeUpperBoundFilter;
    }

    internal override bool MatchesFile(System.IO.FileInfo file)
    {
        // The bound is inclusive. With a bound of 10:00, a file created at 10:00 matches, and one
        // created at 10:01 does not.
        return upperBound >= file.CreationTime;
    }

    internal override bool MatchesDocument(SearchIndex4 index, string documentKey)
    {
        // Matching against a search index entry is not supported by this filter, and any call
        // throws.
        throw new System.NotSupportedException();
    }

    internal override void Accept(BinaryStreamCodec codec)
    {
        // Codec layout is a single tag byte 2 followed by the date. FromDocument reads only the
        // date, not the tag.
        codec.WriteByte((byte)2);
        codec.WriteDateTime(upperBound);
    }

    internal override void Save(System.IO.Stream stream)
    {
        // Stream layout is the filter kind as a varint, then the date. The stream constructor
        // reads only the date part.
        BinarySerializer.WriteVarInt((int)GetFilterType(), stream);
        BinarySerializer.Write(upperBound, stream);
    }

    internal static GalnoRas.Search.Options.DocumentFilter FromDocument(DocumentFilterReader reader)
    {
        return new CreationTimeFilter2(reader.GetCodec().ReadDateTime());
    }

    internal override bool IsEquivalentTo(GalnoRas.Search.Options.DocumentFilter filter)
    {
        // Any filter of another type, and null, is never equivalent. Two filters of this type are
        // equivalent when their bounds are equal.
        if (!(filter is CreationTimeFilter2))
        {
            return false;
        }

        CreationTimeFilter2 other = (CreationTimeFilter2)filter;
        return upperBound.Equals(other.upperBound);
    }

    public override string ToString()
    {
        // Formatted with the current culture, so the text differs between locales.
        return "(Creation time upper bound: " + upperBound.ToString(System.Globalization.CultureInfo.CurrentCulture) + ")";
    }
}
