/*
 * Wraps a DICOM image as a signature container. The stream constructor loads the image, builds an
 * XMP mapper over it and adds one page adapter per DICOM page to the inherited page list. Add3
 * draws each page's matching signature image onto a reloaded copy and returns a new document that
 * shares the same XMP mapper. Save7 merges XMP entries from DICOM save options into the mapper,
 * then writes its packet with the image. Close disposes the image.
 */
using System.IO;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using SelneNo.ImageOptions;
using SelneNo.Xmp;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
internal sealed class DicomImageDocument : SignatureContainer
{
    private SelneNo.FileFormats.Dicom.DicomImage dicomImage;
    private DicomXmpMapper xmpData;
    // construct.-----------------------------------------------

    public DicomImageDocument(Stream stream)
    {
        // The image must be set first, because the mapper is built from GetDicomImage().
        SetDicomImage(new SelneNo.FileFormats.Dicom.DicomImage(stream));
        SetXmpData(new DicomXmpMapper(GetDicomImage()));

        foreach (SelneNo.FileFormats.Dicom.DicomPage page in GetDicomImage().DicomPages)
        {
            IImageFrame frame = new DicomPageAdapter(page);

            GetPages().Add(frame);
        }
    }

    /// <summary>
    /// Unlike the stream constructor, this one adds no page adapters.
    /// </summary>
    public DicomImageDocument(SelneNo.FileFormats.Dicom.DicomImage image, DicomXmpMapper xmp)
    {
        SetDicomImage(image);
        SetXmpData(xmp);
    }

    // props.---------------------------------------------------

    internal SelneNo.FileFormats.Dicom.DicomImage GetDicomImage()
    {
        return dicomImage;
    }

    internal void SetDicomImage(SelneNo.FileFormats.Dicom.DicomImage image)
    {
        dicomImage = image;
    }

    internal DicomXmpMapper GetXmpData()
    {
        return xmpData;
    }

    internal void SetXmpData(DicomXmpMapper xmp)
    {
        xmpData = xmp;
    }

    // methods.-------------------------------------------------

    public override SignatureInfo Settings()
    {
        SignatureInfo info = new SignatureInfo();

        // Each XMP entry becomes one metadata signature holding the entry's text.
        foreach (DicomXmpEntry entry in GetXmpData()?.GetEntries())
        {
            info.GetMetadataSignatures().Add(new ImageMetadataSignature((ushort)0, entry.ToString()));
        }

        return info;
    }

    public override ISignatureHost Add3(IDocumentProperties2 properties)
    {
        SignatureOperation operation = properties as SignatureOperation;

        MemoryStream stream = new MemoryStream();
        GetDicomImage().Save(stream);
        // The image is saved to memory and loaded again, so signatures are drawn on a new image
        // object rather than on this document's image.
        DicomImage image = ImageLoader4.LoadImage(stream) as DicomImage;

        for (int pageNumber = 1; pageNumber <= image.DicomPages.Length; ++pageNumber)
        {
            // Picks the first entry whose page number equals the 1-based page; a page with no
            // entry is skipped.
            Image signatureImage = properties.GetEntries().Where(e => e.PageNumber - 1 == pageNumber - 1).Select(e => e.Subimage).FirstOrDefault();

            if (signatureImage is null)
            {
                continue;
            }

            operation?.LogResult(signatureImage);

            new Graphics(image.DicomPages[pageNumber - 1]).DrawImage(signatureImage, 0, 0);
        }

        if (operation != null)
        {
            operation.LogResult(image);
        }

        // The returned document shares this mapper, so a later merge through either document
        // affects both.
        return new DicomImageDocument(image, GetXmpData());
    }

    protected override object CreateContent()
    {
        return GetDicomImage();
    }

    public override void Save7(Stream stream, SaveOptions options = null)
    {
        DicomSaveOptions dicomSaveOptions = options as DicomSaveOptions;

        if (dicomSaveOptions != null)
        {
            // Merging changes the mapper itself, so the entries stay for later saves too.
            GetXmpData()?.MergeEntries(dicomSaveOptions.XmpEntries);
        }

        XmpPacketWrapper xmpPacket = GetXmpData()?.ToXmpPacket();

        DicomOptions saveOptions = xmpPacket == null
            ? new DicomOptions()
            : new DicomOptions() { XmpData = xmpPacket };

        GetDicomImage().Save(stream, saveOptions);
    }

    public override void Close()
    {
        base.Close();
        GetDicomImage()?.Dispose();
        // Cleared after disposal, so GetDicomImage returns null from now on.
        SetDicomImage(null);
    }
}
