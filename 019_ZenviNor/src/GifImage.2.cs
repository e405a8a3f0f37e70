internal sealed partial class GifImage : CachedImage3, IStreamWriter, ITextStyleProvider, IActivatable
{
    /// <summary>
    /// Rejects a null canvas before wrapping it, so no ImageProxy is created for bad input; the
    /// Initialize overload reads palette and frame size from the wrapped image.
    /// </summary>
    public GifImage(RasterCanvas image16Bpp, ushort left, ushort top, bool isInterlanced, bool hasTransparentColor, byte minimumCodeSize)
    {
        if (image16Bpp == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923688695));
        }

        // If setup fails inside Initialize, the proxy is disposed there before the exception
        // propagates.
        Initialize(new ImageProxy(image16Bpp), left, top, isInterlanced, hasTransparentColor, minimumCodeSize);
    }

    public GifImage(System.IO.Stream stream, ushort left, ushort top, bool isInterlaced, bool hasTransparentColor, byte minimumCodeSize)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923688674));
        }

        // Same path as the canvas constructor, with the stream wrapped in an ImageProxy that then
        // becomes the data source.
        Initialize(new ImageProxy(stream), left, top, isInterlaced, hasTransparentColor, minimumCodeSize);
    }

    public GifImage(string filePath, ushort left, ushort top, bool isInterlaced, bool hasTransparentColor, byte minimumCodeSize)
    {
        if (filePath == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923688221));
        }

        // Same path again, with the proxy built from a file path.
        Initialize(new ImageProxy(filePath), left, top, isInterlaced, hasTransparentColor, minimumCodeSize);
    }

    /// <summary>
    /// Used by Create; the local palette goes to the base constructor and also drives the packed
    /// flags, so a palette with an invalid entry count throws before any data source is attached.
    /// </summary>
    private GifImage(PaletteRasterReader image, ushort left, ushort top, ushort width, ushort height, ZenviNor.IColorPalette localColorPalette, bool isInterlanced, bool hasTransparentColor, byte minimumCodeSize)
        : base(localColorPalette)
    {
        Initialize(localColorPalette, left, top, width, height, isInterlanced, hasTransparentColor, minimumCodeSize);

        // A null reader is allowed and leaves the frame without a pixel source.
        if (image != null)
        {
            // The reader and the frame are linked both ways: the frame reads from the reader, and
            // the reader writes into the frame.
            SetDataSource(image);
            image.SetOutputTarget(this);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Gif;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiX() => frameWidth;

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiY() => frameHeight;

    [System.Runtime.CompilerServices.SpecialName]
    public override int Depth()
    {
        VerifyNotDisposed();
        return lzwCodeSize;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetX()
    {
        GifGraphicControlExtension gce = GetDescriptor();
        if (gce == null)
        {
            return 10; // Default delay
        }

        return gce.GetDelay() * 10;
    }

    /// <summary>
    /// Integer division truncates, so 75 is stored as 7 and reads back as 70. When no control
    /// extension is found this does nothing, and values above 655359 wrap in the ushort cast.
    /// </summary>
    public void SetFrameDelay(int value)
    {
        if (GetDescriptor() != null)
        {
            GetDescriptor().SetDelay((ushort)(value / 10));
        }
    }

    public bool IsInterlaced()
    {
        VerifyNotDisposed();
        // Bit 0x40 of packedFields is the flag this getter and SetInterlaced use.
        return (packedFields & 0x40) != 0;
    }

    public void SetInterlaced(bool value)
    {
        VerifyNotDisposed();
        byte current = packedFields;
        if (value)
        {
            current |= 0x40;
        }
        else
        {
            // 0xBF is the complement of 0x40, so only that bit is cleared and the other flags are
            // kept.
            current &= 0xBF;
        }

        packedFields = current;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsActive() => IsInterlaced();

    public bool IsSorted()
    {
        VerifyNotDisposed();
        // Tests bit 0x20 of packedFields.
        return (packedFields & 0x20) != 0;
    }

    public void SetSorted(bool value)
    {
        VerifyNotDisposed();
        byte current = packedFields;
        if (value)
        {
            current |= 0x20;
        }
        else
        {
            // 0xDF clears only bit 0x20.
            current &= 0xDF;
        }

        packedFields = current;
    }

    public byte GetBitDepth()
    {
        VerifyNotDisposed();
        return lzwCodeSize;
    }

    public void SetBitDepth(byte value)
    {
        VerifyNotDisposed();
        // The accepted range is 2 to 8 inclusive; out-of-range values throw here, while Initialize
        // clamps them.
        if (value > 8)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688216), ResourceStrings2.GetString(-923688195));
        }

        if (value < 2)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688272), ResourceStrings2.GetString(-923688315));
        }

        lzwCodeSize = value;
    }

    public ushort GetFrameLeft()
    {
        VerifyNotDisposed();
        return frameLeft;
    }

    public void SetFrameLeft(ushort value)
    {
        VerifyNotDisposed();
        frameLeft = value;
    }

    public ushort GetFrameTop()
    {
        VerifyNotDisposed();
        return frameTop;
    }

    public void SetFrameTop(ushort value)
    {
        VerifyNotDisposed();
        frameTop = value;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public int GetY() => GetFrameTop();

    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth() => GetFrameLeft();

    [System.Runtime.CompilerServices.SpecialName]
    public ColorMode2 GetStyle()
    {
        GifGraphicControlExtension gce = GetDescriptor();
        if (gce == null)
        {
            return ColorMode2.Dispose;
        }

        switch (gce.GetDisposalMethod())
        {
            case ColorDepth.None:
            case ColorDepth.RestoreToBackground:
                return ColorMode2.Dispose;
            case ColorDepth.RestoreToPrevious:
                return ColorMode2.Previous;
            case ColorDepth.DoNotDispose:
            default:
                return ColorMode2.DoNot;
        }
    }

    public byte GetPackedFlags()
    {
        VerifyNotDisposed();
        return packedFields;
    }

    /// <summary>
    /// Assigning the value it already holds skips every check. Otherwise bit 0x80 must match
    /// whether a local palette exists, and the low three bits must encode the palette size.
    /// </summary>
    public void SetPackedFlags(byte value)
    {
        VerifyNotDisposed();
        if (packedFields != value)
        {
            if ((value & 128) > 0 && GetPalette() == null)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688378), ResourceStrings2.GetString(-923688373));
            }

            if ((value & 128) == 0 && GetPalette() != null)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687962), ResourceStrings2.GetString(-923687957));
            }

            // 2 << n gives 2 to 256 for n from 0 to 7; for example, 0x83 is accepted only with a
            // 16-entry palette, because 2 << 3 is 16.
            if (GetPalette() != null && GetPalette().EntriesCount != (2 << (value & 7)))
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688058), ResourceStrings2.GetString(-923688053));
            }

            packedFields = value;
        }
    }

    /// <summary>
    /// The frame's own cached extension wins. Otherwise the method finds this frame in the owner's
    /// block snapshot and walks backwards to the nearest preceding control extension. It returns
    /// null when there is no GifImage2 owner or the frame is not in the snapshot.
    /// </summary>
    public GifGraphicControlExtension GetDescriptor()
    {
        if (graphicControlExtension != null)
        {
            return graphicControlExtension;
        }

        if (GetOwner() is GifImage2 parent)
        {
            IStreamWriter[] blocks = parent.GetBlockSnapshot();
            for (int i = 0; i < blocks.Length; i++)
            {
                if (ReferenceEquals(blocks[i], this))
                {
                    // The first block has nothing before it, so no extension can apply.
                    if (i > 0)
                    {
                        for (int previousIndex = i - 1; previousIndex >= 0; previousIndex--)
                        {
                            IStreamWriter prev = blocks[previousIndex];
                            if (prev is GifGraphicControlExtension gce)
                            {
                                return gce;
                            }
                            // The search stops at the previous frame so that an extension
                            // belonging to an earlier frame is never returned for this one.
                            if (prev is GifImage)
                            {
                                break;
                            }
                        }
                    }
                    break;
                }
            }
        }

        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool HasBackgroundColor()
    {
        GifGraphicControlExtension gce = GetDescriptor();
        if (gce == null)
        {
            return false;
        }

        return gce.GetTransparencyFlag();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetHasBackgroundColor(bool value)
    {
        GifGraphicControlExtension gce = GetDescriptor();
        if (gce != null)
        {
            gce.SetTransparencyFlag(value);
            return;
        }

        if (GetOwner() is GifImage2 parent)
        {
            IStreamWriter[] blocks = parent.GetBlockSnapshot();
            for (int i = 0; i < blocks.Length; i++)
            {
                if (ReferenceEquals(blocks[i], this))
                {
                    GifImage2 parent2 = GetOwner() as GifImage2;
                    gce = new GifGraphicControlExtension();
                    gce.SetTransparencyFlag(value);
                    parent2.InsertBlockCore(i, gce);
                }
            }

            return;
        }

        // A frame with neither an extension nor a GifImage2 owner has nowhere to keep the flag.
        throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923688137));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenviNor.Color GetBackgroundColor2()
    {
        GifGraphicControlExtension gce = GetDescriptor();
        if (gce == null)
        {
            return ZenviNor.Color.Empty;
        }

        // Throws GifImageException when neither a local nor an owner palette exists.
        ZenviNor.IColorPalette palette = this.ResolvePalette();
        if (palette != null)
        {
            if (gce.GetTransparentIndex() < palette.EntriesCount)
            {
                return ZenviNor.Color.FromArgb(palette.GetArgb32Color(gce.GetTransparentIndex()));
            }
        }

        return ZenviNor.Color.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBackgroundColor2(ZenviNor.Color value)
    {
        ZenviNor.IColorPalette palette = this.ResolvePalette();
        int
        argb = value.ToArgb();
        ApplyTransparentColor(argb, palette);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CacheNode GetMemoryStrategy()
    {
        if (GetOwner() != null)
        {
            return GetOwner().GetMemoryStrategy();
        }

        return base.GetMemoryStrategy();
    }

    /// <summary>
    /// previousFrameIndex is filled by AnalyzePreviousFrames and tells ComposeFrame where
    /// composition starts.
    /// </summary>
    internal int GetDepth() => previousFrameIndex;
    internal void SetDepth(int value)
    {
        previousFrameIndex = value;
    }

    /// <summary>
    /// frameIndex is this frame's position among the owner's children, as set by
    /// AnalyzePreviousFrames.
    /// </summary>
    internal int GetIndex() => frameIndex;

    internal void SetIndex2(int value)
    {
        frameIndex = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenviNor.Color GetBackgroundColor()
    {
        return GetOwner().GetBackgroundColor();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBackgroundColor(ZenviNor.Color value)
    {
        GetOwner().SetBackgroundColor(value);
    }

    /// <summary>
    /// The cast requires the owner to be a GifImage2; without an owner there is no default source.
    /// </summary>
    public override ImageBase CreateDefaultSource()
    {
        if (GetOwner() != null)
        {
            return ((GifImage2)GetOwner()).GetOptions();
        }

        return null;
    }

    /// <summary>
    /// Runs ImageFilters.ApplyBrightness on the local palette's entries and installs the result as
    /// a new ColorPalette, so the palette-change hooks below run. Frames without a local palette
    /// are left unchanged.
    /// </summary>
    public override void SetIndex(int deletedIndex)
    {
        if (GetPalette() != null)
        {
            int[] resultArgb32Entries = GetPalette().Argb32Entries;

            ImageFilters.ApplyBrightness(resultArgb32Entries, deletedIndex);

            SetPalette(new ZenviNor.ColorPalette(resultArgb32Entries));
        }
    }

    /// <summary>
    /// The local palette takes precedence over the global one; having neither is an error rather
    /// than a null result.
    /// </summary>
    public static ZenviNor.IColorPalette ResolvePalette(ZenviNor.IColorPalette localColorPalette, ZenviNor.IColorPalette globalColorPalette)
    {
        ZenviNor.IColorPalette colorPalette = null;
        if (localColorPalette != null)
        {
            colorPalette = localColorPalette;
        }
        else if (globalColorPalette != null)
        {
            colorPalette = globalColorPalette;
        }

        if (colorPalette == null)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.GifImageException(ResourceStrings2.GetString(-923687742));
        }

        return colorPalette;
    }

    /// <summary>
    /// The size field is log2(count) - 1. For 16 entries the loop halves 16→8→4→2 three times, so
    /// the result is 3 | 0x80 = 0x83, and 2 entries give 0x80.
    /// </summary>
    public static byte BuildPackedFlags(ZenviNor.IColorPalette localColorPalette, bool isInterlaced, bool hasTransparentColor)
    {
        byte result = 0x00;

        if (localColorPalette != null)
        {
            // A one-entry palette cannot be encoded because the smallest encodable size is 2.
            if (localColorPalette.EntriesCount == 1)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687850), ResourceStrings2.GetString(-923687845));
            }

            byte maskLength = 0;
            int entriesCount = localColorPalette.EntriesCount;
            while (entriesCount > 2)
            {
                // Any count above 2 that is not a power of two throws; for 12 the loop goes
                // 12→6→3, and 3 is odd.
                if ((entriesCount & 1) == 1)
                {
                    throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687470), ResourceStrings2.GetString(-923687845));
                }

                entriesCount >>= 1;
                maskLength++;
            }

            result |= maskLength;
            result |= 0x80;
        }

        if (isInterlaced)
        {
            result |= 0x20;
        }

        if (hasTransparentColor)
        {
            result |= 0x40;
        }

        return result;
    }

    public override void DrawTile(int experimentalMajorCode, byte experimentalMinorCode, int rgb)
    {
        ColorToleranceFilter rectangleChangedDataProvider = new ColorToleranceFilter(
            experimentalMajorCode, 
            experimentalMinorCode, 
            rgb, 
            this, 
            !(((GifImage2)GetOwner()).HasBackgroundColor()));

        TileWriter2.WriteTiles(GetBounds(), rectangleChangedDataProvider, GetOwner());
    }

    public override void FillRegion(int applicationCode)
    {
        OpacityLayer rectangleChangedDataProvider = new OpacityLayer(
            applicationCode, 
            this, 
            !(((GifImage2)GetOwner()).HasBackgroundColor()));

        TileWriter2.WriteTiles(GetBounds(), rectangleChangedDataProvider, GetOwner());
    }

    /// <summary>
    /// Returns the fully composed frame. When ComposeFrame hands back this frame itself (no owner,
    /// or fewer than two children), it is returned unchanged.
    /// </summary>
    public RasterCanvas GetFont()
    {
        GifImage clone = ComposeFrame(true);
        if (clone == this)
        {
            return clone;
        }

        GifImage localBlock = clone;
        // The composed canvas gets its own extension with disposal None and no transparency, so it
        // stands alone and is not disposed against other frames.
        GifGraphicControlExtension localExtension = new GifGraphicControlExtension();
        localExtension.SetFlags(GifGraphicControlExtension.BuildPackedFlags(false, false, ColorDepth.None));
        localExtension.SetTransparencyFlag(false);
        localBlock.graphicControlExtension = localExtension;
        // GetDescriptor returns the cached extension first, so the delay copied from this frame
        // lands on the new extension.
        clone.SetFrameDelay(GetX());

        return clone;
    }

    internal static GifImage Create(PaletteRasterReader owner, ushort left, ushort top, ushort width, ushort height, ZenviNor.IColorPalette localColorPalette, bool isInterlanced, bool hasTransparentColor, byte minimumCodeSize)
    {
        return new GifImage(owner, left, top, width, height, localColorPalette, isInterlanced, hasTransparentColor, minimumCodeSize);
    }

    /// <summary>
    /// Writes the 10-byte image descriptor: separator, then left, top, width and height as 16-bit
    /// values, then the packed flags. Values above 65535 wrap in the casts.
    /// </summary>
    internal static void WriteImageDescriptor(ZenviNor.StreamContainer container, ZenviNor.Rectangle rectangle, byte fields)
    {
        container.WriteByte(0x2c); // SEPARATOR
        container.Write(System.BitConverter.GetBytes((ushort)rectangle.Left));
        container.Write(System.BitConverter.GetBytes((ushort)rectangle.Top));
        container.Write(System.BitConverter.GetBytes((ushort)rectangle.Width));
        container.Write(System.BitConverter.GetBytes((ushort)rectangle.Height));
        container.WriteByte(fields);
    }

    /// <summary>
    /// The last argument must lie between 0 and 1000; the LZW minimum code size byte is written
    /// first, followed by the encoded data.
    /// </summary>
    internal static void WriteImageBlock(RasterCanvas image, ZenviNor.StreamContainer container, ZenviNor.IColorPalette localColorPalette, byte minimumCodeSize, bool hasTransparentColor, ZenviNor.Rectangle rectangle, int usingNaiveStrategy)
    {
        if (localColorPalette == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923687513));
        }

        if (usingNaiveStrategy < 0 || usingNaiveStrategy > 1000)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923700188));
        }

        container.WriteByte(minimumCodeSize);
        WriteImageData(image, container, localColorPalette, minimumCodeSize, hasTransparentColor, rectangle, usingNaiveStrategy);
    }

    internal override void SetMemoryStrategy(CacheNode rasterImageBlock, bool ignoreTransparency)
    {
        if (GetOwner() != null)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923691682));
        }

        base.SetMemoryStrategy(rasterImageBlock, ignoreTransparency);
    }

    /// <summary>
    /// Prefers the owner's palette, and the local one only for a frame without an owner.
    /// </summary>
    internal override ZenviNor.IColorPalette GetPalette2()
    {
        if (GetOwner() != null)
        {
            return GetOwner().GetPalette();
        }

        return GetPalette();
    }

    /// <summary>
    /// Returns true only when an owner existed and received the palette.
    /// </summary>
    internal override bool ApplyPalette(ZenviNor.IColorPalette colorPalette)
    {
        bool result = GetOwner() != null;
        if (result)
        {
            GetOwner().SetPalette(colorPalette);
        }

        return result;
    }

    /// <summary>
    /// Moves the frame's top-left corner within a canvas of the given size so that it covers the
    /// same pixels after the transform; frame width and height are not changed here. For a 100-wide
    /// canvas with a 20-wide frame at left 10, RotateNoneFlipX gives a new left of 100 - 20 - 10 =
    /// 70.
    /// </summary>
    internal void ApplyRotateFlip(ZenviNor.RotateFlipType rotateFlipType, ZenviNor.Size size)
    {
        int newLeft;
        int newTop;

        switch (rotateFlipType)
        {
            case ZenviNor.RotateFlipType.Rotate180FlipNone:
            case ZenviNor.RotateFlipType.RotateNoneFlipXY:
                newLeft = size.Width - GetDpiX() - GetFrameLeft();
                newTop = size.Height - GetDpiY() - GetFrameTop();
                break;
            case ZenviNor.RotateFlipType.Rotate180FlipX:
            case ZenviNor.RotateFlipType.RotateNoneFlipY:
                newLeft = GetFrameLeft();
                newTop = size.Height - GetDpiY() - GetFrameTop();
                break;
            case ZenviNor.RotateFlipType.RotateNoneFlipX:
            case ZenviNor.RotateFlipType.Rotate180FlipY:
                newLeft = size.Width - GetDpiX() - GetFrameLeft();
                newTop = GetFrameTop();
                break;
            case ZenviNor.RotateFlipType.Rotate270FlipNone:
            case ZenviNor.RotateFlipType.Rotate90FlipXY:
                // For the 90- and 270-degree cases the axes swap: the new left comes from the old
                // vertical position, and the new top from the old horizontal one.
                newLeft = GetFrameTop();
                newTop = size.Width - GetDpiX() - GetFrameLeft();
                break;
            case ZenviNor.RotateFlipType.Rotate270FlipX:
            case ZenviNor.RotateFlipType.Rotate90FlipY:
                newLeft = size.Height - GetDpiY() - GetFrameTop();
                newTop = size.Width - GetDpiX() - GetFrameLeft();
                break;
            case ZenviNor.RotateFlipType.Rotate90FlipNone:
            case ZenviNor.RotateFlipType.Rotate270FlipXY:
                newLeft = size.Height - GetDpiY() - GetFrameTop();
                newTop = GetFrameLeft();
                break;
            case ZenviNor.RotateFlipType.Rotate90FlipX:
            case ZenviNor.RotateFlipType.Rotate270FlipY:
                newLeft = GetFrameTop();
                newTop = GetFrameLeft();
                break;
            default:
                // Unknown transform values leave the position as it was.
                return;
        }

        // Negative results wrap in the ushort casts.
        SetFrameLeft((ushort)newLeft);
        SetFrameTop((ushort)newTop);
    }

    /// <summary>
    /// Nothing else needs writing after the frame data.
    /// </summary>
    protected override void DoAfterSave(System.IO.Stream streamContainer)
    {
    }

    protected override void SaveData(System.IO.Stream container)
    {
        VerifyNotDisposed();
        using (ZenviNor.StreamContainer streamContainer = new ZenviNor.StreamContainer(container))
        {
            // The packed flags are written as stored; SetPackedFlags keeps bit 0x80 consistent
            // with whether a local palette exists.
            WriteImageDescriptor(streamContainer, new ZenviNor.Rectangle(frameLeft, frameTop, frameWidth, frameHeight), packedFields);
            ZenviNor.IColorPalette localPalette = GetPalette();
            // The local colour table is written only when one exists, right after the descriptor.
            if (localPalette != null)
            {
                GifIoHelper.WritePalette(streamContainer, localPalette);
            }

            WriteImageBlock(
                this,
                streamContainer,
                this.ResolvePalette(),
                lzwCodeSize,
                IsInterlaced(),
                GetBounds(),
                0);
        }
    }

    /// <summary>
    /// Only the stored size changes; the position stays the same.
    /// </summary>
    protected override void NotifyResized(int value, int newHeight)
    {
        frameWidth = value;
        frameHeight = newHeight;
    }

    /// <summary>
    /// Before the palette is swapped, the current transparent colour is mapped again to its nearest
    /// index in oldPalette, or in the resolved palette when oldPalette is null, and the flag is set
    /// to true.
    /// </summary>
    protected override void OnPaletteChanging(ZenviNor.IColorPalette newPalette, ZenviNor.IColorPalette oldPalette)
    {

        if (HasBackgroundColor())
        {
            ZenviNor.Color color = GetBackgroundColor2();
            int argb = color.ToArgb();

            ZenviNor.IColorPalette currentPalette = oldPalette;
            if (currentPalette == null)
            {
                currentPalette = this.ResolvePalette();
            }

            ApplyTransparentColor(argb, currentPalette);
        }

        base.OnPaletteChanging(newPalette, oldPalette);
    }

    protected override void OnPaletteChanged(ZenviNor.IColorPalette newPalette, ZenviNor.IColorPalette oldPalette)
    {
        // Rebuilds the packed flags from oldPalette, keeping the existing 0x20 and 0x40 bits.
        packedFields = BuildPackedFlags(oldPalette, (packedFields & 0x20) > 0, (packedFields & 0x40) > 0);
        if (IsOwnedRecursively())
        {
            ZenviNor.IColorPalette currentPalette = oldPalette;
            if (currentPalette == null)
            {
                currentPalette = this.ResolvePalette();
            }

            // Math.Max keeps 2-entry palettes, whose bit depth is below 2, within SetBitDepth's
            // accepted range.
            SetBitDepth((byte)System.Math.Max(2, PaletteBitMap.GetPaletteBitDepth(currentPalette)));
        }

        base.OnPaletteChanged(newPalette, oldPalette);
    }

    /// <summary>
    /// Pixels are clipped to the image bounds. An empty intersection encodes nothing, and only the
    /// final FinishBlock(true) runs.
    /// </summary>
    private static void WriteImageData(RasterCanvas image, ZenviNor.StreamContainer container, ZenviNor.IColorPalette localColorPalette, byte minimumCodeSize, bool hasTransparentColor, ZenviNor.Rectangle rectangle, int usingNaiveStrategy)
    {
        using (ImageDataSink dataSink = new ImageDataSink(image, container, localColorPalette, minimumCodeSize, rectangle, usingNaiveStrategy))
        {
            ZenviNor.Rectangle intersectRectangle = 
                ZenviNor.Rectangle.Intersect(image.GetBounds(), rectangle);

            if (intersectRectangle.Width > 0 && intersectRectangle.Height > 0)
            {
                bool result = hasTransparentColor;

                GifImage gifImage = image as GifImage;
                PaletteRasterReader reader = gifImage != null ? gifImage.GetDataSource() as PaletteRasterReader : null;
                if (reader != null)
                {
                    // Only a frame backed by a PaletteRasterReader takes this branch; the bounded
                    // path is then used only when the frame is not interlaced and transparency is
                    // requested, and the reader's flag is set to the opposite for the duration of
                    // the write.
                    result = !gifImage.IsInterlaced() & hasTransparentColor;
                    reader.SetTransparencyFlag(!result);
                }

                if (result)
                {
                    TileWriter2.WriteBounded(intersectRectangle,
                        image.GetDpiX(),
                        image.GetDpiY(),
                        dataSink,
                        image);
                }
                else
                {
                    TileWriter2.WriteTiles(intersectRectangle, dataSink, image);
                }

                // Resets the reader after writing; this step is skipped if the write throws.
                reader?.SetTransparencyFlag(false);
            }

            // Writes pending data and the end code only if FillRegion has not already finished the
            // block.
            dataSink.FinishBlock(true);
        }
    }

    /// <summary>
    /// Combines the local palette with the owner's, with the local one taking precedence, by way of
    /// the static overload.
    /// </summary>
    private ZenviNor.IColorPalette ResolvePalette()
    {
        ZenviNor.IColorPalette parentPalette = null;
        if (GetOwner() != null)
        {
            parentPalette = GetOwner().GetPalette();
        }
        
        return ResolvePalette(GetPalette(), parentPalette);
    }

    /// <summary>
    /// The nearest palette index is truncated to a byte. The existing extension is updated when
    /// present; otherwise a new extension is inserted just before the frame, or nothing happens if
    /// the frame is not in the snapshot.
    /// </summary>
    private void ApplyTransparentColor(int argb32Color, ZenviNor.IColorPalette colorPalette)
    {
        if (GetDescriptor() != null)
        {
            GetDescriptor().SetTransparentIndex((byte)(colorPalette.GetNearestColorIndex(argb32Color)));
            GetDescriptor().SetTransparencyFlag(true);
        }
        else
        {
            if (GetOwner() is GifImage2)
            {
                IStreamWriter[] blocks = ((GifImage2)GetOwner()).GetBlockSnapshot();
                for (int i = 0; i < blocks.Length; i++)
                {
                    if (ReferenceEquals(blocks[i], this))
                    {
                        GifImage2 parent2 = GetOwner() as GifImage2;
                        GifGraphicControlExtension gce = new GifGraphicControlExtension();
                        gce.SetTransparentIndex((byte)colorPalette.GetNearestColorIndex(argb32Color));
                        gce.SetTransparencyFlag(true);
                        parent2.InsertBlockCore(i, gce);
                        return;
                    }
                }

                return;
            }

            // Without an extension or a GifImage2 owner there is nowhere to store the transparent
            // index.
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923688137));
        }
    }

    private void Initialize(ZenviNor.IColorPalette localColorPalette, ushort left, ushort top, int width, int height, bool isInterlaced, bool hasTransparentColor, byte minimumCodeSize)
    {
        packedFields = BuildPackedFlags(localColorPalette, isInterlaced, hasTransparentColor);

        frameLeft = left;
        frameTop = top;

        // The code size is clamped into 2 to 8 (1 becomes 2, 12 becomes 8), whereas SetBitDepth
        // throws for the same inputs.
        if (minimumCodeSize > 8)
        {
            lzwCodeSize = 8;
        }
        else if (minimumCodeSize < 2)
        {
            lzwCodeSize = 2;
        }
        else
        {
            lzwCodeSize = minimumCodeSize;
        }

        frameWidth = width;
        frameHeight = height;
    }

    private void Initialize(ImageProxy sourceImage, ushort left, ushort top, bool isInterlaced, bool hasTransparentColor, byte minimumCodeSize)
    {
        try
        {
            // Frame size comes from the source image, and the flags from its palette.
            Initialize(sourceImage.GetImage().GetPalette(), left, top, sourceImage.GetImage().GetDpiX(), sourceImage.GetImage().GetDpiY(), isInterlaced, hasTransparentColor, minimumCodeSize);
            SetPalette(sourceImage.GetImage().GetPalette());
            SetDataSource(sourceImage);
        }
        catch
        {
            // Disposing the proxy on any failure means a half-built frame does not keep the source
            // open.
            sourceImage.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Walks the owner's children in order, giving each its index and a previousFrameIndex carried
    /// forward. With frames 0, 1 and 2, where frame 1 has disposal None and frame 2 has no
    /// extension, the pairs are (0,0), (1,1) and (1,2). Every child must be a GifImage.
    /// </summary>
    private void AnalyzePreviousFrames()
    {
        GifImage2 parent = (GifImage2)GetOwner();
        if (parent == null)
        {
            return;
        }

        int previousFrameIndex = 0;
        int imageDescriptorIndex = 0;
        foreach (CadRasterImage2 block in parent.GetChildren())
        {
            GifImage image = (GifImage)block;
            // The first frame always starts from index 0, whatever its extension says.
            if (imageDescriptorIndex > 0)
            {
                GifGraphicControlExtension extensionBlock = image.GetDescriptor();
                if (extensionBlock != null)
                {
                    switch (extensionBlock.GetDisposalMethod())
                    {
                        case ColorDepth.None:
                        case ColorDepth.RestoreToBackground:
                            // When a frame's previousFrameIndex equals its own index, ComposeFrame
                            // starts that frame from a blank canvas.
                            previousFrameIndex = imageDescriptorIndex;
                            break;
                        case ColorDepth.RestoreToPrevious:
                            previousFrameIndex = System.Math.Min(0, imageDescriptorIndex - 2);
                            break;
                    }
                }
            }

            image.SetDepth(previousFrameIndex);
            image.SetIndex2(imageDescriptorIndex);

            imageDescriptorIndex++;
        }
    }

    /// <summary>
    /// Builds a full-canvas image for this frame by composing earlier frames and then drawing this
    /// one on top. With depth 1 and index 3, child 2 is composed, which composes child 1 on a blank
    /// canvas; then child 2 and this frame are drawn over it.
    /// </summary>
    private GifImage ComposeFrame(bool analyzePreviousNeeded)
    {
        if (analyzePreviousNeeded)
        {
            // The analysis runs once, at the outer call; the recursive calls pass false and reuse
            // the stored indices.
            AnalyzePreviousFrames();
        }

        GifImage2 parent = (GifImage2)GetOwner();
        if (parent == null || parent.GetChildren().Length < 2)
        {
            // The same reference is returned with no copy, and GetFont relies on that reference
            // check.
            return this;
        }

        GifImage result;
        GifGraphicControlExtension gce = GetDescriptor();
        if (gce != null && gce.GetDisposalMethod() == ColorDepth.RestoreToBackground)
        {
            result = new GifImage(0, 0, 
                (ushort)parent.GetDpiX(), 
                (ushort)parent.GetDpiY());
            // One row of background pixels is reused for every line of the fill.
            int[] backgroundColorrow = new int[result.frameWidth];
            int backgroundColor = 
                GetBackgroundColor().ToArgb();

            for (int i = 0; i < backgroundColorrow.Length; i++)
            {
                backgroundColorrow[i] = backgroundColor;
            }

            for (int i = 0; i < result.frameHeight; i++)
            {
                result.Layout(new ZenviNor.Rectangle(0, i, result.frameWidth, 1),
                    backgroundColorrow);
            }
        }
        else
        {
            // The composition stops recursing at the frame whose stored depth equals its index.
            result = GetDepth() != GetIndex() ?
                ((GifImage)parent.GetChildren()[GetIndex() - 1]).ComposeFrame(false) :
                new GifImage(0, 0,
                (ushort)parent.GetDpiX(),
                (ushort)parent.GetDpiY());
        }

        // Carries this frame's user data over to the composed result.
        result.SetUserData(GetUserData());

        DrawBlockOnto(result, this);

        return result;
    }

    /// <summary>
    /// Renders the source at its own frame rectangle onto the destination, which must be a
    /// GifImage.
    /// </summary>
    private void DrawBlockOnto(RasterCanvas destinationBlock, RasterCanvas sourceBlock)
    {
        GifImage source = (GifImage)sourceBlock;

        ZenviNor.Rectangle blockBounds = new ZenviNor.Rectangle(
            source.GetFrameLeft(), 
            source.GetFrameTop(), 
            source.GetDpiX(), 
            source.GetDpiY());

        RectangleRenderer4 dataProvider = 
            new RectangleRenderer4(sourceBlock, blockBounds, destinationBlock);

        // Setting the owner lets owner-level lookups on the composed canvas (palette, background,
        // memory strategy) resolve through this frame's owner.
        destinationBlock.SetOwner(GetOwner());

        ((GifImage)destinationBlock).graphicControlExtension = GetDescriptor();

        // The extension is attached before drawing, so GetDescriptor on the result returns this
        // frame's extension.
        destinationBlock.Draw(blockBounds, dataProvider);
    }

    void IStreamWriter.WriteTo(System.IO.Stream stream)
    {
        // Writes the frame through the inherited Save.
        Save(stream);
    }
    private sealed partial class ImageDataSink : ZenviNor.DisposableObject, IBoundsAware, IRegionFiller, IPanelView, IByteWriter, IRenderOptions2
    {
        /// <summary>
        /// Converts ARGB pixels to palette indices in a byte buffer and hands each full buffer to
        /// the encoder. A pixel-provider interruption stops the work with
        /// OperationInterruptedException, and the block is finished once remainingPixels reaches
        /// zero.
        /// </summary>
        public void FillRegion(ZenviNor.Rectangle recsngle, int[] data, ZenviNor.Point p1, ZenviNor.Point p2)
        {
            if (bufferProvider != null)
            {
                FillRegionPooled(recsngle, data, p1, p2);
                return;
            }

            int index = bufferPosition;
            byte[] byteBuffer = buffer;
            // Each pass takes the smaller of the free buffer space and the remaining input. With a
            // 256-byte buffer at position 200 and 100 pixels, 56 fill and flush the buffer, and 44
            // more leave bufferPosition at 44.
            int length = System.Math.Min(byteBuffer.Length - index, data.Length);
            int num1 = 0;

            // -1 means no transparent index applies, because the frame has no control extension.
            int transparentColorIndex = -1;
            GifImage localImage = sourceImage as GifImage;
            if (localImage != null)
            {
                if (localImage.GetDescriptor() != null)
                {
                    transparentColorIndex = localImage.GetDescriptor().GetTransparentIndex();
                }
            }

            IToggleable progressEventHandlerInfo =
                AmbientContextHolder.GetCurrent();

            do
            {
                if (transparentColorIndex == -1)
                {
                    for (int index1 = 0; index1 < length; ++index1)
                    {
                        if (progressEventHandlerInfo != null && 
                            progressEventHandlerInfo.IsInterrupted())
                        {
                            throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                        }

                        int rgb = data[num1++];
                        byteBuffer[index++] = (byte)paletteAdapter.GetNearestColorIndex(rgb);
                    }
                }
                else
                {
                    for (int index1 = 0; index1 < length; ++index1)
                    {
                        if (progressEventHandlerInfo != null &&
                            progressEventHandlerInfo.IsInterrupted())
                        {
                            throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                        }

                        int argb = data[num1++];
                        // Only an exact ARGB value of 0 maps to the transparent index; every other
                        // value takes the nearest palette colour.
                        byteBuffer[index++] = 
                            argb == 0 ? (byte)transparentColorIndex : (byte)paletteAdapter.GetNearestColorIndex(argb);
                    }
                }

                // A full buffer is flushed and reused from the start; a partly filled buffer is
                // carried over to the next call through bufferPosition.
                if (byteBuffer.Length - index == 0)
                {
                    encoder.WriteBlock(byteBuffer, index);
                    index = 0;
                }

                length = System.Math.Min(byteBuffer.Length - index, data.Length - num1);
            }
            while (length > 0);

            bufferPosition = index;
            remainingPixels -= data.Length;
            if (remainingPixels == 0)
            {
                FinishBlock(false);
            }
        }

        /// <summary>
        /// Pre-indexed bytes skip the palette lookup and go straight to the encoder, and the end
        /// code follows once all pixels are counted.
        /// </summary>
        public void WriteBytes(ZenviNor.Rectangle recsngle, byte[] data, ZenviNor.Point p1, ZenviNor.Point p2)
        {
            encoder.WriteBlock(data, data.Length);
            remainingPixels -= data.Length;
            if (remainingPixels == 0)
            {
                encoder.WriteCode(bounds.Height);
            }
        }

        /// <summary>
        /// Writes the first index bytes of the given buffer to the output container.
        /// </summary>
        public void WriteBuffer(byte[] buffer, int index)
        {
            outputContainer.Write(buffer, 0, index);
        }

        public void Refresh2()
        {
        }

        public void Resize(int exceptionCounter)
        {
        }

        /// <summary>
        /// Pulls the pixels of the rectangle from the source image through regionFiller.
        /// </summary>
        public void SetBounds(ZenviNor.Rectangle recsngle)
        {
            sourceImage.Draw(recsngle, regionFiller);
        }

        /// <summary>
        /// A false argument always flushes. A true argument flushes only while pixels remain, so
        /// the final call from WriteImageData does not repeat an end code that FillRegion already
        /// wrote.
        /// </summary>
        public void FinishBlock(bool pixelDataEnd)
        {
            if (!pixelDataEnd || (pixelDataEnd && remainingPixels > 0))
            {
                regionFiller.Flush();
                encoder.WriteBlock(buffer, bufferPosition);
                encoder.WriteCode(bounds.Height);
            }
        }

        /// <summary>
        /// The filler is released before the output container.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            regionFiller.Dispose();
            outputContainer.Dispose();
            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Each call allocates a fresh buffer sized to the rectangle's area and restarts at
        /// position 0, unlike FillRegion, which keeps one buffer across calls.
        /// </summary>
        private void FillRegionPooled(ZenviNor.Rectangle recsngle, int[] data, ZenviNor.Point p1, ZenviNor.Point p2)
        {
            buffer = bufferProvider.Allocate(recsngle.Width * recsngle.Height);
            bufferPosition = 0;

            int index = bufferPosition;
            byte[] byteBuffer = buffer;
            int length = System.Math.Min(byteBuffer.Length - index, data.Length);
            int num1 = 0;

            int transparentColorIndex = -1;
            GifImage localImage = sourceImage as GifImage;
            if (localImage != null)
            {
                if (localImage.GetDescriptor() != null)
                {
                    transparentColorIndex = localImage.GetDescriptor().GetTransparentIndex();
                }
            }

            IToggleable progressEventHandlerInfo =
                AmbientContextHolder.GetCurrent();

            do
            {
                if (transparentColorIndex == -1)
                {
                    for (int index1 = 0; index1 < length; ++index1)
                    {
                        if (progressEventHandlerInfo != null && 
                            progressEventHandlerInfo.IsInterrupted())
                        {
                            throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                        }

                        int rgb = data[num1++];
                        // This variant uses palette for the lookups instead of paletteAdapter.
                        byteBuffer[index++] = (byte)palette.GetNearestColorIndex(rgb);
                    }
                }
                else
                {
                    for (int index1 = 0; index1 < length; ++index1)
                    {
                        if (progressEventHandlerInfo != null &&
                            progressEventHandlerInfo.IsInterrupted())
                        {
                            throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                        }

                        int argb = data[num1++];
                        byteBuffer[index++] = 
                            argb == 0 ? (byte)transparentColorIndex : (byte)palette.GetNearestColorIndex(argb);
                    }
                }

                if (byteBuffer.Length - index == 0)
                {
                    encoder.WriteBlock(byteBuffer, index);
                    index = 0;
                }

                length = System.Math.Min(byteBuffer.Length - index, data.Length - num1);
            }
            while (length > 0);

            bufferPosition = index;
            remainingPixels -= data.Length;
            if (remainingPixels == 0)
            {
                FinishBlock(false);
            }
            else
            {
                // Leftover bytes are written immediately, because the next call replaces the
                // buffer.
                encoder.WriteBlock(buffer, bufferPosition);
            }
        }
    }
}
