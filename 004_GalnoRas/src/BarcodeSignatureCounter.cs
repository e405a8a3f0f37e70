/*
 * Counts barcode signature pictures removed from a workbook. Each overload returns 0 unless its
 * argument is the workbook-backed type with a non-null Workbook, and otherwise adds up the counts
 * that SignaturePictureHelper reports.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class BarcodeSignatureCounter : TypeCache<BarcodeSignatureCounter>, ISizeResolver
{
    public int RemoveSignatures(SignatureOperation2 signBlock)
    {
        var count = 0;
        // The pattern match both filters the argument and binds the workbook-typed variable used
        // below.
        if (!(signBlock is WorkbookSignatureProcessor2 imageSignBlock) || imageSignBlock.Workbook == null)
        {
            return count;
        }

        {
            // Signatures are cast to BarcodeSignature as they are enumerated, so any other
            // signature type in the list makes the cast fail.
            foreach (BarcodeSignature signature in signBlock.GetDocument2().GetSignatures())
            {
                count += SignaturePictureHelper.RemovePictures<BarcodeSignatureMetaInfo>(imageSignBlock, signature);

                // Cancellation is checked only after a signature has been handled, so the current
                // signature's pictures are removed and counted before the loop stops.
                if (signBlock.GetIsCanceled())
                {
                    break;
                }
            }
        }

        return count;
    }

    public int RemoveSignatures(PreviewProcessor annot)
    {
        var count = 0;
        if (!(annot is WorkbookSheetLookup imageAnnot) || imageAnnot.Workbook == null)
        {
            return count;
        }

        // Removal here works by signature type rather than per signature, so every barcode picture
        // goes in one call.
        count += SignaturePictureHelper.RemovePictures(imageAnnot, SignatureType.Barcode);

        return count;
    }
}
