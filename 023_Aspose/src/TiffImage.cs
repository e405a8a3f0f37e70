/*
 * Keeps encoded TIFF data in a stream, together with its CompressionOptions, and decodes requested
 * areas on demand. Each read locks on what StreamHandle.d gives for the stream, rewinds it, parses
 * it through IfdParser.jic with the BigTiff flag, and runs a fresh decoder chosen by compression
 * type. The BitFormat is rebuilt from the stored options on every ImageInfo call. Copy and
 * SetStream both call the same handle method, and disposal disposes the handle.
 */
using System;
using System.IO;

[ArrayLayout(ClassKind.Sealed)]
internal sealed partial class TiffImage : DisposableBase, IImageOutput, IFilterable, ICloneable
{

	[Length]
	private Int32 width;

	[Length]
	private Int32 height;
	private Stream stream;

	[Length]
	private DecodeOptions3 options;

	[Length]
	private dP<ProcessorOptions> source;

	public TiffImage(CompressionOptions info, Int32 width, Int32 height, Stream stream, DecodeOptions3 options) {
	if (info == null) {
		throw new ArgumentNullException(ResourceCache.Lookup(596804103));
}

	if (stream == null) {
		throw new ArgumentNullException(ResourceCache.Lookup(596804106));
}

	this.StoreInfo(info);
	this.SetStream(stream);
	this.width = width;
	this.height = height;
	this.options = options;
	}

	[ConstructorMarker]
	protected TiffImage() {
	}

	[Length]
	protected Byte[] ImageBytes {
	get {
// Reads the whole stream from offset 0, then restores the previous position. With no stream it
// returns null.
Stream current = this.GetStream();

	if (current == null) {
		return null;
}

	Byte[]
bytes = new Byte[current.Length];
	Int64 position = current.Position;
	current.Position = 0L;
	StreamExtensions.ReadFully(current, bytes, 0, (Int32)current.Length);
	current.Position = position;
	return bytes;
}
set {
// A null value is ignored. Otherwise the bytes go into a new TempFileStream2, which is left
// positioned at its end.
if (value != null) {
this.SetStream(new TempFileStream2());
this.GetStream().Write(value, 0, value.Length);
}
}
	}

	public CompressionOptions GetImageInfo() {
	return this.n;
	}

	public void SetImageInfo(CompressionOptions info) {
	this.StoreInfo(info);
	}

	public bool HasInfo() {
	return ImageInfo().d() != null;
	}

	public BitFormat ImageInfo() {
	return this.BuildImageInfo();
	}

	[Length]
	public ProcessorOptions ImageSource {
	get {
return this.source?.d();
}

	set {
if (value == null) {
	throw new ArgumentNullException(ResourceCache.Lookup(596804209));
}

	// Assigning the current source again keeps the existing dP wrapper.
	if ((Object)this.ImageSource != value) {
	this.source = new dP<ProcessorOptions>(value);
}
}
	}

	private Stream GetStream() {
	return this.stream;
	}

	private void SetStream(Stream value) {
	this.stream = value;
	StreamHandle handle = this.GetStreamHandle();

	if (handle != null) {
	handle.ATiFoWpFD4Jj1I8kYquo08SNL11CQpd7();
}
	}

	private Boolean IsBigTiff() {
	ProcessorOptions current = this.ImageSource;
	// BigTiff comes from the source image's format when there is one, or else from the stored
	// info's iup().
	return (current != null && ((ImageBase)current).d()?.HFiFd() == ImageFormat2.BigTiff) || this.GetImageInfo().iup() == ImageFormat2.BigTiff;
	}

	public void ReadTile(IntRect area, CopyStepBase step) {
	// Locking per stream keeps concurrent reads from moving one shared position. The seek is
	// needed because the position may be elsewhere, e.g. at the end after ImageBytes is set.
	lock (StreamHandle.d(this.stream)) {
this.stream.Seek(0L, SeekOrigin.Begin);

	using (ByteBuffer buffer = new ByteBuffer(this.stream)) {
	ByteSource2 input = IfdParser.jic(buffer, this.n.meg(), this.IsBigTiff());
	SettingsData reader = this.CreateReader();
	// A new decoder is built for each read and is given the current source before decoding.
	reader.aw_ = this.ImageSource;
	reader.StiFd(input, area, step);
}
}
	}

	public void ReadTileInto(IntRect area, BitFormat format, ByteSink sink) {
	lock (StreamHandle.d(this.stream)) {
this.stream.Seek(0L, SeekOrigin.Begin);

	using (ByteBuffer buffer = new ByteBuffer(this.stream)) {
	ByteSource2 input = IfdParser.jic(buffer, this.n.meg(), this.IsBigTiff());
	SettingsData reader = this.CreateReader();
	reader.aw_ = this.ImageSource;
	// The byte path also gives the decoder this image's BitFormat as u_.
	reader.u_ = ImageInfo();
	reader.StiFd(input, area, format, sink);
}
}
	}

