/*
 * Defines a conversion job whose targets pair what JsonWebLoader can load with a fixed set of
 * spreadsheet formats. It also defines a splitter that checks a source stream and its options,
 * hands the split to the handler registered for the options' payload format, rewinds the result
 * and returns it with that format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class SpreadsheetConverter4 : ConversionJob
{
    /// <summary>
    /// PairFileTypes builds the pairs from the loader's CanLoad source types and the fourteen
    /// spreadsheet target types listed here.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(JsonWebLoader.CanLoad, new FileType[] { SpreadsheetFileType.Xls, SpreadsheetFileType.Xlsx, SpreadsheetFileType.Xlsm, SpreadsheetFileType.Xlsb, SpreadsheetFileType.Csv, SpreadsheetFileType.Ods, SpreadsheetFileType.Xltx, SpreadsheetFileType.Xltm, SpreadsheetFileType.Garvira, SpreadsheetFileType.Xlam, SpreadsheetFileType.Fods, SpreadsheetFileType.Dif, SpreadsheetFileType.Sxc, SpreadsheetFileType.Xlt });

    protected override void WriteOutputPage(IConvertibleDocument outCells, Stream docStream, int insertPageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Any page-level write throws NotSupportedException, whatever its arguments.
        throw new NotSupportedException("Saving xml to cells by page is not supported");
    }
}


internal sealed class DocumentSplitter4
{
    /// <summary>
    /// Splits the specified document according to the specified options.
    /// </summary>
    /// <param name="documentToSplit">The document to split.</param>
    /// <param name="options">The options.</param>
    /// <returns>The resulting stream along with its format.</returns>
    /// <exception cref="ArgumentNullException">
    /// documentToSplit
    /// or
    /// options
    /// </exception>
    public StreamContext Split(Stream documentToSplit, MergeInput options)
    {
        // Validation runs before any handler is created, so a null or empty stream or an undefined
        // payload format never reaches the registry.
        Validate(documentToSplit, (ShardLayout)options);

        var conversionResult = new FileTypeHandlerRegistry2().GetHandler(options.GetPayload()).Split(documentToSplit, options);
        // The handler's result is rewound so the caller can read it from the start.
        StreamUtilities2.ResetPosition(conversionResult);
        return new StreamContext(conversionResult, options.GetPayload());
    }

    private void Validate(Stream documentToSplit, ShardLayout options)
    {
        // Checks run in this order: null stream, stream length of zero or less, null options,
        // Undefined payload, then the shared options validator; the first failure throws. Reading
        // Length on a stream that cannot seek usually throws as well.
        if (documentToSplit == null)
        {
            throw new ArgumentNullException(nameof(documentToSplit));
        }
        else if (documentToSplit.Length <= 0)
        {
            throw new ArgumentException("documentToSplit length is zero");
        }

        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }
        else if (options.GetPayload() == DocumentFormat.Undefined)
        {
            throw new ArgumentException("options.SourceFormat is undefined");
        }

        // The last check runs the general validator on the same options cast to HandlerBase.
        OptionsValidator.ValidateOptions((HandlerBase)options);
    }
}
