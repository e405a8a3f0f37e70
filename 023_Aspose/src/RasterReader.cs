/*
 * Reads areas of an image described by an ImageHeader and its chunks, as pixel values for a
 * CopyStepBase or as bytes for a ByteSink. The BitFormat is built once in the constructor. Each
 * read picks a chunky or planar path from the header layout. Chunky paths decode strip by strip
 * through an lj cached per consumer. Planar paths fill a whole-area buffer first and hand it over
 * at once or in strips. Strip sizes come from LimitBufferLength.
 */
using System;
using System.Collections.Generic;

internal sealed class RasterReader : ReadOnlyValueBase {

	private ImageHeader header;
	/// <summary>
	/// Holds one lj per consumer object (step or sink), created by GetReader under a lock on this
	/// dictionary and disposed in DisposeCache.
	/// </summary>
	private readonly Dictionary<Object, lj> readers = new Dictionary<Object, lj>();
	private readonly BitFormat imageInfo;
	private readonly DecodeOptions3 options;
	private readonly List<ImageChunk> chunks;

	public RasterReader(ImageHeader header, List<ImageChunk> chunks, DecodeOptions3 options) {
	this.SetHeader(header);
	this.chunks = chunks;
	this.options = options;
	imageInfo = CreateImageInfo();
	}

	public ImageHeader SourceImage() {
	return (ImageHeader)this.header.jtd();
	}

	public override BitFormat ImageInfo()
	{
		return imageInfo;
	}

	public override void ReadTile(IntRect area, CopyStepBase step) {
	this.ReadPixels(area, step);
	}

	public override void ReadTileInto(IntRect area, BitFormat format, ByteSink sink) {
	this.ReadBytes(area, format, sink);
	}

	protected override void DisposeCache() {
	foreach (KeyValuePair<Object, lj> item in this.readers) {
		item.Value?.Dispose();
	}

	base.DisposeCache();
	}

	private void SetHeader(ImageHeader value) {
	this.header = value;
	}

	private BitFormat CreateImageInfo() {
	BitFormat value = new BitFormat();
	value.d(this.header.jsx());
	value.d((cM)null);
	value.d(0);
	value.d((uM)null);
	value.v(this.header.d((Int32)this.header.jth()));
	BitFormat info = value;

	// The pixel format follows the colour type, with jss() as bit depth except for indexed colour.
	// Any other type throws InnerFormatException.
	switch (this.header.jst()) {
	case ColorType.Grayscale:
		info.d(PixelFormat2.CreateGray((Int32)this.header.jss()));
		break;

	case ColorType.Truecolor:
		info.d(PixelFormat2.CreateRgb((Int32)this.header.jss()));
		break;

	case ColorType.IndexedColor:
		info.d(PixelFormat2.GetIndexed8());
		break;

	case ColorType.GrayscaleWithAlpha:
		info.d(PixelFormat2.CreateGrayAlpha((Int32)this.header.jss()));
		break;

	case ColorType.TruecolorWithAlpha:
		info.d(PixelFormat2.CreateRgba((Int32)this.header.jss()));
		break;

	default:
		throw new InnerFormatException(ResourceCache.Lookup(596831662), new ArgumentOutOfRangeException(ResourceCache.Lookup(596831662)));
	}

	return info;
	}

	private static Int32 GetElementBufferLength(IntRect area, Int32 elementSize, Int64 limit) {
	// Row length is in bytes and the result is in elements; e.g. width 100 with 8-byte elements
	// gives 800-byte rows.
	Int64 rowLength = (Int64)area.GetWidth() * elementSize;
	return RasterReader.LimitBufferLength(rowLength * area.GetHeight(), rowLength, limit) / elementSize;
	}

	private static Int32 GetByteBufferLength(IntRect area, Int64 bitsPerPixel, Int64 limit) {
	// Rows are rounded up to whole bytes, so width 10 at 1 bit per pixel needs 2 bytes.
	Int64 rowLength = (area.GetWidth() * bitsPerPixel + 7) / 8;
	return RasterReader.LimitBufferLength(rowLength * area.GetHeight(), rowLength, limit);
	}

