using System;

/// <summary>
/// Loads the pixel and raw data of a PNG image.
/// </summary>
internal sealed class PngPixelLoader : Aspose.PSD.DisposableObject, Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader
{
    #region Fields

    private readonly ProfiledRawSettings rawDataSettings;

    /// <summary>
    /// the load options
    /// </summary>
    private readonly Aspose.PSD.LoadOptions loadOptions;

    /// <summary>
    /// the block kind
    /// </summary>
    private readonly BlockKind blockKind;

    /// <summary>
    /// the image data buffer
    /// </summary>
    private readonly TiledBuffer<byte> imageData;

    /// <summary>
    /// the image header
    /// </summary>
    private PngEncoderSettings header;

    /// <summary>
    /// The partial Load objects locker.
    /// </summary>
    private readonly object partialLoadLocker;

    /// <summary>
    /// The partial Load method dictionary
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<Aspose.PSD.IPartialArgb32PixelLoader, ScanlineReader> decodeStreams;

    /// <summary>
    /// The bottom of the loaded block
    /// </summary>
    private int blockBottom;
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the <see cref="PngEncoderSettings"/> header.
    /// </summary>
    public PngEncoderSettings GetImageHeader()
    {
        return this.header;
    }

    /// <summary>
    /// Gets the value indicating whether raw data is available for the image.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    public Aspose.PSD.RawDataSettings RawDataSettings
    {
        get
        {
            return this.rawDataSettings;
        }
    }
    #endregion

