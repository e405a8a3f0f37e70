using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Jpeg2000;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Multithreading;
using Aspose.PSD.Xmp;

    /// <summary>
    /// JPEG 2000 image
    /// </summary>
    internal sealed class Jpeg2000Image : RasterCachedImage
    {
        #region Private Fields

        private const string InterruptedMessage = "The operation has been interrupted.";

        private int imageWidth;
        private int imageHeight;

        private Jpeg2000DecoderBase codestream;

        private DateTime loadTime;

        private ChunkState codingStyle = new ChunkState();

        private Jpeg2000SaveState jpgOptions = new Jpeg2000SaveState();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="imagePath">The image path.</param>
        public Jpeg2000Image(string imagePath) : this(imagePath, 24)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="imagePath">The image path.</param>
        /// <param name="bitsPerPixel">BitsPerPixel of image</param>
        /// <exception cref="System.ArgumentNullException">imagePath</exception>
        public Jpeg2000Image(string imagePath, int bitsPerPixel)
        {
            if (imagePath == null)
            {
                throw new System.ArgumentNullException("imagePath");
            }

            RasterImageWrapper source = new RasterImageWrapper(imagePath);
            Initialize(source, source.GetImage().Width, source.GetImage().Height, bitsPerPixel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="imageStream">The image stream.</param>
        public Jpeg2000Image(System.IO.Stream imageStream) : this(imageStream, 24)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="imageStream">The image stream.</param>
        /// <param name="bitsPerPixel">BitsPerPixel of image</param>
        /// <exception cref="System.ArgumentNullException">imageStream</exception>
        public Jpeg2000Image(System.IO.Stream imageStream, int bitsPerPixel)
        {
            if (imageStream == null)
            {
                throw new System.ArgumentNullException("imageStream");
            }

            RasterImageWrapper source = new RasterImageWrapper(imageStream);
            Initialize(source, source.GetImage().Width, source.GetImage().Height, bitsPerPixel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="width"/>
        /// <param name="height"/>
        public Jpeg2000Image(int width, int height) : this(width, height, 24)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="width"/>
        /// <param name="height"/>
        /// <param name="jpg2OptionPromotedState"/>
        public Jpeg2000Image(int width, int height, Jpeg2000Options jpg2OptionPromotedState) : this(width, height, 24)
        {
            jpgOptions.SetComments(jpg2OptionPromotedState.Comments);
            jpgOptions.SetCodec(jpg2OptionPromotedState.Codec);
            jpgOptions.ApplyResolution(jpg2OptionPromotedState.ResolutionSettings);
            jpgOptions.SetXmpData(jpg2OptionPromotedState.XmpData);
            jpgOptions.SetIrreversible(jpg2OptionPromotedState.Irreversible);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="width"/>
        /// <param name="height"/>
        /// <param name="bitsPerPixel"/>
        public Jpeg2000Image(int width, int height, int bitsPerPixel)
        {
            if (bitsPerPixel != 24)
            {
                throw new Jpeg2000Exception("BitsPerPixel must be 24 (JPEG 2000 doesn't support another values)!");
            }
            this.imageWidth = width;
            this.imageHeight = height;
            this.jpgOptions.SetBitDepth(bitsPerPixel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        public Jpeg2000Image(RasterImage image) : this(image, 24)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="image">The image.</param>        
        /// <param name="bitsPerPixel">BitsPerPixel of image</param>
        /// <exception cref="System.ArgumentNullException">image</exception>
        public Jpeg2000Image(RasterImage image, int bitsPerPixel)
        {
            if (image == null)
            {
                throw new System.ArgumentNullException("image");
            }
            Initialize(image, image.Width, image.Height, bitsPerPixel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        /// <param name="imageLoader">Pixels loader instance</param>
        /// <param name="bitsPerPixel">BitsPerPixel of image</param>
        /// <param name="comments">Comments of the new image</param>
        /// <param name="xmp">XMP data of the new image</param>
        private Jpeg2000Image(int width, int height, IRasterImageArgb32PixelLoader imageLoader, int bitsPerPixel, string[] comments, XmpPacketWrapper xmp)
        {
            Initialize(imageLoader, width, height, bitsPerPixel);
            this.jpgOptions.SetComments(comments);
            this.jpgOptions.SetXmpData(xmp);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Image"/> class.
        /// </summary>
        /// <param name="header">Coding style of the codestream</param>
        /// <param name="comments">Comments of the new image</param>
        /// <param name="code">Codec</param>
        /// <param name="xmp">XMP data of the new image</param>
        /// <param name="decoder">The codestream decoder</param>
        /// <param name="loader">Image pixel loader</param>
        private Jpeg2000Image(ChunkState header, string[] comments, Jpeg2000Codec code,
            XmpPacketWrapper xmp, Jpeg2000DecoderBase decoder, IRasterImageArgb32PixelLoader loader) 
        {
            int depth = (int)(header.apvn()[0].twh() * header.lpo());
            int width = (int)header.apvn()[0].twd();
            int height = (int)header.apvn()[0].twe();

            this.codestream = decoder;
            this.jpgOptions.SetComments(comments);
            this.jpgOptions.SetCodec(code);
            this.jpgOptions.ApplyResolution(decoder.GetCachedState().pmb());
            this.jpgOptions.SetXmpData(xmp);
            Initialize(loader, width, height, depth);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the XMP data.
        /// </summary>
        /// <value>The XMP data.</value>
        public override XmpPacketWrapper XmpData
        {
            get { return this.jpgOptions.GetXmpData(); }
            set
            {
                this.jpgOptions.SetXmpData(value);
            }
        }

        /// <summary>
        /// Gets image format in the file.
        /// </summary>
        /// <value/>
        public override FileFormat FileFormat
        {
            get
            {
                return FileFormat.Jpeg2000;
            }
        }

        /// <summary>
        /// Gets data format of raw pixels.
        /// </summary>
        /// <value/>
        public override PixelDataFormat RawDataFormat
        {
            get
            {
                PixelDataFormat format = PixelDataFormat.Rgb24Bpp;
                switch (jpgOptions.GetBitDepth())
                {
                    case 24:
                        format = PixelDataFormat.Rgb24Bpp;
                        break;
                    case 32:
                        format = PixelDataFormat.Rgb32Bpp;
                        break;
                    case 16:
                        format = PixelDataFormat.Rgb16Bpp555;
                        break;
                }
                return format;
            }
        }
        /// <summary>
        /// Gets width of a raw row in the <see cref="Image.RawData">pixels array.</see>
        /// </summary>
        /// <value/>
        public override int RawLineSize
        {
            get { return imageWidth * (jpgOptions.GetBitDepth() / 8); }
        }
        /// <summary>
        /// Gets width in pixels of current image.
        /// </summary>
        /// <value/>
        public override int Width
        {
            get { return imageWidth; }
        }
        /// <summary>
        /// Gets height in pixels of current image.
        /// </summary>
        /// <value/>
        public override int Height
        {
            get { return imageHeight; }
        }
        /// <summary>
        /// Gets the count of bits per pixel.
        /// </summary>
        /// <value/>
        public override int BitsPerPixel
        {
            get { return this.jpgOptions.GetBitDepth(); }
        }

        /// <summary>
        /// Gets or sets horizontal resolution in DPI.
        /// </summary>
        /// <value/>
        public override double HorizontalResolution
        {
            get
            {
                return this.jpgOptions != null ? this.jpgOptions.GetHorizontalResolution() : 72;
            }
            set
            {
                this.jpgOptions.SetHasResolution(true);
                this.jpgOptions.SetHorizontalResolution(value);
            }
        }

        /// <summary>
        /// Gets or sets vertical resolution in DPI.
        /// </summary>
        /// <value/>
        public override double VerticalResolution
        {
            get
            {
                return this.jpgOptions != null ? this.jpgOptions.GetVerticalResolution() : 72;
            }
            set
            {
                this.jpgOptions.SetHasResolution(true);
                this.jpgOptions.SetVerticalResolution(value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the comments.
        /// </summary>
        public string[] GetComments()
        {
            return this.jpgOptions.GetComments();
        }

        /// <summary>
        /// Sets the comments.
        /// </summary>
        public void SetComments(string[] value)
        {
            this.jpgOptions.SetComments(value);
        }

        /// <summary>
        /// Gets the codec.
        /// </summary>
        public Jpeg2000Codec GetCodec()
        {
            return this.jpgOptions.GetCodec();
        }

        internal DateTime GetLoadTime()
        {
            return loadTime;
        }

        internal void SetLoadTime(DateTime time)
        {
            this.loadTime = time;
        }

        internal ChunkState GetCodingStyle()
        {
            return codingStyle;
        }

        internal void SetCodingStyle(ChunkState value)
        {
            this.codingStyle = value;
        }

        internal Jpeg2000DecoderBase GetCodestream()
        {
            return codestream;
        }

        /// <summary>
        /// Creates new image
        /// </summary>
        /// <param name="width">Width of the new image</param>
        /// <param name="height">Height of the new image</param>
        /// <param name="imageLoader">Pixels loader instance</param>
        /// <param name="bitsPerPixel">BitsPerPixel of the new image</param>
        /// <param name="comments">Comments of the new image</param>
        /// <param name="xmp">XMP data of the new image</param>
        /// <returns>Created image</returns>
        internal static Jpeg2000Image CreateFromLoader(int width, int height, IRasterImageArgb32PixelLoader imageLoader, int bitsPerPixel, string[] comments, XmpPacketWrapper xmp)
        {
            return new Jpeg2000Image(width, height, imageLoader, bitsPerPixel, comments, xmp);
        }

        /// <summary>
        /// Creates new image
        /// </summary>
        /// <param name="header">Coding style of the codestream</param>
        /// <param name="comments">Comments of the new image</param>
        /// <param name="xmp">XMP data of the new image</param>
        /// <param name="code">Codec</param>
        /// <param name="decoder">The codestream decoder</param>
        /// <param name="loader">Loader to pixels</param>
        /// <returns>Created image</returns>
        internal static Jpeg2000Image CreateFromCodestream(ChunkState header, string[] comments, XmpPacketWrapper xmp, Jpeg2000Codec code,
            Jpeg2000DecoderBase decoder, IRasterImageArgb32PixelLoader loader)
        {
            return new Jpeg2000Image(header, comments, code, xmp, decoder, loader);
        }

        /// <summary>
        /// Writes the codestream of the image.
        /// </summary>
        /// <param name="image">The image to save</param>
        /// <param name="stream">The stream to save.</param>
        /// <param name="options">The save state.</param>
        /// <param name="rectangle">Zero based rectangle to save.</param>
        internal static void WriteCodestream(RasterImage image, Stream stream, Jpeg2000SaveState options, Rectangle rectangle)
        {
            EncoderParameters2 setup = EncoderParameters2.CreateDefault();
            akg writer;
            cyo components = BitmapToComponentCollection(image, rectangle);

            GC.Collect();

            setup.Depth((byte)(components.xmw() < 3u ? 0 : 1));
            setup.Comments(options.GetComments());
            setup.IsEnabled(options.HasResolution());
            setup.Resolution(options.CreateResolutionSetting());
            setup.HasAlpha(options.GetIrreversible());

            if (options.GetCompressionRatios() != null)
            {
                setup.Marker(0);

                for (int i = 0; i < options.GetCompressionRatios().Length; i++)
                {
                    setup.Steps()[i] = options.GetCompressionRatios()[i];
                    setup.Marker(setup.Marker() + 1);
                }
            }

            try
            {
                using (BlockKind block = image.jli().aqzw())
                {
                    switch (options.GetCodec())
                    {
                        case Jpeg2000Codec.J2K:
                            writer = fst.ailf(bk.J2k);
                            ih.hrh(writer.aqbh(), setup, components);
                            ih.hrh(writer.aqbh(), components, stream, block);
                            ih.hrh(writer.aqbh(), stream, image.jli());
                            ih.hrr(writer.aqbh(), stream);
                            break;

                        case Jpeg2000Codec.Jp2:
                            writer = fst.ailf(bk.Jp2);
                            Jp2Writer.Initialize(writer.aqbg(), setup, components);
                            Jp2Writer.WriteCodestream(writer.aqbg(), components, stream, block);
                            ih.hrh(writer.aqbg().Header(), stream, image.jli());
                            Jp2Writer.Finish(writer.aqbg(), stream);
                            break;
                    }
                }
            }
            finally
            {
                //free memory
                foreach (bzf component in components.asfb())
                {
                    component.arln().Dispose();
                }
            }

            if (options.GetXmpData() != null && options.GetCodec() == Jpeg2000Codec.J2K)
            {
                XmpMetadataBlock xmpBox = new XmpMetadataBlock(options.GetXmpData());
                xmpBox.WriteBlock(stream, true);
            }
        }

        #endregion

        #region Overrides of RasterCachedImage

        /// <summary>
        /// Updates the size of the image.
        /// </summary>
        /// <param name="newWidth">The new width.</param>
        /// <param name="newHeight">The new height.</param>
        protected override void UpdateDimensions(int newWidth, int newHeight)
        {
            imageWidth = newWidth;
            imageHeight = newHeight;
        }

        protected override bool DoUseRecursion(Aspose.PSD.Image.ImageOperation operation)
        {
            if (operation == Aspose.PSD.Image.ImageOperation.ResizeHeightProportionally ||
                operation == Aspose.PSD.Image.ImageOperation.ResizeWidthProportionally)
            {
                return true;
            }
            return base.DoUseRecursion(operation);
        }

        /// <summary>
        /// Saves the image raw data into the specified stream.
        /// </summary>
        /// <param name="stream">The stream to save image data to. Stream must be writtable and support seek operations.</param>
        protected override void SaveData(System.IO.Stream stream)
        {
            UpdateMetadata();
            var streamContainer = new StreamContainer(stream);

            try
            {
                WriteCodestream(this, streamContainer.Stream, jpgOptions, Bounds);
            }
            finally
            {
                streamContainer.Dispose();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Converts the image area to a component collection
        /// </summary>
        private static cyo BitmapToComponentCollection(RasterImage bitmapPrm, Rectangle rect)
        {
            const byte numComponents = 3; //RGB 

            var componentConfiguration = new OffsetTable[numComponents];

            for (int n = 0; n < numComponents; n++)
            {
                componentConfiguration[n] = new OffsetTable();
                componentConfiguration[n].SetSeventhOffset(8u);
                componentConfiguration[n].SetEighthOffset(8u);
                componentConfiguration[n].SetNinthOffset(0u);
                componentConfiguration[n].SetFirstOffset(1u);
                componentConfiguration[n].SetSecondOffset(1u);
                componentConfiguration[n].SetThirdOffset((uint)rect.Width);
                componentConfiguration[n].SetFourthOffset((uint)rect.Height);
            }

            InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(InterruptedMessage);
            }

            cyo component = cyo.xms(numComponents, componentConfiguration, dnk.SequenceOfBytes, bitmapPrm.jli());

            component.xms(0u);
            component.xmt(0u);
            component.xmu((uint)rect.Width);
            component.xmv((uint)rect.Height);

            Rectangle inrect = Rectangle.Intersect(rect, bitmapPrm.Bounds);
            if (inrect.Width > 0 && inrect.Height > 0)
            {
                Point shift = new Point(bitmapPrm.Bounds.X - rect.X, bitmapPrm.Bounds.Y - rect.Y);
                int[] buffer = GetImageFragment(bitmapPrm, inrect);
                inrect.X += shift.X;
                inrect.Y += shift.Y;

                //Move to the start
                var currRow = inrect.Y * rect.Width;

                //Current byte for reading
                int tmppos = 0;
                IList<int> red = component.asfb()[0].arln().tdi();
                IList<int> green = component.asfb()[1].arln().tdi();
                IList<int> blue = component.asfb()[2].arln().tdi();
                for (int y = 0; y < inrect.Height; y++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(InterruptedMessage);
                    }

                    var posr = currRow + inrect.X;

                    for (int x = 0; x < inrect.Width; x++)
                    {
                        var code = buffer[tmppos];
                        int r = ((code >> 16) & 0xff);
                        int g = ((code >> 8) & 0xff);
                        int b = (code & 0xff);

                        red[posr] = r;
                        green[posr] = g;
                        blue[posr] = b;

                        tmppos++;
                        posr++;
                    }

                    currRow += rect.Width;
                }
            }
            return component;
        }

        private static int[] GetImageFragment(RasterImage image, Rectangle rectangle)
        {
            object[] args = new object[2];
            args[0] = image;
            args[1] = rectangle;
            return (int[])EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "WDZ_q;c6J#", args);
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        private void Initialize(IRasterImageArgb32PixelLoader loader, int width, int height, int bitsPerPixel)
        {
            DataLoader = loader;
            imageWidth = width;
            imageHeight = height;
            jpgOptions.SetBitDepth(bitsPerPixel);
        }

        #endregion
    }
