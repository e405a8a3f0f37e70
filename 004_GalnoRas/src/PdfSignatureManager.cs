/*
 * Works on the form of the document held by the operation's context: Run strips every signature
 * field, and GetSignatures describes each one.
 */
using System.Collections.Generic;
using DraneZo.Annotations;
using DraneZo.Forms;

internal sealed class PdfSignatureManager : ContextualOperation
{
    private readonly DigitalSignatureConverter _helper;

    public PdfSignatureManager(PdfMetadataHandler document)
        : base(document)
    {
        _helper = new DigitalSignatureConverter();
    }

    public override void Run()
    {
        // Deletion works on a list collected beforehand, not on the form while it is being
        // enumerated.
        foreach (var field in GetSignatureFields())
        {
            GetContext().GetValue().Form.Delete(field.FullName);
        }
    }

    public GalnoRas.Metadata.Standards.Signing.DigitalSignature[] GetSignatures()
    {
        var signatures = new List<GalnoRas.Metadata.Standards.Signing.DigitalSignature>();
        List<SignatureField> signatureFields = GetSignatureFields();
        foreach (var field in signatureFields)
        {
            // A field whose extraction throws is logged as a warning and skipped, so one bad
            // signature does not lose the rest.
            try
            {
                signatures.Add(_helper.ExtractDigitalSignatureInformation(field));
            }
            catch
            {
                GalnoRas.Metadata.Logging.Logging.LogWarning("Get Pdf DigitalSignature Error");
            }
        }
        // Callers get null, not an empty array, when no signature could be read.
        if (signatures.Count > 0)
            return signatures.ToArray();
        else
            return null;
    }
    private List<SignatureField> GetSignatureFields()
    {
        List<SignatureField> signatureFields = new List<SignatureField>();
        foreach (WidgetAnnotation field in GetContext().GetValue().Form)
        {
            // Widgets that are not a SignatureField are skipped.
            var signField = field as SignatureField;
            if (signField == null)
            {
                continue;
            }
            signatureFields.Add(signField);
        }
        return signatureFields;
    }
}
