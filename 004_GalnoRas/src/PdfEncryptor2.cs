/*
 * Encrypts a document with AES-128, using the open and permissions passwords from a viewer
 * security options object and a permission set derived from its deny flags. OptimizeDocument
 * converts the options' permissions first, then passes the passwords and flags to the document's
 * Encrypt call. The conversion starts from a full set of permissions and removes a group for each
 * deny flag that is set.
 */
using System;

using DraneZo;

using CryptoAlgorithm = DraneZo.CryptoAlgorithm;
using Permissions = GalnoRas.Viewer.Options.Permissions;

internal sealed class PdfEncryptor2 : IPageReorderer
{
    private readonly GalnoRas.Viewer.Options.Security security;

    public PdfEncryptor2(GalnoRas.Viewer.Options.Security security)
    {
        // The options are read on every OptimizeDocument call, so a null value is rejected at
        // construction.
        if (security == null)
        {
            throw new ArgumentNullException("security");
        }

        this.security = security;
    }

    public void OptimizeDocument(int[] pageNumbers, Document document)
    {
        DraneZo.Permissions permissions;

        permissions = this.ToAsposePermissions(this.security.Permissions);

        // Null passwords become empty strings before they reach Encrypt.
        string openPassword = this.security.DocumentOpenPassword == null ? string.Empty : this.security.DocumentOpenPassword;
        string permissionsPassword = this.security.PermissionsPassword == null ? string.Empty : this.security.PermissionsPassword;

        document.Encrypt(openPassword, permissionsPassword, permissions, CryptoAlgorithm.AESx128);
    }

    private DraneZo.Permissions ToAsposePermissions(Permissions permissions)
    {
        const DraneZo.Permissions all = DraneZo.Permissions.PrintDocument | DraneZo.Permissions.ModifyContent
                                           | DraneZo.Permissions.ExtractContent | DraneZo.Permissions.ModifyTextAnnotations
                                           | DraneZo.Permissions.FillForm | DraneZo.Permissions.ExtractContentWithDisabilities
                                           | DraneZo.Permissions.AssembleDocument | DraneZo.Permissions.PrintingQuality;

        var result = all;
        {
            // Each deny flag is tested on its own, so several combine: DenyPrinting with
            // DenyDataExtraction leaves only ModifyContent, ModifyTextAnnotations, FillForm and
            // AssembleDocument.
            if ((Permissions.DenyPrinting & permissions) == Permissions.DenyPrinting)
            {
                result &= ~DraneZo.Permissions.PrintDocument;
                result &= ~DraneZo.Permissions.PrintingQuality;
            }

            // Denying modification also clears form filling, page assembly and annotation editing,
            // not only content changes.
            if ((Permissions.DenyModification & permissions) == Permissions.DenyModification)
            {
                result &= ~DraneZo.Permissions.FillForm;
                result &= ~DraneZo.Permissions.AssembleDocument;
                result &= ~DraneZo.Permissions.ModifyTextAnnotations;
                result &= ~DraneZo.Permissions.ModifyContent;
            }

            if ((Permissions.DenyDataExtraction & permissions) == Permissions.DenyDataExtraction)
            {
                result &= ~DraneZo.Permissions.ExtractContent;
                result &= ~DraneZo.Permissions.ExtractContentWithDisabilities;
            }
        }

        // With no deny flag set, the full set built above is returned unchanged.
        return result;
    }
}
