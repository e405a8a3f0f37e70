/*
 * Decodes complex HIBC LIC codetext with the Aspose barcode reader and maps it to a primary, a
 * secondary-and-additional or a combined data object. Any exception during decoding is logged as a
 * warning through the settings, and null is returned. Null is also returned when the codetext is
 * of none of the three kinds.
 */
using Aspose.BarCode.ComplexBarcode;

using GalnoRas.Signature;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class HibcLicParser : TypeCache<HibcLicParser>, ISignatureLoader
{
    public object Recognize(SignatureSettings settings, string content)
    {
        HIBCLICComplexCodetext codetext = null;
        HIBCLICPrimaryDataCodetext primaryData = null;

        try
        {
            codetext = ComplexCodetextReader.TryDecodeHIBCLIC(content);
            
            if(codetext is HIBCLICPrimaryDataCodetext)
                primaryData = (HIBCLICPrimaryDataCodetext)codetext;
            if (primaryData != null)
                return new HIBCLICPrimaryData(primaryData.Data);
            
            // The combined result is built from both decoded parts, each wrapped separately.
            if (codetext is HIBCLICSecondaryAndAdditionalDataCodetext secAdDataCodetext)
            {
                return new HIBCLICSecondaryAdditionalData(secAdDataCodetext.Data);
            }
            else if (codetext is HIBCLICCombinedCodetext combinedCodetext)
            {
                return new HIBCLICCombinedData
                {
                    PrimaryData = new HIBCLICPrimaryData(combinedCodetext.PrimaryData),
                    SecondaryAdditionalData = new HIBCLICSecondaryAdditionalData(combinedCodetext.SecondaryAndAdditionalData)
                };
            }
        }
        catch(System.Exception x)
        {
            settings.LogWarningException("Error parsing complex HIBC LIC text", x);
        }

        // Reached after a logged failure or for a codetext kind none of the branches handle.
        return null;
    }
}
