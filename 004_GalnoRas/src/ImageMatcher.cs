/*
 * Static helpers that build text, image, barcode and QR-code signature objects, each carrying its
 * page, bounds and search options. IsValidImageStream filters candidate image streams by null,
 * size limits and barcode content before they become image signatures.
 */
using System.Drawing;
using System.IO;

internal sealed class ImageMatcher
{
    /// <summary>
    /// Page number, options, name key, text with its implementation, and bounds are set in that
    /// order on a new TextSignature.
    /// </summary>
    internal static GalnoRas.Signature.Domain.TextSignature CreateTextSignature(string text, GalnoRas.Signature.Options.TextSearchOptions options, GalnoRas.Signature.Domain.TextSignatureImplementation implementation, int pageNumber, Rectangle bounds, string nameKey)
    {
        GalnoRas.Signature.Domain.TextSignature signature = new GalnoRas.Signature.Domain.TextSignature();
        signature.SetPageNumber(new int?(pageNumber));
        signature.SetSearchOptions(options);
        signature.SetNameKey(nameKey);
        signature.SetTextAndImplementation(text, implementation);
        signature.ApplyBounds(bounds);
        return signature;
    }

    internal static GalnoRas.Signature.Domain.ImageSignature CreateImageSignature(int pageNumber, Rectangle bounds, Stream content, GalnoRas.Signature.Options.ImageSearchOptions options, GalnoRas.Signature.Domain.FileType fileType)
    {
        GalnoRas.Signature.Domain.ImageSignature signature = new GalnoRas.Signature.Domain.ImageSignature();
        signature.SetPageNumber(new int?(pageNumber));
        signature.ApplyBounds(bounds);
        // A null stream records size 0; otherwise Length is cast to int.
        signature.SetSize(content != null ? (int) content.Length : 0);
        signature.SetSearchOptions(options);
        signature.LoadFromStream(fileType, options.ReturnContent, content, options.ReturnContentType);
        return signature;
    }

    /// <summary>
    /// Accepts a stream only if it is non-null, within the size bounds and free of barcodes; a
    /// bound of 0 turns that bound off. With MinContentSize 100, MaxContentSize 0 and a 50-byte
    /// stream, the result is false.
    /// </summary>
    internal static bool IsValidImageStream(Stream content, GalnoRas.Signature.Options.ImageSearchOptions options)
    {
        bool isLargeEnough;
        if (content == null)
        {
            isLargeEnough = false;
        }
        else if (options.MinContentSize == 0)
        {
            isLargeEnough = true;
        }
        else
        {
            isLargeEnough = (content.Length >= options.MinContentSize);
        }

        // Because && short-circuits, the barcode check runs only for streams that pass both size
        // tests.
        return ((isLargeEnough && ((options.MaxContentSize == 0) || !(content.Length > options.MaxContentSize))) && !BarcodeVerifier2.HasBarcode(content));
    }

    internal static GalnoRas.Signature.Domain.BaseSignature CreateBarcodeSignature(SearchContext3 context)
    {
        return new GalnoRas.Signature.Domain.BarcodeSignature(context);
    }

    internal static GalnoRas.Signature.Domain.BaseSignature CreateQrCodeSignature(SearchContext3 context)
    {
        return new GalnoRas.Signature.Domain.QrCodeSignature(context);
    }
}
