/*
 * Enumerates the barcodes found on one page of a document, or on every page. For each page,
 * DetectPageBarcodes renders a stream with the options' page context and passes it to
 * ReadBarcodes. ReadBarcodes configures an Aspose BarCodeReader from the options and maps each
 * found region back to page units. MoveNext reads a page only when it needs one, buffers that
 * page's results in a queue and drains it before advancing the page range, so pages without
 * barcodes are passed over. Dispose nulls the page range, and Current, MoveNext and Reset treat
 * that as disposed. PageBarcodeEnumerable checks the same arguments and hands out a new enumerator
 * on each request.
 */
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Parser.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;

using DeconvolutionMode = Aspose.BarCode.BarCodeRecognition.DeconvolutionMode;

internal sealed class PageBarcodeEnumerator : IEnumerator<PageBarcodeArea>
{
    readonly DocumentBase document;

    readonly RecognitionSettings2 options;

    /// <summary>
    /// Null after Dispose; Current, MoveNext and Reset check it to detect a disposed enumerator.
    /// </summary>
    IntRangeEnumerator pageRangeEnumerator;

    /// <summary>
    /// Barcodes of the current page that have not been returned yet; null means the current page
    /// has not been read.
    /// </summary>
    Queue<PageBarcodeArea> queue;

    PageBarcodeArea current;

    public PageBarcodeEnumerator(DocumentBase document, int? pageNumber, RecognitionSettings2 options)
    {
        if (document == null)
            throw new ArgumentNullException();

        if (pageNumber.HasValue)
        {
            if (pageNumber.Value < 0 || pageNumber.Value >= document.GetEncoding().PageCount)
                throw new ArgumentOutOfRangeException();
        }
        this.document = document;
        this.options = options;

        // A single requested page uses the same number as both bounds; otherwise the range runs
        // from 0 to PageCount - 1, the same limits the check above enforces.
        this.pageRangeEnumerator = pageNumber.HasValue ? new IntRangeEnumerator(pageNumber.Value, pageNumber.Value) : new IntRangeEnumerator(0, document.GetEncoding().PageCount - 1);
    }

    public PageBarcodeArea Current
    {
        get
        {
            if (this.pageRangeEnumerator == null)
            {
                throw new ObjectDisposedException("The enumerator is disposed");
            }

            return this.current;
        }
    }

    object System.Collections.IEnumerator.Current
    {
        get { return Current; }
    }

