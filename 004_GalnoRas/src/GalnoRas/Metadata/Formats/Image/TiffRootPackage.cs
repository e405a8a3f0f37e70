/*
 * Root metadata package for a TIFF stream. The constructor registers XMP, EXIF and IPTC handlers
 * with the preview data, plus property factories under the keys "Xmp", "Exif" and "Iptc". The
 * typed package properties read values back under those same keys. It reports the TIFF format, its
 * MIME type and the byte order given at construction. Previews and page lists both come from the
 * image returned by the image loader.
 */
using System.IO;
using SelneNo.FileFormats.Tiff;

namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;
using Common;
using Standards.Exif;
using Standards.Iptc;
using Standards.Xmp;
using Options;

[ComVisible(false)]
public partial class TiffRootPackage : ImageRootPackage, IXmp, IExif, IIptc
{
    private readonly ByteOrder _byteOrder;
    private readonly ICharClassifier _tagTypes;

    internal TiffRootPackage(Stream stream, ByteOrder byteOrder) : base(stream)
    {
        _tagTypes = new TiffTagTypes();
        _byteOrder = byteOrder;
        // Each cast to an interface picks which Register overload receives the handler. The XMP
        // accessor gets the raw stream, while the EXIF and IPTC handlers get the content stream.
        GetPreviewData().Register((IPackageFactory)new TiffXmpAccessor(stream));
        GetPreviewData().Register((IXmpPacketFactory)new TiffExifHandler(GetContentStream()));
        GetPreviewData().Register((IIptcPacketFactory)new IptcHandler(GetContentStream()));
        // These key strings must match the ones used by XmpPackage, ExifPackage and IptcPackage,
        // or those getters read nothing.
        AddPropertyFactory("Xmp", CreateXmpPackage, false);
        AddPropertyFactory("Exif", CreateExifPackage, false);
        AddPropertyFactory("Iptc", CreateIptcPackage, false);
    }

    public XmpPacketWrapper XmpPackage
    {
        get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
    }

    public ExifPackage ExifPackage
    {
        get { return GetValue("Exif").ToClass<ExifPackage>(); }
    }

    public IptcRecordSet IptcPackage
    {
        get { return GetValue("Iptc").ToClass<IptcRecordSet>(); }
    }

    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Tiff;
    }

    internal override string GetMimeType()
    {
        return "image/tiff";
    }

    internal override ByteOrder GetByteOrder()
    {
        return _byteOrder;
    }

    internal override PreviewGenerator4 GeneratePreview(PreviewOptions loadOptions)
    {
        // This cast assumes the loader yields a TiffImage and throws InvalidCastException
        // otherwise.
        TiffImage image = (TiffImage)GetImageLoader().GetImage();
        return new TiffFrameRenderer(loadOptions, image);
    }

    internal override ReadOnlyList<PageInfo> GetPages()
    {
        ReadOnlyList<PageInfo> infos = new ReadOnlyList<PageInfo>();
        TiffImage image = (TiffImage)GetImageLoader().GetImage();
        // Each page's index is its frame position, so an image with no frames yields an empty
        // list.
        for (int i = 0; i < image.Frames.Length; i++)
        {
            TiffFrame frame = image.Frames[i];
            infos.AddItem(new PageInfo(frame.Width, frame.Height, i));
        }
        return infos;
    }
}
