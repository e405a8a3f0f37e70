/// <summary>
/// Chooses an XMP package for a prefix and namespace URI. A null or empty prefix or URI throws
/// ArgumentNullException. When validateUri is true, a URI that is not a well-formed absolute URI
/// throws ArgumentException. The URI is then compared by ordinal string equality against a series
/// of table strings, and the first match wins. Most matches create a fixed schema package that
/// ignores the prefix, while one builds a basic package that keeps both prefix and URI. With no
/// match, a generic XmpPackage carrying the given prefix and URI is returned.
/// </summary>
internal static class XmpPackageFactory
{
    public static SelneNo.Xmp.XmpPackage Create(string prefix, string namespaceUri, bool validateUri)
    {
        if (string.IsNullOrEmpty(prefix))
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522544617), StringTable.GetString(1522544594));
        }
        if (string.IsNullOrEmpty(namespaceUri))
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522544570), StringTable.GetString(1522544559));
        }
        if (validateUri && !System.Uri.IsWellFormedUriString(namespaceUri, System.UriKind.Absolute))
        {
            throw new System.ArgumentException(StringTable.GetString(1522544253), StringTable.GetString(1522544221));
        }
        if (namespaceUri == StringTable.GetString(1522532514))
        {
            return new SelneNo.Xmp.Schemas.DublinCore.DublinCorePackage();
        }
        if (namespaceUri == StringTable.GetString(1522533298))
        {
            return new SelneNo.Xmp.Schemas.Pdf.PdfPackage();
        }
        if (namespaceUri == StringTable.GetString(1522533046))
        {
            return new SelneNo.Xmp.Schemas.Photoshop.PhotoshopPackage();
        }
        if (namespaceUri == StringTable.GetString(1523034951))
        {
            return new SelneNo.Xmp.Schemas.Dicom.DicomPackage();
        }
        if (namespaceUri == StringTable.GetString(1522532355))
        {
            return new fwo();
        }
        if (namespaceUri == StringTable.GetString(1522546734))
        {
            return new SelneNo.Xmp.Schemas.XmpDm.XmpDynamicMediaPackage();
        }
        if (namespaceUri == StringTable.GetString(1522546040))
        {
            return new SelneNo.Xmp.Schemas.XmpMm.XmpMediaManagementPackage();
        }
        if (namespaceUri == StringTable.GetString(1522546083))
        {
            return new SelneNo.Xmp.Schemas.XmpRm.XmpRightsManagementPackage();
        }
        if (namespaceUri == StringTable.GetString(1522794271))
        {
            return new SelneNo.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage(prefix, namespaceUri);
        }
        return new SelneNo.Xmp.XmpPackage(prefix, namespaceUri);
    }
}