	public TiffImage Copy() {
	// MemberwiseClone leaves the clone using the same stream object and stored info as this
	// instance.
	Object clone = this.MemberwiseClone();
	this.GetStreamHandle()?.ATiFoWpFD4Jj1I8kYquo08SNL11CQpd7();
	return (TiffImage)clone;
	}

	Object ICloneable.Clone() {
	return this.Copy();
	}

	protected override void ReleaseManaged() {
	this.GetStreamHandle()?.Dispose();
	}

	private static SettingsData CreateDecoder(CompressionOptions info, Int32 width, Int32 height, DecodeOptions3 options) {
	CompressionType compression = info.mej();

	// CCITT RLE, Fax3 and Fax4 share one decoder type, as do AdobeDeflate and Deflate. Any other
	// compression throws with its name appended.
	switch (compression) {
	case CompressionType.None: {
return new Wt(info, width, height, options);
}

	case CompressionType.CcittRle:
	case CompressionType.CcittFax3:
	case CompressionType.CcittFax4: {
return new SessionSender(info, width, height, options);
}

	case CompressionType.Lzw: {
return new Dt(info, width, height, options);
}

	case CompressionType.AdobeDeflate:
	case CompressionType.Deflate: {
return new Et(info, width, height, options);
}

	case CompressionType.Ojpeg: {
return new ht(info, width, height, options);
}

	case CompressionType.Jpeg: {
return new ElementRenderer(info, width, height, options);
}

	case CompressionType.Packbits: {
return new Ct(info, width, height, options);
}

	default:
	throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596804196) + info.mej().ToString());
}
	}

	private SettingsData CreateReader() {
	return TiffImage.CreateDecoder(this.n, this.width, this.height, this.options);
	}

	private void StoreInfo(CompressionOptions info) {
	// n holds what IGiFd returns for info; decoders and BuildImageInfo later read it.
	this.n = (CompressionOptions)((IImageData)info).IGiFd();
	}

	private BitFormat BuildImageInfo() {
	BitFormat created = new BitFormat();
	created.d(((IImageData)this.n).IGiFd());
	BitFormat info = created;
	Photometric photometric = this.n.men();
	UInt16[] bits = this.n.mfh();
	SL sampleFormat = this.n.mek();

	switch (photometric) {
	case Photometric.MinIsWhite:
	case Photometric.MinIsBlack: {
// Two sample sizes give gray plus alpha. A single 1-bit sample gives Indexed1 with the
// BufferFactory.d() value, and a wider single sample gives gray. Other counts, like unmatched
// cases below, leave the pixel format unset.
if (bits.Length == 2) {
		info.d(PixelFormat2.CreateGrayAlpha((Int32)bits[0], (Int32)bits[1]));
} else if (bits.Length == 1) {
		if (bits[0] == 1) {
			info.d(PixelFormat2.GetIndexed1());
			info.d(BufferFactory.d());
} else {
			info.d(PixelFormat2.CreateGray((Int32)bits[0]));
}
}

	break;
}

	case Photometric.Palette: {
if (bits.Length == 1 && info.lue() != null) {
	info.d(PixelFormat2.CreateIndexed((Int32)bits[0]));
}

	break;
}

	case Photometric.Rgb: {
if (bits.Length >= 4) {
	info.d(PixelFormat2.CreateRgba((Int32)bits[0], (Int32)bits[1], (Int32)bits[2], (Int32)bits[3]));
} else if (bits.Length == 3) {
	info.d(PixelFormat2.CreateRgb((Int32)bits[0], (Int32)bits[1], (Int32)bits[2]));
		}

	break;
		}

	case Photometric.Separated: {
// Separated data gets CMYK only when n.B() is null; five or more sizes use the first five.
if (this.n.B() == null && bits.Length >= 5) {
	info.d(PixelFormat2.CreateCmyk((Int32)bits[0], (Int32)bits[1], (Int32)bits[2], (Int32)bits[3], (Int32)bits[4]));
} else if (this.n.B() == null && bits.Length == 4) {
	info.d(PixelFormat2.CreateCmyk((Int32)bits[0], (Int32)bits[1], (Int32)bits[2], (Int32)bits[3]));
	}

	break;
	}

	// CIE Lab here, like YCbCr below, is mapped only when sampleFormat is 0.
	case Photometric.Cielab: {
if (bits.Length >= 3 && (UInt16)sampleFormat == 0) {
	info.d(PixelFormat2.CreateCieLab((Int32)bits[0], (Int32)bits[1], (Int32)bits[2]));
	}

	break;
	}

	case Photometric.Ycbcr: {
if (bits.Length >= 3 && (UInt16)sampleFormat == 0) {
	info.d(PixelFormat2.CreateYCbCr((Int32)bits[0], (Int32)bits[1], (Int32)bits[2]));
	}

	break;
	}
	}

	BitFormat result = info;
	// The palette flag follows whether lue() is set, and the stride is BitMath.d of width times
	// mgp().
	result.d(info.lue() == null ? t8.None : t8.Palette);
	info.v(BitMath.d(this.width * this.n.mgp()));
	return info;
	}

	private StreamHandle GetStreamHandle() {
	return this.stream as StreamHandle;
	}
}
