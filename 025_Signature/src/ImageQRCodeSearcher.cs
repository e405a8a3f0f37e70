/*
 * Searches an image for QR codes. For each ImagesSearchQRCodeOptions among the holder's QR code
 * options, it builds search settings and has the ImageSignatureSearcher process the image.
 * CreateSignature turns each BarCodeReader hit into an ImagesQRCodeSignature. A holder of another
 * type, or one with no image, gets the result back unchanged.
 */
using Aspose.BarCode.BarCodeRecognition;
using SelneNo;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class ImageQRCodeSearcher : SingletonBase<ImageQRCodeSearcher>, ISearchHandler
{
    public SearchResult Search(SearchResult result, SearchOptionsHolder holder)
    {
        ImageSignatureSearcher searcher = holder as ImageSignatureSearcher;
        if (searcher != null)
        {
            Image image = searcher.Image();
            if (image != null)
            {
                foreach (SearchOptions searchOptions in holder.SearchOptions().GetQRCodeOptions())
                {
                    ImagesSearchQRCodeOptions searchQrCodeOptions = searchOptions as ImagesSearchQRCodeOptions;
                    // QR code options of other types are skipped silently.
                    if (searchQrCodeOptions != null)
                    {
                        SearchSettings settings = searchQrCodeOptions.BuildQRSearchParameters();
                        searcher.ProcessImage(result, image, settings, new BarcodeHelper.SearchInvoker(this.CreateSignature));
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Wrapped in a SearchInvoker for ProcessImage; the reader and options go straight into the
    /// signature's constructor.
    /// </summary>
    private BaseSignature CreateSignature(BarCodeReader reader, SearchOptions options)
    {
        return (BaseSignature) new ImagesQRCodeSignature(reader, options);
    }
}
