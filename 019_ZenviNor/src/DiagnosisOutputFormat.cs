/*
 * A multi-page image keeps an ordered list of page objects and fills it from a stream, a file
 * path, an existing canvas or a blank size. Every public constructor chains to the private one,
 * which creates the list and settings, then adds pages, then calls InitializeFirstPage, which
 * needs at least one page. SaveData copies the settings into a header, writes it, and then writes
 * each page's data through a reader. Three row converters follow: one packs RGB pixels into
 * palette indices, one turns CMYK bytes into four-byte colour, and one expands gray into Y plus
 * neutral chroma.
 */
using System;
using System.IO;
using System.Text;
using ZenviNor;

internal sealed partial class MultiPageImage : CompositeLayer, IRenderableEntity, ISceneNode {
	/// <summary>
	/// The stream is read by LoadPages and is not disposed here, so the caller keeps ownership of
	/// it.
	/// </summary>
	public MultiPageImage(Stream stream, EntityAppearance appearance) : this(new PixelRecord(), appearance) {
		this.LoadPages(stream, appearance);
		this.InitializeFirstPage();
	}
	public MultiPageImage(String path, EntityAppearance appearance) : this(new PixelRecord(), appearance) {
		// FileMode.Open requires the file to exist. The stream is closed in the finally block even
		// if LoadPages throws. InitializeFirstPage runs after closing, which works because
		// LoadPages calls CacheData on every page while the stream is still open.
		FileStream fileStream = new FileStream(path, FileMode.Open);
		try {
			this.LoadPages(fileStream, appearance);
		}
		finally {
			fileStream.Dispose();
		}
		this.InitializeFirstPage();
	}
	/// <summary>
	/// When the canvas is itself a MultiPageImage, each child that is a CachedImage3 is wrapped in
	/// a new page and the other children are skipped. Any other canvas becomes a single page. If no
	/// child qualifies the list is empty, and pages[0] in InitializeFirstPage throws.
	/// </summary>
	public MultiPageImage(RasterCanvas canvas, EntityAppearance appearance) : this(new PixelRecord(), appearance) {
		MultiPageImage source = null;
		if (canvas is MultiPageImage) {
			source = (MultiPageImage) canvas;
		}
		if (source != null) {
			var children = source.GetChildren();
			for (var index = 0; index < children.Length; index++) {
				var child = children[index] as CachedImage3;
				if (child != null) {
					this.AppendPage(new BitmapHeader4((RasterCanvas) child));
				}
			}
		}
		else {
			IShortRange page = new BitmapHeader4(canvas);
			this.AppendPage(page);
		}
		this.InitializeFirstPage();
	}
	public MultiPageImage(int width, int height, PixelRecord settings, EntityAppearance appearance) : this(settings, appearance) {
		IShortRange page = new BitmapHeader4(width, height);
		this.AppendPage(page);
		this.InitializeFirstPage();
	}
	/// <summary>
	/// The memory strategy is set before LoadPages, so it is already in place while records are
	/// read.
	/// </summary>
	internal MultiPageImage(Stream stream, EntityAppearance appearance, CacheNode cache) : this(new PixelRecord(), appearance) {
		this.SetMemoryStrategy(cache, true);
		this.LoadPages(stream, appearance);
		this.InitializeFirstPage();
	}
	/// <summary>
	/// This is the shared base for all constructors. A null settings argument is replaced by a
	/// default PixelRecord, and user data is set only when an appearance is given.
	/// </summary>
	private MultiPageImage(PixelRecord settings, EntityAppearance appearance) {
		this.pages = new System.Collections.Generic.List<BitmapHeader4>();
		this.SetSettings(settings ?? new PixelRecord());
		if (appearance != null) {
			this.SetUserData(appearance);
		}
	}
	public PixelRecord GetSettings() {
		return this.settings;
	}
	private void SetSettings(PixelRecord value) {
		this.settings = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override CadRasterImage2[] GetChildren() {
		var children = this.pages.ToArray();
		return children;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetChildCount() {
		return this.pages.Count;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override CadRasterImage2 GetFirstChild() {
		return this.firstPage;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override ImageFormat5 GetFileFormat() {
		return ImageFormat5.Webp;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override Boolean IsMultiPage2() {
		return base.IsMultiPage2();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override EntityHandler2 GetLayout() {
		return null;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override void SetLayout(EntityHandler2 layout) {
		throw new System.NotSupportedException(ResourceStrings2.GetString(-923762265));
	}
	/// <summary>
	/// Each call adds one more page that wraps the given canvas.
	/// </summary>
	public void Render(RasterCanvas canvas) {
		if (canvas == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923762285));
		}
		this.AppendPage(new BitmapHeader4(canvas));
	}
	/// <summary>
	/// Only BitmapHeader4 instances are stored, and any other IShortRange is ignored without error.
	/// Unlike InsertPage, this method does not check the existing owner, and the same page can be
	/// added twice.
	/// </summary>
	public void AppendPage(IShortRange range) {
		this.VerifyNotDisposed();
		if (range == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923762280));
		}
		BitmapHeader4 page = range as BitmapHeader4;
		if (page != null) {
			this.pages.Add(page);
			page.SetOwner(this);
		}
	}
	/// <summary>
	/// Page owners and firstPage keep their old values after the list is cleared.
	/// </summary>
	public void ClearPages() {
		this.VerifyNotDisposed();
		this.pages.Clear();
	}
	/// <summary>
	/// A page owned by another image is rejected, while an unowned page or one owned by this image
	/// is accepted. If range is not a BitmapHeader4, page is null and a null entry is inserted.
	/// SaveData skips such null entries.
	/// </summary>
	public void InsertPage(Int32 index, IShortRange range) {
		this.VerifyNotDisposed();
		if (range == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923762323));
		}
		BitmapHeader4 page = range as BitmapHeader4;
		if (page != null && page.GetOwner() != null && page.GetOwner() != this) {
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923762318), ResourceStrings2.GetString(-923681650));
		}
		this.pages.Insert(index, page);
		if (page != null) {
			page.SetOwner(this);
		}
	}
	/// <summary>
	/// The page must be owned by this image. List.Remove drops only the first matching entry, and
	/// the page's owner is then cleared.
	/// </summary>
	public void RemovePage(IShortRange range) {
		this.VerifyNotDisposed();
		if (range == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923762361));
		}
		BitmapHeader4 page = range as BitmapHeader4;
		if (page != null && page.GetOwner() != this) {
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923762356), ResourceStrings2.GetString(-923681327));
		}
		this.pages.Remove(page);
		if (page != null) {
			page.SetOwner(null);
		}
	}
	internal static MultiPageImage CreateImage(Int32 width, Int32 height, ColorType3 colorType, IDrawable2 drawable) {
		return new MultiPageImage(width, height, colorType, drawable);
	}
	/// <summary>
	/// Every operation kind asks for an exclusive lock.
	/// </summary>
	protected override Boolean RequiresExclusiveLock(CadRasterImage2.OperationKind operation) {
		return true;
	}
	/// <summary>
	/// The header flags are derived from state. Hidden is set when there is more than one page, and
	/// preview-present is set when the settings count is above zero. Either flag switches the
	/// compression to Extended. Plane count and bits per pixel are written only for the hidden
	/// case, and LoadPages reads these same fields back. The header is written first, then each
	/// non-null page in list order, and FinalizeLength runs only after all page data is written.
	/// </summary>
	protected override void SaveData(Stream stream) {
		var header = new FileHeader8();
		header.SetCompressed(this.GetSettings().GetEnabled());
		header.SetMajorVersion(this.GetDpiX());
		header.SetMinorVersion(this.GetDpiY());
		header.SetHidden(this.GetChildren().Length > 1);
		header.SetGamma(this.GetSettings().GetScale());
		header.SetPaletteSize(this.GetSettings().GetCount());
		header.SetHeaderBytes(this.GetSettings().GetPayload());
		header.SetPreviewPresent(this.GetSettings().GetCount() > 0);
		var fileHeader = header;
		if (fileHeader.IsPreviewPresent() || fileHeader.IsHidden()) {
		    fileHeader.SetCompression(ImageChunkKind.Extended);
		}
		if (fileHeader.IsHidden()) {
			fileHeader.SetPlaneCount((Int32) this.GetSettings().GetStamp());
			fileHeader.SetBitsPerPixel((short) this.GetSettings().GetCode());
		}
		var writer = new RecordWriter24(stream, fileHeader, this.GetMemoryStrategy());
		writer.WriteFile();
		foreach (BitmapHeader4 page in this.pages) {
			if (page != null) {
				// A fresh reader is created and disposed for each page.
				using (var reader = new BitmapDataReader(this.GetMemoryStrategy())) {
					reader.ReadFrom((RasterCanvas) page, false);
					writer.WriteImageData(reader);
				}
			}
		}
		writer.FinalizeLength();
	}
	/// <summary>
	/// The base release runs first, then the list is emptied so this image no longer holds its
	/// pages.
	/// </summary>
	protected override void ReleaseManagedResources() {
		base.ReleaseManagedResources();
		this.pages.Clear();
	}
	protected override void NotifyResized(Int32 width, Int32 height) {
	}
	/// <summary>
	/// The first page also becomes the data source, so single-image operations act on page 0.
	/// </summary>
	private void InitializeFirstPage() {
		if (this.pages[0] == null) {
			throw new System.NullReferenceException(ResourceStrings2.GetString(-923762351));
		}
		this.firstPage = this.pages[0];
		this.SetDataSource(new RectangleRenderer(this.firstPage));
	}
	/// <summary>
	/// The enumerator fills header as it walks the records. For that reason the settings are copied
	/// from it only after the loop ends. Each record becomes a page that is appended, so its owner
	/// is set, then given the appearance and cached.
	/// </summary>
	private void LoadPages(Stream stream, EntityAppearance appearance) {
		BitmapHeader4 page = null;
		var header = new FileHeader8();
		var records = new RecordEnumerator(stream, this, header, appearance);
		foreach (BitmapDataReader record in records) {
			page = new BitmapHeader4(record);
			this.AppendPage(page);
			if (appearance != null) {
				page.SetUserData(appearance);
			}
			page.CacheData();
		}
		this.GetSettings().SetStamp((uint) header.GetPlaneCount());
		this.GetSettings().SetCode((ushort) header.GetBitsPerPixel());
		this.GetSettings().SetEnabled(header.IsCompressed());
		this.GetSettings().SetScale(header.GetGamma());
		this.GetSettings().SetCount(header.GetPaletteSize());
		this.GetSettings().SetPayload(header.GetHeaderBytes());
		CadRasterImage2.RaiseStreamLoaded(ref Maximum, stream);
	}
	/// <summary>
	/// This and the overrides below only forward to the base class.
	/// </summary>
	public override void AdjustBrightness(Single value, Boolean flag, ZenviNor.Color color) {
		base.AdjustBrightness(value, flag, color);
	}
	public override void Resize(Int32 width, Int32 height, ImageTransform transform) {
		base.Resize(width, height, transform);
	}
	public override void ApplyTransformAt(Int32 value, ImageTransform transform) {
		base.ApplyTransformAt(value, transform);
	}
	public override void ApplyOffset(Int32 value, ImageTransform transform) {
		base.ApplyOffset(value, transform);
	}
	public override void RotateFlip(RotateFlipType rotateFlipType) {
		base.RotateFlip(rotateFlipType);
	}
	public override void LoadPixelsWithPalette(DocumentModel model, Int32 value, IColorPalette palette) {
		base.LoadPixelsWithPalette(model, value, palette);
	}
	public override void FillRect(ZenviNor.Rectangle rectangle) {
		base.FillRect(rectangle);
	}
	public override void FillRect(Int32 x, Int32 y, Int32 width, Int32 height) {
		base.FillRect(x, y, width, height);
	}
	public override void ApplyThreshold(Byte threshold) {
		base.ApplyThreshold(threshold);
	}
	public override void Commit() {
		base.Commit();
	}
	public override void SetScale(Double scale, Int32 mode) {
		base.SetScale(scale, mode);
	}
	public override void Reset() {
		base.Reset();
	}
	public override void SetColor(Single value) {
		base.SetColor(value);
	}
	public override void SetColor(Single first, Single second, Single third) {
		base.SetColor(first, second, third);
	}
	public override void SetIndex(Int32 index) {
		base.SetIndex(index);
	}
	public override void SetAlpha(Single alpha) {
		base.SetAlpha(alpha);
	}
	public override void RenderRegion(ZenviNor.Rectangle rectangle, IDrawOptions options) {
		base.RenderRegion(rectangle, options);
	}
	public override void Resize(Int32 width, Int32 height, ExportOptions2 options) {
		base.Resize(width, height, options);
	}
}
internal sealed class IndexedRowPacker : BitPackingTransform {
	/// <summary>
	/// Each row starts at TargetStride times the row index and holds three source bytes per pixel.
	/// Each pixel is mapped to its nearest palette index, and the index is shifted into
	/// pendingByte. For example, with BitsPerPixel 4 and a start shift of 4, pixel 0 fills bits 4
	/// to 7 and the shift becomes 0. Pixel 1 then fills bits 0 to 3, the shift drops to -4, and the
	/// byte is written. With an odd width, the last byte of the row is written half filled.
	/// </summary>
	protected override void TransformBlock(Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, Byte[] target, Int32 targetOffset, Int32 destinationStride, Int32 startShift) {
		Int32 sourceIndex, row, column;
		for (row = 0; row < height; row++) {
			Int32 rowStart = sourceOffset + this.TargetStride * row;
			Int32 targetIndex = row * destinationStride + targetOffset;
			Int32 shift = startShift;
			sourceIndex = rowStart;
			for (column = 0; column < width; column++) {
				Int32 colorIndex;
				Byte red = source[sourceIndex++];
				Byte green = source[sourceIndex++];
				Byte blue = source[sourceIndex++];
				// unchecked is needed because 0xFF000000 is larger than Int32.MaxValue. The result
				// is an opaque ARGB value.
				Int32 argb = unchecked((Int32) 0xFF000000) | (red << 16) | (green << 8) | blue;
				colorIndex = this.packer.GetNearestColorIndex(argb);
				// An index above maxColorIndex is replaced by fallbackColorIndex, so packed bits
				// never exceed the palette range.
				if (colorIndex > this.maxColorIndex) {
					colorIndex = this.fallbackColorIndex;
				}
				Byte bits = (Byte) (colorIndex << shift);
				this.pendingByte |= bits;
				shift -= this.BitsPerPixel;
				if (shift < 0 || column + 1 == width) {
					shift = this.unusedBits;
					target[targetIndex++] = this.pendingByte;
					this.pendingByte = 0;
				}
			}
		}
	}
}
internal sealed class CmykToRgbConverter8 : PixelRowWriter {
	/// <summary>
	/// Source pixels are four bytes, or five when a fifth alpha channel is present. Output pixels
	/// are always four bytes, with alpha defaulting to 255.
	/// </summary>
	protected override void ConvertCmykRow(Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, Byte[] target, Int32 targetOffset, Int32 destinationStride) {
		Int32 targetIndex = 0, sourceIndex, row, column;
		Double black;
		Boolean hasAlpha = this.channelInfo.GetChannelCount() == 5;
		for (row = 0; row < height; row++) {
			Int32 rowStart = sourceOffset + this.TargetStride * row;
			Int32 rowTarget = row * destinationStride + targetOffset;
			targetIndex = rowTarget;
			sourceIndex = rowStart;
			for (column = 0; column < width; column++) {
				// Each channel is inverted here and inverted again in the formula below, so the
				// two cancel. Each output byte is the source channel byte times the black byte
				// over 255. For example, 200 and 128 give 200 × 128 / 255 ≈ 100.39, which the cast
				// truncates to 100.
				Double cyan = 1d - source[sourceIndex++] / 255d;
				Double magenta = 1d - source[sourceIndex++] / 255d;
				Double yellow = 1d - source[sourceIndex++] / 255d;
				black = 1d - source[sourceIndex++] / 255d;
				target[targetIndex++] = (Byte) Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
				target[targetIndex++] = (Byte) Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
				target[targetIndex++] = (Byte) Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
				target[targetIndex++] = (Byte) (hasAlpha ? source[sourceIndex++] : 255);
			}
		}
	}
}
internal sealed class GrayscaleToYCbCrConverter : PixelRowWriter {
	/// <summary>
	/// The source has one byte per pixel and rows start at TargetStride apart. The target receives
	/// three bytes per pixel, with rows destinationStride apart.
	/// </summary>
	protected override void ConvertGrayRow(Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, Byte[] target, Int32 targetOffset, Int32 destinationStride) {
		Int32 targetIndex, row, column;
		for (row = 0; row < height; row++) {
			Int32 rowStart = sourceOffset + this.TargetStride * row;
			targetIndex = row * destinationStride + targetOffset;
			for (column = 0; column < width; column++) {
				// Each gray byte becomes a Y value with neutral chroma, where 128 means no colour.
				target[targetIndex++] = source[rowStart + column];
				target[targetIndex++] = 128;
				target[targetIndex++] = 128;
			}
		}
	}
}