	private static Int32 LimitBufferLength(Int64 totalLength, Int64 rowLength, Int64 limit) {
	// The whole area fits one buffer when it is under three quarters of Int32.MaxValue and either
	// no positive limit is set or it is under 32 MiB (1 << 25).
	if (totalLength < int.MaxValue * 0.75) {
	if (limit <= 0 || totalLength < ((Int64)1 << 25)) {
	return (Int32)totalLength;
}
}

	Int64 rowCount = totalLength / rowLength;
	// Otherwise rows is the least of all rows, enough rows for 16 MiB (at least 1), and half the
	// rows rounded up. E.g. 4000-byte rows and 10000 rows give min(10000, 4195, 5000) = 4195 rows,
	// which is 16,780,000 bytes.
	Int32 rows = (Int32)Math.Min((Int32)Math.Min(rowCount, Math.Max(1d, Math.Ceiling((1 << 24) / (double)rowLength))), Math.Ceiling(rowCount / 2d));
	return (Int32)(rows * rowLength);
	}

	private void ReadPixels(IntRect area, CopyStepBase step) {
	if (this.header.jte() == o3.Chunky) {
	this.ReadChunkyPixels(area, step);
} else if (this.header.jte() == o3.Planar) {
	this.ReadPlanarPixels(area, step);
}
	}

	private void ReadBytes(IntRect area, BitFormat format, ByteSink sink) {
	if (this.header.jte() == o3.Chunky) {
	this.ReadChunkyBytes(area, sink, format);
} else if (this.header.jte() == o3.Planar) {
	this.ReadPlanarBytes(area, sink, format);
}
	}

	private void ReadPlanarPixels(IntRect area, CopyStepBase step) {
	IArrayFilter filter;
	BufferView buffer;
	Int32 pixelCount = area.GetWidth() * area.GetHeight();

	// When Dispatcher.d returns true the buffer holds Int64 values, otherwise Int32; the element
	// size, 8 or 4, follows from whether filter is null.
	if (Dispatcher.d(step, out filter)) {
		buffer = NEiFd().d(pixelCount, true, 0L, XE.FlatArray);
	} else {
		buffer = NEiFd().d(pixelCount, true, (Int32)0, XE.FlatArray);
	}

	Int32 elementSize = filter == null ? 4 : 8;
	Int32 bufferLength = RasterReader.GetElementBufferLength(area, elementSize, NEiFd().oca());

	using (BufferView owned = buffer) {
	pj.d(chunks, this.header, buffer, area);

	if (filter != null) {
	// If n() is non-null, the filled buffer goes over in one call. Otherwise it is copied out
	// through kci() in strips that fit bufferLength.
	if (((Buffer2<Int64>)buffer).n() != null) {
	filter.bQiFd(area, ((Buffer2<Int64>)buffer).n(), area.GetLocation(), area.GetBottomRight());
} else {
	Int64[] values = new Int64[bufferLength];

	foreach (IntRect strip in area.Tile(area.GetWidth(), bufferLength / area.GetWidth())) {
		Int32 count = strip.GetWidth() * strip.GetHeight();
		// The offset counts elements from the area top; e.g. width 100, area top 20 and strip top
		// 70 give 5000.
		buffer.kci()((strip.GetTop() - area.GetTop()) * strip.GetWidth(), values, 0, count);
		filter.bQiFd(strip, values, strip.GetLocation(), strip.GetBottomRight());
	}
}
} else {
	if (((Buffer2<Int32>)buffer).n() != null) {
	step.vEiFd(area, ((Buffer2<Int32>)buffer).n(), area.GetLocation(), area.GetBottomRight());
} else {
	Int32[] values = new Int32[bufferLength];

	foreach (IntRect strip in area.Tile(area.GetWidth(), bufferLength / area.GetWidth())) {
		Int32 count = strip.GetWidth() * strip.GetHeight();
		buffer.kci()((strip.GetTop() - area.GetTop()) * strip.GetWidth(), values, 0, count);
		step.vEiFd(strip, values, strip.GetLocation(), strip.GetBottomRight());
	}
}
}
}
}

	private void ReadChunkyPixels(IntRect area, CopyStepBase step) {
	Array values;
	Int32 bufferLength;
	lj reader = this.GetReader((Object)step);
	IArrayFilter filter;
	Int32 elementSize = Dispatcher.d(step, out filter) ? 8 : 4;
	bufferLength = RasterReader.GetElementBufferLength(area, elementSize, NEiFd().oca());

	if (elementSize == 8) {
	// One array is reused for all strips, and pj.d receives it for each strip before it is passed
	// on.
	values = new Int64[bufferLength];
} else {
	values = new Int32[bufferLength];
}

	foreach (IntRect strip in area.Tile(area.GetWidth(), bufferLength / area.GetWidth())) {
	pj.d(reader, values, strip);

	if (filter != null) {
		filter.bQiFd(strip, (Int64[])values, strip.GetLocation(), strip.GetBottomRight());
} else {
		step.vEiFd(strip, (Int32[])values, strip.GetLocation(), strip.GetBottomRight());
}
}
	}

