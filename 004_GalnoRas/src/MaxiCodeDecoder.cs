/*
 * Decodes barcode text as a Mode 2 MaxiCode complex codetext with Aspose.BarCode and wraps the
 * result for signature loading, returning null when nothing decodes, when another mode comes back,
 * or when decoding throws.
 */
using System;
using Aspose.BarCode.ComplexBarcode;
using Aspose.BarCode.Generation;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class MaxiCodeDecoder : TypeCache<MaxiCodeDecoder>, ISignatureLoader
{
    public object Decode(SignatureSettings opener, string barcodeText)
    {
        object mode = null;
        try
        {
            MaxiCodeCodetext decodedCodetext = ComplexCodetextReader.TryDecodeMaxiCode(MaxiCodeMode.Mode2, barcodeText);
            if (decodedCodetext == null) return mode;

            // Switch by mode
            if (decodedCodetext.GetMode() == MaxiCodeMode.Mode2)
            {
                mode = new MaxiCodeMode2((MaxiCodeCodetextMode2)decodedCodetext);
            }
        }
        catch (Exception ex)
        {
            // The exception is logged as a warning through the settings and then swallowed, so
            // callers receive null.
            opener.LogWarningException("Error parsing complex MaxiCode text", ex);
        }
        return mode;
    }
}
