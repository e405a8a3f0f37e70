/*
 * Renders converted documents, taken as PdfPageStamper, into image formats. The constructor reads
 * both resolutions from the options and fills a map from image format to rendering device.
 * Whole-document output is allowed only for TIFF. On Unix and MacOSX, RenderTiffFrames builds it
 * page by page through a SavePageInternal callback; elsewhere one LZW TiffDevice processes the
 * whole document. Single-page output picks a mapped device or a PNG fallback, re-encodes TIFF when
 * an image device produced it, and always ends with ImageConverter.ConvertImage. WorkbookOpener
 * changes workbook passwords, and Radius is a validated pair of lengths with value equality.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using DraneZo;
using DraneZo.Devices;
using FileType = GalnoRas.Conversion.FileTypes.FileType;
using ImageFileType = GalnoRas.Conversion.FileTypes.ImageFileType;

internal sealed partial class ImageConverter5 : ConversionJob
{
    private readonly Resolution _resolution;
    /// <summary>
    /// Formats missing from this map fall back to a new PngDevice in SavePageInternal.
    /// </summary>
    private readonly Dictionary<FileType, Device> deviceMap = new Dictionary<FileType, Device>();

    public ImageConverter5(ConverterOptions options)
        : base(options)
    {
        // The options must be ImageQuavaLioptions, otherwise the cast throws while the job is
        // being built.
        _resolution = new Resolution(((ImageQuavaLioptions)GetQuavaLioptions()).HorizontalResolution, ((ImageQuavaLioptions)GetQuavaLioptions()).VerticalResolution);

        deviceMap.Add(ImageFileType.Bmp, new BmpDevice(_resolution));
        deviceMap.Add(ImageFileType.Jpeg, new JpegDevice(_resolution));
        deviceMap.Add(ImageFileType.Jpg, new JpegDevice(_resolution));
        // No document exists yet, so settings are built from null here; WriteOutput builds a
        // separate TiffDevice from the document's own settings.
        deviceMap.Add(ImageFileType.Tiff, new TiffDevice(_resolution, GetTiffSettings(null)));
        deviceMap.Add(ImageFileType.Tif, new TiffDevice(_resolution, GetTiffSettings(null)));
        deviceMap.Add(ImageFileType.Gif, new GifDevice(_resolution));
    }

    /// <summary>
    /// Eight source formats and twenty image targets go to PairFileTypes. Several targets, such as
    /// Png or Webp, have no entry in deviceMap and are rendered through the PngDevice fallback.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(
        new FileType[]
        {
            PdfFileType.Pdf,
            PageDescriptionLanguageFileType.Pcl,
            PageDescriptionLanguageFileType.Ps,
            PageDescriptionLanguageFileType.Cgm,
            PageDescriptionLanguageFileType.Xps,
            PageDescriptionLanguageFileType.Oxps,
            PageDescriptionLanguageFileType.Tex,
            EBookFileType.Epub,
        },
        new FileType[]
        {
            ImageFileType.Tiff,
            ImageFileType.Tif,
            ImageFileType.Jpeg,
            ImageFileType.Jpg,
            ImageFileType.Png,
            ImageFileType.Gif,
            ImageFileType.Bmp,
            ImageFileType.Ico,
            ImageFileType.Psd,
            ImageFileType.Webp,
            ImageFileType.Jp2,
            ImageFileType.Emf,
            ImageFileType.Wmf,
            ImageFileType.Dcm,
            ImageFileType.Dicom,
            ImageFileType.Emz,
            ImageFileType.Wmz,
            ImageFileType.Tga,
            ImageFileType.Jfif,
            ImageFileType.J2k,
        });

    protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Any format other than Tif or Tiff is rejected before anything is written.
        if (GetQuavaLioptions().Format != ImageFileType.Tif && GetQuavaLioptions().Format != ImageFileType.Tiff)
        {
            throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
        }

        var platformId = Environment.OSVersion.Platform;
        if (platformId == PlatformID.Unix
            || platformId == PlatformID.MacOSX)
        {
            var imageQuavaLioptions = (ImageQuavaLioptions)GetQuavaLioptions();
            // The three-argument overload matches Action<Document, Stream, int> and becomes the
            // per-page callback. The return that follows keeps the TiffDevice path from writing to
            // the same stream a second time.
            ImageConverter.RenderTiffFrames<Document>(((PdfPageStamper)document).GetDocument(), document.PageCount(), stream, imageQuavaLioptions, new Action<Document, Stream, int>(SavePageInternal));

            return;
        }

        var pdfDocument = (PdfPageStamper)document;
        var tiffSettings = GetTiffSettings(pdfDocument.GetDocument());
        // LZW compression overrides whatever GetTiffSettings chose for this document.
        tiffSettings.Compression = CompressionType.LZW;

        var tiffDevice = new TiffDevice(_resolution, tiffSettings);
        tiffDevice.Process(pdfDocument.GetDocument(), stream);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        var pdfDocument = (PdfPageStamper)document;
        // The page is rendered in the format named by the options, not by the caller.
        SavePageInternal(pdfDocument.GetDocument(), pageNumber, GetQuavaLioptions().Format, stream);
    }

    /// <summary>
    /// Example: on Windows, Jpg takes the mapped JpegDevice and Png takes a new PngDevice. On Unix,
    /// Tif takes a PngDevice even though the map holds a TiffDevice.
    /// </summary>
    private void SavePageInternal(Document document, int pageNumber, FileType imageType, Stream outputStream)
    {
        ImageDevice imageDevice;

        var platformId = Environment.OSVersion.Platform;
        Device targetDevice;
        if (platformId == PlatformID.Unix
            || platformId == PlatformID.MacOSX)
        {
            // On Unix and MacOSX, Tiff and Tif skip the map and render through PngDevice.
            // ProcessImageDevice then re-encodes those bytes as TIFF.
            targetDevice = deviceMap.ContainsKey(imageType) && imageType != ImageFileType.Tiff && imageType != ImageFileType.Tif
                ? deviceMap[imageType] : new PngDevice(_resolution);
            imageDevice = targetDevice as ImageDevice;
        }
        else
        {
            targetDevice = deviceMap.ContainsKey(imageType) ? deviceMap[imageType] : new PngDevice(_resolution);

            imageDevice = targetDevice as ImageDevice;
        }

        // An image device renders only the requested page. A document device gets pageNumber as
        // both its first and its last page, and a device of neither kind writes nothing.
        if (imageDevice != null)
        {
            ProcessImageDevice(imageDevice, document, pageNumber, imageType, outputStream);
        }
        else
        {
            var documentDevice = targetDevice as DocumentDevice;
            documentDevice?.Process(document, pageNumber, pageNumber, outputStream);
        }

        // This runs after every page, whichever branch produced the bytes.
        ImageConverter.ConvertImage(outputStream, (ImageQuavaLioptions)GetQuavaLioptions());
    }

    private static void ProcessImageDevice(ImageDevice imageDevice, Document pdfDocument, int pageNumber, FileType imageType, Stream outputStream)
    {
        imageDevice.Process(pdfDocument.Pages[pageNumber], outputStream);

        // Reached for Tiff or Tif rendered by an image device, such as the PngDevice fallback above. The
        // rendered bytes are read back and replaced with an LZW RGBA TIFF.
        if (imageType == ImageFileType.Tiff || imageType == ImageFileType.Tif)
        {
            // Rewinding lets the loader read from the first byte. Truncation comes only after the
            // stream has gone to LoadImage, so no stale bytes trail the saved TIFF.
            outputStream.Position = 0;
            using (global::SelneNo.Image tiffImage = LoaderFactory2.LoadImage(outputStream))
            {
                outputStream.SetLength(0);

                var tiffOptions = new global::SelneNo.ImageOptions.TiffOptions(
                    global::SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgba);

                tiffImage.Save(outputStream, tiffOptions);
            }
        }
    }

    /// <summary>
    /// Reorders the callback arguments for the main overload and takes the format from the options.
    /// </summary>
    private void SavePageInternal(Document pdfDocument, Stream outputStream, int pageNumber)
    {
        SavePageInternal(pdfDocument, pageNumber, GetQuavaLioptions().Format, outputStream);
    }
}

/// <summary>
/// Each method opens the workbook through WorkbookDocument with a WorkbookLoadRequest, sets
/// Settings.Password, trims the worksheets, and returns a new stream from SaveWorkbookToStream. The
/// workbook is disposed once that stream exists.
/// </summary>
internal sealed class WorkbookOpener : IStreamWriter
{
	public Stream AddPassword(Stream stream, NamedHub request)
	{
		// The second load argument is null here, while the other two methods pass
		// request.GetName(). The new password comes from GetName here but from GetLabel in
		// UpdatePassword.
		WorkbookLoadRequest documentInfo = new WorkbookLoadRequest(request.GetPayload(), null);
		using (WorkbookDocument excelRepair = new WorkbookDocument(stream, documentInfo, true))
		{
			excelRepair.resource.Settings.Password = request.GetName();
			Aspose.Cells.Workbook loaded = excelRepair.resource;
			WorkbookTrimmer.TrimWorksheets(loaded);
			return WorkbookTrimmer.SaveWorkbookToStream(excelRepair.resource, request.GetPayload());
		}
	}

	public Stream UpdatePassword(Stream stream, LabeledHub request)
	{
		WorkbookLoadRequest documentInfo = new WorkbookLoadRequest(request.GetPayload(), request.GetName());
		using (WorkbookDocument excelRepair = new WorkbookDocument(stream, documentInfo, true))
		{
			excelRepair.resource.Settings.Password = request.GetLabel();
			Aspose.Cells.Workbook loaded = excelRepair.resource;
			WorkbookTrimmer.TrimWorksheets(loaded);
			return WorkbookTrimmer.SaveWorkbookToStream(excelRepair.resource, request.GetPayload());
		}
	}

	public Stream RemovePassword(Stream stream, DecryptRequest request)
	{
		WorkbookLoadRequest documentInfo = new WorkbookLoadRequest(request.GetPayload(), request.GetName());
		using (WorkbookDocument excelRepair = new WorkbookDocument(stream, documentInfo, true))
		{
			excelRepair.resource.Settings.Password = string.Empty;
			Aspose.Cells.Workbook loaded = excelRepair.resource;
			WorkbookTrimmer.TrimWorksheets(loaded);
			return WorkbookTrimmer.SaveWorkbookToStream(excelRepair.resource, request.GetPayload());
		}
	}

	public bool IsPasswordSet(Stream stream, DocumentFormat format)
	{
		// The answer is only the encryption flag from the library's file-format detection on the
		// stream.
		return Aspose.Cells.FileFormatUtil.DetectFileFormat(stream).IsEncrypted;
	}
}

/// <summary>
/// Immutable pair of horizontal and vertical lengths, compared component by component.
/// </summary>
internal struct Radius : IEquatableText, IEquatable<IEquatableText>, IEquatable<Radius>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CssLength2 xRadius;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CssLength2 yRadius;

	private Radius(CssLength2 xRadius, CssLength2 yRadius)
	{
		this.xRadius = xRadius;
		this.yRadius = yRadius;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Radius Zero = new Radius(CssLength2.Zero, CssLength2.Zero);

	public CssLength2 GetXRadius()
	{
		return xRadius;
	}

	public CssLength2 GetYRadius()
	{
		return yRadius;
	}

	/// <summary>
	/// True only when both lengths are zero; a non-zero x skips the y check.
	/// </summary>
	public bool HashKey()
	{
		if (xRadius.IsZero())
		{
			return yRadius.IsZero();
		}
		return false;
	}

	public override string ToString()
	{
		// Components are joined by a single space, x first.
		return xRadius.ToString() + " " + yRadius.ToString();
	}

	public bool Equals(Radius obj)
	{
		if (xRadius.Equals(obj.xRadius))
		{
			return yRadius.Equals(obj.yRadius);
		}
		return false;
	}

	/// <summary>
	/// Null and non-Radius values compare unequal; a Radius is compared by both components.
	/// </summary>
	public bool Equals(IEquatableText other)
	{
		if (other != null)
		{
			if (other is Radius)
			{
				return Equals((Radius)other);
			}
			return false;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj != null)
		{
			if (obj is Radius)
			{
				return Equals((Radius)obj);
			}
			return false;
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 before the XOR separates swapped components. With hashes x=1 and y=2
		// the result is 399, while x=2 and y=1 gives 795.
		return (xRadius.GetHashCode() * 397) ^ yRadius.GetHashCode();
	}

	/// <summary>
	/// Both operators delegate to Equals(Radius), so they agree with the component-wise comparison.
	/// </summary>
	public static bool operator ==(Radius left, Radius right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(Radius left, Radius right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Checks run in a fixed order (x unitless, y unitless, x negative, y negative), and the first
	/// failure throws with that parameter's name. Only this method and Zero reach the unchecked
	/// private constructor.
	/// </summary>
	public static Radius Create(CssLength2 xRadius, CssLength2 yRadius)
	{
		if (xRadius.IsUnitlessNonZero())
		{
			throw new ArgumentOutOfRangeException("xRadius", xRadius, "x-radius cannot be a unitless non-zero value");
		}
		if (yRadius.IsUnitlessNonZero())
		{
			throw new ArgumentOutOfRangeException("yRadius", yRadius, "y-radius cannot be a unitless non-zero value");
		}
		if (xRadius.IsNegative())
		{
			throw new ArgumentOutOfRangeException("xRadius", xRadius, "x-radius cannot be a negative value");
		}
		if (yRadius.IsNegative())
		{
			throw new ArgumentOutOfRangeException("yRadius", yRadius, "y-radius cannot be a negative value");
		}
		return new Radius(xRadius, yRadius);
	}
}
