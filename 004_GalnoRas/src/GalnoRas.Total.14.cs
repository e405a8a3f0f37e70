/*
 * Holds three separate pieces of a conversion program. The first is an expression node that folds
 * a selected value over a sequence into a running sum and, when asked, divides that sum by the
 * count of values. The second is a saver that renders note pages to images and re-encodes them as
 * TIFF when TIFF is the target format. The third builds a word-processing document from the pages
 * whose numbers are not listed in a merge request. The aggregator builds its addition and division
 * nodes once, at creation, over shared variable slots that each evaluation fills and then clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// The item, sum and count slots are read by the prebuilt addition and division nodes, so
/// evaluation must set the slots before it calls those nodes.
/// </summary>
internal sealed class AverageAggregator : IObjectHolder, ExpressionTarget
{
    private readonly ResolvableNode source;

    private readonly ResultBundle selector;

    private readonly VariableExpression item;

    private readonly VariableExpression sum;

    private readonly VariableExpression count;

    private readonly ResolvableNode addition;

    private readonly ResolvableNode division;

    /// <summary>
    /// When true, the result is the sum divided by the count. When false, the result is the sum
    /// itself.
    /// </summary>
    private readonly bool divide;

    /// <summary>
    /// Returned when no non-null values are selected. It is the default of the division's result
    /// type when dividing, or of the sum's CLR type otherwise.
    /// </summary>
    private readonly object emptyValue;

    private AverageAggregator(ResolvableNode source, ResultBundle selector, VariableExpression item, VariableExpression sum, VariableExpression count, ResolvableNode addition, ResolvableNode division, bool divide, object emptyValue)
    {
        this.source = source;
        this.selector = selector;
        this.item = item;
        this.sum = sum;
        this.count = count;
        this.addition = addition;
        this.division = division;
        this.divide = divide;
        this.emptyValue = emptyValue;
    }

    internal static IObjectHolder CreateAverage(ResolvableNode source, ResolvableNode selector, IPropertyContainer properties)
    {
        return Create(source, selector, divide: false, properties);
    }

    internal static IObjectHolder CreateCheckedAverage(ResolvableNode source, ResolvableNode selector, IPropertyContainer properties)
    {
        return Create(source, selector, divide: true, properties);
    }

    /// <summary>
    /// Returns null when the selector is not a single-argument field accessor, or when the addition
    /// or division node cannot be built for the types involved.
    /// </summary>
    private static IObjectHolder Create(ResolvableNode source, ResolvableNode selector, bool divide, IPropertyContainer properties)
    {
        ResultBundle bundle = FieldAccessors.GetSingleArgField(selector);
        if (bundle == null)
        {
            return null;
        }

        VariableExpression item = VariableExpression.Create(bundle.Source(), null);
        VariableExpression sum = VariableExpression.Create(bundle.Source(), null);
        ResolvableNode addition = Aggregate(sum, item, properties, true);
        if (addition == null)
        {
            return null;
        }

        // If adding two values yields a wider type, sum is recreated with that type and addition
        // is rebuilt, so the slot matches what addition returns. For example, if adding two int
        // slots gave a long node, sum would become a long slot. A mismatch that is not a widening
        // rejects the aggregator.
        if (addition.GetResultType() != sum.GetResultType())
        {
            if (!ConversionRules4.IsPrimitiveWidening(sum.GetTypeCode(), addition.GetTypeCode()))
            {
                return null;
            }

            sum = VariableExpression.Create(addition, null);
            addition = Aggregate(sum, item, properties, true);
        }

        VariableExpression count = null;
        ResolvableNode division = null;
        object emptyValue = null;
        if (divide)
        {
            // Uses a double count slot when the sum's type code is integral, so Divide gets a
            // floating operand for integral sums. Otherwise it uses an int slot.
            count = VariableExpression.Create(TypeCodeConverter.IsIntegral(sum.GetTypeCode()) ? typeof(double) : typeof(int), null);
            division = Aggregate(sum, count, properties, false);
            if (division == null)
            {
                return null;
            }

            emptyValue = ReflectionHelper3.GetDefaultValue(division.GetResultType());
        }
        else
        {
            emptyValue = ReflectionHelper3.GetDefaultValue(sum.GetClrType());
        }

        return new AverageAggregator(source, bundle, item, sum, count, addition, division, divide, emptyValue);
    }

    /// <summary>
    /// Turns AggregationException into null, so Create can reject unsupported types by returning
    /// null.
    /// </summary>
    private static ResolvableNode Aggregate(ResolvableNode left, ResolvableNode right, IPropertyContainer properties, bool add)
    {
        try
        {
            return add ? Aggregator.Add(left, right, properties) : Aggregator.Divide(left, right, properties);
        }
        catch (AggregationException)
        {
            return null;
        }
    }

    object IObjectHolder.Object()
    {
        // num counts only non-null selected values, because nulls are skipped before the
        // increment.
        int num = 0;
        foreach (object element in (IEnumerable)source.Object())
        {
            // The selector's first step receives the element before the selector's source is
            // evaluated.
            selector.Steps()[0].SetValue(element);
            object selected = selector.Source().Object();
            if (selected == null)
            {
                continue;
            }

            // The first non-null value seeds the sum after conversion to the sum's type. Later
            // values pass through item and the addition node. For the values 2, null, 5: sum
            // becomes 2, the null is skipped, then sum becomes 7 with num 2.
            if (num++ == 0)
            {
                selected = ExpressionHelper.ConvertValue(selected, item, sum);
                sum.SetValue(selected);
                continue;
            }

            item.SetValue(selected);
            sum.SetValue(addition.Object());
        }

        // Clears the slots so they do not keep the last element after evaluation.
        selector.Steps()[0].Clear();
        item.Clear();
        if (num == 0)
        {
            // An empty sequence throws only when dividing into a non-nullable sum. Otherwise
            // emptyValue is returned.
            if (divide && !sum.IsNullable())
            {
                throw new InvalidOperationException($"Can not calculate an average value for an empty sequence of type '{sum.GetResultType()}'.");
            }

            return emptyValue;
        }

        object result;
        if (divide)
        {
            // num is stored to match the count slot's type. With num 2 and a double slot, count
            // holds 2.0, and the division node computes 7 / 2.0.
            object value = ((count.GetTypeCode() == TypeCode.Double) ? ((object)(double)num) : ((object)num));
            count.SetValue(value);
            result = division.Object();
            count.Clear();
        }
        else
        {
            result = sum.Object();
        }

        sum.Clear();
        return result;
    }

    Type ExpressionTarget.GetResultType()
    {
        return GetResultMapping().GetResultType();
    }

    object ExpressionTarget.GetConstantValue()
    {
        return GetResultMapping().GetConstantValue();
    }

    object ExpressionTarget.GetDefaultValue()
    {
        return GetResultMapping().GetDefaultValue();
    }

    /// <summary>
    /// The exposed type, constant and default come from sum when not dividing, and from division
    /// otherwise.
    /// </summary>
    private TypeMapping GetResultMapping()
    {
        if (!divide)
        {
            return sum;
        }

        return division;
    }

    bool ExpressionTarget.IsValid()
    {
        return false;
    }
}

internal sealed partial class NoteTiffSaver : ConversionJob
{
    /// <summary>
    /// ConverterCatalog.CanLoad is combined with the listed image targets through PairFileTypes.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ConverterCatalog.CanLoad, new FileType[] { ImageFileType.Tiff, ImageFileType.Tif, ImageFileType.Jpeg, ImageFileType.Jpg, ImageFileType.Png, ImageFileType.Gif, ImageFileType.Bmp, ImageFileType.Ico, ImageFileType.Psd, ImageFileType.Webp, ImageFileType.Jp2, ImageFileType.Emf, ImageFileType.Wmf, ImageFileType.Dcm, ImageFileType.Dicom, ImageFileType.Emz, ImageFileType.Wmz, ImageFileType.Tga, ImageFileType.Jfif, ImageFileType.J2k });

    /// <summary>
    /// Whole-document output is accepted only for Tif or Tiff. Frames are rendered through
    /// RenderTiffFrames, with SavePage supplied for each page.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (GetQuavaLioptions().Format != ImageFileType.Tif && GetQuavaLioptions().Format != ImageFileType.Tiff)
        {
            throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
        }

        ImageQuavaLioptions options = (ImageQuavaLioptions)GetQuavaLioptions();
        ImageConverter.RenderTiffFrames<Aspose.Note.Document>(((NoteDocumentLoader)document).GetDocument(), document.PageCount(), output, options, SavePage);
    }

    /// <summary>
    /// A single page is written by SavePage, then ConvertImage is applied to the output with the
    /// image options.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        NoteDocumentLoader loader = (NoteDocumentLoader)document;
        SavePage(loader.GetDocument(), pageNumber, output);
        ImageConverter.ConvertImage(output, (ImageQuavaLioptions)GetQuavaLioptions());
    }

    private void SavePage(Aspose.Note.Document document, int pageNumber, Stream output)
    {
        Aspose.Note.Saving.ImageSaveOptions options = CreateSaveOptions(document);
        // pageNumber is 1-based and PageIndex is 0-based, so page 1 maps to index 0.
        options.PageIndex = pageNumber - 1;
        document.Save(output, options);
        // For a target that is not TIFF, the page stays as document.Save wrote it.
        if (GetQuavaLioptions().Format != ImageFileType.Tif && GetQuavaLioptions().Format != ImageFileType.Tiff)
        {
            return;
        }

        using Stream stream = StreamExtensions.ToMemoryStream(output);
        // The copy is rewound so the image loader reads it from its start.
        stream.Position = 0L;
        SelneNo.Image image = LoaderFactory2.LoadImage(stream);
        try
        {
            // Output is truncated before the TIFF is written, so no bytes of the first rendering
            // remain after the new ones.
            output.SetLength(0L);
            image.Save(output, new SelneNo.ImageOptions.TiffOptions(GetTiffExpectedFormat()));
        }
        finally
        {
            if (image != null)
            {
                ((IDisposable)image).Dispose();
            }
        }
    }

    private SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat GetTiffExpectedFormat()
    {
        // The map is rebuilt on each call. Any compression outside its four keys falls back to LZW
        // RGBA.
        Dictionary<TiffCompressionMethods, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat> dictionary = new Dictionary<TiffCompressionMethods, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat>();
        dictionary.Add(TiffCompressionMethods.None, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffNoCompressionRgba);
        dictionary.Add(TiffCompressionMethods.Ccitt3, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax3);
        dictionary.Add(TiffCompressionMethods.Ccitt4, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax4);
        dictionary.Add(TiffCompressionMethods.Rle, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcitRle);
        if (!dictionary.ContainsKey(((ImageQuavaLioptions)GetQuavaLioptions()).TiffOptions.Compression))
        {
            return SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgba;
        }

        return dictionary[((ImageQuavaLioptions)GetQuavaLioptions()).TiffOptions.Compression];
    }

    /// <summary>
    /// Takes the same arguments with output and pageNumber swapped, and forwards them to the other
    /// overload.
    /// </summary>
    private void SavePage(Aspose.Note.Document document, Stream output, int pageNumber)
    {
        SavePage(document, pageNumber, output);
    }
}

internal sealed class DocumentMerger2 : DocumentStreamHelper, FormatHandler
{
    /// <summary>
    /// Walks pages 1 through PageCount and merges each page whose number is not in the merge input
    /// onto an accumulator that starts null. For example, with 3 pages and the numbers {2}, pages 1
    /// and 3 are merged.
    /// </summary>
    public Stream RemoveWorksheets(Stream input, MergeInput mergeInput)
    {
        WordsDocumentSource options = new WordsDocumentSource(mergeInput.GetFileType(), mergeInput.GetPassword(), preview: false);
        Stream result;
        using (DocumentHolder3 holder = new DocumentHolder3(input, options, ignoreImages: true))
        {
            ZenbeMex.Layout.LayoutCollector layoutCollector = new ZenbeMex.Layout.LayoutCollector(holder.Document);
            // Page layout is updated before PageCount is read and before pages are extracted
            // through the collector.
            holder.Document.UpdatePageLayout();
            PageExtractor2 extractor = new PageExtractor2(layoutCollector);
            ZenbeMex.Document document = null;
            for (int p = 1; p <= holder.Document.PageCount; p++)
            {
                if (!mergeInput.GetPageNumbers().Contains(p))
                {
                    ZenbeMex.Document page = extractor.ExtractPage(p);
                    document = MergeDocuments(document, page);
                }
            }

            // Detaches the collector from the document once extraction is done.
            layoutCollector.Document = null;
            // When every page is listed, the accumulator is still null. The holder's document is
            // emptied of children and merged instead, so later steps get an empty document rather
            // than null.
            if (document == null)
            {
                ((ZenbeMex.CompositeNode)holder.Document).RemoveAllChildren();
                document = MergeDocuments(document, holder.Document);
            }

            document = ExtractFirstPages(document);
            Stream stream = ToStream(mergeInput.GetFileType(), document);
            // An unlicensed run passes the stream through ConvertStream with the file type and
            // password. A licensed run returns the stream as it is.
            result = ((!GalnoRas.Merger.License.IsLicensed) ? ConvertStream(stream, mergeInput.GetFileType(), mergeInput.GetPassword()) : stream);
        }

        return result;
    }
}
