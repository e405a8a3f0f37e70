/*
 * Turns an encoded image into an image record for the output document and chooses how its pixel
 * data is compressed. The constructor may re-encode the image with a transparent colour, then
 * settles the compression; Auto is resolved by trial-compressing several ways and keeping the
 * smallest. Save opens the image, cropping it if bounds are set, and writes its data with the
 * chosen filter. It then writes the record, followed by any palette block and secondary attribute
 * block. The fields resolution, channelFormat, bitsPerComponent, palette and attributeWriter are
 * filled while writing and read by CreateCodec and WriteProperties.
 */
using System.IO;
using System;

namespace Aspose.PSD
{
    internal sealed class CompressedLayerData : XObjectRecord
    {
        private byte[] imageData;
        private RelativeBounds bounds;
        private BlockKind3 compression;
        private ResolutionRect resolution;
        private ChannelFormat channelFormat;
        private int bitsPerComponent;
        private ExportAttributeWriter attributeWriter;
        private ContentBlock palette;
        private int paletteSize;
        private readonly ColorRange colorKeyRange;

        internal CompressedLayerData(RenderContext3 a, byte[] b, RelativeBounds c, ColorRange g, RasterNode k)
            : base(a)
        {
            // Transparency is applied first so that both the compression trials and the final
            // write see the re-encoded bytes.
            this.imageData = this.ApplyTransparentColor(b);
            this.bounds = c;
            this.compression = this.Context.GetOptions().GetCompression();
            this.colorKeyRange = g;
            // A non-null raster node overrides the option-level compression with the value its
            // BlendMode returns.
            if (k != null)
            {
                this.compression = k.BlendMode();
            }

            // Auto is resolved once here, so every later step works with a concrete kind.
            if (this.compression == BlockKind3.Auto)
            {
                this.compression = this.ChooseCompression();
            }
        }

        private byte[] ApplyTransparentColor(byte[] a)
        {
            // Runs only when transparency is enabled and a colour is set. The image is then saved
            // again as JPEG if it was JPEG, and as PNG in every other case.
            if (this.GetContext().GetOptions().UseTransparentColor() && this.GetContext().GetOptions().GetTransparentColor() != null)
            {
                using (BitMatrix image = new BitMatrix(a))
                {
                    image.SetTransparentColor(this.GetContext().GetOptions().GetTransparentColor());
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        if (image.GetFormat() == CompressionKind.Jpeg)
                        {
                            image.Save(memoryStream, CompressionKind.Jpeg);
                        }
                        else
                        {
                            image.Save(memoryStream, CompressionKind.Png);
                        }

                        a = memoryStream.ToArray();
                    }
                }
            }

            return a;
        }

        private BlockKind3 ChooseCompression()
        {
            // In plain mode no trials run: JPEG data keeps its original encoding and anything else
            // is Flate-compressed.
            if (this.Context.IsPlainMode())
            {
                if (ImageFileHelper.DetectFormat(imageData) != CompressionKind.Jpeg)
                {
                    return BlockKind3.Flate;
                }

                return BlockKind3.Original;
            }

            using (BitMatrix image = OpenImage())
            {
                // The trials below call CreateCodec, whose predictor branch reads resolution,
                // channelFormat and bitsPerComponent. These fields are therefore set from the
                // image for the trials and restored afterwards.
                var savedResolution = this.resolution;
                var savedFormat = this.channelFormat;
                int savedBits = this.bitsPerComponent;
                this.resolution = ResolutionRect.FromSizeAndResolution(image.GetWidth(), image.GetHeight(), image.GetHorizontalResolution(), image.GetVerticalResolution());
                var pixels = image.GetPixelData(false, false);
                this.channelFormat = ChannelFormat.GetByKind(pixels.GetOwner());
                this.bitsPerComponent = pixels.GetIndex();
                var num = BlockKind3.Original;
                using (var memoryStream = new MemoryStream())
                {
                    image.Save(memoryStream, this.Context.GetOptions().GetSaveFormat());
                    // The baseline is the image re-saved in the configured save format and passed
                    // through the Original filter. The raw pixel bytes under Flate, and then under
                    // alpha-predictor Flate, must each be strictly smaller to win, so a tie keeps
                    // the earlier choice.
                    var length = this.MeasureCompressedLength(memoryStream.ToArray(), num);

                    var length2 = this.MeasureCompressedLength(pixels.GetPrimaryBytes(), BlockKind3.Flate);
                    if (length2 < length)
                    {
                        length = length2;
                        num = BlockKind3.Flate;
                    }

                    length2 = this.MeasureCompressedLength(pixels.GetPrimaryBytes(), BlockKind3.FlatePredictorAlpha);
                    if (length2 < length)
                    {
                        num = BlockKind3.FlatePredictorAlpha;
                    } 
                    
                    this.resolution = savedResolution;
                    this.channelFormat = savedFormat;
                    this.bitsPerComponent = savedBits;
                    return num;
                }
            }
        }

