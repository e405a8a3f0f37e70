/*
 * Declares which file types this pipeline converts and supplies its processing steps to the
 * ConversionPipeline3 base. Conversions pairs every word processing type outside its exclusion
 * list, plus the database Log and Sql types, with every PDF type outside its exclusion list. The
 * overrides yield a loading preparer, then comment stripping, page trimming and PDF conversion,
 * and the steps ConverterPipeline builds.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// This class keeps conversions of word processing and database files to PDF.
/// </summary>
internal sealed class ConversionRegistry9 : ConversionPipeline3
{
    #region Properties

    /// <summary>
    /// This property helps to convert word processing and database documents.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.WordProcessingFileType>(GalnoRas.Conversion.FileTypes.WordProcessingFileType.ExcludedSourceTypes)
            .Concat(new FileType[] {
                GalnoRas.Conversion.FileTypes.DatabaseFileType.Log,
                GalnoRas.Conversion.FileTypes.DatabaseFileType.Sql,
            }),
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedTargetTypes)
    );

    #endregion //Properties

    #region Methods

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new WordLoadPreparer();
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new CommentStripper();
        // These iterators run lazily, so each processor that takes settings gets its own
        // GetConverterSettings call when enumeration reaches it.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new PdfConvertHandler(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(GetConverterSettings());
    }

    #endregion // Methods
}
