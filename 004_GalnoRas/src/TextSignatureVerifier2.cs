/*
 * Verifies text signatures in worksheet shapes through Aspose.Cells. VerifyAt proceeds only when
 * the page is a Worksheet and the options are TextVerifyOptions; otherwise it returns false.
 * VerifyTextShapes returns false at once for null or empty search text. For each text box or
 * rectangle shape in turn, it matches the shape's text and gives the result the shape's bounds and
 * the native implementation. Each of these results is imported into the options, and the loop
 * stops at the first one whose Visible() is true. Verify passes a null verifier and this instance
 * to SignatureVerifier6.
 */
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Xls text signature verification.
/// </summary>
internal sealed class TextSignatureVerifier2 : TypeCache<TextSignatureVerifier2>, ISignatureVerifier
{
    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding documentInfo)
    {
        return documentInfo.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding documentInfo, int pageNumber, object page, VerifyOptions verifyOptions)
    {
        Worksheet worksheet = page as Worksheet;
        TextVerifyOptions textOptions = verifyOptions as TextVerifyOptions;
        if (worksheet != null && textOptions != null)
            return VerifyTextShapes(worksheet, textOptions);
        return false;
    }

    public bool VerifyTextShapes(Worksheet worksheet, TextVerifyOptions textOptions)
    {
        bool verified = !string.IsNullOrEmpty(textOptions.Text);
        if (verified)
        {
            verified = false;
            foreach (Shape shape in worksheet.Shapes)
            {
                if (shape.Type == AutoShapeType.TextBox || shape.Type == AutoShapeType.Rectangle)
                {
                    SignatureSettings2 task = BarcodeVerifier2.MatchText(shape.Text, textOptions.Text, textOptions.MatchType, null);
                    task.SetBoundsFromCellsShape(shape);
                    task.Implementation(TextSignatureImplementation.Native);
                    textOptions.ImportSignature(task);
                    // verified reflects only the last shape checked, so it ends true only when the
                    // loop broke on a visible result.
                    verified = task.Visible();
                    if (task.Visible())
                        break;
                }
            }
        }  
        return verified;
    }

    public bool Verify(StyleSourceBinding documentInfo, VerifyOptions verifyOptions)
    {
        IVerifier verifier = null;
        return SignatureVerifier6.Verify(verifier, this, documentInfo, verifyOptions);
    }
}
