using System;

/// <summary>
/// Contains API for loading the XMP metadata.
/// </summary>
internal static class XmpPackageFactory {
    /// <summary>
    /// Loads the <see cref="SelneNo.Xmp.XmpPackage"/> by the specified name space and name.
    /// </summary>
    /// <param name="nameSpace">The name space.</param>
    /// <param name="name">The name.</param>
    /// <param name="isStrictUri">If set to <c>true</c> [is strict URI].</param>
    /// <returns><see cref="SelneNo.Xmp.XmpPackage"/> instance.</returns>
    /// <exception cref="System.ArgumentNullException">nameSpace or name</exception>
    /// <exception cref="ArgumentException">A strict URI is required and the name is not a well-formed absolute URI.</exception>
    public static SelneNo.Xmp.XmpPackage CreateXmpPackage(
        string nameSpace,
        string name,
        bool isStrictUri)
    {
        // An empty namespace is rejected the same way as a null one, with ArgumentNullException.
        if (string.IsNullOrEmpty(nameSpace))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312830559), StringDecoder.DecodeString(312830546));
        }

        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312830474), StringDecoder.DecodeString(312830465));
        }

        // Only the name is checked as an absolute URI, and only when strict mode is requested. The
        // namespace is never validated as a URI.
        if (isStrictUri && !Uri.IsWellFormedUriString(name, UriKind.Absolute))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312830515), StringDecoder.DecodeString(312831443));
        }

        // Names are compared ordinally and case-sensitively, so any other spelling falls through
        // to the generic package at the end. Only the basic package below keeps the caller's
        // namespace and name; the other dedicated packages are built with their own defaults.
        if (name == StringDecoder.DecodeString(312825623))
        {
            return new SelneNo.Xmp.Schemas.DublinCore.DublinCorePackage();
        }

        if (name == StringDecoder.DecodeString(312825351))
        {
            return new SelneNo.Xmp.Schemas.Pdf.PdfPackage();
        }

        if (name == StringDecoder.DecodeString(312826123))
        {
            return new SelneNo.Xmp.Schemas.Photoshop.PhotoshopPackage();
        }

        if (name == StringDecoder.DecodeString(312670132))
        {
            return new SelneNo.Xmp.Schemas.Dicom.DicomPackage();
        }

        if (name == StringDecoder.DecodeString(312908771))
        {
            return new SelneNo.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage(nameSpace, name);
        }

        if (name == StringDecoder.DecodeString(312827795))
        {
            return new SelneNo.Xmp.Schemas.XmpDm.XmpDynamicMediaPackage();
        }

        if (name == StringDecoder.DecodeString(312828097))
        {
            return new SelneNo.Xmp.Schemas.XmpMm.XmpMediaManagementPackage();
        }

        if (name == StringDecoder.DecodeString(312827926))
        {
            return new SelneNo.Xmp.Schemas.XmpRm.XmpRightsManagementPackage();
        }

        if (name == StringDecoder.DecodeString(312825782))
        {
            return new GenericXmpPackage();
        }

        // Unrecognised names still produce a package that carries the caller's namespace and name,
        // so this method never returns null.
        return new SelneNo.Xmp.XmpPackage(nameSpace, name);
    }

}
