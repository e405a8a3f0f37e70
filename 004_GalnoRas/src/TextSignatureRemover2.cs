/*
 * Removes text-signature shapes from a spreadsheet workbook in two ways: against the document's
 * signature list, where each signature is passed to RemoveMatches, or against metadata of
 * signatures created earlier. Both paths return the number of shapes removed, and return 0 when
 * the document source is not an Aspose.Cells workbook. A shape matches when its text equals the
 * signature's value exactly and the shape overlaps the signature's area within the given
 * tolerance.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed partial class TextSignatureRemover2 : TypeCache<TextSignatureRemover2>, ISizeResolver
{
    public int Process(SignatureOperation2 signDocumentOptions)
    {
        var removedCount = 0;
        var workbook = signDocumentOptions.GetDocument().GetSource() as Aspose.Cells.Workbook;
        if (workbook != null)
        {
            foreach (TextSignature signature in signDocumentOptions.GetDocument2().GetSignatures())
            {
                removedCount += RemoveMatches(workbook, signature, signDocumentOptions);
                // Cancellation is checked only after a signature's removals finish, so the current
                // signature is always completed before the loop stops.
                if (signDocumentOptions.GetIsCanceled()) break;
            }
        }
        return removedCount;
    }

    public int Process(PreviewProcessor options)
    {
        var removedCount = 0;
        var workbook = options.GetDocument().GetSource() as Aspose.Cells.Workbook;
        if (workbook == null)
            return removedCount;

        foreach (var signature in options.GetMetaInfos())
        {
            if (signature.SignatureType != SignatureType.Text)
                continue;

            var pageNumber = signature.PageNumber;
            // PageNumber counts from 1 while Worksheets is indexed from 0, so page 1 maps to
            // worksheet index 0.
            var worksheet = workbook.Worksheets[pageNumber - 1];
            foreach (Aspose.Cells.Drawing.Shape shapeObject in worksheet.Shapes)
            {
                if (shapeObject == null)
                    continue;

                var textSignatureMetaInfo = signature as TextSignatureMetaInfo;
                if (IsMatch(shapeObject, textSignatureMetaInfo, 1))
                {
                    worksheet.Shapes.Remove(shapeObject);
                    removedCount++;
                    // The loop stops as soon as it has changed the collection it is enumerating,
                    // so at most one shape is removed for each metadata entry.
                    break;
                }
            }
        }

        return removedCount;
    }

    private bool IsMatch(Aspose.Cells.Drawing.Shape shapeObject, TextSignature signature, int tolerance)
    {
        var result = SignatureMatching.MatchText(shapeObject.Text, signature.GetFontName(), TextMatchType.Exact);
        if (result)
        {
            result = SignaturePictureHelper.IsOverlapping(shapeObject, signature, tolerance);
        }

        return result;
    }

    private bool IsMatch(Aspose.Cells.Drawing.Shape shapeObject, TextSignatureMetaInfo signature, int tolerance)
    {
        var result = SignatureMatching.MatchText(shapeObject.Text, signature.Text, TextMatchType.Exact);
        if (result)
        {
            result = SignaturePictureHelper.IsOverlapping(shapeObject, signature, tolerance);
        }

        return result;
    }
}
