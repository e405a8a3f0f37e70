/*
 * Holds one GIF frame's offset, size, bit depth and the image-descriptor packed byte, and gets its
 * pixels from a loaded image, a stream, a file or a tree node. Delay, disposal and transparency
 * are not stored on the frame; they are read from and written to the GifTerminator block that
 * comes before the frame in the parent GifImage's block list, and one is inserted when needed.
 * Saving writes the descriptor, an optional local palette, the code-size byte and the LZW data
 * made by the nested PixelEncoder. Clone builds a full-canvas composite by recursively cloning
 * earlier frames of the same disposal group and drawing this frame on top.
 */
using System;
using System.IO;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed partial class GifFrame : ImageBase3, GifBlock, IImageContainer3, IImageData
{
	/// <summary>
	/// Places the frame at offset (0,0).
	/// </summary>
	public GifFrame(ushort width, ushort height)
		: this(0, 0, width, height)
	{
	}

	/// <summary>
	/// Creates a frame with no local palette, not sorted, not interlaced, at 8 bits per pixel.
	/// </summary>
	public GifFrame(ushort left, ushort top, ushort width, ushort height)
		: this((ImageTreeNode)null, left, top, width, height, (ZenviNor.IColorPalette)null, false, false, 8)
	{
	}

	public GifFrame(ushort left, ushort top, ushort width, ushort height, ZenviNor.IColorPalette palette, bool isPaletteSorted, bool isInterlaced, byte bitsPerPixel)
		: this((ImageTreeNode)null, left, top, width, height, palette, isPaletteSorted, isInterlaced, bitsPerPixel)
	{
	}

	public GifFrame(RasterImage image)
		: this(image, 0, 0)
	{
	}

	public GifFrame(RasterImage image, ushort left, ushort top)
		: this(image, left, top, false, false, 8)
	{
	}

	/// <summary>
	/// The loader's image supplies the size and the local palette; the clamped bit depth and the
	/// flags come from the arguments.
	/// </summary>
	public GifFrame(RasterImage image, ushort left, ushort top, bool isPaletteSorted, bool isInterlaced, byte bitsPerPixel)
	{
		if (image == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933800097));
		}
		Initialize(new ImageLoader3(image), left, top, isPaletteSorted, isInterlaced, bitsPerPixel);
	}

	public GifFrame(Stream stream)
		: this(stream, 0, 0)
	{
	}

	public GifFrame(Stream stream, ushort left, ushort top)
		: this(stream, left, top, false, false, 8)
	{
	}

	public GifFrame(Stream stream, ushort left, ushort top, bool isPaletteSorted, bool isInterlaced, byte bitsPerPixel)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933800112));
		}
		Initialize(new ImageLoader3(stream), left, top, isPaletteSorted, isInterlaced, bitsPerPixel);
	}

	public GifFrame(string path)
		: this(path, 0, 0)
	{
	}

	public GifFrame(string path, ushort left, ushort top)
		: this(path, left, top, false, false, 8)
	{
	}

	public GifFrame(string path, ushort left, ushort top, bool isPaletteSorted, bool isInterlaced, byte bitsPerPixel)
	{
		if (path == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933800155));
		}
		Initialize(new ImageLoader3(path), left, top, isPaletteSorted, isInterlaced, bitsPerPixel);
	}

	/// <summary>
	/// With a tree node, the frame takes its data from the node and registers as the node's child;
	/// without one it is a blank frame of the given size.
	/// </summary>
	private GifFrame(ImageTreeNode tree, ushort left, ushort top, ushort width, ushort height, ZenviNor.IColorPalette palette, bool isPaletteSorted, bool isInterlaced, byte bitsPerPixel)
		: base(palette)
	{
		Initialize(palette, left, top, width, height, isPaletteSorted, isInterlaced, bitsPerPixel);
		if (tree != null)
		{
			SetDataLoader(tree);
			tree.AddChild(this);
		}
	}

	public override ImageFormat GetFileFormat()
	{
		return ImageFormat.Gif;
	}

	public override int Width()
	{
		// The value comes from the field set by Initialize or UpdateDimensions, with no disposed
		// check, unlike most getters here.
		return width;
	}

	public override int Height()
	{
		return height;
	}

	public override int BitsPerPixel()
	{
		VerifyNotDisposed();
		return bitsPerPixel;
	}

	public int FrameDelay()
	{
		// The control block stores the delay in hundredths of a second, so multiplying by 10 gives
		// milliseconds: a stored 5 returns 50. With no control block the result is 10.
		GifTerminator control = FindGraphicControl();
		if (control != null)
		{
			return control.GetDelayTime() * 10;
		}
		return 10;
	}

	/// <summary>
	/// Integer division truncates, so 55 ms is stored as 5 and read back as 50. With no control
	/// block the call does nothing.
	/// </summary>
	public void SetFrameDelay(int delay)
	{
		if (FindGraphicControl() != null)
		{
			FindGraphicControl().SetDelayTime((ushort)(delay / 10));
		}
	}

	public bool IsInterlaced()
	{
		VerifyNotDisposed();
		// Bit 0x40 of the GIF image-descriptor packed byte is the interlace flag.
		return (packedFlags & 0x40) != 0;
	}

	public void SetInterlaced(bool value)
	{
		VerifyNotDisposed();
		byte b = packedFlags;
		if (value)
		{
			b = (byte)(b | 0x40u);
		}
		else
		{
			// 0xBF clears only the interlace bit and leaves the palette, sort and size bits as
			// they were.
			b &= 0xBF;
		}
		packedFlags = b;
	}

	public bool Interlaced()
	{
		return IsInterlaced();
	}

	public bool IsSorted()
	{
		VerifyNotDisposed();
		// Bit 0x20 of the packed byte is the sort flag of the local color table.
		return (packedFlags & 0x20) != 0;
	}

	public void SetSorted(bool value)
	{
		VerifyNotDisposed();
		byte b = packedFlags;
		if (value)
		{
			b = (byte)(b | 0x20u);
		}
		else
		{
			// 0xDF clears only the sort bit.
			b &= 0xDF;
		}
		packedFlags = b;
	}

	public byte GetBitDepth()
	{
		VerifyNotDisposed();
		return bitsPerPixel;
	}

	/// <summary>
	/// Accepts 2 to 8 inclusive and throws outside that range, while Initialize clamps the same
	/// range instead of throwing.
	/// </summary>
	public void SetBitDepth(byte value)
	{
		VerifyNotDisposed();
		if (value > 8)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933800130), StringTable.GetString(-933800141));
		}
		if (value < 2)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933799946), StringTable.GetString(-933799989));
		}
		bitsPerPixel = value;
	}

	public ushort Left()
	{
		VerifyNotDisposed();
		return left;
	}

	public void SetLeft(ushort value)
	{
		VerifyNotDisposed();
		left = value;
	}

	public ushort Top()
	{
		VerifyNotDisposed();
		return top;
	}

	public void SetTop(ushort value)
	{
		VerifyNotDisposed();
		top = value;
	}

	public int GetTop()
	{
		return Top();
	}

	public int GetLeft()
	{
		return Left();
	}

	/// <summary>
	/// Without a control block the frame reports Background, the same as Unspecified. Any code
	/// other than the three matched ones maps to Keep.
	/// </summary>
	public DisposalKind DisposalMethod()
	{
		GifTerminator control = FindGraphicControl();
		if (control == null)
		{
			return DisposalKind.Background;
		}
		switch (control.GetDisposalMethod())
		{
		case DisposalCode.Unspecified:
		case DisposalCode.RestoreToBackground:
			return DisposalKind.Background;
		case DisposalCode.RestoreToPrevious:
			return DisposalKind.Previous;
		}
		return DisposalKind.Keep;
	}

	public byte PackedFlags()
	{
		VerifyNotDisposed();
		return packedFlags;
	}

	/// <summary>
	/// Rejects a byte that disagrees with the palette. Bit 0x80 must be set exactly when a local
	/// palette exists, and the palette must have 2 &lt;&lt; (low three bits) entries. For example,
	/// low bits 7 require 256 entries and low bits 0 require 2. Writing the current value again
	/// skips every check.
	/// </summary>
	public void SetPackedFlags(byte value)
	{
		VerifyNotDisposed();
		if (packedFlags != value)
		{
			if ((value & 0x80) > 0 && GetColorPalette() == null)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-933800056), StringTable.GetString(-933800035));
			}
			if ((value & 0x80) == 0 && GetColorPalette() != null)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-933800408), StringTable.GetString(-933800387));
			}
			if (GetColorPalette() != null && GetColorPalette().EntriesCount != 2 << (value & 7))
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-933800248), StringTable.GetString(-933800227));
			}
			packedFlags = value;
		}
	}

	/// <summary>
	/// A cached graphicControl (set by CompositeFrame or Clone) takes priority over the search.
	/// </summary>
	public GifTerminator FindGraphicControl()
	{
		if (graphicControl != null)
		{
			return graphicControl;
		}
		// Walks back from this frame's slot in the parent's block list and returns the nearest
		// GifTerminator, stopping at the first earlier GifFrame. With blocks [Frame0, Control,
		// Frame1], Frame1 gets Control; with [Control, Frame0, Frame1], Frame1 gets null. A frame
		// that is not in the list also gets null.
		if (GetParentImage() is GifImage gifImage)
		{
			GifBlock[] array = gifImage.GetBlockArray();
			int i = 0;
			while (i < array.Length)
			{
				if (array[i] == this)
				{
					GifTerminator control = null;
					int num = i - 1;
					while (num >= 0)
					{
						GifBlock block = array[num];
						if (block is GifTerminator)
						{
							control = (GifTerminator)block;
							break;
						}
						if (block is GifFrame)
						{
							break;
						}
						num--;
					}
					return control;
				}
				int num2 = i + 1;
				i = num2;
			}
		}
		return null;
	}

	public override bool IsTransparent()
	{
		GifTerminator control = FindGraphicControl();
		if (control != null)
		{
			return control.HasTransparentColor();
		}
		return false;
	}

	public override void SetTransparent(bool value)
	{
		GifTerminator control = FindGraphicControl();
		if (control != null)
		{
			control.SetHasTransparentColor(value);
			return;
		}
		// With no control block, a new one is inserted at this frame's own index, which places it
		// just before the frame where the backward search will find it.
		if (GetParentImage() is GifImage gifImage)
		{
			GifBlock[] array = gifImage.GetBlockArray();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] == this)
				{
					control = new GifTerminator();
					control.SetHasTransparentColor(value);
					((GifImage)GetParentImage()).InsertBlockAt(i, control);
				}
			}
			return;
		}
		// A frame with neither a control block nor a GifImage parent has nowhere to keep
		// transparency.
		throw new FrameworkException(StringTable.GetString(-933800583));
	}

	/// <summary>
	/// Returns the palette entry at the stored transparent index. If the index is out of range, or
	/// there is no control block, it returns Color.Empty.
	/// </summary>
	public override ZenviNor.Color TransparentColor()
	{
		GifTerminator control = FindGraphicControl();
		if (control != null)
		{
			ZenviNor.IColorPalette colorPalette = ResolvePalette();
			if (colorPalette != null && control.GetTransparentColorIndex() < colorPalette.EntriesCount)
			{
				return ZenviNor.Color.FromArgb(colorPalette.GetArgb32Color(control.GetTransparentColorIndex()));
			}
		}
		return ZenviNor.Color.Empty;
	}

	/// <summary>
	/// The color is stored as the index of its nearest palette entry, so the value read back can
	/// differ from the one set.
	/// </summary>
	public override void SetTransparentColor(ZenviNor.Color value)
	{
		ZenviNor.IColorPalette colorPalette = ResolvePalette();
		int argb = value.ToArgb();
		ApplyTransparentColor(argb, colorPalette);
	}

	internal override DecoderOptions GetParentTree()
	{
		return (GetParentImage() != null) ? GetParentImage().GetParentTree() : base.GetParentTree();
	}

	internal int GroupStartIndex()
	{
		return groupStartIndex;
	}

	internal void SetGroupStartIndex(int value)
	{
		groupStartIndex = value;
	}

	internal int Index()
	{
		return frameIndex;
	}

	internal void SetIndex(int value)
	{
		frameIndex = value;
	}

	/// <summary>
	/// Both background accessors forward to the parent, so a frame with no parent image cannot use
	/// them.
	/// </summary>
	public override ZenviNor.Color BackgroundColor()
	{
		return GetParentImage().BackgroundColor();
	}

	public override void SetBackgroundColor(ZenviNor.Color value)
	{
		GetParentImage().SetBackgroundColor(value);
	}

	public override ParentFrame GetContainer()
	{
		if (GetParentImage() != null)
		{
			GifImage gifImage = (GifImage)GetParentImage();
			return gifImage.GetExtension();
		}
		return null;
	}

	/// <summary>
	/// The rotated entries are installed as a new palette object and not written into the existing
	/// one.
	/// </summary>
	public override void RotatePalette(int value)
	{
		if (GetColorPalette() != null)
		{
			int[] array = GetColorPalette().Argb32Entries;
			PaletteUtils.Rotate(array, value);
			SetColorPalette(new ZenviNor.ColorPalette(array));
		}
	}

	/// <summary>
	/// A local palette takes priority over the global one. If both are null the call throws rather
	/// than returning null.
	/// </summary>
	public static ZenviNor.IColorPalette ResolvePalette(ZenviNor.IColorPalette framePalette, ZenviNor.IColorPalette globalPalette)
	{
		ZenviNor.IColorPalette colorPalette = null;
		if (framePalette != null)
		{
			colorPalette = framePalette;
		}
		else if (globalPalette != null)
		{
			colorPalette = globalPalette;
		}
		if (colorPalette == null)
		{
			throw new GifImageException(StringTable.GetString(-933800700));
		}
		return colorPalette;
	}

	/// <summary>
	/// Builds the packed byte from scratch. The size bits count the halvings from the entry count
	/// down to 2: 256 entries gives 7 (2 &lt;&lt; 7 = 256) and 2 entries gives 0. A count of 1
	/// throws, and an odd count above 2, such as 6 halving to 3, throws. Without a palette no
	/// palette bits are set, only the sort and interlace bits.
	/// </summary>
	public static byte BuildPackedFlags(ZenviNor.IColorPalette palette, bool isPaletteSorted, bool isInterlaced)
	{
		byte b2 = 0;
		if (palette != null)
		{
			if (palette.EntriesCount == 1)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-933800552), StringTable.GetString(-933800851));
			}
			byte b3 = 0;
			int entriesCount;
			for (entriesCount = palette.EntriesCount; entriesCount > 2; entriesCount >>= 1)
			{
				if ((entriesCount & 1) == 1)
				{
					throw new ArgumentOutOfRangeException(StringTable.GetString(-933800940), StringTable.GetString(-933800851));
				}
				b3 = (byte)(b3 + 1);
			}
			b2 = (byte)(b2 | b3);
			b2 = (byte)(b2 | 0x80u);
		}
		if (isPaletteSorted)
		{
			b2 = (byte)(b2 | 0x20u);
		}
		if (isInterlaced)
		{
			b2 = (byte)(b2 | 0x40u);
		}
		return b2;
	}

	/// <summary>
	/// Both fill methods cast the parent to GifImage and render through it, so they need a GIF
	/// parent. They render over the frame's own bounds and pass the negated owner flag to the
	/// operation.
	/// </summary>
	public override void DrawPixels(int argb, byte mask, int count)
	{
		PixelDrawer drawer = new PixelDrawer(argb, mask, count, this, !((GifImage)GetParentImage()).GetOwnerFlag());
		ImageRenderer3.Render(GetBounds(), (FillOperation)drawer, (IFrameSink)GetParentImage());
	}

	public override void FillPixels(int argb)
	{
		RectangleFiller filler = new RectangleFiller(argb, this, !((GifImage)GetParentImage()).GetOwnerFlag());
		ImageRenderer3.Render(GetBounds(), (FillOperation)filler, (IFrameSink)GetParentImage());
	}

	/// <summary>
	/// When there is no parent or fewer than two frames, the frame itself is returned and not a
	/// copy. Otherwise the composite gets a fresh control block with default flags and no
	/// transparency, and takes this frame's delay.
	/// </summary>
	public RasterImage Clone()
	{
		GifFrame frame = Clone(true);
		if (frame == this)
		{
			return frame;
		}
		frame.graphicControl = new GifTerminator();
		frame.graphicControl.SetFlags(GifTerminator.BuildFlags(false, false, DisposalCode.Unspecified));
		frame.graphicControl.SetHasTransparentColor(false);
		frame.SetFrameDelay(FrameDelay());
		GifFrame result = frame;
		return result;
	}

	internal static GifFrame Create(ImageTreeNode tree, ushort left, ushort top, ushort width, ushort height, ZenviNor.IColorPalette palette, bool isPaletteSorted, bool isInterlaced, byte bitsPerPixel)
	{
		return new GifFrame(tree, left, top, width, height, palette, isPaletteSorted, isInterlaced, bitsPerPixel);
	}

	internal static void WriteImageDescriptor(ZenviNor.StreamContainer stream, ZenviNor.Rectangle bounds, byte flags)
	{
		// 44 is the GIF image separator. It is followed by four 16-bit fields and the packed byte,
		// 10 bytes in total. BitConverter uses the host byte order, which matches GIF's
		// little-endian fields on little-endian machines.
		stream.WriteByte(44);
		stream.Write(BitConverter.GetBytes((ushort)bounds.Left));
		stream.Write(BitConverter.GetBytes((ushort)bounds.Top));
		stream.Write(BitConverter.GetBytes((ushort)bounds.Width));
		stream.Write(BitConverter.GetBytes((ushort)bounds.Height));
		stream.WriteByte(flags);
	}

	/// <summary>
	/// Writes the LZW minimum code-size byte (the frame's bit depth) and then the compressed pixel
	/// data. It expects the descriptor and any local palette to be written already. The level must
	/// be between 0 and 1000.
	/// </summary>
	internal static void WriteFrame(RasterImage image, ZenviNor.StreamContainer stream, ZenviNor.IColorPalette palette, byte bitsPerPixel, bool interlaced, ZenviNor.Rectangle bounds, int level)
	{
		if (palette == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933800727));
		}
		if (level < 0 || level > 1000)
		{
			throw new ArgumentException(StringTable.GetString(-933985271));
		}
		stream.WriteByte(bitsPerPixel);
		EncodePixels(image, stream, palette, bitsPerPixel, interlaced, bounds, level);
	}

	internal override void AttachToTree(DecoderOptions options, bool value)
	{
		// A frame that already belongs to a parent image refuses to be attached again.
		if (GetParentImage() != null)
		{
			throw new NotSupportedException(StringTable.GetString(-933976944));
		}
		base.AttachToTree(options, value);
	}

	/// <summary>
	/// A frame with a parent reports the parent's palette, not its local one.
	/// </summary>
	internal override ZenviNor.IColorPalette GetPalette()
	{
		return (GetParentImage() != null) ? GetParentImage().GetColorPalette() : GetColorPalette();
	}

	/// <summary>
	/// Only a frame with a parent forwards the palette. The return value tells the caller whether
	/// it did.
	/// </summary>
	internal override bool SetPalette(ZenviNor.IColorPalette palette)
	{
		bool flag = GetParentImage() != null;
		if (flag)
		{
			GetParentImage().SetColorPalette(palette);
		}
		return flag;
	}

	/// <summary>
	/// Recomputes the frame's offset inside a canvas of the given size after the whole image is
	/// rotated or flipped. For example, a 20x10 frame at (5,5) on a 100x50 canvas becomes (75,35)
	/// for Rotate180FlipNone. The quarter-turn cases take each new coordinate from the other axis.
	/// The identity case leaves the offset unchanged.
	/// </summary>
	internal void ApplyRotateFlip(ZenviNor.RotateFlipType rotateFlipType, ZenviNor.Size size)
	{
		int num;
		int num2;
		switch (rotateFlipType)
		{
		case ZenviNor.RotateFlipType.Rotate180FlipNone:
		case ZenviNor.RotateFlipType.RotateNoneFlipXY:
			num = size.Width - Width() - Left();
			num2 = size.Height - Height() - Top();
			break;
		case ZenviNor.RotateFlipType.Rotate180FlipX:
		case ZenviNor.RotateFlipType.RotateNoneFlipY:
			num = Left();
			num2 = size.Height - Height() - Top();
			break;
		case ZenviNor.RotateFlipType.RotateNoneFlipX:
		case ZenviNor.RotateFlipType.Rotate180FlipY:
			num = size.Width - Width() - Left();
			num2 = Top();
			break;
		case ZenviNor.RotateFlipType.Rotate270FlipNone:
		case ZenviNor.RotateFlipType.Rotate90FlipXY:
			num = Top();
			num2 = size.Width - Width() - Left();
			break;
		case ZenviNor.RotateFlipType.Rotate270FlipX:
		case ZenviNor.RotateFlipType.Rotate90FlipY:
			num = size.Height - Height() - Top();
			num2 = size.Width - Width() - Left();
			break;
		case ZenviNor.RotateFlipType.Rotate90FlipNone:
		case ZenviNor.RotateFlipType.Rotate270FlipXY:
			num = size.Height - Height() - Top();
			num2 = Left();
			break;
		case ZenviNor.RotateFlipType.Rotate90FlipX:
		case ZenviNor.RotateFlipType.Rotate270FlipY:
			num = Top();
			num2 = Left();
			break;
		default:
			return;
		}
		SetLeft((ushort)num);
		SetTop((ushort)num2);
	}

	protected override void DoAfterSave(Stream outputStream)
	{
	}

	/// <summary>
	/// The order follows the GIF layout: descriptor, optional local color table, code size, data.
	/// The palette used to match pixels is the local one or else the global one, so a frame without
	/// a local table still encodes.
	/// </summary>
	protected override void SaveData(Stream stream)
	{
		VerifyNotDisposed();
		ZenviNor.StreamContainer streamContainer = new ZenviNor.StreamContainer(stream);
		try
		{
			WriteImageDescriptor(streamContainer, new ZenviNor.Rectangle(left, top, width, height), packedFlags);
			ZenviNor.IColorPalette colorPalette = GetColorPalette();
			if (colorPalette != null)
			{
				PaletteWriter.Write(streamContainer, colorPalette);
			}
			WriteFrame(this, streamContainer, ResolvePalette(), bitsPerPixel, IsInterlaced(), GetBounds(), 0);
		}
		finally
		{
			((IDisposable)streamContainer).Dispose();
		}
	}

	protected override void UpdateDimensions(int newWidth, int newHeight)
	{
		width = newWidth;
		height = newHeight;
	}

	/// <summary>
	/// When the frame is transparent, its current transparent color is re-matched to its nearest
	/// entry in the new palette (or the resolved one if the new palette is null). The index then
	/// follows the color rather than its old slot.
	/// </summary>
	protected override void OnPaletteChanged(ZenviNor.IColorPalette oldPalette, ZenviNor.IColorPalette newPalette)
	{
		if (IsTransparent())
		{
			int num = TransparentColor().ToArgb();
			ZenviNor.IColorPalette paletteIfAbsent = newPalette ?? ResolvePalette();
			ApplyTransparentColor(num, paletteIfAbsent);
		}
		base.OnPaletteChanged(oldPalette, newPalette);
	}

	protected override void OnPaletteUpdated(ZenviNor.IColorPalette oldPalette, ZenviNor.IColorPalette newPalette)
	{
		// Rebuilding the packed byte keeps the sort and interlace bits and resets the palette bits
		// to fit the new palette. It throws for sizes BuildPackedFlags rejects.
		packedFlags = BuildPackedFlags(newPalette, (packedFlags & 0x20) > 0, (packedFlags & 0x40) > 0);
		if (IsAutoAdjustPalette())
		{
			ZenviNor.IColorPalette paletteIfAbsent = newPalette ?? ResolvePalette();
			// Auto-adjust sets the bit depth from the palette's bit count, with a floor of 2. A
			// count above 8 makes SetBitDepth throw.
			SetBitDepth((byte)Math.Max(2, ColorBitCalculator.GetBitCount(paletteIfAbsent)));
		}
		base.OnPaletteUpdated(oldPalette, newPalette);
	}

	private static void EncodePixels(RasterImage image, ZenviNor.StreamContainer stream, ZenviNor.IColorPalette palette, byte bitsPerPixel, bool interlaced, ZenviNor.Rectangle bounds, int level)
	{
		PixelEncoder encoder = new PixelEncoder(image, stream, palette, bitsPerPixel, bounds, level);
		try
		{
			// Only the part of the requested bounds that lies inside the image is rendered. If
			// they do not overlap, only Finish(true) runs.
			ZenviNor.Rectangle rectangle = ZenviNor.Rectangle.Intersect(image.GetBounds(), bounds);
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				bool flag = interlaced;
				GifFrame frame = image as GifFrame;
				ImageTreeNode tree = (frame != null) ? (frame.GetDataLoader() as ImageTreeNode) : null;
				if (tree != null)
				{
					// For a tree-backed frame, interlaced row order is produced here only when the
					// output is interlaced and the source is not already interlaced. The tree is
					// put in sequential mode for the plain pass and switched back afterwards.
					flag = (!frame.IsInterlaced() && interlaced);
					tree.SetSequentialMode(!flag);
				}
				if (flag)
				{
					ImageRenderer3.RenderInterlaced(rectangle, image.Width(), image.Height(), encoder, image);
				}
				else
				{
					ImageRenderer3.Render(rectangle, (FillOperation)encoder, (IFrameSink)image);
				}
				if (tree != null)
				{
					tree.SetSequentialMode(false);
				}
			}
			// Process already calls Finish(false) once every pixel has arrived, which leaves
			// remainingPixels at zero. This call only flushes if pixels are still pending, so the
			// stream is not completed twice.
			encoder.Finish(true);
		}
		finally
		{
			((IDisposable)encoder).Dispose();
		}
	}

	private ZenviNor.IColorPalette ResolvePalette()
	{
		ZenviNor.IColorPalette globalPalette = (GetParentImage() != null) ? GetParentImage().GetColorPalette() : null;
		return ResolvePalette(GetColorPalette(), globalPalette);
	}

	/// <summary>
	/// Stores the nearest palette index of the color and turns transparency on, inserting a control
	/// block just before the frame if none exists.
	/// </summary>
	private void ApplyTransparentColor(int argb, ZenviNor.IColorPalette palette)
	{
		GifTerminator control = FindGraphicControl();
		if (control != null)
		{
			control.SetTransparentColorIndex((byte)palette.GetNearestColorIndex(argb));
			control.SetHasTransparentColor(true);
			return;
		}
		if (GetParentImage() is GifImage gifImage)
		{
			GifBlock[] array = gifImage.GetBlockArray();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] == this)
				{
					control = new GifTerminator();
					control.SetTransparentColorIndex((byte)palette.GetNearestColorIndex(argb));
					control.SetHasTransparentColor(true);
					gifImage.InsertBlockAt(i, control);
					break;
				}
			}
			return;
		}
		throw new FrameworkException(StringTable.GetString(-933800583));
	}

	private void Initialize(ZenviNor.IColorPalette palette, ushort frameLeft, ushort frameTop, int frameWidth, int frameHeight, bool isPaletteSorted, bool isInterlaced, byte bits)
	{
		packedFlags = BuildPackedFlags(palette, isPaletteSorted, isInterlaced);
		left = frameLeft;
		top = frameTop;
		// Out-of-range depths are clamped, not rejected: 1 becomes 2 and 12 becomes 8.
		if (bits > 8)
		{
			bitsPerPixel = 8;
		}
		else if (bits < 2)
		{
			bitsPerPixel = 2;
		}
		else
		{
			bitsPerPixel = bits;
		}
		width = frameWidth;
		height = frameHeight;
	}

	/// <summary>
	/// If reading the image, its size or its palette fails, the loader is disposed before the
	/// exception is passed on, because the frame does not yet own it.
	/// </summary>
	private void Initialize(ImageLoader3 loader, ushort frameLeft, ushort frameTop, bool isPaletteSorted, bool isInterlaced, byte bits)
	{
		try
		{
			ZenviNor.IColorPalette colorPalette = loader.GetImage().GetColorPalette();
			Initialize(colorPalette, frameLeft, frameTop, loader.GetImage().Width(), loader.GetImage().Height(), isPaletteSorted, isInterlaced, bits);
			SetColorPalette(loader.GetImage().GetColorPalette());
			SetDataLoader(loader);
		}
		catch
		{
			loader.Dispose();
			throw;
		}
	}

	/// <summary>
	/// Numbers the parent's frames in order and sets each frame's group start. The first frame
	/// starts group 0, and a later frame whose control block says Unspecified or
	/// RestoreToBackground starts a group at its own index. A frame without a control block, or
	/// with another disposal code, keeps the running group start.
	/// </summary>
	private void UpdateFrameIndices()
	{
		GifImage gifImage = (GifImage)GetParentImage();
		if (gifImage == null)
		{
			return;
		}
		int groupStart = 0;
		int frameNumber = 0;
		foreach (ExportImage image in gifImage.GetFrames())
		{
			GifFrame frame = (GifFrame)image;
			if (frameNumber > 0)
			{
				GifTerminator control = frame.FindGraphicControl();
				if (control != null)
				{
					switch (control.GetDisposalMethod())
					{
					case DisposalCode.Unspecified:
					case DisposalCode.RestoreToBackground:
						groupStart = frameNumber;
						break;
					case DisposalCode.RestoreToPrevious:
						groupStart = Math.Min(0, frameNumber - 2);
						break;
					}
				}
			}
			frame.SetGroupStartIndex(groupStart);
			frame.SetIndex(frameNumber);
			frameNumber++;
		}
	}

	/// <summary>
	/// Indices are refreshed only at the top call. The recursive calls for earlier frames pass
	/// false and reuse them.
	/// </summary>
	private GifFrame Clone(bool updateIndices)
	{
		if (updateIndices)
		{
			UpdateFrameIndices();
		}
		GifImage gifImage = (GifImage)GetParentImage();
		if (gifImage == null || gifImage.GetFrames().Length < 2)
		{
			return this;
		}
		GifTerminator control = FindGraphicControl();
		GifFrame frame;
		// A RestoreToBackground frame is composited onto a canvas-sized frame filled with the
		// background color one row at a time.
		if (control != null && control.GetDisposalMethod() == DisposalCode.RestoreToBackground)
		{
			frame = new GifFrame(0, 0, (ushort)gifImage.Width(), (ushort)gifImage.Height());
			int[] array = new int[frame.width];
			int num = BackgroundColor().ToArgb();
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = num;
			}
			for (int j = 0; j < frame.height; j++)
			{
				frame.SaveArgb32Pixels(new ZenviNor.Rectangle(0, j, frame.width, 1), array);
			}
		}
		else if (GroupStartIndex() == Index())
		{
			// A frame that starts its group is drawn onto a blank canvas-sized frame.
			frame = new GifFrame(0, 0, (ushort)gifImage.Width(), (ushort)gifImage.Height());
		}
		else
		{
			// Otherwise the previous frame's composite is built first. With frames 0, 1 and 2 in
			// group 0, cloning 2 clones 1, which clones 0 onto a blank canvas, and each clone then
			// draws its own frame on top.
			frame = ((GifFrame)gifImage.GetFrames()[Index() - 1]).Clone(false);
		}
		frame.SetSourceData(GetSourceData());
		CompositeFrame(frame, this);
		return frame;
	}

	/// <summary>
	/// Copies the source frame's pixels into the target at the source's offset, and gives the
	/// target this frame's parent and control block.
	/// </summary>
	private void CompositeFrame(RasterImage target, RasterImage source)
	{
		GifFrame frame = (GifFrame)source;
		ZenviNor.Rectangle rectangle = new ZenviNor.Rectangle(frame.Left(), frame.Top(), frame.Width(), frame.Height());
		FrameLink link = new FrameLink(source, rectangle, target);
		target.SetParentImage(GetParentImage());
		((GifFrame)target).graphicControl = FindGraphicControl();
		target.LoadPixels(rectangle, link);
	}

	void GifBlock.Write(Stream stream)
	{
		Save(stream);
	}

	private sealed partial class PixelEncoder : ZenviNor.DisposableObject, FillOperation, IPixelSink, IBufferedWriter, IImageWriter, ClipRegion2
	{
		/// <summary>
		/// Converts ARGB pixels to palette indices in the shared buffer and hands each full buffer
		/// to the LZW encoder. A value of 0 becomes the transparent index when a control block
		/// exists. With a 4096-byte buffer at position 4000 and 300 pixels, 96 fill it and are
		/// encoded, then 204 start at position 0. Cancellation is checked before each pixel.
		/// </summary>
		public void Process(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
		{
			if (bufferAllocator != null)
			{
				ProcessBuffered(rectangle, pixels, start, end);
				return;
			}
			byte[] data = buffer;
			int position = bufferPosition;
			IColorMatcher matcher = colorMatcher;
			int count = Math.Min(data.Length - position, pixels.Length);
			int pixelIndex = 0;
			int transparentIndex = -1;
			GifFrame frame = sourceImage as GifFrame;
			if (frame != null && frame.FindGraphicControl() != null)
			{
				transparentIndex = frame.FindGraphicControl().GetTransparentColorIndex();
			}
			IOperationToken token = CancellationHelper.GetCurrentToken();
			do
			{
				for (int n = 0; n < count; n++)
				{
					if (token != null && token.IsCancellationRequested())
					{
						throw new OperationInterruptedException(StringTable.GetString(-934105069));
					}
					int argb = pixels[pixelIndex++];
					data[position++] = (transparentIndex != -1 && argb == 0) ? (byte)transparentIndex : (byte)matcher.GetNearestColorIndex(argb);
				}
				if (data.Length - position == 0)
				{
					lzwEncoder.Encode(data, position);
					position = 0;
				}
				count = Math.Min(data.Length - position, pixels.Length - pixelIndex);
			}
			while (count > 0);
			bufferPosition = position;
			remainingPixels -= pixels.Length;
			// The last chunk triggers the final flush and completion here.
			if (remainingPixels == 0)
			{
				Finish(false);
			}
		}

		/// <summary>
		/// Indexed data skips color matching and goes straight to the LZW encoder, which is
		/// completed once the pixel count runs out.
		/// </summary>
		public void Process(ZenviNor.Rectangle rectangle, byte[] indices, ZenviNor.Point start, ZenviNor.Point end)
		{
			lzwEncoder.Encode(indices, indices.Length);
			remainingPixels -= indices.Length;
			if (remainingPixels == 0)
			{
				lzwEncoder.Complete(bounds.Height);
			}
		}

		public void Write(byte[] data, int count)
		{
			output.Write(data, 0, count);
		}

		public void OnBegin()
		{
		}

		public void OnProgress(int value)
		{
		}

		/// <summary>
		/// Pulls the source pixels for this rectangle into the row buffer, which feeds the Process
		/// overloads.
		/// </summary>
		public void Process(ZenviNor.Rectangle rectangle)
		{
			sourceImage.LoadPixels(rectangle, rowBuffer);
		}

		/// <summary>
		/// Passing false always flushes the row buffer and the partly filled index buffer and then
		/// completes the LZW stream. Passing true does so only while pixels remain.
		/// </summary>
		public void Finish(bool onlyIfPending)
		{
			if (!onlyIfPending || remainingPixels > 0)
			{
				rowBuffer.FlushRows();
				lzwEncoder.Encode(buffer, bufferPosition);
				lzwEncoder.Complete(bounds.Height);
			}
		}

		protected override void ReleaseManagedResources()
		{
			rowBuffer.Dispose();
			output.Dispose();
			base.ReleaseManagedResources();
		}

		/// <summary>
		/// Allocates a fresh buffer sized to the rectangle on each call and matches colors against
		/// the palette directly instead of the matcher. After a chunk that is not the last, the
		/// bytes it left in the buffer are encoded right away.
		/// </summary>
		private void ProcessBuffered(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
		{
			buffer = bufferAllocator.Allocate(rectangle.Width * rectangle.Height);
			bufferPosition = 0;
			byte[] data = buffer;
			int position = bufferPosition;
			ZenviNor.IColorPalette colorPalette = palette;
			int count = Math.Min(data.Length - position, pixels.Length);
			int pixelIndex = 0;
			int transparentIndex = -1;
			GifFrame frame = sourceImage as GifFrame;
			if (frame != null && frame.FindGraphicControl() != null)
			{
				transparentIndex = frame.FindGraphicControl().GetTransparentColorIndex();
			}
			IOperationToken token = CancellationHelper.GetCurrentToken();
			do
			{
				for (int n = 0; n < count; n++)
				{
					if (token != null && token.IsCancellationRequested())
					{
						throw new OperationInterruptedException(StringTable.GetString(-934105069));
					}
					int argb = pixels[pixelIndex++];
					data[position++] = (transparentIndex != -1 && argb == 0) ? (byte)transparentIndex : (byte)colorPalette.GetNearestColorIndex(argb);
				}
				if (data.Length - position == 0)
				{
					lzwEncoder.Encode(data, position);
					position = 0;
				}
				count = Math.Min(data.Length - position, pixels.Length - pixelIndex);
			}
			while (count > 0);
			bufferPosition = position;
			remainingPixels -= pixels.Length;
			if (remainingPixels == 0)
			{
				Finish(false);
			}
			else
			{
				lzwEncoder.Encode(buffer, bufferPosition);
			}
		}
	}
}
