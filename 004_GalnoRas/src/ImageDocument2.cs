/*
 * Wraps a loaded raster image so the redaction pipeline can inspect, edit, preview, rasterize and
 * save it. Load fills the image field and creates the trial limiter, so it must run before the
 * other members. EditArea consults that limiter before filling each region. Metadata flows out
 * through GetMetadata, which turns Exif properties, XMP package keys and comments into
 * RedactionMetadataItem entries. It flows back in through ChangeMetadata, which finds the same
 * target by OriginalName and KeyPrefix and writes ActualValue. Save either re-encodes the image
 * with its original options, uses the default save, or rasterizes DjVu input into a PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using SelneNo.Xmp;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;
using Color = System.Drawing.Color;
using Document = DraneZo.Document;
using FileType = GalnoRas.Redaction.FileType;
using Image = SelneNo.Image;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

internal sealed class ImageDocument2 : DocumentFormatInstance, IDisposable, IImageFormatInstance, IRasterizableDocument, IPreviewable, IMetadataAccess, IRedactor, IPaginatedDocument, IFixedFormatDocument
{

    /// <summary>
    /// Exif property names read by reflection in ReadExif, in this order. A name with no matching
    /// public property on the runtime ExifData type is skipped, so the list can name tags that a
    /// given Exif class lacks.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string[] exifPropertyNames = new[] { "GPSVersionID", "GPSLatitudeRef", "GPSLatitude", "GPSLongitudeRef", "GPSLongitude", "GPSAltitudeRef", "GPSAltitude", "GPSTimestamp", "GPSSatellites", "GPSStatus", "GPSMeasureMode", "GPSDOP", "GPSSpeedRef", "GPSSpeed", "GPSTrackRef", "GPSTrack", "GPSImgDirectionRef", "GPSImgDirection", "GPSMapDatum", "GPSDestLatitudeRef", "GPSDestLatitude", "GPSDestLongitudeRef", "GPSDestLongitude", "GPSDestBearingRef", "GPSDestBearing", "GPSDestDistanceRef", "GPSDestDistance", "GPSProcessingMethod", "GPSAreaInformation", "GPSDateStamp", "GPSDifferential", "ImageWidth", "ImageLength", "BitsPerSample", "Compression", "PhotometricInterpretation", "ImageDescription", "Make", "Model", "StripOffsets", "Orientation", "SamplesPerPixel", "RowsPerStrip", "StripByteCounts", "XResolution", "YResolution", "PlanarConfiguration", "ResolutionUnit", "TransferFunction", "Software", "DateTime", "Artist", "WhitePoint", "PrimaryChromaticities", "JPEGInterchangeFormat", "JPEGInterchangeFormatLength", "YCbCrCoefficients", "YCbCrSubSampling", "YCbCrPositioning", "ReferenceBlackWhite", "Copyright", "ExposureTime", "FNumber", "ExifIfdPointer", "ExposureProgram", "SpectralSensitivity", "GPSIfdPointer", "PhotographicSensitivity", "OECF", "SensitivityType", "StandardOutputSensitivity", "RecommendedExposureIndex", "ISOSpeed", "ISOSpeedLatitudeYYY", "ISOSpeedLatitudeZZZ", "ExifVersion", "DateTimeOriginal", "DateTimeDigitized", "ComponentsConfiguration", "CompressedBitsPerPixel", "ShutterSpeedValue", "ApertureValue", "BrightnessValue", "ExposureBiasValue", "MaxApertureValue", "SubjectDistance", "MeteringMode", "LightSource", "Flash", "FocalLength", "SubjectArea", "MakerNote", "UserComment", "SubsecTime", "SubsecTimeOriginal", "SubsecTimeDigitized", "FlashpixVersion", "ColorSpace", "PixelXDimension", "PixelYDimension", "RelatedSoundFile", "FlashEnergy", "SpatialFrequencyResponse", "FocalPlaneXResolution", "FocalPlaneYResolution", "FocalPlaneResolutionUnit", "SubjectLocation", "ExposureIndex", "SensingMethod", "FileSource", "SceneType", "CFAPattern", "CustomRendered", "ExposureMode", "WhiteBalance", "DigitalZoomRatio", "FocalLengthIn35MmFilm", "SceneCaptureType", "GainControl", "Contrast", "Saturation", "Sharpness", "DeviceSettingDescription", "SubjectDistanceRange", "ImageUniqueID", "CameraOwnerName", "BodySerialNumber", "LensSpecification", "LensMake", "LensModel", "LensSerialNumber", "Gamma" };
    /// <summary>
    /// The decoded image: set by Load, or assigned directly to a single page in LoadPages.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Image image;
    /// <summary>
    /// Created in Load from the current mode; each successful TryConsume permits one region fill in
    /// EditArea.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TrialLimiter limiter;

    /// <summary>
    /// Checks for multi-page image types that must be rasterized, such as djvu.
    /// </summary>
    /// <returns>Result of checking.</returns>
    internal override bool SupportsBinaryCheck()
    {
        // Only DjVu images answer true, and Save then routes them through Rasterize, producing a
        // PDF rather than the source format.
        return this.image != null && this.image is DjvuImage;
    }


    public void Dispose()
    {
        // Flushes the image's data stream container before disposing it; nothing happens when Load
        // never set an image.
        if (this.image != null)
        {
            ((DataStreamSupporter)this.image).DataStreamContainer.Flush();
            ((DisposableObject)this.image).Dispose();
        }
    }


    public override void Load(Stream stream)
    {
        base.Load(stream);
        // The base load runs first, then the same stream is decoded. Its Length is reported twice,
        // once to Metered and once through ReportMeteredUsage; reading Length needs a seekable
        // stream.
        this.image = ImageLoader10.LoadImageFromStream(stream);
        this.limiter = TrialLimiter.CreateForCurrentMode();
        Metered.ReportProcessedBytes(stream.Length);
        this.ReportMeteredUsage(stream.Length);
    }


    public override void Save(Stream stream)
    {
        // DjVu goes to a PDF. Other formats reuse the options the image was decoded with when
        // these can be recovered.
        if (this.SupportsBinaryCheck())
        {
            // Rasterize image.
            this.Rasterize(stream);
        }
        else
        {
            // Try to extract the initial image options.
            ImageOptionsBase imageOptions = this.image.GetOriginalOptions();
            // Multipage images take the default save even when original options exist.
            if (imageOptions != null && !(this.image is IMultipageImage))
            {
                // Save image keeping initial options.
                this.image.Save(stream, imageOptions);
            }
            else
            {
                // Fall back to default saving behavior.
                ((DataStreamSupporter)this.image).Save(stream);
            }
        }

        // Length counts every byte in the stream, including any it held before Save began writing.
        Metered.ReportProcessedBytes(stream.Length);
    }
    Stream IRedactor.OpenStream()
    {
        // Returns a new MemoryStream rewound to 0 holding a PNG encoding of the image; the caller
        // owns and disposes it.
        return this.ToPngStream(this.image);
    }


    RedactionResult IRedactor.RedactRegions(Rectangle[] a, Color b)
    {
        try
        {
            // Regions are filled in array order, and the loop stops at the first Failed result,
            // leaving earlier regions filled. For three rectangles where the second fails, the
            // first stays filled, the third is untouched, and that failure is returned. Skipped
            // results from the limiter do not stop the loop, and the method still ends with
            // Successful.
            foreach (var r in a)
            {
                var result = this.EditArea(r.Location, new RegionReplacementOptions(b, r.Size));
                if (result.Status == RedactionStatus.Failed)
                {
                    return result;
                }
            }

            return RedactionResult.Successful();
        }
        catch (Exception ex)
        {
            // EditArea catches its own exceptions, so this catches only errors from iterating or
            // building the options; the full exception text goes into the Failed message.
            return RedactionResult.Failed(string.Format("Failed to edit the embedded image: {0}", ex.ToString()));
        }
    }


    public RedactionResult EditArea(Point a, RegionReplacementOptions b)
    {
        Point location = a;
        try
        {
            // Each call consumes one Image unit before filling. When the limiter refuses, the
            // image is left unchanged and the trial message comes back as Skipped. The fill starts
            // at location, and its size and colour come from the options.
            if (this.limiter.TryConsume(LicenseLevel2.Image))
            {
                EmbeddedImageRedactor.FillRegion(this.image, location, b);
                return RedactionResult.Successful();
            }

            return RedactionResult.Skipped(this.limiter.GetTrialMessage());
        }
        catch (Exception ex)
        {
            return RedactionResult.Failed(ex.ToString());
        }
    }


    public void Rasterize(Stream stream)
    {
        // Default rasterization options are used when the caller supplies none.
        RasterizationOptions options = new RasterizationOptions();
        this.Rasterize(stream, options);
    }
    // Rasterize the image into PDF containing the rasterized pages
    public void Rasterize(Stream stream, RasterizationOptions options)
    {
        using (var document = PdfDocumentFactory.CreateDocument())
        {
            // Each page of a multipage image, or else the single image, is PNG-encoded and placed
            // on its own new PDF page, in page order.
            if (this.image is IMultipageImage imageToSave)
            {
                Image[] pages = imageToSave.Pages;

                foreach (Image page in pages)
                {
                    this.AddPage(document, page);
                }
            }
            else
            {
                this.AddPage(document, this.image);
            }

            // The document is saved with the given options inside the using block, so saving
            // finishes before the document is disposed.
            PdfRedactor.SaveWithCompliance(document, stream, options);
            Metered.ReportProcessedBytes(stream.Length);
        }
    }

    private void AddPage(Document doc, Image image)
    {
        // Appends a fresh page to the end of the document and places the image's PNG stream on it.
        PdfRedactor.AddImageToPage(doc.Pages.Add(), ToPngStream(image));
    }


    public override bool PerformBinaryCheck(Stream stream)
    {
        // Format detection rests only on whether the image library can load the stream.
        return Image.CanLoad(stream);
    }


    public IDocumentInfo GetDocumentInfo()
    {
        DocumentInfoBuilder documentInfo = new DocumentInfoBuilder();
        documentInfo.WithFormat(this.MapFileType(this.image.FileFormat));
        documentInfo.WithExtended(this.GetInputLength());

        // Pages are numbered from 1 in the order the image exposes them. A three-page TIFF yields
        // PageNumber 1, 2 and 3, each with that page's own width and height.
        if (this.image is IMultipageImage img)
        {
            for (int i = 0; i < img.Pages.Length; i++)
            {
                PageInfo page = new PageInfo();
                page.PageNumber = i + 1;
                page.Height = img.Pages[i].Height;
                page.Width = img.Pages[i].Width;
                documentInfo.Pages.Add(page);
            }
        }
        else
        {
            PageInfo page = new PageInfo();
            page.PageNumber = 1;
            page.Height = this.image.Height;
            page.Width = this.image.Width;
            documentInfo.Pages.Add(page);
        }

        return documentInfo;
    }


    public void GeneratePreview(PreviewOptions options)
    {
        // The preview renders from one PNG of the image, and the stream is disposed once
        // RenderAllPages returns.
        using (Stream stream = this.ToPngStream(this.image))
        {
            PreviewImageWriter source = new PreviewImageWriter(options, stream);
            source.RenderAllPages();
        }
    }

    private Stream ToPngStream(Image image)
    {
        MemoryStream memory = new MemoryStream();
        image.Save(memory, new PngOptions());
        // Rewinds the stream so readers start at the first PNG byte rather than where Save left
        // the position.
        memory.Seek(0, SeekOrigin.Begin);

        return memory;
    }


    internal FileType MapFileType(FileFormat a)
    {
        // Six formats are mapped here, and any other FileFormat value maps to Unknown.
        switch (a)
        {
            case FileFormat.Bmp:
                return FileType.BMP;

            case FileFormat.Gif:
                return FileType.GIF;

            case FileFormat.Jpeg:
                return FileType.JPEG;

            case FileFormat.Jpeg2000:
                return FileType.JP2;

            case FileFormat.Png:
                return FileType.PNG;

            case FileFormat.Tiff:
                return FileType.TIFF;

            default:
                return FileType.Unknown;
        }
    }


    public MetadataCollection GetMetadata()
    {
        MetadataCollection collection = new MetadataCollection();

        // Only JPEG and TIFF get Exif, read through ImageMetadataAccessor. JPEG 2000, GIF and PNG
        // contribute XMP, plus comments for JPEG 2000. Every other format yields an empty
        // collection.
        if (this.image.FileFormat == FileFormat.Jpeg || this.image.FileFormat == FileFormat.Tiff)
        {
            ImageMetadataAccessor fn = new ImageMetadataAccessor(this.image);
            // Collect all the Exif items
            collection.AddRange(this.ReadExif(fn.GetExifData()));

            // Collect all the Xmp items
            collection.AddRange(this.ReadXmp(fn.GetXmpPacket()));

            // Collect the comments if any given in a unique API style
            if (!string.IsNullOrEmpty(fn.GetComment()))
            {
                // A comment item is added only when the accessor returns non-empty text.
                this.AddComment(collection, fn.GetComment());
            }
        }
        else if (this.image.FileFormat == FileFormat.Jpeg2000)
        {
            Jpeg2000Image image = this.image as Jpeg2000Image;

            // Collect all the Xmp items
            collection.AddRange(this.ReadXmp(image.XmpData));

            // Collect the comments
            this.AddComments(collection, image.Comments);
        }
        else if (this.image.FileFormat == FileFormat.Gif)
        {
            GifImage image = this.image as GifImage;

            // Collect all the Xmp items
            collection.AddRange(this.ReadXmp(image.XmpData));
        }
        else if (this.image.FileFormat == FileFormat.Png)
        {
            PngImage image = this.image as PngImage;

            // Collect all the Xmp items
            collection.AddRange(this.ReadXmp(image.XmpData));
        }

        return collection;
    }

    /// <summary>
    /// Comments become one item under the fixed name CommentsImpl with the Comments filter.
    /// ChangeMetadata checks exactly this name and filter to send edits back to the comment API
    /// instead of Exif or XMP.
    /// </summary>
    private void AddComment(MetadataCollection collection, string comments)
    {
        RedactionMetadataItem item = new RedactionMetadataItem()
        {
            OriginalName = "CommentsImpl",
            Filter = MetadataFilters.Comments,
            IsCustom = false,
            Values = new List<string>(new[] { comments })
        };
        collection.Add("CommentsImpl", item);
    }


    private void AddComments(MetadataCollection collection, string[] comments)
    {
        if (comments != null && comments.Length > 0)
        {
            // Several comments are joined with the verbatim four-character text
            // backslash-r-backslash-n, not a line break. SplitComments uses the same separator, so
            // a and b become one string with those literal characters between them and split back
            // into two entries.
            this.AddComment(collection, string.Join(@"\r\n", comments));
        }
    }


    private MetadataCollection ReadExif(ExifData data)
    {
        MetadataCollection collection = new MetadataCollection();

        if (data != null)
        {
            Type dataType = data.GetType();
            // Iterates the fixed name list rather than the object's properties, so output order
            // follows exifPropertyNames and unlisted properties are never read.
            foreach (string propertyName in this.exifPropertyNames)
            {
                var propertyInfo = dataType.GetProperty(propertyName);
                this.AddExifProperty(collection, propertyInfo, data, propertyName);
            }
        }

        return collection;
    }
    private void AddExifProperty(MetadataCollection a, PropertyInfo property, ExifData c, string d)
    {
        // A missing property adds nothing, and so does a null value, because IsSimpleValue rejects
        // null and the array branch checks for it.
        if (property != null)
        {
            var value = property.GetValue(c, null);
            // Primitive, enum, string and TiffRational values become single-value items. Arrays
            // become one item with one string per element. Any other non-null value, such as a
            // nested object, is dropped.
            if (this.IsSimpleValue(value))
            {
                // Create a single item
                this.AddExifItem(a, d, (object)this.FormatValue(property, value));
                return;
            }

            if (value != null && property.PropertyType.IsArray)
            {
                List<string> values = new List<string>();
                foreach (var entry in value as System.Array)
                {
                    // Elements that are not simple, including nulls, format as the empty string,
                    // so the value list keeps the array's length.
                    values.Add(this.FormatValue(property, entry));
                }

                // Create array item
                this.AddExifItem(a, d, values.ToArray());
            }
        }
    }
    /// <summary>
    /// Simple here means null is excluded, and only primitives, enums, strings and the exact
    /// TiffRational type qualify; these are the types FormatValue can turn into text.
    /// </summary>
    private bool IsSimpleValue(object value)
    {
        if (value == null)
        {
            return false;
        }

        if (value.GetType().IsPrimitive)
        {
            return true;
        }

        if (value.GetType().IsEnum)
        {
            return true;
        }

        if (value is string)
        {
            return true;
        }

        if (value.GetType() == typeof(TiffRational))
        {
            return true;
        }

        return false;
    }


    private string FormatValue(PropertyInfo a, object b)
    {
        if (b is TiffRational)
        {
            // TiffRational is checked first so the string of its Value property is used rather
            // than the object's own ToString.
            return (b as TiffRational).Value.ToString();
        }

        if (this.IsSimpleValue(b))
        {
            return b.ToString();
        }

        // Non-simple values, including null, yield an empty string.
        return string.Empty;
    }


    private void AddExifItem(MetadataCollection collection, string name, object value)
    {
        // Wraps a single value as a one-element array so both overloads build items the same way.
        this.AddExifItem(collection, name, new[] { value.ToString() });
    }


    private void AddExifItem(MetadataCollection collection, string name, string[] values)
    {
        // KeyPrefix Exif is what ApplyMetadata later checks to send an edit to ApplyExif. The item
        // is stored under its DictionaryKey.
        RedactionMetadataItem item = new RedactionMetadataItem() { OriginalName = name };
        item.KeyPrefix = "Exif";
        item.Filter = MetadataFilters.None;
        item.IsCustom = false;
        item.Values = new List<string>(values);
        collection.Add(item.DictionaryKey, item);
    }


    private void ApplyExif(RedactionMetadataItem a, ExifData b)
    {
        // The property is found again by OriginalName, so an item naming no property is ignored.
        // Enum properties parse ActualValue as a name or number, and an empty value is treated as
        // "0". Enum.Parse throws on an unknown name, which ChangeMetadata turns into Failed.
        var prop = b.GetType().GetProperty(a.OriginalName);
        if (prop != null)
        {
            if (!prop.PropertyType.IsEnum)
            {
                prop.SetValue(b, this.ConvertValue(prop.PropertyType, a), null);
                return;
            }

            prop.SetValue(b, Enum.Parse(prop.PropertyType, !string.IsNullOrEmpty(a.ActualValue) ? a.ActualValue : "0"), null);
        }
    }


    private object ConvertValue(Type type, RedactionMetadataItem item)
    {
        // Arrays convert element by element. Each entry in Values is wrapped in a temporary
        // single-value item and converted recursively to the element type. For a ushort[]
        // property, Values "1" and "2" give a two-element ushort array.
        if (type.IsArray)
        {
            // Handle types of array.
            Type testarray_type = type.GetElementType();
            Array testarray_result = Array.CreateInstance(testarray_type, item.Values.Count);
            for (int i = 0; i < item.Values.Count; i++)
            {
                int check_i = i;
                var newItem = new RedactionMetadataItem { Values = new List<string>() };
                newItem.Values.Add(item.Values[i].ToString());
                testarray_result.SetValue(this.ConvertValue(testarray_type, newItem), check_i);
            }

            return testarray_result;
        }

        if (type == typeof(short) || type == typeof(int) || type == typeof(long) ||
            type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong))
        {
            // Integer types are parsed and then passed through Convert.ChangeType, which throws
            // OverflowException when the value does not fit, such as -1 for ushort.
            return Convert.ChangeType(item.ParseInt(), type);
        }

        if (type == typeof(byte) || type == typeof(sbyte))
        {
            return Convert.ChangeType(item.ParseByte(), type);
        }

        if (type == typeof(bool))
        {
            return item.ParseBool();
        }

        if (type == typeof(System.DateTime))
        {
            return item.ParseDateTime();
        }

        if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
        {
            return Convert.ChangeType(item.ParseDouble(), type);
        }

        if (type == typeof(TiffRational))
        {
            // Rationals are rebuilt by approximating the parsed double, so an edited rational need
            // not keep its earlier numerator and denominator.
            return TiffRational.ApproximateFraction((double)Convert.ChangeType(item.ParseDouble(), typeof(double)));
        }

        // Any other property type, such as string, takes ActualValue unchanged.
        return item.ActualValue;
    }


    private MetadataCollection ReadXmp(XmpPacketWrapper source)
    {
        MetadataCollection collection = new MetadataCollection();

        if (source != null)
        {
            // Every key of every package becomes one item. StoredValue keeps the key part returned
            // by MetadataFilterMap.SplitKeyValue, and the filter is looked up per key.
            if (source.PackagesCount > 0)
            {
                foreach (XmpPackage package in source.Packages)
                {
                    foreach (string key in package.Keys)
                    {
                        RedactionMetadataItem item = new RedactionMetadataItem();
                        item.OriginalName = key;
                        item.KeyPrefix = "Xmp";
                        item.StoredValue = MetadataFilterMap.SplitKeyValue(key).Key;
                        item.Filter = MetadataFilterMap.GetMetadataFilter(key);
                        item.IsCustom = false;
                        item.Values = new List<string>(new[] { package[key].ToString() });

                        collection.Add(item.DictionaryKey, item);
                    }
                }
            }
        }

        return collection;
    }


    /// <summary>
    /// Writes ActualValue into each package that already contains the key; a key absent from all
    /// packages is not added.
    /// </summary>
    private void ApplyXmp(RedactionMetadataItem item, XmpPacketWrapper packages)
    {
        for (int i = 0; i < packages.Packages.Length; i++)
        {
            var package = packages.Packages[i];
            if (package.ContainsKey(item.OriginalName))
            {
                package[item.OriginalName] = item.ActualValue;
            }
        }
    }


    public void ApplyMetadata(RedactionMetadataItem item, ImageMetadataAccessor image)
    {
        // Items are routed by KeyPrefix, so any prefix other than Xmp or Exif changes nothing.
        if (item.KeyPrefix == "Xmp")
        {
            this.ApplyXmp(item, image.GetXmpPacket());
            // After an XMP write, the accessor's XMP update flag is set if it is not already set.
            if (!image.GetUpdateXmpData())
            {
                image.SetUpdateXmpData(true);
            }
        }
        else if (item.KeyPrefix == "Exif")
        {
            this.ApplyExif(item, image.GetExifData());
        }
    }
    public RedactionResult ChangeMetadata(MetadataItem a)
    {
        try
        {
            RedactionMetadataItem current = a as RedactionMetadataItem;
            if (this.image.FileFormat == FileFormat.Jpeg || this.image.FileFormat == FileFormat.Tiff)
            {
                var image = new ImageMetadataAccessor(this.image);
                // The comment item is recognised by both its Comments filter and the CommentsImpl
                // name set in AddComment. Every other item goes to ApplyMetadata, which routes it
                // by KeyPrefix.
                if (current.Filter == MetadataFilters.Comments &&
                    current.OriginalName == "CommentsImpl")
                {
                    image.SetComment(current.ActualValue);
                }
                else
                {
                    this.ApplyMetadata(current, image);
                }
            }
            else if (this.image.FileFormat == FileFormat.Jpeg2000)
            {
                // For JPEG 2000, the joined comment text is split back on the literal separator.
                // Other items always go to XMP, whatever their KeyPrefix.
                if (current.Filter == MetadataFilters.Comments &&
                    current.OriginalName == "CommentsImpl")
                {
                    (this.image as Jpeg2000Image).Comments = this.SplitComments(current.ActualValue);
                }
                else
                {
                    // Update Xmp
                    var image = new ImageXmpAccessor(this.image);
                    this.ApplyXmp(current, image.GetXmpPacket());
                    if (!image.GetUpdateFlag())
                    {
                        image.SetUpdateFlag(true);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception, including a failed parse or conversion, becomes a Failed result
            // carrying the full exception text.
            return RedactionResult.Failed(ex.ToString());
        }

        return RedactionResult.Successful();
    }

    private string[] SplitComments(string source)
    {
        if (!string.IsNullOrEmpty(source))
        {
            // Empty pieces are dropped, so a trailing separator adds no blank comment; null or
            // empty input gives an empty array.
            return source.Split(new[] { @"\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        return new string[0];
    }


    /// <summary>
    /// Every filter must match. An empty filter list matches any page.
    /// </summary>
    private bool MatchesFilters(ImageSize3 a, ReplacementOptions b)
    {
        foreach (RedactionFilter filter in b.Filters)
        {
            if (!a.Matches(filter))
            {
                return false;
            }
        }

        return true;
    }

    private IImageFormatInstance[] LoadPages(IMultipageImage multipageImage, RedactionFilter[] filters)
    {
        List<ImageDocument2> instances = new List<ImageDocument2>();
        for (int i = 0; i < multipageImage.PageCount; i++)
        {
            Image page = multipageImage.Pages[i];
            // The page index is zero-based and passed with the page count. Each matching page gets
            // its own ImageDocument2 that holds a reference to that page object.
            if (this.MatchesFilters(new ImageSize3(i, multipageImage.PageCount, page), ReplacementOptions.CreateWithFilters(filters)))
            {
                instances.Add(new ImageDocument2() { image = page });
            }
        }

        IImageFormatInstance[] instancesArray = instances.ToArray();
        return instancesArray;
    }


    public IImageFormatInstance[] LoadImages(RedactionFilter[] filters)
    {
        // Returns this instance alone, and the filters are not consulted.
        return new IImageFormatInstance[] { this };
    }


    public RedactionResult RedactAnnotation(System.Text.RegularExpressions.Regex expression, ReplacementOptions options)
    {
        // Annotation redaction always reports Skipped for images.
        return RedactionResult.Skipped("Unsupported");
    }
}