	private void ReadChunkyBytes(IntRect area, ByteSink sink, BitFormat format) {
	lj reader = this.GetReader((Object)sink);
	PixelFormat2 targetFormat = format?.d();
	Int32 bitsPerPixel = (targetFormat?.BitsPerPixel() ?? this.header.d());

	Int32 bufferLength = RasterReader.GetByteBufferLength(area, bitsPerPixel, NEiFd().oca());
	Byte[]
bytes = new Byte[bufferLength];
	PixelConverter4 converter = null;
	BitMath bits = new BitMath(bytes);
	PixelFormat2 sourceFormat = ((b2)this).ImageInfo().d();
	ImageHeader current = this.header;

	if (format != null) {
	// A converter is built only when the target differs from the source in colour space, bits per
	// pixel or channel count. Otherwise ArrayCloner.d places chunks into the strip bytes.
	if (sourceFormat.ColorSpace() != targetFormat.ColorSpace() || sourceFormat.BitsPerPixel() != targetFormat.BitsPerPixel() || sourceFormat.ChannelCount() != targetFormat.ChannelCount()) {
	UInt32 compression = current.jth();
	Int32 mode = 1;
	BitFormat map = new BitFormat();
	map.d(current.jtc());
	map.d(current.jsx());
	converter = EQ.d((Int32)compression, mode, map, area, format, options);
}
}

	Int32 rowBytes = BitMath.d(area.GetWidth() * bitsPerPixel);
	Int32 rowsPerStrip = bufferLength / rowBytes;

	foreach (IntRect strip in area.Tile(area.GetWidth(), rowsPerStrip)) {
	// position restarts at 0 for each strip, and converted chunk output is written one after
	// another from there.
	Int32 position = 0;

	foreach (zj chunk in reader.d(strip, false)) {
		if (converter == null) {
			bits.LzFkXW54GQIot3h5yyi(chunk.oiu());
			ArrayCloner.d(bits, chunk.d(), bytes, strip, (Int64)current.d());
} else {
			Int32 written = converter.d(chunk.d(), chunk.oiu(), 0, bytes, position);
			position += written;
		}
}

		sink.jeiFd(strip, bytes, strip.GetLocation(), strip.GetBottomRight());
}
	}

	private void ReadPlanarBytes(IntRect area, ByteSink sink, BitFormat format) {
	ImageHeader current = this.header;
	// The buffer is sized for the whole area; bufferLength only limits strips when the buffer has
	// no flat array to pass directly.
	Int32 rowBytes = BitMath.d((format?.d().BitsPerPixel() ?? current.d()) * area.GetWidth());
	Int32 size = rowBytes * area.GetHeight();

	Buffer2<Byte>

buffer = NEiFd().d(size, true, (Byte)0, XE.FlatArray);
	Int32 bufferLength = RasterReader.GetByteBufferLength(area, (Int64)(format?.d().BitsPerPixel() ?? current.d()), NEiFd().oca());

	using (buffer) {
	xj.d(chunks, current, buffer, area, format, options);

	if (buffer.n() != null) {
	sink.jeiFd(area, buffer.n(), area.GetLocation(), area.GetBottomRight());
} else {
	Byte[]
bytes = new Byte[bufferLength];

	foreach (IntRect strip in area.Tile(area.GetWidth(), bufferLength / rowBytes)) {
		Int32 count = rowBytes * strip.GetHeight();
		buffer.kci()((strip.GetTop() - area.GetTop()) * rowBytes, bytes, 0, count);
		sink.jeiFd(strip, bytes, strip.GetLocation(), strip.GetBottomRight());
}
}
}
	}

	private lj GetReader(Object key) {
	lock (this.readers) {
if (!this.readers.TryGetValue(key, out lj value)) {
	value = new lj(this.header, chunks);
	this.readers[key] = value;
}

	// The flag from options' m_ (Undefined when it is missing) is set on every call, so cached
	// readers follow the current options.
	value.d(((Int32)(options?.m_ ?? ErrorMode.Undefined) > 0));
	return value;
}
	}
}
