/*
 * Holds a JPEG image's size and its JpegEncodingOptions, which carry the EXIF, JFIF, comment and
 * color profiles, and writes the image as a JPEG stream. Constructors either read a path, stream
 * or other image through an ImageReader, where Init builds fresh options from the decoded frame
 * and any source JpegImage, or start from given options and size. Most accessors lock SyncRoot and
 * call HasNameMatch. WriteImage emits the start marker, metadata segments and Adobe/profile data,
 * picks the baseline, lossless or JPEG-LS writer by process mode, then the end marker. Thumbnails
 * displaced from EXIF or JFIF are queued and disposed in OnDispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// JPEG image, keeps the encoding options and the metadata that are written with the file.
/// </summary>
[Codec(MarkerKind.Jpeg)]
internal sealed partial class JpegImage : PixelBuffer3, IEncodeOptions, INodeAccessor, IImageSource
{
	/// <summary>
	/// Image height; ReadInt returns it, and Init and DrawCell overwrite it.
	/// </summary>
	[Exposed]
	private int height;
	/// <summary>
	/// Image width; Bounds returns it.
	/// </summary>
	[Exposed]
	private int width;
	/// <summary>
	/// Value reported by IsProgressive and stored by SetLocked; WriteImage chooses its mode from
	/// the options' GetSamplingFactors, not from this field.
	/// </summary>
	[Exposed]
	private bool progressive;
	/// <summary>
	/// Held for GetThumbnail and SetThumbnail.
	/// </summary>
	[Exposed]
	private PixelBuffer thumbnail;
	/// <summary>
	/// Returned by GetLevel; WriteImage uses it as the CMYK/YCCK color profile when the options
	/// hold none.
	/// </summary>
	[Exposed]
	private PixelBuffer preview;
	/// <summary>
	/// Extra segment data; when non-null WriteImage writes it through AppSegmentWriter after the
	/// comment segment.
	/// </summary>
	private byte[] payload;
	/// <summary>
	/// Thumbnails detached when EXIF or JFIF data is replaced or at dispose time; OnDispose
	/// disposes each non-null entry.
	/// </summary>
	[Exposed]
	private List<RasterImage2> disposables = new List<RasterImage2>();

	/// <summary>
	/// Initializes a new instance of the <see cref="JpegImage"/> class.
	/// </summary>
	/// <param name="sources">Source data for initializing the image.</param>
	public JpegImage(string sources)
	{
		if (sources == null) {
			throw new ArgumentNullException(StringTable.GetString(2013430218));
		}
		// Init takes the width from the reader image's Bounds() and the height from its ReadInt().
		Init(new ImageReader(sources));
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="JpegImage"/> class.
	/// </summary>
	/// <param name="sources">Source data for initializing the image.</param>
	public JpegImage(Stream sources)
	{
		if (sources == null) {
			throw new ArgumentNullException(StringTable.GetString(2013430193));
		}
		Init(new ImageReader(sources));
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="JpegImage"/> class.
	/// </summary>
	/// <param name="image">An image which is used as model for this instance.</param>
	public JpegImage(RasterImageBase image)
	{
		if (image == null) {
			throw new ArgumentNullException(StringTable.GetString(2013430180));
		}
		// Here the size comes straight from the model image: Bounds() as width, ReadInt() as
		// height.
		Init(new ImageReader(image), image.Bounds(), image.ReadInt());
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="JpegImage"/> class.
	/// </summary>
	/// <param name="width">Width of the image.</param>
	/// <param name="height">Height of the image.</param>
	public JpegImage(int width, int height) : this(new JpegEncodingOptions(), width, height)
	{
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="JpegImage"/> class.
	/// </summary>
	/// <param name="settings">Encoding options.</param>
	/// <param name="width">Width of the image.</param>
	/// <param name="height">Height of the image.</param>
	public JpegImage(JpegEncodingOptions settings, int width, int height)
	{
		// A null settings argument falls back to default options; no Host is set, so the image
		// starts with only its size.
		options = settings ?? new JpegEncodingOptions();
		this.width = width;
		this.height = height;
	}
	/// <summary>
	/// Init runs first because it replaces options with a new instance, so a color space set before
	/// it would be lost. A decoded Bgr image maps to the Rgb model.
	/// </summary>
	private JpegImage(int width, int height, ColorSpace colorType, IStreamProcessor sources)
	{
		Init(sources, width, height);
		switch (colorType) {
		case ColorSpace.Grayscale:
			options.SetColorSpace(ColorModel.Grayscale);
			break;
		case ColorSpace.Bgr:
			options.SetColorSpace(ColorModel.Rgb);
			break;
		case ColorSpace.YCbCr:
			options.SetColorSpace(ColorModel.YCbCr);
			break;
		case ColorSpace.Cmyk:
			options.SetColorSpace(ColorModel.Cmyk);
			break;
		case ColorSpace.Ycck:
			options.SetColorSpace(ColorModel.Ycck);
			break;
		default:
			// Any other color space throws, though Init has already set Host and size.
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(2013430187));
		}
	}
	[Constructor]
	private JpegImage()
	{
	}
	/// <summary>
	/// File format of the image.
	/// </summary>
	public override ImageFormat2 FileFormat {
		get { return ImageFormat2.Jpeg; }
	}
	/// <summary>
	/// Gets the encoding options.
	/// </summary>
	public JpegEncodingOptions GetInfo()
	{
		// Returns the options object itself, so changes made through it affect later writes.
		HasNameMatch(NameHelper.Passthrough(null));
		return options;
	}
	/// <summary>
	/// Bits per pixel.
	/// </summary>
	public override int BitsPerPixel {
		get {
			HasNameMatch(NameHelper.Passthrough(null));
			// Always 8 bits per component regardless of precision, so a three-component format
			// gives 24 even at 12-bit precision.
			return 8 * GetDefaultFormat().GetComponentCount();
		}
	}
	/// <summary>
	/// Gets the image comment.
	/// </summary>
	public string GetComment()
	{
		// The comment is stored as the options' description; WriteImage writes it as a comment
		// segment only when it is non-empty.
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			return options.GetDescription();
		}
	}
	/// <summary>
	/// Sets the image comment.
	/// </summary>
	public void CanLoadName(string value)
	{
		lock (SyncRoot) {
			// A null or empty value makes WriteImage skip the comment segment.
			options.SetDescription(value);
			HasNameMatch(NameHelper.Passthrough(null));
		}
	}
	/// <summary>
	/// Gets or sets the EXIF data.
	/// </summary>
	public TiffDirectory ExifData {
		get {
			lock (SyncRoot) {
				HasNameMatch(NameHelper.Passthrough(null));
				return options.Metadata;
			}
		}
		set {
			lock (SyncRoot) {
				JpegEncodingOptions current = options;
				// The old EXIF thumbnail is queued for OnDispose instead of being disposed now; if
				// options is null the new value is dropped.
				if (current != null && current.Metadata != null && current.Metadata.GetThumbnail() != null) {
					disposables.Add((RasterImage2)current.Metadata.GetThumbnail());
				}
				if (current != null) {
					current.Metadata = value;
				}
				HasNameMatch(NameHelper.Passthrough(null));
			}
		}
	}
	ClipRegion INodeAccessor.Node {
		// The node interface is the EXIF directory; the setter converts an incoming ClipRegion
		// with TiffDirectory.AsDirectory.
		get { return ExifData; }
		set { ExifData = TiffDirectory.AsDirectory(value); }
	}
	/// <summary>
	/// Height of the image.
	/// </summary>
	public override int ReadInt()
	{
		return height;
	}
	/// <summary>
	/// Gets or sets the horizontal resolution, in dots per inch.
	/// </summary>
	public override double HorizontalResolution {
		get {
			lock (SyncRoot) {
				HasNameMatch(NameHelper.Passthrough(null));
				TiffDirectory exif = ExifData;
				// EXIF wins only when both X and Y resolutions exist; otherwise the JFIF density
				// is used, or the platform default from ComputeResolution.
				if (exif != null && exif.GetXResolution() != null && exif.GetYResolution() != null) {
					return exif.GetXResolution().ToDouble();
				}
				return ComputeResolution(GetJfif(), 1);
			}
		}
		set {
			lock (SyncRoot) {
				HasNameMatch(NameHelper.Passthrough(null));
				TiffDirectory exif = ExifData;
				if (exif == null) {
					// Missing EXIF is created through the ExifData setter so it is stored in the
					// options.
					ExifData = exif = new TiffDirectory();
				}
				exif.SetResolutionUnit(ExifResolutionUnit.Inch);
				// The value is truncated in both places: 300.7 stores 300 as the Rational and as
				// the JFIF X density.
				exif.SetXResolution(new Rational((uint)value));
				JfifInfo jfif = GetJfif();
				if (jfif == null) {
					SetJfif(jfif = new JfifInfo());
				}
				jfif.SetUnits(ComponentKind.Inch);
				jfif.SetXDensity((short)value);
			}
		}
	}
	/// <summary>
	/// Gets the JFIF data.
	/// </summary>
	public JfifInfo GetJfif()
	{
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			// JFIF data lives in the options' scan script slot.
			return options.GetScanScript();
		}
	}
	/// <summary>
	/// Sets the JFIF data.
	/// </summary>
	public void SetJfif(JfifInfo value)
	{
		lock (SyncRoot) {
			// A replaced JFIF thumbnail is queued for OnDispose, as the EXIF setter does.
			if (options != null && options.GetScanScript() != null && options.GetScanScript().GetThumbnail() != null) {
				disposables.Add((RasterImage2)options.GetScanScript().GetThumbnail());
			}
			if (options != null) {
				options.SetScanScript(value);
			}
			HasNameMatch(NameHelper.Passthrough(null));
		}
	}
	/// <summary>
	/// Gets the pixel format that matches the color space and the precision of the options.
	/// </summary>
	public override ColorFormat GetDefaultFormat()
	{
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			// Precision is not checked here, so precisions other than 8 or 12 still yield a format
			// instead of the NotSupportedException WriteBaseline raises.
			return GetColorFormat(options.GetColorSpace(), options.GetPrecision(), false);
		}
	}
	/// <summary>
	/// Gets or sets the vertical resolution, in dots per inch.
	/// </summary>
	public override double VerticalResolution {
		get {
			lock (SyncRoot) {
				HasNameMatch(NameHelper.Passthrough(null));
				TiffDirectory exif = ExifData;
				// Same rule as the horizontal getter: both EXIF values must exist, otherwise JFIF
				// axis 2 (Y) is read.
				if (exif != null && exif.GetXResolution() != null && exif.GetYResolution() != null) {
					return exif.GetYResolution().ToDouble();
				}
				return ComputeResolution(GetJfif(), 2);
			}
		}
		set {
			lock (SyncRoot) {
				// Mirrors the horizontal setter for Y, including truncation, but calls
				// HasNameMatch only at the end.
				TiffDirectory exif = ExifData;
				if (exif == null) {
					ExifData = exif = new TiffDirectory();
				}
				exif.SetResolutionUnit(ExifResolutionUnit.Inch);
				exif.SetYResolution(new Rational((uint)value));
				JfifInfo jfif = GetJfif();
				if (jfif == null) {
					SetJfif(jfif = new JfifInfo());
				}
				jfif.SetUnits(ComponentKind.Inch);
				jfif.SetYDensity((short)value);
				HasNameMatch(NameHelper.Passthrough(null));
			}
		}
	}
	/// <summary>
	/// Width of the image.
	/// </summary>
	public override int Bounds()
	{
		// Bounds reports the width while ReadInt reports the height.
		return width;
	}
	public PixelBuffer GetThumbnail()
	{
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			return thumbnail;
		}
	}
	public void SetThumbnail(PixelBuffer value)
	{
		lock (SyncRoot) {
			thumbnail = value;
			HasNameMatch(NameHelper.Passthrough(null));
		}
	}
	/// <summary>
	/// Returns the preview buffer, which WriteImage also takes as a fallback CMYK/YCCK profile.
	/// </summary>
	public PixelBuffer GetLevel()
	{
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			return preview;
		}
	}
	public void SetPreview(PixelBuffer value)
	{
		lock (SyncRoot) {
			preview = value;
			HasNameMatch(NameHelper.Passthrough(null));
		}
	}
	public PixelBuffer CloneImage()
	{
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			// CloneImage and SetQuantizationTable read and write the options' downscale filter;
			// WriteImage fills it with the default RGB profile when it is null for CMYK/YCCK
			// output.
			return options.GetDownscaleFilter();
		}
	}
	public void SetQuantizationTable(PixelBuffer value)
	{
		lock (SyncRoot) {
			options.SetDownscaleFilter(value);
			HasNameMatch(NameHelper.Passthrough(null));
		}
	}
	public PixelBuffer ApplyPresets()
	{
		lock (SyncRoot) {
			HasNameMatch(NameHelper.Passthrough(null));
			// ApplyPresets and SetHuffmanTable read and write the options' upscale filter, which
			// WriteImage treats as the custom CMYK/YCCK profile.
			return options.GetUpscaleFilter();
		}
	}
	public void SetHuffmanTable(PixelBuffer value)
	{
		lock (SyncRoot) {
			options.SetUpscaleFilter(value);
			HasNameMatch(NameHelper.Passthrough(null));
		}
	}
	/// <summary>
	/// Gets a value indicating whether this instance is progressive.
	/// </summary>
	public bool IsProgressive()
	{
		HasNameMatch(NameHelper.Passthrough(null));
		return progressive;
	}
	public void SetLocked(bool value)
	{
		progressive = value;
		HasNameMatch(NameHelper.Passthrough(null));
	}
	internal override IImageSource Options {
		get { return GetInfo(); }
	}
	[Exposed]
	internal byte[] Payload {
		get { return payload; }
		set { payload = value; }
	}
	public override ImageBase GetOptionsCopy()
	{
		return ((ImageBase)GetInfo()).BuildComponents();
	}
	public override void Reset()
	{
		base.Reset();
	}
	/// <summary>
	/// Sets the horizontal and vertical resolution, in dots per inch.
	/// </summary>
	public override void SetResolution(double dpiX, double dpiY)
	{
		// Horizontal first, then vertical; each setter creates EXIF and JFIF data if missing and
		// truncates the value.
		HorizontalResolution = dpiX;
		VerticalResolution = dpiY;
		HasNameMatch(NameHelper.Passthrough(null));
	}
	protected override bool CheckLock(RasterImage2.LockKind kind)
	{
		// EXIF and XMP checks always succeed for this image; other kinds go to the base class.
		if (kind == RasterImage2.LockKind.Exif || kind == RasterImage2.LockKind.Xmp) {
			return true;
		}
		return base.CheckLock(kind);
	}
	protected override void OnDispose()
	{
		// Thumbnails still attached to EXIF and JFIF are detached and queued, then every non-null
		// queued item is disposed before the base cleanup.
		TiffDirectory exif = ExifData;
		if (exif != null && exif.GetThumbnail() != null) {
			disposables.Add((RasterImage2)exif.GetThumbnail());
			((ClipRegion)exif).SetThumbnail(null);
		}
		JfifInfo jfif = GetJfif();
		if (jfif != null && jfif.GetThumbnail() != null) {
			disposables.Add((RasterImage2)jfif.GetThumbnail());
			jfif.SetThumbnail(null);
		}
		foreach (IDisposable item in disposables) {
			if (item != null) {
				item.Dispose();
			}
		}
		base.OnDispose();
	}
	internal static byte[] BuildExifSegment(TiffDirectory exif)
	{
		// Layout: APP1 marker, 16-bit length, six-byte header, then the serialized directory; for
		// 1000 data bytes the length field is 1008.
		byte[] data = exif.ToBytes();
		// The segment length field is 16 bits and counts itself, the six-byte Exif header and the
		// padding, so 65527 data bytes plus 8 make the largest value, 65535.
		if (data.Length > 65527) {
			throw new JpegException(StringTable.GetString(2013430174));
		}
		using (DataSource output = new DataSource(new MemoryStream(), true)) {
			MarkerWriter markerWriter = new MarkerWriter(output);
			markerWriter.Write(new byte[] { 255, 225 });
			markerWriter.WriteUInt16((ushort)(data.Length + 8));
			markerWriter.Write(new byte[] { 69, 120, 105, 102, 0, 0 });
			markerWriter.Write(data);
			return output.ToArray();
		}
	}
	internal static byte[] BuildXmpSegment(MarkupDocument xmp)
	{
		if (xmp == null) {
			throw new ArgumentNullException(StringTable.GetString(2013429773));
		}
		byte[] data = xmp.ToByteArray();
		int headerLength = 29;
		// The length counts its own 2 bytes plus 29 for the header; with the limit 65533 - 29 =
		// 65504, data may be at most 65504 - 31 = 65473 bytes.
		int length = data.Length + 2 + headerLength;
		int maxLength = 65533 - headerLength;
		if (length > maxLength) {
			throw new JpegException(string.Format(StringTable.GetString(2013430000), maxLength));
		}
		ushort segmentLength = (ushort)length;
		byte[] header = Encoding.UTF8.GetBytes(StringTable.GetString(2013429957));
		using (DataSource output = new DataSource(new MemoryStream(), true)) {
			MarkerWriter markerWriter = new MarkerWriter(output);
			markerWriter.Write(new byte[] { 255, 225 });
			markerWriter.WriteUInt16(segmentLength);
			markerWriter.Write(header);
			markerWriter.Write(data);
			return output.ToArray();
		}
	}
	internal static void WriteImage(RasterImageBase image, Stream stream, JfifInfo jfif, byte[] payload, JpegEncodingOptions options, BlockRegion region)
	{
		// Each side is capped at 65535, the largest unsigned 16-bit value, and checked before any
		// byte is written.
		if (image.Bounds() > 65535 || image.ReadInt() > 65535) {
			throw new NotSupportedException(string.Format(StringTable.GetString(2013429921), (ushort)65535, image.Bounds(), image.ReadInt()));
		}
		BigEndianWriter writer = new BigEndianWriter(stream);
		WriteStartOfImage(writer);
		EncodeContext context = EncodeContext.Create(image, options);
		// EXIF comes from the encode context; explicit resolution options override its X/Y values
		// as uint-over-1 Rationals (300 becomes 300/1) and set the matching unit, creating a
		// directory if there was none.
		TiffDirectory exif = TiffDirectory.AsDirectory(context.Node);
		if (options.GetResolution() != null) {
			if (exif == null) {
				exif = new TiffDirectory();
			}
			exif.SetXResolution(new Rational((uint)options.GetResolution().GetHorizontal(), 1u));
			exif.SetYResolution(new Rational((uint)options.GetResolution().GetVertical(), 1u));
			switch (options.GetDensityUnit()) {
			case DensityUnit.None:
				exif.SetResolutionUnit(ExifResolutionUnit.None);
				break;
			case DensityUnit.Inch:
				exif.SetResolutionUnit(ExifResolutionUnit.Inch);
				break;
			case DensityUnit.Cm:
				exif.SetResolutionUnit(ExifResolutionUnit.Centimeter);
				break;
			default:
				// An unknown density unit throws after the start marker is already in the stream.
				throw new NotSupportedException(string.Concat(StringTable.GetString(2013433685), options.GetDensityUnit().ToString()));
			}
		}
		// Segment order is fixed: JFIF, EXIF, XMP, comment, payload, then Adobe/profile data, the
		// scan and the end marker.
		if (jfif != null) {
			JfifInfo.Write(jfif, writer);
		}
		MarkupDocument xmp = context.GetTransparency();
		// PrepareXmp replaces a null document with a new one, so an XMP segment is always written.
		PrepareXmp(ref xmp, options);
		WriteExif(writer, exif);
		WriteXmp(writer, xmp);
		if (!string.IsNullOrEmpty(options.GetDescription())) {
			WriteComment(writer, options.GetDescription());
		}
		if (payload != null) {
			AppSegmentWriter segment = new AppSegmentWriter();
			segment.SetData(payload);
			segment.WriteTo(stream);
		}
		if (options.GetColorSpace() == ColorModel.Ycck || options.GetColorSpace() == ColorModel.Cmyk) {
			// For CMYK and YCCK the profile is the options' upscale filter, else this image's
			// preview when it is a JpegImage, else the default CMYK profile.
			PixelBuffer defaultProfile = DefaultColorProfile.GetCmykProfile();
			PixelBuffer customProfile = options.GetUpscaleFilter();
			if (customProfile == null) {
				customProfile = (image as JpegImage)?.GetLevel();
			}
			PixelBuffer profile = customProfile ?? defaultProfile;
			Stream profileStream = profile.GetStream();
			StreamSlot slot = StreamCache.GetInstance().Open(profileStream);
			try {
				// The stream cache slot lock is held while the profile stream is copied into the
				// output ahead of the Adobe header.
				lock (slot.GetLock()) {
					StreamCopier.Copy(profileStream, stream);
					AdobeHeader adobe = new AdobeHeader();
					adobe.SetVersion(100);
					adobe.SetFlags0(0);
					adobe.SetFlags1(0);
					// Adobe transform 2 marks YCCK data, 0 plain CMYK.
					if (options.GetColorSpace() == ColorModel.Ycck) {
						adobe.SetColorTransform(2);
					} else {
						adobe.SetColorTransform(0);
					}
					AdobeHeader.WriteTo(stream, adobe);
					// Validation happens after the copy and only decides which profile is stored
					// back into the options' upscale filter.
					if (customProfile != null && !new ProfileStage(profileStream).IsValid()) {
						profile = defaultProfile;
					}
					options.SetUpscaleFilter(new PixelBuffer(profile.GetStream()));
					// A missing downscale filter gets the default RGB profile.
					if (options.GetDownscaleFilter() == null) {
						options.SetDownscaleFilter(DefaultColorProfile.GetRgbProfile());
					}
				}
			} finally {
				// The slot is released even when copying or validation throws.
				StreamCache.GetInstance().Release(slot);
			}
		} else if (options.GetColorSpace() == ColorModel.Rgb) {
			// RGB output gets an Adobe header with transform 0 and no profile; grayscale and YCbCr
			// get neither.
			AdobeHeader adobe = new AdobeHeader();
			adobe.SetVersion(100);
			adobe.SetFlags0(0);
			adobe.SetFlags1(0);
			adobe.SetColorTransform(0);
			AdobeHeader.WriteTo(stream, adobe);
		}
		// Baseline and progressive share one writer; an unknown mode throws after the headers are
		// already in the stream.
		switch (options.GetSamplingFactors()) {
		case ProcessMode.Baseline:
		case ProcessMode.Progressive:
			WriteBaseline(image, options, writer, region);
			break;
		case ProcessMode.Lossless:
			WriteLossless(image, options, writer, region);
			break;
		case ProcessMode.JpegLs:
			WriteJpegLs(image, options, writer, region);
			break;
		default:
			throw new ArgumentException();
		}
		WriteEndOfImage(writer);
	}
	internal static double ComputeResolution(JfifInfo jfif, short axis)
	{
		if (jfif == null || jfif.GetUnits() == ComponentKind.None) {
			// Without JFIF units the default depends on the platform: PlatformID values above 3
			// (Unix, Xbox, MacOSX) give 72 dpi, the Windows values 0 to 3 give 96.
			if ((int)Environment.OSVersion.Platform > 3) {
				return 72d;
			}
			return 96d;
		}
		short density = axis == 1 ? jfif.GetXDensity() : jfif.GetYDensity();
		// Units other than None and Inch are scaled by 2.54: a density of 118 becomes 299.72.
		if (jfif.GetUnits() != ComponentKind.Inch) {
			return density * 2.54;
		}
		return density;
	}
	private static void PrepareXmp(ref MarkupDocument xmp, JpegEncodingOptions options)
	{
		xmp = xmp ?? new MarkupDocument();
		// The options' quality is applied to the XMP document through ValueConverter.Apply.
		ValueConverter.Apply(xmp, options.GetQuality());
	}
	private static void WriteBaseline(RasterImageBase image, JpegEncodingOptions options, BigEndianWriter writer, BlockRegion region)
	{
		// Baseline and progressive accept only 8 or 12-bit precision.
		ColorFormat format = GetColorFormat(options.GetColorSpace(), options.GetPrecision(), true);
		BaselineEncoder encoder = new BaselineEncoder(writer, options, image.GetBounds(), region, format);
		encoder.SetBufferPool(image.GetBufferPool());
		using (encoder) {
			ColorTransformBase transform = ColorTransformBase.Create(encoder, options);
			ComponentList components = new ComponentList();
			components.SetFormat(format);
			BlockRegion area = BlockRegion.Intersect(image.GetBounds(), region);
			// An empty intersection of image and region writes no scan data, though the encoder is
			// still created and disposed.
			if (area.GetWidth() > 0 && area.GetHeight() > 0) {
				// Fast path: when the image IsReady, its bit count matches the target format and
				// the output is not YCCK, components are written through DirectEncoder via
				// WriteIntersection and the method returns.
				if (image.IsReady() && components.GetFormat().GetBitCount() == image.GetDefaultFormat().GetBitCount() && options.GetColorSpace() != ColorModel.Ycck) {
					components.SetColorProfile(null);
					components.SetProfile(image.GetProfile());
					components.SetPageIndex(image.GetPageIndex());
					components.SetColorModel(image.GetColorModel());
					// Stride is the region width times components per pixel, e.g. 100 pixels of 3
					// components gives 300.
					components.SetStride(region.GetWidth() * components.GetFormat().GetComponentCount());
					using (DirectEncoder direct = new DirectEncoder(image, components, region, transform)) {
						image.WriteIntersection(area, area, components, direct);
					}
					return;
				}
				// Otherwise pixels go through the int buffer; ProcessInternal feeds the outermost
				// sink, so the overlay filter wraps the remapper, which wraps the buffer.
				using (RepeatedIntBlockBuffer buffer = new RepeatedIntBlockBuffer(image, region, transform, options)) {
					IIndexWriter sink = buffer;
					if (image.IsPremultiplied()) {
						// Premultiplied images get a ValueRemapper built from the background and
						// color map values.
						sink = new ValueRemapper(image.GetBackgroundColor().ToArgb(), image.GetColorMapValue().ToArgb(), sink);
					}
					if (image.Compact() && options.IsEnabled()) {
						sink = new ColorOverlayFilter(ColorMap2.GetDefault().ToArgb(), sink);
					}
					image.ProcessInternal(area, sink);
				}
			}
		}
	}
	/// <summary>
	/// Same structure as WriteBaseline, but the format check limits precision to 2 to 8 and the
	/// encoder context covers only the intersection's size from the origin.
	/// </summary>
	private static void WriteLossless(RasterImageBase image, JpegEncodingOptions options, BigEndianWriter writer, BlockRegion region)
	{
		ComponentList components = new ComponentList();
		ColorFormat format = GetLosslessFormat(options.GetColorSpace(), options.GetPrecision());
		BlockRegion area = BlockRegion.Intersect(image.GetBounds(), region);
		using (LosslessEncoderContext context = new LosslessEncoderContext(new BlockRegion(ColorBuffer.GetOrigin(), area.GetSize()), options, writer, image.GetBufferPool())) {
			LosslessDataWriter dataWriter = new LosslessDataWriter(writer, format, context);
			components.SetFormat(format);
			if (area.GetWidth() > 0 && area.GetHeight() > 0) {
				if (image.IsReady() && components.GetFormat().GetBitCount() == image.GetDefaultFormat().GetBitCount() && options.GetColorSpace() != ColorModel.Ycck) {
					components.SetColorProfile(null);
					components.SetProfile(image.GetProfile());
					components.SetPageIndex(image.GetPageIndex());
					components.SetColorModel(image.GetColorModel());
					components.SetStride(region.GetWidth() * components.GetFormat().GetComponentCount());
					using (ByteBlockBuffer direct = new ByteBlockBuffer(image, components, region, dataWriter, false, 0)) {
						image.WriteIntersection(area, area, components, direct);
					}
					return;
				}
				// The color transform is built only on the int-buffer path, over the lossless data
				// writer.
				ColorTransformBase transform = ColorTransformBase.Create(dataWriter, options);
				using (IntBlockBuffer buffer = new IntBlockBuffer(image, region, transform, options, false, 0)) {
					IIndexWriter sink = buffer;
					// Unlike the baseline path, the remapper also needs ClearState() to be true.
					if (image.IsPremultiplied() && image.ClearState()) {
						sink = new ValueRemapper(image.GetBackgroundColor().ToArgb(), image.GetColorMapValue().ToArgb(), sink);
					}
					if (image.Compact() && options.IsEnabled()) {
						sink = new ColorOverlayFilter(ColorMap2.GetDefault().ToArgb(), sink);
					}
					image.ProcessInternal(area, sink);
				}
			}
		}
	}
	private static void WriteJpegLs(RasterImageBase image, JpegEncodingOptions options, BigEndianWriter writer, BlockRegion region)
	{
		// JPEG-LS parameters come from the options: near-lossless from GetPadding, interleave from
		// GetHeaderInfo, plus region and precision, with the component count from the format.
		ColorFormat format = GetJpegLsFormat(options.GetColorSpace(), options.GetPrecision());
		BlockRegion area = BlockRegion.Intersect(image.GetBounds(), region);
		ChannelLayout layout = new ChannelLayout();
		layout.SetWidth(area.GetWidth());
		layout.SetHeight(area.GetHeight());
		layout.SetNearLossless(options.GetPadding());
		layout.SetInterleaveMode(options.GetHeaderInfo());
		layout.SetRegion(options.GetRegion());
		layout.SetBitsPerSample(options.GetPrecision());
		layout.SetComponentCount(format.GetComponentCount());
		// Per-component sampling defaults to 1 when the options hold no array; a non-null array
		// must have at least one entry per component.
		byte[] horizontalSampling = options.GetPreviewBytes();
		byte[] verticalSampling = options.GetTrailerBytes();
		byte[] horizontal = new byte[layout.GetComponentCount()];
		byte[] vertical = new byte[layout.GetComponentCount()];
		for (int i = 0; i < layout.GetComponentCount(); i++) {
			horizontal[i] = horizontalSampling == null ? (byte)1 : horizontalSampling[i];
			vertical[i] = verticalSampling == null ? (byte)1 : verticalSampling[i];
		}
		layout.SetHorizontalSampling(horizontal);
		layout.SetVerticalSampling(vertical);
		// Validate runs before the encoder is created, so a bad layout fails before any scan
		// bytes.
		layout.Validate();
		using (TileDecoder encoder = new TileDecoder(writer, layout, new BlockRegion(ColorBuffer.GetOrigin(), area.GetSize()), image.GetBufferPool())) {
			ComponentList components = new ComponentList();
			components.SetFormat(format);
			if (area.GetWidth() > 0 && area.GetHeight() > 0) {
				if (image.IsReady() && components.GetFormat().GetBitCount() == image.GetDefaultFormat().GetBitCount() && options.GetColorSpace() != ColorModel.Ycck) {
					components.SetColorProfile(null);
					components.SetProfile(image.GetProfile());
					components.SetPageIndex(image.GetPageIndex());
					components.SetColorModel(image.GetColorModel());
					components.SetStride(region.GetWidth() * components.GetFormat().GetComponentCount());
					using (ByteBlockBuffer direct = new ByteBlockBuffer(image, components, region, encoder, false, 0)) {
						image.WriteIntersection(area, area, components, direct);
					}
					return;
				}
				// The transform feeds the JPEG-LS encoder directly; remapping again needs both
				// IsPremultiplied and ClearState.
				ColorTransformBase transform = ColorTransformBase.Create(encoder, options);
				using (IntBlockBuffer buffer = new IntBlockBuffer(image, region, transform, options, false, 0)) {
					IIndexWriter sink = buffer;
					if (image.IsPremultiplied() && image.ClearState()) {
						sink = new ValueRemapper(image.GetBackgroundColor().ToArgb(), image.GetColorMapValue().ToArgb(), sink);
					}
					if (image.Compact() && options.IsEnabled()) {
						sink = new ColorOverlayFilter(ColorMap2.GetDefault().ToArgb(), sink);
					}
					image.ProcessInternal(area, sink);
				}
			}
		}
	}
	/// <summary>
	/// Auto is treated as YCbCr; the 8-or-12 precision check applies only when checkPrecision is
	/// set.
	/// </summary>
	private static ColorFormat GetColorFormat(ColorModel colorSpace, int precision, bool checkPrecision)
	{
		if (checkPrecision && precision != 8 && precision != 12) {
			throw new NotSupportedException(StringTable.GetString(2013433648));
		}
		ColorFormat format;
		switch (colorSpace) {
		case ColorModel.Grayscale:
			format = ColorFormat.Grayscale(precision);
			break;
		case ColorModel.YCbCr:
		case ColorModel.Auto:
			format = ColorFormat.YCbCr(precision);
			break;
		case ColorModel.Cmyk:
			format = ColorFormat.Cmyk(precision);
			break;
		case ColorModel.Rgb:
			format = ColorFormat.Rgb(precision);
			break;
		case ColorModel.Ycck:
			format = ColorFormat.Ycck(precision);
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.GetString(2013433611));
		}
		return format;
	}
	private static ColorFormat GetLosslessFormat(ColorModel colorSpace, byte precision)
	{
		// The outer check allows 2 to 16, then anything above 8 is rejected separately, so only 2
		// to 8 passes; 12 fails the second check. Auto is not listed and throws.
		if (precision < 2 || precision > 16) {
			throw new NotSupportedException(StringTable.GetString(2013433854));
		}
		if (precision > 8) {
			throw new NotSupportedException(StringTable.GetString(2013433780));
		}
		ColorFormat format;
		switch (colorSpace) {
		case ColorModel.Grayscale:
			format = ColorFormat.Grayscale(precision);
			break;
		case ColorModel.YCbCr:
			format = ColorFormat.YCbCr(precision);
			break;
		case ColorModel.Rgb:
			format = ColorFormat.Rgb(precision);
			break;
		case ColorModel.Cmyk:
			format = ColorFormat.Cmyk(precision);
			break;
		case ColorModel.Ycck:
			format = ColorFormat.Ycck(precision);
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.GetString(2013433741));
		}
		return format;
	}
	private static ColorFormat GetJpegLsFormat(ColorModel colorSpace, byte precision)
	{
		// Same limits as the lossless format: precision 2 to 8, and Auto throws.
		if (precision < 2 || precision > 16) {
			throw new NotSupportedException(StringTable.GetString(2013433456));
		}
		if (precision > 8) {
			throw new NotSupportedException(StringTable.GetString(2013433422));
		}
		ColorFormat format;
		switch (colorSpace) {
		case ColorModel.Grayscale:
			format = ColorFormat.Grayscale(precision);
			break;
		case ColorModel.YCbCr:
			format = ColorFormat.YCbCr(precision);
			break;
		case ColorModel.Rgb:
			format = ColorFormat.Rgb(precision);
			break;
		case ColorModel.Cmyk:
			format = ColorFormat.Cmyk(precision);
			break;
		case ColorModel.Ycck:
			format = ColorFormat.Ycck(precision);
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.GetString(2013433353));
		}
		return format;
	}
	/// <summary>
	/// Writes the content to the stream.
	/// </summary>
	/// <param name="imageOutput">Stream to be written to.</param>
	protected override void WriteTo(Stream imageOutput)
	{
		// State is prepared first, then the full image is written with its own JFIF, payload and
		// options.
		ObjectHelper.PrepareState(this);
		WriteImage(this, imageOutput, GetJfif(), Payload, options, GetBounds());
	}
	protected override void DrawCell(int width, int height)
	{
		// Only the stored size changes; options and metadata are untouched.
		this.width = width;
		this.height = height;
	}
	private static void WriteExif(DataSource output, TiffDirectory exif)
	{
		// No EXIF means no segment; the size limit is enforced by BuildExifSegment.
		if (exif == null) {
			return;
		}
		byte[] segment = BuildExifSegment(exif);
		output.Write(segment, 0, segment.Length);
	}
	private static void WriteXmp(DataSource output, MarkupDocument xmp)
	{
		// Never null when called from WriteImage, since PrepareXmp fills it.
		if (xmp == null) {
			return;
		}
		byte[] segment = BuildXmpSegment(xmp);
		output.Write(segment, 0, segment.Length);
	}
	private static void WriteStartOfImage(DataSource output)
	{
		// JPEG start-of-image marker, first in the stream.
		output.WriteByte(255);
		output.WriteByte(216);
	}
	private static void WriteEndOfImage(BigEndianWriter output)
	{
		// End-of-image marker, written after the scan data.
		output.WriteByte(255);
		output.WriteByte(217);
	}
	private static void WriteComment(DataSource target, string comment)
	{
		if (string.IsNullOrEmpty(comment)) {
			return;
		}
		// The limit is on UTF-8 bytes, not characters: "é" counts as 2.
		byte[] data = Encoding.UTF8.GetBytes(comment);
		if (data.Length > 65533) {
			throw new JpegException("The image comment does not fit in one comment segment.");
		}
		byte[] segment;
		using (DataSource output = new DataSource(new MemoryStream(), true)) {
			MarkerWriter markerWriter = new MarkerWriter(output);
			// Comment marker; the segment is built in memory, then copied to the target.
			markerWriter.Write(new byte[] { 255, 254 });
			// The length counts its own 2 bytes; comments over 65533 UTF-8 bytes are rejected
			// above.
			markerWriter.WriteUInt16((ushort)(data.Length + 2));
			markerWriter.Write(data);
			segment = output.ToArray();
		}
		target.Write(segment, 0, segment.Length);
	}
	private void Init(IImageReader reader)
	{
		// Width comes from the reader image's Bounds(), height from its ReadInt().
		Init((IStreamProcessor)reader, reader.GetImage().Bounds(), reader.GetImage().ReadInt());
	}
	private void Init(IStreamProcessor sources, int width, int height)
	{
		Host = sources;
		this.width = width;
		this.height = height;
		// Fresh options replace any earlier ones, so everything below fills a clean set.
		options = new JpegEncodingOptions();
		DecodeResult result = sources as DecodeResult;
		if (result != null) {
			// Only JPEG-LS frames supply near, interleave and region values.
			if (result.GetMode() == ProcessMode.JpegLs) {
				options.SetPadding((int)result.GetFrame().GetLsParameters().Near);
				options.SetHeaderInfo((ChannelSelection)(int)result.GetFrame().GetLsParameters().InterleaveMode);
				options.SetRegion(result.GetFrame().GetRegion());
			}
			// Horizontal and vertical sampling factors go into the preview and trailer byte slots,
			// which WriteJpegLs reads back; the decoded mode becomes the value WriteImage
			// dispatches on.
			SubsamplingInfo[] components = result.GetFrame().GetSampling().GetComponents();
			byte[] horizontal = new byte[components.Length];
			byte[] vertical = new byte[components.Length];
			for (int i = 0; i < components.Length; i++) {
				horizontal[i] = components[i].GetHorizontal();
				vertical[i] = components[i].GetVertical();
			}
			options.SetPreviewBytes(horizontal);
			options.SetTrailerBytes(vertical);
			options.SetSamplingFactors(result.GetMode());
		}
		IImageReader reader = sources as IImageReader;
		if (reader != null && reader.GetImage() != null) {
			// When the source image is a JpegImage, its EXIF, comment, JFIF and GetTransparency
			// result are carried into the new options.
			JpegImage jpeg = reader.GetImage() as JpegImage;
			if (jpeg != null) {
				options.Metadata = jpeg.ExifData;
				options.SetDescription(jpeg.GetComment());
				options.SetScanScript(jpeg.GetJfif());
				((ImageBase)options).Metadata = jpeg.GetTransparency();
			}
		}
	}
	/// <summary>
	/// Factory for the private constructor; any color space outside the five handled there throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	internal static JpegImage Create(int width, int height, ColorSpace colorType, IStreamProcessor sources)
	{
		return new JpegImage(width, height, colorType, sources);
	}
}
