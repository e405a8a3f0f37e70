/*
 * Wraps a PNG header record, fileHeaderRecord, which almost every property reads or writes. Each
 * constructor ends in SetData through an InitImage overload. SetData also hands the header's
 * palette to the base class, which keeps the two palettes in step. The loading constructors use
 * ImageLoader3, and an indexed source keeps its own header and palette. Saving first stamps the
 * modification date, then copies the header's settings into a PngDataObject for CadUtils.Save.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Png;
using ZenviNor.Xmp;

internal sealed class PngImage : ImageBase3, IImageData
{
        /// <summary>
        /// Assigned only through SetData, so the base palette is updated whenever the header
        /// changes.
        /// </summary>
        private PngData fileHeaderRecord;

        public PngImage(int widthInPixels, int heightInPixels)
            : this(widthInPixels, heightInPixels, PngColorType.Truecolor)
        {
        }

        public PngImage(string filePath)
            : this(filePath, PngColorType.Truecolor)
        {
        }

        public PngImage(RasterImage rasterImage)
            : this(rasterImage, PngColorType.Truecolor)
        {
        }

        /// <summary>
        /// If the file's active frame is already an indexed PNG, the requested colour type is
        /// ignored. For example, asking for Truecolor on an indexed file still produces an indexed
        /// image.
        /// </summary>
        public PngImage(string filePath, PngColorType desiredColorType)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(StringTable.GetString(-933789706));
            }

            var imageHandler = new ImageLoader3(filePath);

            if (imageHandler.ActiveFrame is PngImage && ((PngImage)imageHandler.ActiveFrame).GetData().ColorType == PngColorType.IndexedColor)
            {
                InitImage(imageHandler, imageHandler.ActiveFrame.Width, imageHandler.ActiveFrame.Height, PngColorType.IndexedColor);
            }
            else
            {
                InitImage(imageHandler, imageHandler.ActiveFrame.Width, imageHandler.ActiveFrame.Height, desiredColorType);
            }
        }

        public PngImage(RasterImage rasterImage, PngColorType desiredColorType)
        {
            var imageHandler = new ImageLoader3(rasterImage);
            InitImage(imageHandler, rasterImage.Width, rasterImage.Height, desiredColorType);
        }

        /// <summary>
        /// Always requests Truecolor. An ImageWrapper source still supplies its own header in
        /// InitImage.
        /// </summary>
        public PngImage(Stream streamContainer)
        {
            var imageHandler = new ImageLoader3(streamContainer);
            InitImage(imageHandler, imageHandler.ActiveFrame.Width, imageHandler.ActiveFrame.Height, PngColorType.Truecolor);
        }

        public PngImage(int widthInPixels, int heightInPixels, PngColorType pngColorType)
        {
            InitImage(widthInPixels, heightInPixels, pngColorType);
        }

        /// <summary>
        /// The header comes from the options, and then its size is overwritten. No positive-size
        /// check runs on this path, and a negative value wraps when cast to uint.
        /// </summary>
        public PngImage(PngDataObject dataObject, int widthInPixels, int heightInPixels)
        {
            SetData(new PngData(dataObject));
            GetData().SetWidth((uint)widthInPixels);
            GetData().SetHeight((uint)heightInPixels);
            InitImage(GetData());
        }

        /// <summary>
        /// Used by Wrap to attach an existing header to an already loaded bitmap source.
        /// </summary>
        private PngImage(PngData header, IBitmapSource imageHandler)
        {
            InitData(imageHandler);
            InitImage(header);
        }

        /// <summary>
        /// Returns bit depth times channel count. For example, 8-bit TruecolorWithAlpha gives 32
        /// and 8-bit Truecolor gives 24. Indexed and unknown types count as one channel.
        /// </summary>
        public override int BytesPerPixel
        {
            get
            {
                switch (fileHeaderRecord.ColorType)
                {
                    case PngColorType.Grayscale:
                    case PngColorType.IndexedColor:
                        return GetData().BitDepth;
                    case PngColorType.Truecolor:
                        return GetData().BitDepth * 3;
                    case PngColorType.GrayscaleWithAlpha:
                        return GetData().BitDepth * 2;
                    case PngColorType.TruecolorWithAlpha:
                        return GetData().BitDepth * 4;
                    default:
                        return GetData().BitDepth;
                }
            }
        }

        public override int Height
        {
            get { return (int)GetData().Height; }
        }

        public override double ResolutionX
        {
            get
            {
                // Falls back to the base resolution while the header has none.
                return GetData().HasResolution
                           ? GetData().HorizontalResolution
                           : base.ResolutionX;
            }

            set
            {
                // Setting either axis marks the header as having a resolution. After that, the
                // other axis also comes from the header rather than from the base.
                GetData().HorizontalResolution = value;
                GetData().HasResolution = true;
            }
        }

        public override ColorFormatKind PixelFormat
        {
            get
            {
                switch (GetData().ColorType)
                {
                    case PngColorType.Grayscale:
                        return ColorFormatKind.Grayscale;
                    case PngColorType.Truecolor:
                        return ColorFormatKind.Rgb24Bpp;
                    case PngColorType.IndexedColor:
                        return ColorFormatKind.Indexed;
                    case PngColorType.GrayscaleWithAlpha:
                        return ColorFormatKind.GrayscaleWithAlpha;
                    case PngColorType.TruecolorWithAlpha:
                        return ColorFormatKind.Rgba32Bpp;
                    default:
                        // Only the five PNG colour types map to a format; any other value throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override double ResolutionY
        {
            get
            {
                return GetData().HasResolution ? GetData().VerticalResolution : base.ResolutionY;
            }

            set
            {
                GetData().VerticalResolution = value;
                GetData().HasResolution = true;
            }
        }

        public override int Width
        {
            get { return (int)GetData().Width; }
        }

        public override bool IsInterlaced
        {
            get { return fileHeaderRecord.IsInterlaced; }
            set { fileHeaderRecord.IsInterlaced = value; }
        }

        public override bool HasAlpha
        {
            get
            {
                // && binds tighter than ||. So the indexed case counts only when a palette exists
                // and that palette contains transparency; the two alpha colour types always count.
                bool hasAlpha =
                    fileHeaderRecord.ColorType == PngColorType.TruecolorWithAlpha
                    || fileHeaderRecord.ColorType == PngColorType.GrayscaleWithAlpha
                    || (fileHeaderRecord.ColorType == PngColorType.IndexedColor && fileHeaderRecord.Palette != null)
                    && PngAlphaPngPalette.HasTransparencyInPalette(fileHeaderRecord.Palette);

                return hasAlpha;
            }
        }

        public override Color TransparentColor
        {
            get { return fileHeaderRecord.TransparentColor; }
            set { fileHeaderRecord.TransparentColor = value; }
        }

        public override bool HasBackgroundColor
        {
            get { return fileHeaderRecord.HasBackgroundColor; }
            set { fileHeaderRecord.HasBackgroundColor = value; }
        }

        public override Color BackgroundColor
        {
            get { return fileHeaderRecord.BackgroundColor; }
            set { fileHeaderRecord.BackgroundColor = value; }
        }

        public bool ComputeDeflateFlag()
        {
            return fileHeaderRecord.Interlace == 1;
        }

        public bool IsDeflateCompressed
        {
            get { return ComputeDeflateFlag(); }
        }

        public override ImageFormat RawFormat
        {
            get { return ImageFormat.Png; }
        }

        public override XmpPacketWrapper XmpPacket
        {
            get { return fileHeaderRecord.XmpLatest; }
            set { fileHeaderRecord.XmpLatest = value; }
        }

        protected override bool CanHandleFlag(ExportImage.LayerInfo flag)
        {
            // XMP metadata and resolution are stored in the header, so these flags are handled
            // here; everything else defers to the base.
            if (flag == ExportImage.LayerInfo.XmpMetadata || flag == ExportImage.LayerInfo.Resolution)
            {
                return true;
            }

            return base.CanHandleFlag(flag);
        }

        internal PngData GetData()
        {
            return fileHeaderRecord;
        }

        internal void SetData(PngData data)
        {
            fileHeaderRecord = data;
            // Keeps the base palette equal to the header's palette, whatever it was before.
            SetPalette(fileHeaderRecord.Palette);
        }

        internal override IColorPalette Palette
        {
            get
            {
                // The base palette wins. The header's palette is used only when the base has none.
                IColorPalette result = base.Palette;
                if (result == null && GetData() != null)
                    return GetData().Palette;

                return result;
            }
        }

        internal override bool TrySetPalette(IColorPalette palette)
        {
            // When the base rejects the palette, it is accepted only if the header already has
            // one, and then it replaces that palette. A header with no palette returns false.
            bool fRes = base.TrySetPalette(palette);
            if (!fRes)
            {
                fRes = GetData().Palette != null;
                if (fRes)
                {
                    GetData().Palette = palette;
                }
            }

            return fRes;
        }

        public override DateTime ModificationDate(bool useDefaults)
        {
            // The stored string is parsed with DateTime.Parse, so it depends on the current
            // culture and throws FormatException on unparseable text.
            if (!useDefaults && !string.IsNullOrEmpty(GetData().ModifiedDate))
                return DateTime.Parse(GetData().ModifiedDate);

            return base.ModificationDate(useDefaults);
        }

        protected override void OnPaletteChanged(IColorPalette oldColorPalette, IColorPalette newColorPalette)
        {
            // The header is updated before the base is notified, so handlers in the base already
            // see the new header palette.
            fileHeaderRecord.Palette = newColorPalette;

            base.OnPaletteChanged(oldColorPalette, newColorPalette);
        }

        /// <summary>
        /// Creates default exporter
        /// </summary>        
        public override ParentFrame CreateFromArguments(params object[] exportParams)
        {
            return new PngDataObject();
        }

        /// <summary>
        /// Copies the header's bit depth, colour type, XMP, interlace and compression into new
        /// options. Resolution is copied only when set, and the palette only for indexed colour.
        /// </summary>
        public override ParentFrame CreateSnapshot()
        {
            var fileHeader = GetData();
            var options = new PngDataObject
            {
                BitDepth = fileHeader.BitDepth,
                ColorType = fileHeader.ColorType,
                XmpPacket = fileHeader.XmpLatest,
                Interlaced = fileHeader.Interlace == 1,
                CompressionLevel = fileHeader.CompressionMethod
            };
            if (fileHeader.HasResolution)
            {
                options.Resolution = new ResolutionSetting(fileHeader.HorizontalResolution, fileHeader.VerticalResolution);
            }
            if (options.ColorType == PngColorType.IndexedColor)
            {
                options.Palette = fileHeader.Palette;
            }
            return options;
        }

        protected override void UpdateTimestamp()
        {
            // Only a modified image is stamped. An existing date string is kept, and UTC now is
            // written only when the string is empty. Any failure is swallowed and leaves the date
            // as it was, and the base update still runs.
            if (IsModified())
                try
                {
                    string dateFormat = StringTable.GetString(-934210302);
                    var modifiedDate = string.IsNullOrEmpty(GetData().ModifiedDate)
                                           ? DateTime.UtcNow.ToString(dateFormat)
                                           : GetData().ModifiedDate;
                    GetData().ModifiedDate = modifiedDate;
                }
                catch (Exception)
                {
                }

            base.UpdateTimestamp();
        }

        internal static PngImage Wrap(PngData header, IBitmapSource imageHandler)
        {
            return new PngImage(header, imageHandler);
        }

        protected override void SaveData(System.IO.Stream stream)
        {
            // Runs first, so the ModifiedDate passed to Save below is already filled in.
            UpdateTimestamp();
            // Uses the same fields as CreateSnapshot, except that BitDepth is not copied into
            // these options.
            PngDataObject options = new PngDataObject();
            options.ColorType = this.GetData().ColorType;
            options.XmpPacket = this.GetData().XmpLatest;
            options.CompressionLevel = this.GetData().CompressionMethod;
            if (this.GetData().HasResolution)
            {
                options.Resolution = new ResolutionSetting(this.GetData().HorizontalResolution, this.GetData().VerticalResolution);
            }
            options.Interlaced = this.GetData().Interlace == 1;
            if (options.ColorType == PngColorType.IndexedColor)
            {
                options.Palette = this.GetData().Palette;
            }
            CadUtils.Save(stream, this, options, this.Comments, false, GetData().ModifiedDate);
        }

        protected override void InternalResize(int newWidth, int newHeight)
        {
            // Width and Height read these header fields, so they report the new size after this
            // call.
            GetData().SetHeight((uint)newHeight);
            GetData().SetWidth((uint)newWidth);
        }

        /// <summary>
        /// An ImageWrapper source supplies its own header, and the size and colour-type arguments
        /// are then not used or checked.
        /// </summary>
        private void InitImage(IBitmapSource imageHandler, int widthInPixels, int heightInPixels, PngColorType desiredColorType)
        {
            InitData(imageHandler);
            if (imageHandler != null && imageHandler is ImageWrapper)
            {
                SetData(((ImageWrapper)imageHandler).GetPngData());
                return;
            }

            // For indexed colour, the header is taken from the loader's active frame when that
            // frame is a PngImage, so its palette is kept.
            if (desiredColorType == PngColorType.IndexedColor && ((ImageLoader3)imageHandler).ActiveFrame is PngImage)
            {
                SetData(((PngImage)((ImageLoader3)imageHandler).ActiveFrame).GetData());
                // Both branches call the same overload. The difference is whether a header is
                // already attached, which that overload reuses for indexed colour.
                InitImage(widthInPixels, heightInPixels, desiredColorType);
            }
            else
                InitImage(widthInPixels, heightInPixels, desiredColorType);
        }

        /// <summary>
        /// Both dimensions must be positive. Indexed colour reuses the header already attached, if
        /// any; otherwise a new 8-bit header is made for the colour type.
        /// </summary>
        private void InitImage(int widthInPixels, int heightInPixels, PngColorType pngColorType)
        {
            // Height is checked before width, so a call with both sizes invalid reports the height
            // error.
            if (heightInPixels <= 0)
            {
                throw new PngImageException(StringTable.GetString(-933983335));
            }

            if (widthInPixels <= 0)
            {
                throw new PngImageException(StringTable.GetString(-933970065));
            }

            if (pngColorType == PngColorType.IndexedColor && GetData() != null)
            {
                InitImage(GetData());
                return;
            }

            SetData(new PngData());
            GetData().SetColorType(pngColorType);
            GetData().SetHeight((uint)heightInPixels);
            GetData().SetWidth((uint)widthInPixels);
            // Every new header starts at 8 bits per channel, whatever the colour type.
            GetData().SetBitDepth(8);
            InitImage(GetData());
        }

        private void InitImage(PngData header)
        {
            SetData(header);
        }
}
