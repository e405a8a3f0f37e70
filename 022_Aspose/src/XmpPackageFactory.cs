/*
 * Builds an XmpPackage for a prefix and a namespace URI after checking both. A null or empty
 * prefix or namespace throws ArgumentNullException, and with the flag set, a namespace that is not
 * a well-formed absolute URI throws ArgumentException. The namespace is then compared by exact,
 * case-sensitive equality against fixed values, and the first match wins. Most matched types take
 * no arguments, so the given prefix is dropped for them.
 */
using System;
using Aspose.PSD.Xmp;
using Aspose.PSD.Xmp.Schemas.DublinCore;
using Aspose.PSD.Xmp.Schemas.Pdf;
using Aspose.PSD.Xmp.Schemas.Photoshop;
using Aspose.PSD.Xmp.Schemas.XmpBaseSchema;
using Aspose.PSD.Xmp.Schemas.XmpDm;
using Aspose.PSD.Xmp.Schemas.XmpMm;
using Aspose.PSD.Xmp.Schemas.XmpRm;

/// <summary>
/// Creates XMP packages for known namespaces.
/// </summary>
internal static class XmpPackageFactory
{
    public static XmpPackage CreatePackage(string strPrefix, string strNamespace, bool flagIsUriValidCheckEnabled)
    {
        if (string.IsNullOrEmpty(strPrefix))
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109719416), StringTable.DecodeString(2109719399));
        }

        if (string.IsNullOrEmpty(strNamespace))
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109719183), StringTable.DecodeString(2109719226));
        }

        // This check runs after the emptiness checks, so an empty namespace always gets
        // ArgumentNullException, whatever the flag.
        if (flagIsUriValidCheckEnabled && !Uri.IsWellFormedUriString(strNamespace, UriKind.Absolute))
        {
            throw new ArgumentException(StringTable.DecodeString(2109719236), StringTable.DecodeString(2109719268));
        }

        if (strNamespace == StringTable.DecodeString(2109733026))
        {
            return new DublinCorePackage();
        }

        if (strNamespace == StringTable.DecodeString(2109734840))
        {
            return new PdfPackage();
        }

        if (strNamespace == StringTable.DecodeString(2109734580))
        {
            return new PhotoshopPackage();
        }

        if (strNamespace == StringTable.DecodeString(2109731146))
        {
            return new XmpDynamicMediaPackage();
        }

        if (strNamespace == StringTable.DecodeString(2109732376))
        {
            return new XmpMediaManagementPackage();
        }

        if (strNamespace == StringTable.DecodeString(2109732289))
        {
            return new XmpRightsManagementPackage();
        }

        if (strNamespace == StringTable.DecodeString(2109635481))
        {
            // This match, unlike the others, keeps the caller's prefix and namespace.
            return new XmpBasicPackage(strPrefix, strNamespace);
        }

        if (strNamespace == StringTable.DecodeString(2109641389))
        {
            return new Base64XmpPackage();
        }

        // Any other namespace, including one differing only in case, gets a generic package that
        // keeps both arguments.
        return new XmpPackage(strPrefix, strNamespace);
    }
}
