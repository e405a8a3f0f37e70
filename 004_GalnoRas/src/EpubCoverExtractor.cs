using System;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Reads the cover image bytes from an EPUB zip stream, using its parsed package document.
/// </summary>
internal sealed class EpubCoverExtractor
{
    private readonly System.Xml.XmlDocument _opfDocument;
    private readonly System.IO.Stream _epubStream;
    private readonly string _packageUri;
    private readonly ZipEntryHelper _docInfoFactory;

    /// <summary>
    /// packageUri is the folder inside the archive against which relative hrefs are resolved.
    /// </summary>
    public EpubCoverExtractor(Stream epubStream, System.Xml.XmlDocument epubPackage, string packageUri)
    {
        Guard.ThrowIfNull(epubStream, "epubStream");
        Guard.ThrowIfNull(epubPackage, "epubPackage");

        _epubStream = epubStream;
        _opfDocument = epubPackage;
        _packageUri = packageUri;

        _docInfoFactory = new ZipEntryHelper();
    }

    public byte[] GetCoverBytes()
    {
        // The first lookup takes the manifest item whose properties include cover-image. Only when that
        // fails is the meta cover hint followed by id.
        var coverItem = FindCoverItem();

        // The meta cover item information is optional, however - if the item did 
        // not specify a cover, then we attempt to find the manifest item which 
        // is descriptive directly.

        if (coverItem == null)
        {
            var path = new StringBuilder();

            // The 'content' attribute of the 'cover' element should provide a hint
            // of the item id which may be considered as the cover.

            path.Append(XmlHelpers.BuildXPathString(new[] { "http://www.idpf.org/2007/opf", "package", "http://www.idpf.org/2007/opf", "metadata" }));
            path.AppendFormat("/*[namespace-uri()='{0}' and local-name()='{1}' and @name='{2}']", "http://www.idpf.org/2007/opf", "meta", "cover");

            var coverMetaItem = this._opfDocument.DocumentElement.SelectSingleNode(path.ToString());
            if (coverMetaItem != null)
            {
                string itemID = XmlHelpers.GetAttributeValue(coverMetaItem, "content");
                if (!string.IsNullOrEmpty(itemID))
                {
                    coverItem = this.FindManifestItem(itemID);
                }
            }
        }

        if (coverItem != null)
        {
            string imagePath = XmlHelpers.GetAttributeValue(coverItem, "href");

            // Some EPUB cover items explicitly define an absolute path to the image file.
            // In this scenario, we will assert to see if the cover image is local to the
            // package - if it not we will not consider the image to be supported.

            var imageUri = new Uri(imagePath, UriKind.RelativeOrAbsolute);
            if (!imageUri.IsAbsoluteUri)
            {
                // Zip entry names use '/', so separators from Path.Combine are normalized. For
                // example, "OEBPS" and "images/cover.jpg" become "OEBPS/images/cover.jpg".
                imagePath = Path.Combine(_packageUri, XmlHelpers.UnescapeUriData(imagePath)).Replace('\\', '/');

                // The stream is rewound because it may already have been read past the start.
                this._epubStream.Seek(0, System.IO.SeekOrigin.Begin);

                using (var memStream = _docInfoFactory.ExtractEntry(this._epubStream, imagePath, false))
                {
                    if (memStream != null)
                        return memStream.ToArray();
                }
            }
        }
        // Returns null when no cover item exists, when its href is absolute, or when the entry
        // could not be extracted.
        return null;
    }

    /// <summary>
    /// Determines the xml node which defines the cover of the document.
    /// </summary>
    private XmlNode FindCoverItem()
    {
        // A null id makes FindManifestItem select by the cover-image property instead of by id.
        const string noId = null;
        var byt = FindManifestItem(noId);
        return byt;
    }

    /// <summary>
    /// Retrieves the cover reference element within the epub package.
    /// </summary>
    /// <param name="id">Optional id to target specific manifest item in source document.</param>
    /// <returns>Returns the xml node if matched, null otherwise</returns>
    private XmlNode FindManifestItem(string id)
    {
        var path = new StringBuilder();

        // Retrieve the XPath expression which may be used to select the appropriate
        // image element entitled with the 'cover-image' attribute.

        path.Append(XmlHelpers.BuildXPathString(new[] { "http://www.idpf.org/2007/opf", "package", "http://www.idpf.org/2007/opf", "manifest" }));
        // itemTag
        path.AppendFormat("/*[namespace-uri()='{0}' and local-name()='{1}' and ", "http://www.idpf.org/2007/opf", "item");

        // If directly selecting for a well-defined cover image, query the document using
        // the 'cover-image' as an attribute value of type 'properties' (well-known at time of writing).
        // Otherwise - use the unique identifier provided as a parameter to the handler.

        if (string.IsNullOrEmpty(id)) path.AppendFormat("contains(concat(' ', normalize-space(@properties), ' '), ' {0} ')]", "cover-image");
        else path.AppendFormat("@id='{0}']", id);

        // Only the first matching item is returned.
        var coverItem = this._opfDocument.DocumentElement.SelectSingleNode(path.ToString());
        return coverItem;
    }
}