    public static IList<PageBarcodeArea> ReadBarcodes(Stream streamContainingPage, double scale, Page page, RecognitionSettings2 options)
    {
        if (streamContainingPage == null)
            throw new ArgumentNullException("Unable to get page.");

        // Rewinds the stream so that reading starts at its first byte, whatever its current
        // position is.
        streamContainingPage.Position = 0;

        var result = new List<PageBarcodeArea>();

        BarCodeReader reader = null;
        System.Drawing.Bitmap image = null;
        try
        {
            // Without a configured area the reader scans the whole page. With an area, the page is
            // decoded into a bitmap, and the area, given in page units, is multiplied by scale to
            // get pixels: X 100 at scale 2 becomes 200. Convert.ToInt32 rounds halves to even, so
            // 10.5 becomes 10.
            if (options == null || options.GetArea() == null)
            {
                reader = new BarCodeReader(streamContainingPage);
            }
            else
            {
                image = new System.Drawing.Bitmap(StreamHelpers.NormalizeStream(streamContainingPage));
                var rectangle = new System.Drawing.Rectangle(
                    Convert.ToInt32(options.GetArea().Position.X * scale),
                    Convert.ToInt32(options.GetArea().Position.Y * scale),
                    Convert.ToInt32(options.GetArea().Size.Width * scale),
                    Convert.ToInt32(options.GetArea().Size.Height * scale));
                reader = new BarCodeReader(image, rectangle, new BaseDecodeType[0]);
            }

            if (options != null)
            {
                if (options.GetThreshold().HasValue)
                {
                    // A threshold switches the reader to a fixed minimal X dimension taken from
                    // that value; without one, the reader's own X dimension setting is left as it
                    // is.
                    reader.QualitySettings.XDimension = XDimensionMode.UseMinimalXDimension;
                    reader.QualitySettings.MinimalXDimension = options.GetThreshold().Value;
                }

                // The fallback quality maps one to one onto barcode quality. The primary quality
                // maps onto deconvolution the other way round: High gives Fast and Low gives Slow.
                // Any other value throws NotSupportedException.
                reader.QualitySettings.BarcodeQuality = ToBarcodeQualityMode(options.GetFallbackQuality());
                reader.QualitySettings.Deconvolution = ToDeconvolutionMode(options.GetPrimaryQuality());
                reader.QualitySettings.AllowIncorrectBarcodes = options.GetDeskew();

                // Each language name must match a supported decode type, or the whole read fails
                // with GalnoRasParserException. An empty list leaves the reader's own read types
                // in place.
                var decodeTypes = new SingleDecodeType[options.GetLanguages().Count];
                for (int i = 0; i < decodeTypes.Length; i++)
                {
                    if (!TryGet(options.GetLanguages()[i], out decodeTypes[i]))
                        throw new GalnoRasParserException("Unknown decode type " + options.GetLanguages()[i]);
                }
                if (decodeTypes.Length > 0)
                    reader.SetBarCodeReadType(decodeTypes);
            }

            Singleton<TextByteEncoder>.GetInstance().CompareEncoded<BarCodeReader>(reader, true, string.Empty);
            // Each region is mapped back to page units by dividing by scale, which reverses the
            // area scaling above.
            foreach (var barcode in reader.ReadBarCodes())
            {
                // The scaled values are truncated, so a 5-pixel width at scale 2 becomes 2.
                var area = new Rectangle(
                    new Point((int)(barcode.Region.Rectangle.X / scale), (int)(barcode.Region.Rectangle.Y / scale)),
                    new Size((int)(barcode.Region.Rectangle.Width / scale), (int)(barcode.Region.Rectangle.Height / scale)));
                result.Add(new PageBarcodeArea(barcode.CodeText, barcode.CodeTypeName, Convert.ToInt32(barcode.ReadingQuality), Convert.ToInt32(barcode.Region.Angle), page, area));
            }
        }
        finally
        {
            // Runs even when a decode type lookup or a read throws, so the reader and the bitmap
            // are released on every path.
            if (reader != null)
                reader.Dispose();
            if (image != null)
                image.Dispose();
        }
        return result;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public bool MoveNext()
    {
        if (pageRangeEnumerator == null)
            throw new ObjectDisposedException("The enumerator is disposed");
        // When the range has no current page, it is advanced first; an exhausted range ends the
        // enumeration with false.
        int? pageNumber = pageRangeEnumerator.Current;
        if (pageNumber == null)
            if (!pageRangeEnumerator.MoveNext())
                return false;
        // The current page is read only while the queue is missing, so each page is read once per
        // pass.
        if (queue == null)
        {
            pageNumber = pageRangeEnumerator.Current;
            queue = new Queue<PageBarcodeArea>(DetectPageBarcodes(pageNumber.Value));
        }
        if (queue.Count > 0)
        {
            current = queue.Dequeue();
            return true;
        }
        // An empty queue moves on to the next page. Clearing the queue and recursing reads that
        // page, so each page without barcodes adds one level of recursion.
        if (pageRangeEnumerator.MoveNext())
        {
            queue = null;
            return MoveNext();
        }
        return false;
    }

    public void Reset()
    {
        if (pageRangeEnumerator == null)
        {
            throw new ObjectDisposedException("The enumerator is disposed");
        }

        // Clearing the queue makes the next MoveNext read barcodes again from the range's reset
        // position, instead of continuing with an earlier page.
        this.queue = null;
        this.current = null;
        this.pageRangeEnumerator.Reset();
    }

    private IList<PageBarcodeArea> DetectPageBarcodes(int pageNumber)
    {
        // The zoom is used unrounded, matching the context the page stream is rendered with.
        double scale = options.GetPageContext().GetZoomFactor();
        using (var stream = document.GetPageStream(pageNumber, options.GetPageContext()))
        {
            var size = document.GetEncoding().Pages[pageNumber];
            var page = new Page(pageNumber, new Size(size.Width, size.Height));
            // ReadBarcodes returns a list that is already filled, so disposing the stream at the
            // end of the using block does not affect the result.
            return ReadBarcodes(stream, scale, page, options);
        }
    }

    private static bool TryGet(string typeName, out SingleDecodeType decodeType)
    {
        foreach (var item in DecodeType.AllSupportedTypesArray)
        {
            // Names are compared ignoring case under the current culture, and the first matching
            // supported type is used.
            if (String.Compare(item.TypeName, typeName, true) == 0)
            {
                decodeType = item;
                return true;
            }
        }
        decodeType = null;
        return false;
    }

    private static DeconvolutionMode ToDeconvolutionMode(QualityMode quality)
    {
        switch (quality)
        {
            case QualityMode.High: return DeconvolutionMode.Fast;
            case QualityMode.Normal: return DeconvolutionMode.Normal;
            case QualityMode.Low: return DeconvolutionMode.Slow;
            default: throw new NotSupportedException();
        }
    }

    private static BarcodeQualityMode ToBarcodeQualityMode(QualityMode quality)
    {
        switch (quality)
        {
            case QualityMode.High: return BarcodeQualityMode.High;
            case QualityMode.Normal: return BarcodeQualityMode.Normal;
            case QualityMode.Low: return BarcodeQualityMode.Low;
            default: throw new NotSupportedException();
        }
    }

    private void Dispose(bool disposing)
    {
        if (disposing && this.pageRangeEnumerator != null)
        {
            this.pageRangeEnumerator.Dispose();
            this.pageRangeEnumerator = null;
        }
    }

    /// <summary>
    /// Checks the page number up front, just as the enumerator does. Each GetEnumerator call
    /// creates a new enumerator with its own page range and queue, so separate enumerations never
    /// share position.
    /// </summary>
    public sealed class PageBarcodeEnumerable : IEnumerable<PageBarcodeArea>
    {
        readonly DocumentBase document;

        readonly int? pageNumber;

        readonly RecognitionSettings2 options;

        public PageBarcodeEnumerable(DocumentBase document, int? pageNumber, RecognitionSettings2 options)
        {
            if (document == null)
                throw new ArgumentNullException();

            if (pageNumber.HasValue)
            {
                if (pageNumber.Value < 0 || pageNumber.Value >= document.GetEncoding().PageCount)
                    throw new ArgumentOutOfRangeException();
            }

            this.document = document;
            this.pageNumber = pageNumber;
            this.options = options;
        }

        public IEnumerator<PageBarcodeArea> GetEnumerator()
        {
            return new PageBarcodeEnumerator(document, pageNumber, options);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