    #region IStreamContainerLoader Methods
    /// <summary>
    /// Loads a part of image as 32bpp pixel using the specified partial pixels loader.
    /// </summary>
    /// <param name="areaOfInterest">
    /// The area Of interest.
    /// </param>
    /// <param name="partialPixelsLoader">
    /// The partial pixel loader.
    /// </param>
    public void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle areaOfInterest, Aspose.PSD.IPartialArgb32PixelLoader partialPixelsLoader)
    {
        {
            var partialLoaderWithStride = partialPixelsLoader as PartialArgb32Loader;
            if (partialLoaderWithStride != null)
            {
                this.blockBottom = partialLoaderWithStride.GetBounds().Bottom;
            }
            else
            {
                var partialLoaderWithOffset = partialPixelsLoader as RegionPixelLoader;
                if (partialLoaderWithOffset != null)
                {
                    this.blockBottom = partialLoaderWithOffset.GetBounds().Bottom;
                }
                else
                {
                    this.blockBottom = (int)this.GetImageHeader().TransparencyValue();
                }
            }
        }

        ProfiledRawSettings dataSettings = this.CreateRawDataSettings();

        // Handles the lazy-loading of the decoded data.
        if (this.GetImageHeader().Progressive() == 0)
        {
            ScanlineReader decodeStream;
            lock (this.partialLoadLocker)
            {
                if (!this.decodeStreams.ContainsKey(partialPixelsLoader))
                {
                    decodeStream = this.CreateDecodeStream();
                    this.decodeStreams.Add(partialPixelsLoader, decodeStream);
                }
                else
                {
                    decodeStream = this.decodeStreams[partialPixelsLoader];
                }
            }

            dataSettings.SetColorProfile(decodeStream);
        }

        var partialRowLoader = this.GetPartialRowLoader(partialPixelsLoader);

        if (this.GetImageHeader().BitDepth() == 8 || this.GetImageHeader().BitDepth() == 16 && partialPixelsLoader is Aspose.PSD.IPartialArgb64PixelLoader)
        {
            this.LoadRawData(areaOfInterest, dataSettings, partialRowLoader);
        }
        else
        {
#pragma warning disable 0618
            Aspose.PSD.IPartialRawDataLoader reader = PartialLoaderFactory.CreateLoader(
                    this.GetImageHeader().BitDepth(), 
                    this.GetImageHeader().ColorType() == Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor, 
                    partialRowLoader);
#pragma warning restore 0618
            this.LoadRawData(areaOfInterest, dataSettings, reader);
        }
    }

    /// <summary>
    /// The get partial row loader.
    /// </summary>
    /// <param name="partialPixelsLoader">The partial pixel loader.</param>
    /// <returns>The <see cref="PixelLoaderBase"/> row loader.</returns>
    private PixelLoaderBase GetPartialRowLoader(Aspose.PSD.IPartialArgb32PixelLoader partialPixelsLoader)
    {
        Aspose.PSD.FileFormats.Png.PngColorType colorType = this.GetImageHeader().ColorType();

        PixelLoaderBase partialRowLoader;
        switch (colorType)
        {
            case Aspose.PSD.FileFormats.Png.PngColorType.Grayscale:
                partialRowLoader = new GrayscalePixelLoader(partialPixelsLoader, this.header);
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.Truecolor:
                partialRowLoader = new RgbPixelUnpacker(partialPixelsLoader, this.header);
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor:
                partialRowLoader = new IndexedRowLoader(partialPixelsLoader, this.GetImageHeader().Palette(), this.header);
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                partialRowLoader = new SixteenBitRowConverter(partialPixelsLoader, this.header);
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                partialRowLoader = new Argb32PixelDecoder(partialPixelsLoader, this.header);
                break;

            default:
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PngImageException(
                    StringTable.DecodeString(2109620119), 
                    new ArgumentOutOfRangeException(StringTable.DecodeString(2109620119)));
        }

        return partialRowLoader;
    }

    /// <summary>
    /// Loads the raw data.
    /// </summary>
    /// <param name="areaOfInterest">
    /// The area of interest.
    /// </param>
    /// <param name="rawDataSettings">
    /// The raw data settings.
    /// </param>
    /// <param name="partialRowLoader">
    /// The partial RawRow loader.
    /// </param>
    public void LoadRawData(Aspose.PSD.Rectangle areaOfInterest, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.IPartialRawDataLoader partialRowLoader)
    {
        object[] arguments = new object[4];
        arguments[0] = this;
        arguments[1] = areaOfInterest;
        arguments[2] = rawDataSettings;
        arguments[3] = partialRowLoader;
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", arguments);
    }

    /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
    protected override void ReleaseManagedResources()
    {
        this.ReleaseDecodeStream(null);
        this.imageData.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Creates the decode stream.
    /// </summary>
    private ScanlineReader CreateDecodeStream()
    {
        // Data is ready to go for decoding
        // Skip the zlib header as it's not part of the raw deflate format
        System.IO.Stream decodeStream = new ByteSequenceStream(this.imageData);
        decodeStream.Seek(2, System.IO.SeekOrigin.Begin);

        return new ScanlineReader(decodeStream, this.header);
    }

    /// <summary>
    /// Gets the decoders expected buffer size for the specified rectangle.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle to decode.
    /// </param>
    /// <returns>
    /// The decoder's expected buffer size.
    /// </returns>
    private int GetBufferSize(Aspose.PSD.Rectangle rectangle)
    {
        if (this.GetImageHeader().Progressive() == 0)
        {
            return (rectangle.Height * (this.header.ComputeRowSize((int)this.GetImageHeader().GammaValue()) + 1));
        }

        if (this.GetImageHeader().Progressive() == 1)
        {
            int size = 0;
            for (int i = 0; i < 7; i++)
            {
                int rw = BitRowMath.ComputeScaledStep((int)this.GetImageHeader().GammaValue(), i);
                int rh = BitRowMath.ComputeEvenScaledStep(rectangle.Height, i);

                size += (rh * (this.header.ComputeRowSize(rw) + 1));
            }

            return size;
        }

        throw new Aspose.PSD.CoreExceptions.FrameworkException(
            StringTable.DecodeString(2109620200), 
            new Aspose.PSD.CoreExceptions.ImageFormats.PngImageException(string.Format(
                StringTable.DecodeString(2109619979), 
                this.GetImageHeader().Progressive())));
    }

    /// <summary>
    /// Processes the specified header.
    /// </summary>
    /// <param name="header">The header.</param>
    private void ProcessHeader(PngEncoderSettings header)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = header;
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", arguments);
    }

    /// <summary>
    /// Releases the specified decode stream, or all decode streams when none is specified.
    /// </summary>
    /// <param name="decodeStream">The decode stream.</param>
    private void ReleaseDecodeStream(ScanlineReader decodeStream)
    {
        lock (this.partialLoadLocker)
        {
            if (decodeStream != null)
            {
                foreach (var kvp in this.decodeStreams)
                {
                    if (kvp.Value == decodeStream)
                    {
                        this.decodeStreams.Remove(kvp.Key);
                        break;
                    }
                }

                decodeStream.Dispose();
            }
            else
            {
                foreach (var kvp in this.decodeStreams)
                {
                    kvp.Value.Dispose();
                }

                this.decodeStreams.Clear();
            }
        }
    }

    /// <summary>
    /// Create a <see cref="Aspose.PSD.RawDataSettings" /> with the current data.
    /// </summary>
    /// <returns>The <see cref="Aspose.PSD.RawDataSettings" />.</returns>
    private ProfiledRawSettings CreateRawDataSettings()
    {
        var dataSettings = new ProfiledRawSettings();
        dataSettings.ColorPalette = this.GetImageHeader().Palette();
        dataSettings.CustomColorConverter = null;
        dataSettings.FallbackIndex = 0;
        dataSettings.IndexedColorConverter = null;
        dataSettings.LineSize = this.GetImageHeader().ComputeRowSize((int)this.header.GammaValue());

        switch (this.GetImageHeader().ColorType())
        {
            case Aspose.PSD.FileFormats.Png.PngColorType.Grayscale:
                dataSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetGrayscale((int)this.header.BitDepth());
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.Truecolor:
                dataSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetRgb((int)this.header.BitDepth());
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.IndexedColor:
                dataSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.RgbIndexed8Bpp;
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                dataSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetGrayscaleAlpha((int)this.header.BitDepth());
                break;

            case Aspose.PSD.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                dataSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.GetRgba((int)this.header.BitDepth());
                break;

            default:
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PngImageException(
                    StringTable.DecodeString(2109620119), 
                    new ArgumentOutOfRangeException(StringTable.DecodeString(2109620119)));
        }

        return dataSettings;
    }

    /// <summary>
    /// Loads the RawRow data.
    /// </summary>
    /// <param name="areaOfInterest">The area of interest.</param>
    /// <param name="partialRowLoader">The partial RawRow loader.</param>
    /// <param name="decodeStream">The decode stream.</param>
    private void LoadRawRows(Aspose.PSD.Rectangle areaOfInterest, Aspose.PSD.IPartialRawDataLoader partialRowLoader, ScanlineReader decodeStream)
    {
        int bufferSize;
        int imageWidth;
        int imageHeight;

        int count = areaOfInterest.Width * areaOfInterest.Height;

        imageWidth = (int)this.GetImageHeader().GammaValue();
        imageHeight = (int)this.GetImageHeader().TransparencyValue();

        long oldPos = decodeStream.Position();
        try
        {
            bufferSize = this.GetBufferSize(new Aspose.PSD.Rectangle(0, 0, imageWidth, imageHeight));
            if (this.blockKind.GetBufferSizeHint() > 0 && count > 87040)
            {
                int mem = 87040 / areaOfInterest.Width;
                int num = 0;

                while (num < areaOfInterest.Height)
                {
                    if (mem + num > areaOfInterest.Height)
                    {
                        mem = areaOfInterest.Height - num;
                    }

                    Aspose.PSD.Rectangle rectangle = new Aspose.PSD.Rectangle(
                        areaOfInterest.X,
                        areaOfInterest.Y + num, 
                        areaOfInterest.Width, 
                        mem);

                    num += mem;

                    this.LoadRowBlock(rectangle, partialRowLoader, decodeStream, imageWidth, bufferSize);
                }
            }
            else
            {
                this.LoadRowBlock(areaOfInterest, partialRowLoader, decodeStream, imageWidth, bufferSize);
            }
        }
        catch (Exception exception)
        {
            Exception ex;

            if (exception is OutOfMemoryException)
            {
                ex = new Aspose.PSD.CoreExceptions.LimitMemoryException(StringTable.DecodeString(2109620052), exception, int.MaxValue);
            }
            else if (exception is OverflowException)
            {
                ex = new Aspose.PSD.CoreExceptions.LimitMemoryException(StringTable.DecodeString(2109620040), exception, 4);
            }
            else
            {
                ex = exception;
            }

            if (decodeStream.Position() != oldPos)
            {
                this.ReleaseDecodeStream(decodeStream);
            }

            throw ex;
        }
    }

    /// <summary>
    /// Loads the pixel data.
    /// </summary>
    /// <param name="areaOfInterest">The area of interest.</param>
    /// <param name="partialRowLoader">The partial RawRow loader.</param>
    /// <param name="decodeStream">The decode stream.</param>
    /// <param name="imageWidth">Actual width of the image.</param>
    /// <param name="bufferSize">The buffer size.</param>
    private void LoadRowBlock(Aspose.PSD.Rectangle areaOfInterest, Aspose.PSD.IPartialRawDataLoader partialRowLoader, ScanlineReader decodeStream, int imageWidth, int bufferSize)
    {
        int dataSize = this.GetBufferSize(areaOfInterest);
        if (dataSize < 0)
        {
            throw new OverflowException();
        }

        byte[] decodedData = decodeStream.ReadScanline(this.header.ComputeRowSize(imageWidth) + 1, areaOfInterest, bufferSize, dataSize);

        // Dispose the regular image stream once we have decoded the required number of rows.
        if (areaOfInterest.Bottom >= this.blockBottom)
        {
            this.ReleaseDecodeStream(decodeStream);
        }

        var action = new TileJob(decodedData, areaOfInterest, this.header, this.loadOptions, partialRowLoader, this.blockKind);
        PixelPipeline.gry(areaOfInterest, action, this.loadOptions);
    }

    /// <summary>
    /// Copies the whole-byte pixels.
    /// </summary>
    /// <param name="repeats">The repeats.</param>
    /// <param name="pixelShift">The shift applied to the pixel index.</param>
    /// <param name="bitOffset">The bit offset.</param>
    /// <param name="pixelSize">Size of the pixel.</param>
    /// <param name="outputOffset">The output offset.</param>
    /// <param name="accessArea">The access area.</param>
    /// <param name="decodedData">The decoded data.</param>
    /// <param name="outputData">The output data.</param>
    private static void CopyPixels(
        int repeats, 
        int pixelShift, 
        int bitOffset, 
        int pixelSize, 
        int outputOffset, 
        Aspose.PSD.Rectangle accessArea, 
        byte[] decodedData, 
        System.Collections.Generic.IList<byte> outputData)
    {
        for (int i = 0; i < repeats; i++)
        {
            int position = (i << pixelShift) + bitOffset;
            if (position >= accessArea.Left && position < accessArea.Right)
            {
                ArrayHelper2.wkf<byte>(
                    decodedData, 
                    i * pixelSize, 
                    outputData, 
                    outputOffset + ((position - accessArea.Left) * pixelSize), 
                    pixelSize);
            }
        }
    }

    private static void CopyPixels(
        int repeats, 
        int pixelShift, 
        int bitOffset, 
        int pixelSize, 
        Aspose.PSD.Rectangle accessArea, 
        byte[] decodedData, 
        Aspose.PSD.StreamContainer outputData)
    {
        for (int i = 0; i < repeats; i++)
        {
            int position = (i << pixelShift) + bitOffset;
            if (position >= accessArea.Left && position < accessArea.Right)
            {
                outputData.Position = (position - accessArea.Left) * pixelSize;
                outputData.Write(decodedData, i * pixelSize, pixelSize);
            }
        }
    }

    /// <summary>
    /// Copies the sub-byte pixels.
    /// </summary>
    /// <param name="repeats">The repeats.</param>
    /// <param name="pixelShift">The shift applied to the pixel index.</param>
    /// <param name="bitOffset">The bit offset.</param>
    /// <param name="pixelSize">Size of the pixel.</param>
    /// <param name="outputOffset">The output offset.</param>
    /// <param name="accessArea">The access area.</param>
    /// <param name="decodedData">The decoded data.</param>
    /// <param name="outputData">The output data.</param>
    private void CopyBitPixels(
        int repeats, 
        int pixelShift, 
        int bitOffset, 
        int pixelSize, 
        int outputOffset, 
        Aspose.PSD.Rectangle accessArea, 
        byte[] decodedData, 
        System.Collections.Generic.IList<byte> outputData)
    {
        for (int i = 0; i < repeats; i++)
        {
            int position = (i << pixelShift) + bitOffset;
            if (position >= accessArea.Left && position < accessArea.Right)
            {
                BitCopier.CopyBits(
                    decodedData, 
                    i * pixelSize, 
                    outputData, 
                    outputOffset + ((position - accessArea.Left) * pixelSize), 
                    pixelSize);
            }
        }
    }

    /// <summary>
    /// Copies the sub-byte pixels.
    /// </summary>
    /// <param name="repeats">The repeats.</param>
    /// <param name="pixelShift">The shift applied to the pixel index.</param>
    /// <param name="bitOffset">The bit offset.</param>
    /// <param name="pixelSize">Size of the pixel.</param>
    /// <param name="accessArea">The access area.</param>
    /// <param name="decodedData">The decoded data.</param>
    /// <param name="outputData">The output data.</param>
    private void CopyBitPixels(
        int repeats, 
        int pixelShift, 
        int bitOffset, 
        int pixelSize, 
        Aspose.PSD.Rectangle accessArea, 
        byte[] decodedData, 
        Aspose.PSD.StreamContainer outputData)
    {
        byte[] bits = new byte[1 + ((pixelSize + 7) / 8)];
        for (int i = 0; i < repeats; i++)
        {
            int position = (i << pixelShift) + bitOffset;
            if (position >= accessArea.Left && position < accessArea.Right)
            {
                int decodedPos = i * pixelSize;
                int outputPos = (position - accessArea.Left) * pixelSize;
                int end = outputPos + pixelSize;
                int startByte = outputPos / 8;
                int endByte = (end + 7) / 8;
                int count = (endByte - startByte) + 1;

                outputData.Position = startByte;
                outputData.Read(bits, 0, count);

                BitCopier.CopyBits(decodedData, decodedPos, bits, outputPos % 8, pixelSize);

                outputData.Position = startByte;
                outputData.Write(bits, 0, count);
            }
        }
    }
