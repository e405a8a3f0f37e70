/*
 * Applies password encryption to a DraneZo document and maps between the library's Permissions
 * flags and the DraneZo permission set. Encrypt decides which Permissions value governs the
 * document, and ToPdfPermissions turns its deny flags into the allowed DraneZo set. FromPdfFlags
 * goes the other way, from an integer bit set back to deny flags.
 */
using GalnoRas.Signature.Options;
internal sealed class PdfEncryptor {
    private readonly Permissions? permission;
    private readonly string userPassword;
    private readonly string ownerPassword;
    public PdfEncryptor(Permissions? permission, string userPassword, string ownerPassword) {
        this.permission = permission;
        this.userPassword = userPassword;
        this.ownerPassword = ownerPassword;
    }
    /// <summary>
    /// A permission passed to the constructor overrides userAccessPermissions, and when neither has
    /// a value the document gets only AssembleDocument. Null passwords are passed as empty strings,
    /// and AESx256 is always used.
    /// </summary>
    public void Encrypt(global::DraneZo.Document document, Permissions? userAccessPermissions) {
        global::DraneZo.Permissions dranezo_permissions = global::DraneZo.Permissions.AssembleDocument;
        if (!this.permission.HasValue) {
            if (userAccessPermissions.HasValue) {
                dranezo_permissions = PdfEncryptor.ToPdfPermissions(userAccessPermissions);
            }
        }
        else if (this.permission.HasValue) {
            dranezo_permissions = PdfEncryptor.ToPdfPermissions(this.permission);
        }
        string text = this.userPassword ?? string.Empty;
        string text2 = this.ownerPassword ?? string.Empty;
        document.Encrypt(text, text2, dranezo_permissions, global::DraneZo.CryptoAlgorithm.AESx256);
    }
    /// <summary>
    /// Starts from all eight DraneZo flags and clears the group each deny flag covers, so
    /// DenyPrinting alone removes PrintDocument and PrintingQuality and keeps the other six. With a
    /// null argument the lifted &amp; gives null, no test matches, and every flag stays set.
    /// </summary>
    private static global::DraneZo.Permissions ToPdfPermissions(Permissions? permissions) {
        global::DraneZo.Permissions dranezo_permissions =
            global::DraneZo.Permissions.PrintDocument
            | global::DraneZo.Permissions.ModifyContent
            | global::DraneZo.Permissions.ExtractContent
            | global::DraneZo.Permissions.ModifyTextAnnotations
            | global::DraneZo.Permissions.FillForm
            | global::DraneZo.Permissions.ExtractContentWithDisabilities
            | global::DraneZo.Permissions.AssembleDocument
            | global::DraneZo.Permissions.PrintingQuality;
        if ((permissions & Permissions.DenyPrinting) == Permissions.DenyPrinting) {
            dranezo_permissions &= ~global::DraneZo.Permissions.PrintDocument;
            dranezo_permissions &= ~global::DraneZo.Permissions.PrintingQuality;
        }
        if ((permissions & Permissions.DenyModification) == Permissions.DenyModification) {
            dranezo_permissions &= ~global::DraneZo.Permissions.FillForm;
            dranezo_permissions &= ~global::DraneZo.Permissions.AssembleDocument;
            dranezo_permissions &= ~global::DraneZo.Permissions.ModifyTextAnnotations;
            dranezo_permissions &= ~global::DraneZo.Permissions.ModifyContent;
        }
        if ((permissions & Permissions.DenyDataExtraction) == Permissions.DenyDataExtraction) {
            dranezo_permissions &= ~global::DraneZo.Permissions.ExtractContent;
            dranezo_permissions &= ~global::DraneZo.Permissions.ExtractContentWithDisabilities;
        }
        return dranezo_permissions;
    }
    /// <summary>
    /// Starts from AllowAll and adds a deny flag when any bit of its group is clear: 4 and 2048 for
    /// printing, 256, 1024, 32 and 8 for modification, 16 and 512 for extraction. For example,
    /// 4|2048|16|512 adds only DenyModification.
    /// </summary>
    internal static Permissions FromPdfFlags(int supported_permissions) {
        Permissions permissions = Permissions.AllowAll;
        if ((supported_permissions & 4) == 0 || (supported_permissions & 2048) == 0) {
            permissions |= Permissions.DenyPrinting;
        }
        if ((supported_permissions & 256) == 0 || (supported_permissions & 1024) == 0 || (supported_permissions & 32) == 0 || (supported_permissions & 8) == 0) {
            permissions |= Permissions.DenyModification;
        }
        if ((supported_permissions & 16) == 0 || (supported_permissions & 512) == 0) {
            permissions |= Permissions.DenyDataExtraction;
        }
        return permissions;
    }
}
