/*
 * Counts image signatures removed from spreadsheet workbooks. Each overload first checks that its
 * argument is the workbook-backed type and has a loaded workbook. Otherwise it removes nothing and
 * returns 0.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class SignatureCounter4 : TypeCache<SignatureCounter4>, ISizeResolver
{
    /// <summary>
    /// For each image signature in the operation's document, adds the number that RemoveSignature
    /// reports to a running total. The cancel flag is checked after each signature, so once
    /// cancellation is seen the loop stops, keeping the removals already counted.
    /// </summary>
    public int Process(SignatureOperation2 operation)
    {
        int count = 0;
        WorkbookSignatureProcessor2 processor = operation as WorkbookSignatureProcessor2;
        if (processor != null && processor.Workbook() != null)
        {
            foreach (ImageSignature signature in operation.GetDocument2().GetImageSignatures())
            {
                count += SignaturePictureHelper.RemoveSignature<ImageSignatureMetaInfo>(processor, (BaseSignature) signature);
                if (operation.GetIsCanceled())
                {
                    break;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Removes every picture of the image signature type from the workbook in a single call, and
    /// returns the number that call reports.
    /// </summary>
    public int Process(PreviewProcessor processor)
    {
        int count = 0;
        WorkbookSheetLookup lookup = processor as WorkbookSheetLookup;
        if (lookup != null && lookup.Workbook() != null)
        {
            count += SignaturePictureHelper.RemovePictures(lookup, SignatureType.Image);
        }

        return count;
    }
}
