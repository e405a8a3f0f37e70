/// <summary>
/// Decodes text as a Swiss QR code text with ComplexCodetextReader.TryDecodeSwissQR and wraps a
/// successful result in a SwissQR signature. Parse returns null when decoding yields null; if
/// decoding or wrapping throws, the exception is logged as a warning through the settings and null
/// is returned.
/// </summary>
internal sealed class SwissQrSignatureParser : TypeCache<SwissQrSignatureParser>, ISignatureLoader
{
    public object Parse(global::GalnoRas.Signature.SignatureSettings settings, string text)
    {
        global::Aspose.BarCode.ComplexBarcode.SwissQRCodetext codetext = default;
        object result = null;
        try
        {
            global::Aspose.BarCode.ComplexBarcode.SwissQRCodetext decoded = global::Aspose.BarCode.ComplexBarcode.ComplexCodetextReader.TryDecodeSwissQR(text);
            codetext = decoded;
            if (!(codetext is null))
            {
                global::GalnoRas.Signature.Domain.Extensions.SwissQR signature = new global::GalnoRas.Signature.Domain.Extensions.SwissQR(codetext);
                result = signature;
            }
        }
        catch (global::System.Exception exception)
        {
            settings.LogWarningException("Error parsing complex SwissQR text", exception);
        }
        return result;
    }
}