        /// <summary>
        /// Returns how many bytes the data takes after passing through the filter for kind b. The
        /// current compression is swapped in only for the CreateCodec call and is put back in the
        /// finally block, even on failure.
        /// </summary>
        private long MeasureCompressedLength(byte[] a, BlockKind3 b)
        {
            var savedCompression = this.compression;
            this.compression = b;
            var output = this.CreateCodec();
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    // The buffer is read only after the filtered stream is closed, so anything the
                    // filter writes on close is counted.
                    using (var memoryStream2 = output.Apply(memoryStream))
                    {
                        memoryStream2.Write(a, 0, a.Length);
                    }
                    return memoryStream.ToArray().LongLength;
                }
            }
            finally
            {
                this.compression = savedCompression;
            }
        }

        public override void Save(ImageResourceWriter a)
        {
            // If writing fails for any reason, the image is replaced with a placeholder, the crop
            // bounds are dropped and the write runs again. A failure on that second attempt
            // propagates.
            try
            {
                WriteImage(a);
            }
            catch (Exception)
            {
                this.imageData = StringUtil.GetPlaceholderImage();
                this.bounds = null;
                WriteImage(a);
            }
        }

        private void WriteImage(ImageResourceWriter output)
        {
            using (BitMatrix image = this.OpenImage())
            {
                // Resolution comes from the opened, possibly cropped, image, so its width is what
                // CreateCodec uses as the predictor column count.
                resolution = ResolutionRect.FromSizeAndResolution(image.GetWidth(), image.GetHeight(), image.GetHorizontalResolution(), image.GetVerticalResolution());
                // Indexed images get a palette block, and Original compression is switched to
                // Flate for them.
                if (image.GetColorKind() == ImageDataOwner.Indexed)
                {
                    this.SetPalette(image.GetPalette());
                    if (this.compression == BlockKind3.Original)
                        this.compression = BlockKind3.Flate;
                }
                this.WriteData(image);
            }
            // The record is written only after WriteData has filled channelFormat,
            // bitsPerComponent and attributeWriter. The palette and attribute blocks follow the
            // record and are then cleared.
            base.Save(output);
            if (this.palette != null)
            {
                this.palette.Save(output);
                this.palette = null;
            }
            if (this.attributeWriter != null)
            {
                this.attributeWriter.ClearBuffer(output);
                this.attributeWriter = null;
            }
        }

        private BitMatrix OpenImage()
        {
            // Crops only when bounds exist and HasPositive reports true; otherwise the whole image
            // is decoded.
            if (this.bounds != null && this.bounds.HasPositive())
            {
                return this.bounds.CropImage(this.imageData);
            }

            return new BitMatrix(this.imageData);
        }

        [AutoporterFlag(true)]
        private void WriteData(BitMatrix a)
        {
            // Original saves the encoded image itself. The DCT kinds pass true to GetPixelData,
            // and every other kind writes pixel bytes obtained with false.
            switch (this.compression)
            {
                case BlockKind3.Original:
                    this.WriteRawImage(a);
                    break;
                case BlockKind3.Dct:
                case BlockKind3.DctProgressive:
                    this.WritePixels(a, true);
                    break;
                default:
                    this.WritePixels(a, false);
                    break;
            }
        }

        private void WriteRawImage(BitMatrix a)
        {
            // The encoded image goes into the data stream in the configured save format. Pixel
            // data is then fetched only to check for secondary content, and the second argument is
            // true in plain mode.
            a.Save(this.GetDataStream(), this.Context.GetOptions().GetSaveFormat());
            var flag = !this.Context.IsPlainMode();
            var flag2 = !flag;
            var drv = a.GetPixelData(false, flag2);
            // A secondary block is built from the secondary bytes only when the pixel data reports
            // compressed content and the mode is not plain. It is sized by the recorded
            // resolution's width and height.
            if (drv.CheckCompressed())
            {
                if (flag)
                {
                    this.attributeWriter = new ExportAttributeWriter(this.Context, drv.GetSecondaryBytes(), this.resolution.GetWidth(), this.resolution.GetHeight());
                }
            }
            // Only RGB and grayscale images can keep their original encoding. Both are recorded as
            // 8 bits per component, and any other kind throws.
            switch (a.GetColorKind())
            {
                case ImageDataOwner.Rgb:
                    this.channelFormat = ChannelFormat.GetRgb();
                    this.bitsPerComponent = 8;
                    return;
                case ImageDataOwner.Gray:
                    this.channelFormat = ChannelFormat.GetGray();
                    this.bitsPerComponent = 8;
                    return;
                default:
                    throw new InvalidOperationException(StringTable.DecodeString(2109712923));
            }
        }

        private void WritePixels(BitMatrix a, bool b)
        {
            var flag = !this.Context.IsPlainMode();
            var flag2 = !flag;
            var drv = a.GetPixelData(b, flag2);
            this.Write(drv.GetPrimaryBytes(), 0, drv.GetPrimaryBytes().Length);
            // The format and bit depth come from the extracted pixel data, not from the image.
            this.channelFormat = ChannelFormat.GetByKind(drv.GetOwner());
            this.bitsPerComponent = drv.GetIndex();
            if (drv.CheckCompressed())
            {
                if (flag)
                {
                    this.attributeWriter = new ExportAttributeWriter(this.Context, drv.GetSecondaryBytes(), this.resolution.GetWidth(), this.resolution.GetHeight());
                }
            }
        }

        /// <summary>
        /// Stores three bytes per entry in red, green, blue order, so a 256-entry palette becomes
        /// 768 bytes.
        /// </summary>
        private void SetPalette(RgbColor[] a)
        {
            this.palette = new ContentBlock(this.Context);
            this.paletteSize = a.Length;
            for (var i = 0; i < this.paletteSize; i++)
            {
                this.palette.Write((byte)a[i].GetRed());
                this.palette.Write((byte)a[i].GetGreen());
                this.palette.Write((byte)a[i].GetBlue());
            }
        }

        internal override StreamFilter CreateCodec()
        {
            // None yields no filter. The predictor kinds are configured from the current width,
            // channel count and bit depth, with the alpha flag set only for FlatePredictorAlpha.
            // Any unlisted kind throws.
            BlockKind3 kind = this.compression;
            switch (kind)
            {
                case BlockKind3.None:
                    return null;
                case BlockKind3.Deflate:
                    return new DeflateHandler();
                case BlockKind3.Flate:
                    return new ZlibStreamHandler();
                case BlockKind3.Original:
                    return new StreamFilterFormat();
                case BlockKind3.Dct:
                case BlockKind3.DctProgressive:
                    return new ImageStreamFactory(this.compression, this.resolution);
                case BlockKind3.FlatePredictorAlpha:
                case BlockKind3.FlatePredictor:
                    {
                        var dhl = new FlateDecodeParameters();
                        dhl.SetBitsPerComponent(this.bitsPerComponent);
                        dhl.SetColumns(this.resolution.GetWidth());
                        dhl.SetColors(this.channelFormat.GetChannelCount());
                        dhl.SetUsesAlpha(this.compression == BlockKind3.FlatePredictorAlpha);
                        return dhl;
                    }
                default:
                    throw new InvalidOperationException(StringTable.DecodeString(2109712949));
            }
        }

        internal override void WriteProperties(ImageResourceWriter output)
        {
            output.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109713332));
            output.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109712966));
            output.WriteNamedInt(StringTable.DecodeString(2109713011), this.resolution.GetWidth());
            output.WriteNamedInt(StringTable.DecodeString(2109713020), this.resolution.GetHeight());
            // The colour-key range is written as lower and upper bound pairs for red, then green,
            // then blue.
            if (this.colorKeyRange != null)
            {
                var array = new int[]
                {
                    this.colorKeyRange.GetLower().GetRed(),
                    this.colorKeyRange.GetUpper().GetRed(),
                    this.colorKeyRange.GetLower().GetGreen(),
                    this.colorKeyRange.GetUpper().GetGreen(),
                    this.colorKeyRange.GetLower().GetBlue(),
                    this.colorKeyRange.GetUpper().GetBlue()
                };
                output.WriteNamedArray(StringTable.DecodeString(2109713006), array);
            }
            // Indexed images name the palette's highest index, which is paletteSize minus one (255
            // for 256 entries), together with the palette block's reference. Other images name
            // only the colour space.
            if (ReferenceEquals(this.channelFormat, ChannelFormat.GetIndexed()))
            {
                output.WriteNamedValue(StringTable.DecodeString(2109712794), string.Format(StringTable.DecodeString(2109712776), this.channelFormat.GetName(), this.paletteSize - 1, this.palette.GetReference()));
            }
            else
            {
                output.WriteNamedValue(StringTable.DecodeString(2109712794), string.Format(StringTable.DecodeString(2109726153), this.channelFormat.GetName()));
            }
            output.WriteNamedInt(StringTable.DecodeString(2109723979), this.bitsPerComponent);
            // The secondary block is referenced only when one was created during the write.
            if (this.attributeWriter != null)
            {
                output.WriteNamedValue(StringTable.DecodeString(2109712811), this.attributeWriter.GetReference());
            }
        }
    }
}
