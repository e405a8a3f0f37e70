/*
 * Decodes TGA pixel data into a chosen pixel type through an IPixelFactory. BuildPalette builds a
 * palette from a grayscale ramp or the color map bytes, ReadRawBytes copies a region's raw bytes,
 * and ReadPixels decodes a region by the image's color kind. The region readers walk rows with a
 * stride of image.Width pixels and write their output packed row by row, so a w by h region yields
 * w*h items. ColorPixelFactory builds Color values, and ArgbPixelFactory turns them into ints.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tga;

internal sealed class TgaPixelReader
{
    public TgaPixelReader()
    {
    }

    /// <summary>
    /// Returns the supplied palette filled in place, a new palette when none is supplied, or null
    /// for an unsupported entry size. If neither the grayscale case nor the color-mapped case
    /// applies, the argument comes back untouched.
    /// </summary>
    private static T[] BuildPalette<T>(TgaImage image, TgaPixelReader.IPixelFactory<T> factory, T[] palette)
    {
        int grayscaleEntryCount = 0x100;
        T[] localArrayOfT = palette;
        // Both dnji() and IsGrayScale must indicate grayscale. Slot i then becomes (i, i, i), over
        // 256 slots when the array is allocated here, or over the caller's array length otherwise.
        if ((image.dnji() == jav.Grayscale) && image.IsGrayScale)
        {
            if (localArrayOfT == null)
            {
                localArrayOfT = new T[grayscaleEntryCount];
            }

            for (int counter = 0; counter < localArrayOfT.Length; counter++)
            {
                localArrayOfT[counter] = factory.Create(counter, counter, counter);
            }
        }
        else if (image.HasColorMap)
        {
            ColorProfile imageType = image.dnjg();
            if ((imageType == ColorProfile.RleColorMapped) || (imageType == ColorProfile.ColorMapped))
            {
                if (localArrayOfT == null)
                {
                    // A new palette gets one slot for each cajp() entry.
                    localArrayOfT = new T[(int)image.dnjk().bbyt().cajp()];
                }

                dvk entrySize = image.dnjk().bbyt().cajn();
                long entryCount;
                switch (entrySize)
                {
                    case dvk.Bits15:
                    case dvk.Bits16:
                        {
                            // Taking the smaller count keeps a short caller palette from
                            // overflowing, and slots past cajp() in a longer one keep their
                            // values.
                            entryCount = Math.Min(localArrayOfT.Length, (int)image.dnjk().bbyt().cajp());
                            for (int i = 0; i < entryCount; i++)
                            {
                                // Each entry is the two bytes at i*2, read by BitConverter in the
                                // platform's byte order.
                                ushort colorFromColormap = BitConverter.ToUInt16(image.dnjm().afit(), i * 2);
                                int alphaBit;
                                if (image.HasAlpha)
                                {
                                    // With HasAlpha, the top bit picks 0 (fully transparent) or
                                    // 255 (opaque); without it, every entry gets 255.
                                    alphaBit = (colorFromColormap & 0x8000) >> 15;
                                }
                                else
                                {
                                    alphaBit = 1;
                                }

                                int colorA = alphaBit * 255;
                                // Bits 10 to 14, 5 to 9 and 0 to 4 hold 5-bit red, green and blue.
                                // Each is multiplied by 8.225806 and truncated, so 16 becomes 131.
                                int colorR = (int)(((colorFromColormap & 0x7c00) >> 10) * 8.225806f);
                                int colorG = (int)(((colorFromColormap & 0x3e0) >> 5) * 8.225806f);
                                int colorB = (int)((colorFromColormap & 0x1f) * 8.225806f);
                                localArrayOfT[i] = factory.Create(colorA, colorR, colorG, colorB, false);
                            }

                            break;
                        }

                    case dvk.Bits24:
                        {
                            entryCount = Math.Min(localArrayOfT.Length, (int)image.dnjk().bbyt().cajp());
                            for (int i = 0; i < entryCount; i++)
                            {
                                // Entries are three bytes stored blue, green, red, so entry 2
                                // takes blue from byte 6 and red from byte 8.
                                int index = i * 3;
                                int colorR = image.dnjm().afit()[index + 2];
                                int colorG = image.dnjm().afit()[index + 1];
                                int colorB = image.dnjm().afit()[index];
                                localArrayOfT[i] = factory.Create(colorR, colorG, colorB);
                            }

                            break;
                        }

                    case dvk.Bits32:
                        {
                            entryCount = Math.Min(localArrayOfT.Length, (int)image.dnjk().bbyt().cajp());
                            for (int i = 0; i < entryCount; i++)
                            {
                                // A 32-bit entry is read as one Int32 and passed whole to the
                                // factory, and ArgbPixelFactory returns it unchanged.
                                int color = BitConverter.ToInt32(image.dnjm().afit(), i * 4);
                                localArrayOfT[i] = factory.Create(color, false);
                            }

                            break;
                        }

                    default:
                        // Any other entry size discards the palette, even one the caller supplied.
                        localArrayOfT = null;
                        break;
                }
            }
        }
        return localArrayOfT;
    }

    /// <summary>
    /// Copies the region's bytes unchanged, with pixel p starting at byte p*bytesPerPixel. Example:
    /// image.Width 100, a region at (10, 2) and 3 bytes per pixel start at pixel 210, which is byte
    /// 630. A bytesPerPixel below 1 throws.
    /// </summary>
    private static byte[] ReadRawBytes(TgaImage image, Rectangle region, int bytesPerPixel)
    {
        if (bytesPerPixel < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522761231));
        }

        int length = (region.Width * region.Height) * bytesPerPixel;
        byte[] localArrayOfByte = new byte[length];
        int width = image.Width;
        int left = region.X;
        int targetIndex = 0;
        for (int counter = 0; counter < region.Height; counter++)
        {
            int index = left + (width * (counter + region.Y));
            int rowEnd = index + region.Width;
            int pixelIndex = index;
            while (pixelIndex < rowEnd)
            {
                // The single-byte branch reads the pixel index directly and gives the same bytes
                // as the general loop would with bytesPerPixel 1.
                if (bytesPerPixel > 1)
                {
                    int byteIndex = pixelIndex * bytesPerPixel;
                    for (int i = 0; i < bytesPerPixel; i++)
                    {
                        byte value = image.dnjm().afiv()[byteIndex + i];
                        localArrayOfByte[targetIndex++] = value;
                    }
                }
                else
                {
                    byte value = image.dnjm().afiv()[pixelIndex];
                    localArrayOfByte[targetIndex++] = value;
                }

                pixelIndex++;
            }
        }
        return localArrayOfByte;
    }

    private static T[] ReadPixels<T>(TgaImage image, Rectangle region, TgaPixelReader.IPixelFactory<T> factory)
    {
        T[] localArrayOfT = new T[region.Width * region.Height];
        int width = image.Width;
        int left = region.X;
        int targetIndex = 0;

        // The decoding is chosen by bbyz().wyb(), not by the dnji() value that BuildPalette
        // checks.
        jav color = image.dnjk().bbyz().wyb();
        switch (color)
        {
            case jav.Grayscale:
                {
                    for (int ty = 0; ty < region.Height; ty++)
                    {
                        // Row ty of the region starts at pixel X + Width*(ty + Y) of the image.
                        // This case reads one byte per pixel and repeats it as red, green and
                        // blue.
                        int rowStart = left + (width * (ty + region.Y));
                        int rowEnd = rowStart + region.Width;
                        for (int pixelIndex = rowStart; pixelIndex < rowEnd; pixelIndex++)
                        {
                            byte value = image.dnjm().afiv()[pixelIndex];
                            localArrayOfT[targetIndex++] = factory.Create(value, value, value);
                        }
                    }
                    break;
                }
            case jav.BrightnessWithAlpha:
                {
                    for (int ty = 0; ty < region.Height; ty++)
                    {
                        int rowStart = left + (width * (ty + region.Y));
                        int rowEnd = rowStart + region.Width;
                        for (int pixelIndex = rowStart; pixelIndex < rowEnd; pixelIndex++)
                        {
                            // Two bytes per pixel, unpacked as in the 16-bit palette case: the top
                            // bit gives alpha when HasAlpha is set, then three 5-bit channels are
                            // scaled by 8.225806.
                            int byteIndex = pixelIndex * 2;
                            ushort value = BitConverter.ToUInt16(image.dnjm().afiv(), byteIndex);
                            int alphaBit;
                            if (image.HasAlpha)
                            {
                                alphaBit = (value & 0x8000) >> 15;
                            }
                            else
                            {
                                alphaBit = 1;
                            }

                            int colorA = alphaBit * 255;
                            int colorR = (int)(((value & 0x7c00) >> 10) * 8.225806f);
                            int colorG = (int)(((value & 0x3e0) >> 5) * 8.225806f);
                            int colorB = (int)((value & 0x1f) * 8.225806f);
                            // useAlpha is set for premultiplied sources, but both factories shown
                            // ignore it.
                            bool useAlpha = image.dnjc() == SourceKind.PremultipliedAlpha;
                            localArrayOfT[targetIndex++] = factory.Create(colorA, colorR, colorG, colorB, useAlpha);
                        }
                    }
                    break;
                }
            case jav.RGB:
                {
                    for (int ty = 0; ty < region.Height; ty++)
                    {
                        int rowStart = left + (width * (ty + region.Y));
                        int rowEnd = rowStart + region.Width;
                        for (int pixelIndex = rowStart; pixelIndex < rowEnd; pixelIndex++)
                        {
                            // Three bytes per pixel, in blue, green, red order.
                            int index = pixelIndex * 3;
                            int colorR = image.dnjm().afiv()[index + 2];
                            int colorG = image.dnjm().afiv()[index + 1];
                            int colorB = image.dnjm().afiv()[index];
                            localArrayOfT[targetIndex++] = factory.Create(colorR, colorG, colorB);
                        }
                    }
                    break;
                }
            case jav.RGBA:
                {
                    for (int ty = 0; ty < region.Height; ty++)
                    {
                        int rowStart = left + (width * (ty + region.Y));
                        int rowEnd = rowStart + region.Width;
                        for (int pixelIndex = rowStart; pixelIndex < rowEnd; pixelIndex++)
                        {
                            int byteIndex = pixelIndex * 4;
                            // Four bytes per pixel are read as one Int32 in the platform's byte
                            // order and passed to the factory as a single value.
                            int argb = BitConverter.ToInt32(image.dnjm().afiv(), byteIndex);
                            bool useAlpha = image.dnjc() == SourceKind.PremultipliedAlpha;
                            localArrayOfT[targetIndex++] = factory.Create(argb, useAlpha);
                        }
                    }
                    break;
                }
            case jav.Indexed:
                break;
        }

        return localArrayOfT;
    }

    /// <summary>
    /// Three ways to make a T: explicit alpha with a useAlpha flag, red, green and blue only, or
    /// one packed int. The out modifier makes the interface covariant.
    /// </summary>
    private interface IPixelFactory<out T0>
    {
        T0 Create(int alpha, int red, int green, int blue, bool useAlpha);
        T0 Create(int red, int green, int blue);
        T0 Create(int argb, bool useAlpha);
    }

    private sealed class ColorPixelFactory : IPixelFactory<Color>
    {
        public ColorPixelFactory()
        {
        }

        /// <summary>
        /// The default for useAlpha applies only to calls typed as ColorPixelFactory; calls through
        /// IPixelFactory must pass it, and it is ignored either way.
        /// </summary>
        public Color Create(int alpha, int red, int green, int blue, bool useAlpha = false)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }

        public Color Create(int red, int green, int blue)
        {
            return Color.FromArgb(red, green, blue);
        }

        public Color Create(int argb, bool useAlpha = false)
        {
            Color color = Color.FromArgb(argb);
            return color;
        }
    }

    /// <summary>
    /// Builds Color values through an inner ColorPixelFactory and returns their ToArgb(); the
    /// packed-int overload returns its input without that round trip.
    /// </summary>
    private sealed class ArgbPixelFactory : IPixelFactory<int>
    {
        private readonly TgaPixelReader.ColorPixelFactory colorFactory = new TgaPixelReader.ColorPixelFactory();

        public ArgbPixelFactory()
        {
        }

        public int Create(int alpha, int red, int green, int blue, bool useAlpha = false)
        {
            return colorFactory.Create(alpha, red, green, blue, useAlpha).ToArgb();
        }

        public int Create(int red, int green, int blue)
        {
            return colorFactory.Create(red, green, blue).ToArgb();
        }

        public int Create(int argb, bool useAlpha = false)
        {
            return argb;
        }
    }
}
