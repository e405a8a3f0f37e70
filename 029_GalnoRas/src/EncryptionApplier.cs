/*
 * Encrypts a DraneZo document using the viewer's Security options. ApplyPages turns the viewer's
 * deny flags into a PDF permission set, replaces null passwords with empty strings and calls
 * Encrypt with the AESx128 algorithm. The Security object is captured once in the constructor and
 * read again on every call.
 */
using System;
using GalnoRas.Viewer.Options;
using PdfPermissions = DraneZo.Permissions;
using ViewerPermissions = GalnoRas.Viewer.Options.Permissions;

internal sealed class EncryptionApplier : IPdfPageProcessor
{
    private readonly Security security;

    public EncryptionApplier(Security security)
    {
        // Null is rejected here because ApplyPages dereferences security on every call.
        if (security == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678701326));
        }
        this.security = security;
    }

    public void ApplyPages(int[] pages, DraneZo.Document document)
    {
        // Permissions and passwords are read at each call, so changes made to the Security object
        // after construction take effect on the next ApplyPages.
        PdfPermissions permissions = ToPdfPermissions(security.Permissions);
        string userPassword = security.DocumentOpenPassword == null ? string.Empty : security.DocumentOpenPassword;
        string ownerPassword = security.PermissionsPassword == null ? string.Empty : security.PermissionsPassword;
        document.Encrypt(userPassword, ownerPassword, permissions, DraneZo.CryptoAlgorithm.AESx128);
    }

    private PdfPermissions ToPdfPermissions(ViewerPermissions permissions)
    {
        // Starts with all eight permissions granted and clears one group for each deny flag that
        // is set. Each test requires every bit of its flag. Example: DenyPrinting plus
        // DenyDataExtraction leaves ModifyContent, ModifyTextAnnotations, FillForm and
        // AssembleDocument.
        PdfPermissions result = PdfPermissions.PrintDocument
                                | PdfPermissions.ModifyContent
                                | PdfPermissions.ExtractContent
                                | PdfPermissions.ModifyTextAnnotations
                                | PdfPermissions.FillForm
                                | PdfPermissions.ExtractContentWithDisabilities
                                | PdfPermissions.AssembleDocument
                                | PdfPermissions.PrintingQuality;

        if ((permissions & ViewerPermissions.DenyPrinting) == ViewerPermissions.DenyPrinting)
        {
            result &= ~PdfPermissions.PrintDocument;
            result &= ~PdfPermissions.PrintingQuality;
        }
        if ((permissions & ViewerPermissions.DenyModification) == ViewerPermissions.DenyModification)
        {
            result &= ~PdfPermissions.FillForm;
            result &= ~PdfPermissions.AssembleDocument;
            result &= ~PdfPermissions.ModifyTextAnnotations;
            result &= ~PdfPermissions.ModifyContent;
        }
        if ((permissions & ViewerPermissions.DenyDataExtraction) == ViewerPermissions.DenyDataExtraction)
        {
            result &= ~PdfPermissions.ExtractContent;
            result &= ~PdfPermissions.ExtractContentWithDisabilities;
        }
        return result;
    }
}