#endregion

    #region Nested Types
    /// <summary>
    /// The decode and process action.
    /// </summary>
    private sealed class TileJob : IRegionSetter
    {
        /// <summary>
        /// the decoded data
        /// </summary>
        private readonly byte[] decodedData;

        /// <summary>
        /// the area of interest
        /// </summary>
        private readonly Aspose.PSD.Rectangle areaOfInterest;

        /// <summary>
        /// the image header
        /// </summary>
        private readonly PngEncoderSettings header;

        /// <summary>
        /// the load options
        /// </summary>
        private readonly Aspose.PSD.LoadOptions loadOptions;

        /// <summary>
        /// the partial raw data loader
        /// </summary>
        private readonly Aspose.PSD.IPartialRawDataLoader partialRowLoader;

        /// <summary>
        /// the block kind
        /// </summary>
        private readonly BlockKind blockKind;

        /// <summary>
        /// Initializes a new instance of the <see cref="TileJob"/> class.
        /// </summary>
        public TileJob(byte[] decodedData, Aspose.PSD.Rectangle areaOfInterest, PngEncoderSettings header, Aspose.PSD.LoadOptions loadOptions, Aspose.PSD.IPartialRawDataLoader partialRowLoader, BlockKind blockKind)
        {
            this.decodedData = decodedData;
            this.areaOfInterest = areaOfInterest;
            this.header = header;
            this.loadOptions = loadOptions;
            this.partialRowLoader = partialRowLoader;
            this.blockKind = blockKind;
        }
    }
#endregion
}
