/*
 * Turns colour values and bitmap pixel rows from the Cdr reader into packed 32-bit colours and
 * 4-byte-per-pixel buffers. ParseColor splits a comma-separated colour string, maps its model name
 * through ParseColorModel, and packs up to four component bytes into ColorValue plus an Opacity.
 * ColorToArgb unpacks those bytes and converts them per model: some by closed-form formulas, one
 * through embedded lookup tables, and the CMYK and Lab models through a profile-based transform
 * built by TransformColor. WriteBitmapRows and WriteStreamRows do the same for whole bitmaps read
 * from an image buffer or a stream, handing CMYK data to the two ConvertCmyk overloads, which
 * convert chunks in parallel slices with a per-slice cache. Profiles come from the ColorProfileMap
 * when it holds the expected key, otherwise from embedded resources, and only the embedded ones
 * are disposed here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

using System.Threading.Tasks;

namespace SelneNo.FileFormats.Cdr
{
    /// <summary>
    /// Static helpers do the conversions; an instance of this class serves as the profile-based
    /// float converter, set up with SetStreams and then used through ConvertToBytes or
    /// ApplyTransform.
    /// </summary>
    internal sealed class ColorConverter3 : FloatColorConverter
    {
        /// <summary>
        /// Maps colour model names to models for ParseColorModel; filled once by the static
        /// constructor and only read afterwards. Two different names map to Cmyk100X01.
        /// </summary>
        private static readonly Dictionary<string, CdrColorModel> ColorModelNames;

        static ColorConverter3()
        {
            ColorModelNames = new Dictionary<string, CdrColorModel>()
            {
                { StringDecoder.DecodeString(312508919), CdrColorModel.Cmyk100X01 },
                { StringDecoder.DecodeString(312508810), CdrColorModel.Cmyk100X01 },
                { StringDecoder.DecodeString(312508828), CdrColorModel.Cmyk255X03 },
                { StringDecoder.DecodeString(312508846), CdrColorModel.Cmy },
                { StringDecoder.DecodeString(312508835), CdrColorModel.Rgb100 },
                { StringDecoder.DecodeString(312508852), CdrColorModel.Hsb },
                { StringDecoder.DecodeString(312508746), CdrColorModel.Hls },
                { StringDecoder.DecodeString(312508736), CdrColorModel.Bw },
                { StringDecoder.DecodeString(312508761), CdrColorModel.Grayscale },
                { StringDecoder.DecodeString(312508777), CdrColorModel.Yiq255 },
                { StringDecoder.DecodeString(312508794), CdrColorModel.LabX0C },
                { StringDecoder.DecodeString(312508784), CdrColorModel.Rgb255 }
            };
        }

        /// <summary>
        /// Packs a colour into a 32-bit value with 255 − Opacity in the top byte, then b1, g1 and
        /// r1 in the lower three bytes. The four bytes of ColorValue are unpacked once and each
        /// model reads them in its own way; models without a case leave all three channels 0,
        /// giving black with that alpha. The profiles map is consulted only for the CMYK and Lab
        /// models.
        /// </summary>
        internal static int ColorToArgb(CdrColor color, ColorProfileMap profiles)
        {
            if (color == null)
            {
                // A null colour returns 0, which in this packing reads as black with alpha 0.
                return 0;
            }

            byte b1 = 0;
            byte g1 = 0;
            byte r1 = 0;
            CdrColorModel k1 = color.ColorModel;
            int v1 = color.ColorValue;

            // Byte 0 of ColorValue (lowest) is cByte, byte 1 mGreen, byte 2 yRed, byte 3 kOpacity;
            // for example 0x001E140A gives 10, 20, 30 and 0.
            byte cByte = (byte)v1;
            byte mGreen = (byte)((v1 & 0xff00) >> 8);
            byte yRed = (byte)((v1 & 0xff0000) >> 16);
            byte kOpacity = (byte)((v1 & 0xff000000) >> 24);

            switch (k1)
            {
                // Model 0, which ParseColorModel also returns for unknown names, treats the low 16
                // bits as an index into three embedded tables and the high 16 bits as a tint in
                // hundredths.
                case (CdrColorModel)0:
                    {
                        int num1 = (mGreen << (int)8) + cByte;
                        // Example: a high word of 100 gives num2 = 1.0, the full table colour; 50
                        // gives 0.5.
                        double num2 = (double)((kOpacity << (int)8) + yRed) / 100.0;
                        RgbTriplet point4 = new RgbTriplet();

                        // An index past any of the three tables leaves point4 as newly
                        // constructed, so the result then comes only from its bytes and the blend
                        // with 255.
                        if (num1 < ResourceCache.LoadEmbeddedResource096().Length)
                        {
                            if (num1 < ResourceCache.LoadEmbeddedResource095().Length && num1 < ResourceCache.LoadEmbeddedResource094().Length)
                            {
                                point4.SetFirstByte(ResourceCache.LoadEmbeddedResource096()[num1]);
                                point4.SetSecondByte(ResourceCache.LoadEmbeddedResource095()[num1]);
                                point4.SetThirdByte(ResourceCache.LoadEmbeddedResource094()[num1]);
                            }
                        }

                        // Blends each table byte toward 255 by the tint: 255·(1 − t) + c·t. With c
                        // = 40 and t = 0.5 this is 127.5 + 20 = 147.5, which Math.Round's default
                        // banker's rounding takes to 148.
                        int num3 = (int)Math.Round((double)(((double)255 * (1.0 - num2)) + (point4.GetFirstByte() * num2)));
                        int num4 = (int)Math.Round((double)(((double)255 * (1.0 - num2)) + (point4.GetSecondByte() * num2)));
                        int num5 = (int)Math.Round((double)(((double)255 * (1.0 - num2)) + (point4.GetThirdByte() * num2)));

                        b1 = (num3 < 255) ? (byte)num3 : byte.MaxValue;
                        g1 = (num4 < 255) ? (byte)num4 : byte.MaxValue;
                        r1 = (num5 < 255) ? (byte)num5 : byte.MaxValue;

                        break;
                    }
                // Four percentage components 0–100 are scaled to 0–1, so 50 becomes 0.5, then
                // passed through the CMYK profile to RGB.
                case CdrColorModel.Cmyk100X01:
                case CdrColorModel.Cmyk100X02:
                case CdrColorModel.Cmyk100X14:
                case CdrColorModel.Cmyk100X15:
                    {
                        float[] float4 = new float[4]
                        {
                            (float) cByte / 100f,
                            (float) mGreen / 100f,
                            (float) yRed / 100f,
                            (float) kOpacity / 100f
                        };
                        // Uses the map's profile under this key when present, otherwise a freshly
                        // created embedded one; the last argument tells TransformColor to dispose
                        // only the embedded one, since the map's profile stays in the map and
                        // later calls look it up again.
                        bool hasProfile = profiles.ContainsKey(StringDecoder.DecodeString(312508677));
                        byte[] numArray1 = ColorConverter3.TransformColor(hasProfile ? profiles[StringDecoder.DecodeString(312508677)] : EmbeddedResources.CreatePrimaryResourceSource().GetStreamContainer(), float4, !hasProfile);

                        // Only the first three bytes of the transform's output are used; alpha
                        // comes from Opacity at the end.
                        b1 = numArray1[0];
                        g1 = numArray1[1];
                        r1 = numArray1[2];

                        break;
                    }
                // Same path as the percentage CMYK case, but components span 0–255, so 255 becomes
                // 1.0 and 128 about 0.502.
                case CdrColorModel.Cmyk255X03:
                case CdrColorModel.Cmyk255X11:
                    {
                        float[] float4 = new float[4]
                        {
                            cByte / 255f,
                            mGreen / 255f,
                            yRed / 255f,
                            kOpacity / 255f
                        };
                        bool hasProfile = profiles.ContainsKey(StringDecoder.DecodeString(312508677));
                        byte[] numArray1 = ColorConverter3.TransformColor(hasProfile ? profiles[StringDecoder.DecodeString(312508677)] : EmbeddedResources.CreatePrimaryResourceSource().GetStreamContainer(), float4, !hasProfile);

                        b1 = numArray1[0];
                        g1 = numArray1[1];
                        r1 = numArray1[2];

                        break;
                    }
                // Inverts the first three bytes, 0 giving 255 and 255 giving 0; the fourth byte is
                // ignored.
                case CdrColorModel.Cmy:
                    b1 = (byte)((int)byte.MaxValue - cByte);
                    g1 = (byte)((int)byte.MaxValue - mGreen);
                    r1 = (byte)((int)byte.MaxValue - yRed);

                    break;
                // yRed goes to b1 (bits 16–23 of the result) and cByte to r1 (bits 0–7), so the
                // low three bytes keep ColorValue's layout; Rgb255 below swaps those two bytes
                // instead.
                case CdrColorModel.Rgb100:
                    b1 = yRed;
                    g1 = mGreen;
                    r1 = cByte;

                    break;
                case CdrColorModel.Hsb:
                    {
                        // Hue is the low 16 bits read as a signed short; the third byte acts as
                        // saturation and the fourth as brightness, each scaled to 0–1.
                        short h = (short)((mGreen << (int)8) + cByte);
                        double num6 = (double)yRed / (double)byte.MaxValue;
                        double num7 = (double)kOpacity / (double)byte.MaxValue;

                        // Subtracts 360 until the hue is at most 360, so 400 becomes 40 while 360
                        // stays 360.
                        while ((int)h > 360)
                        {
                            h -= (short)360;
                        }

                        double c;
                        double m;
                        double y;
                        // In each 120° sector one weight is 0 and the other two ramp in 60° steps;
                        // weights can reach 2 and are capped at 1 below. Example: h = 0 gives c =
                        // 2, m = 0, y = 0, and h = 360 falls in the last branch with the same
                        // weights.
                        if (h < 120)
                        {
                            c = (120 - h) / 60.0;
                            m = h / 60.0;
                            y = 0.0;
                        }
                        else if (h < 240)
                        {
                            c = 0.0;
                            m = (240 - h) / 60.0;
                            y = (h - 120) / 60.0;
                        }
                        else
                        {
                            c = (h - 240) / 60.0;
                            m = 0.0;
                            y = (360 - h) / 60.0;
                        }

                        // Each channel is 255·(1 − s + s·min(w, 1))·v. With h = 0, s = 1 and v = 1
                        // this gives b1 = 255, g1 = 0, r1 = 0; with s = 0 all three equal 255·v.
                        b1 = (byte)Math.Round((double)byte.MaxValue * (1.0 - num6 + (num6 * ((double)c > 1.0 ? 1.0 : c))) * num7);
                        g1 = (byte)Math.Round((double)byte.MaxValue * (1.0 - num6 + (num6 * ((double)m > 1.0 ? 1.0 : m))) * num7);
                        r1 = (byte)Math.Round((double)byte.MaxValue * (1.0 - num6 + (num6 * ((double)y > 1.0 ? 1.0 : y))) * num7);

                        break;
                    }
                case CdrColorModel.Hls:
                    {
                        // Same hue handling as the Hsb case; here the third byte acts as
                        // lightness, tested against 0.5 below, and the fourth as saturation.
                        short h = (short)((mGreen << (int)8) + cByte);
                        double num6 = (double)yRed / (double)byte.MaxValue;
                        double num7 = (double)kOpacity / (double)byte.MaxValue;

                        while ((int)h > 360)
                        {
                            h -= (short)360;
                        }

                        double c;
                        double m;
                        double y;
                        if (h < 120)
                        {
                            c = (120 - h) / 60.0;
                            m = h / 60.0;
                            y = 0.0;
                        }
                        else if (h < 240)
                        {
                            c = 0.0;
                            m = (240 - h) / 60.0;
                            y = (h - 120) / 60.0;
                        }
                        else
                        {
                            c = (h - 240) / 60.0;
                            m = 0.0;
                            y = (360 - h) / 60.0;
                        }

                        // Each weight, capped at 1, becomes 2·s·w + 1 − s, a factor between 1 − s
                        // and 1 + s.
                        double w = (2.0 * num7 * ((double)c > 1.0 ? 1.0 : c)) + 1.0 - num7;
                        double h1 = (2.0 * num7 * ((double)m > 1.0 ? 1.0 : m)) + 1.0 - num7;
                        double h2 = (2.0 * num7 * ((double)y > 1.0 ? 1.0 : y)) + 1.0 - num7;

                        // Below half lightness the factor scales 255·l; at or above it the result
                        // moves toward white. Example h = 0, s = 1, l = 0.25: the first factor is
                        // 2, so b1 = 255·0.25·2 = 127.5, rounding to 128, while g1 and r1 are 0.
                        if (num6 < 0.5)
                        {
                            b1 = (byte)Math.Round((double)byte.MaxValue * num6 * w);
                            g1 = (byte)Math.Round((double)byte.MaxValue * num6 * h1);
                            r1 = (byte)Math.Round((double)byte.MaxValue * num6 * h2);
                        }
                        else
                        {
                            b1 = (byte)Math.Round((double)byte.MaxValue * ((1.0 - num6) * w + 2.0 * num6 - 1.0));
                            g1 = (byte)Math.Round((double)byte.MaxValue * ((1.0 - num6) * h1 + 2.0 * num6 - 1.0));
                            r1 = (byte)Math.Round((double)byte.MaxValue * ((1.0 - num6) * h2 + 2.0 * num6 - 1.0));
                        }

                        break;
                    }
                // Any nonzero first byte gives white; zero gives black.
                case CdrColorModel.Bw:
                    b1 = (byte)((cByte == (byte)0) ? 0 : byte.MaxValue);
                    g1 = (byte)((cByte == (byte)0) ? 0 : byte.MaxValue);
                    r1 = (byte)((cByte == (byte)0) ? 0 : byte.MaxValue);

                    break;
                // The first byte is copied to all three channels as a grey level.
                case CdrColorModel.Grayscale:
                    b1 = cByte;
                    g1 = cByte;
                    r1 = cByte;

                    break;
                case CdrColorModel.Yiq255:
                    // Each of the first three bytes is centred at 100: values below are divided by
                    // 100 and values above by 155, so 0, 100 and 255 map to −1, 0 and +1.
                    double num8 = (double)cByte;
                    double num9 = (double)mGreen;
                    double num10 = (double)yRed;
                    double num11 = num8 - 100.0;

                    num8 = num11 < 0.0 ? num11 / 100.0 : num11 / 155.0;
                    // Luma is halved and shifted into 0–1. Example: all three bytes at 100 give
                    // 0.5 luma and zero chroma, so every channel is 127.5 and rounds to 128.
                    double num12 = num8 * 0.5;
                    double num13 = num12 + 0.5;
                    double num14 = num9 - 100.0;

                    num9 = num14 <= 0.0 ? num14 / 100.0 : num14 / 155.0;
                    // The two chroma parts are scaled to the ranges the matrix below expects
                    // before they are combined with luma.
                    num9 *= 0.5957;

                    double num15 = num10 - 100.0;

                    num10 = num15 <= 0.0 ? num15 / 100.0 : num15 / 155.0;
                    num10 *= 0.5226;
                    //r
                    double num16 = num13 + (0.9563 * num9) + (0.6210 * num10);
                    //g
                    double num17 = num13 - (0.2127 * num9) - (0.6474 * num10);
                    //b
                    double num18 = num13 - (1.1070 * num9) + (1.7046 * num10);

                    // Matrix results can fall outside 0–1 for strongly coloured inputs, so each is
                    // clamped before scaling to a byte.
                    if (num16 > 1.0)
                        num16 = 1.0;
                    if (num16 < 0.0)
                        num16 = 0.0;
                    if (num17 > 1.0)
                        num17 = 1.0;
                    if (num17 < 0.0)
                        num17 = 0.0;
                    if (num18 > 1.0)
                        num18 = 1.0;
                    if (num18 < 0.0)
                        num18 = 0.0;

                    b1 = (byte)Math.Round(255.0 * num16);
                    g1 = (byte)Math.Round(255.0 * num17);
                    r1 = (byte)Math.Round(255.0 * num18);

                    break;
                case CdrColorModel.LabX0C:
                    {
                        // With a Lab profile in the map, L is rescaled from 0–255 to 0–100 and a
                        // and b are passed as signed values. Without one, LabToRgb reads a and b
                        // as signed bytes.
                        byte[] bytes = profiles.ContainsKey(StringDecoder.DecodeString(312508696)) ? ColorConverter3.TransformColor(profiles[StringDecoder.DecodeString(312508696)], new float[3]
                        {
                            (float) cByte * 100f / 255f,
                            (float) (sbyte) mGreen,
                            (float) (sbyte) yRed
                        }, false) : ColorConverter3.LabToRgb(new byte[3]
                        {
                            cByte,
                            mGreen,
                            yRed
                        });

                        b1 = bytes[0];
                        g1 = bytes[1];
                        r1 = bytes[2];

                        break;
                    }
                case CdrColorModel.LabX12:
                    {
                        // Here a and b are stored with an offset of 128. The profile path
                        // subtracts it as ints; the fallback wraps the difference back into a
                        // byte, which LabToPelvilia reads as sbyte, so both give the same signed
                        // value: 100 becomes −28, stored as 228, read back as −28.
                        byte[] bytes = profiles.ContainsKey(StringDecoder.DecodeString(312508696)) ? ColorConverter3.TransformColor(profiles[StringDecoder.DecodeString(312508696)], new float[3]
                        {
                            (float) cByte * 100f / 255f,
                            (float) (mGreen - 128),
                            (float) (yRed - 128)
                        }, false) : ColorConverter3.LabToRgb(new byte[3]
                        {
                            cByte,
                            (byte) (mGreen - 128),
                            (byte) (yRed - 128)
                        });

                        b1 = bytes[0];
                        g1 = bytes[1];
                        r1 = bytes[2];

                        break;
                    }
                case CdrColorModel.Rgb255:
                    b1 = cByte;
                    g1 = mGreen;
                    r1 = yRed;

                    break;
                default:

                    break;
            }
            // Additive operators bind tighter than shifts, so this is (255 − Opacity) << 24.
            // Example: Opacity 255 with channels 10, 20, 30 gives 0x000A141E; a low Opacity puts a
            // large top byte in place, and since the result is an int, values from 0x80 up make it
            // negative.
            int v2 = 255 - (int)color.Opacity << 24 | (int)b1 << 16 | (int)g1 << 8;
            int num = (int)r1;

            return v2 | num;
        }

        /// <summary>
        /// The name is upper-cased with current-culture rules before a case-sensitive lookup, so it
        /// matches only keys stored in upper case; a null name throws before the lookup. Unknown
        /// names give model 0, which ColorToArgb treats as a table index plus tint.
        /// </summary>
        internal static CdrColorModel ParseColorModel(string colorModelName)
        {
            colorModelName = colorModelName.ToUpper();
            if (ColorConverter3.ColorModelNames.ContainsKey(colorModelName))
            {
                return ColorConverter3.ColorModelNames[colorModelName];
            }

            return (CdrColorModel)0;
        }

        /// <summary>
        /// Reads a comma-separated colour: field 0 is the model name, field 1 is not read, and
        /// later fields hold components plus one value kept in v3[4] that sets Opacity. Short
        /// inputs end differently per path: under two fields a colour with Opacity 100, a short
        /// CMYK string a default CdrColor, other short strings null.
        /// </summary>
        internal static CdrColor ParseColor(string colorString)
        {
            string[] strArray = colorString.Split(',');

            if (strArray.Length < 2)
            {
                return new CdrColor()
                {
                    Opacity = (byte)100
                };
            }

            CdrColor num1 = new CdrColor();

            num1.Opacity = (byte)100;

            CdrColor structure = num1;
            // v3[0] to v3[3] become the four bytes of ColorValue; v3[4] only feeds Opacity.
            byte[] v3 = new byte[5];

            structure.ColorModel = ColorConverter3.ParseColorModel(strArray[0]);
            switch (structure.ColorModel)
            {
                case CdrColorModel.Cmyk100X01:
                case CdrColorModel.Cmyk255X03:
                    {
                        // The CMYK models need eight fields although only fields 2 to 6 are read.
                        if (strArray.Length < 8)
                        {
                            return new CdrColor();
                        }

                        // Each field is parsed with 0 as fallback and cast to byte, which keeps
                        // only the low 8 bits, so 300 becomes 44.
                        v3[0] = (byte)CdrConversion.ParseIntOrDefault(strArray[2], 0);
                        v3[1] = (byte)CdrConversion.ParseIntOrDefault(strArray[3], 0);
                        v3[2] = (byte)CdrConversion.ParseIntOrDefault(strArray[4], 0);
                        v3[3] = (byte)CdrConversion.ParseIntOrDefault(strArray[5], 0);
                        v3[4] = (byte)CdrConversion.ParseIntOrDefault(strArray[6], 0);
                        break;
                    }
                case CdrColorModel.Cmy:
                case CdrColorModel.Rgb100:
                case CdrColorModel.Hsb:
                case CdrColorModel.Hls:
                case CdrColorModel.Yiq255:
                case CdrColorModel.LabX0C:
                case CdrColorModel.Rgb255:
                    // Three-component models read fields 2–4 into the low three bytes and field 5
                    // as the opacity value; the top byte stays 0.
                    if (strArray.Length < 7)
                    {
                        return null;
                    }

                    v3[0] = (byte)CdrConversion.ParseIntOrDefault(strArray[2], 0);
                    v3[1] = (byte)CdrConversion.ParseIntOrDefault(strArray[3], 0);
                    v3[2] = (byte)CdrConversion.ParseIntOrDefault(strArray[4], 0);
                    v3[4] = (byte)CdrConversion.ParseIntOrDefault(strArray[5], 0);
                    break;
                case CdrColorModel.Bw:
                case CdrColorModel.Grayscale:
                    if (strArray.Length < 7)
                    {
                        return null;
                    }

                    // One component in field 2 and the opacity value in field 3, yet the
                    // seven-field minimum still applies.
                    v3[0] = (byte)CdrConversion.ParseIntOrDefault(strArray[2], 0);
                    v3[4] = (byte)CdrConversion.ParseIntOrDefault(strArray[3], 0);
                    break;
                // Model 0 reads no fields, leaving ColorValue 0 and Opacity 255.
                default:
                    break;
            }
            // Packs lowest byte first: v3 = {10, 20, 30, 0} gives 0x001E140A.
            structure.ColorValue = (int)v3[0] | (int)v3[1] << 8 | (int)v3[2] << 16 | (int)v3[3] << 24;
            // Scales the 0–100 value to 0–255 and inverts it: 0 gives Opacity 255 and 100 gives 0;
            // ColorToArgb later writes 255 − Opacity as alpha, so those end as alpha 0 and 255.
            structure.Opacity = (byte)(255f - v3[4] / 100f * 255f);

            return structure;
        }

        /// <summary>
        /// Converts bmp.Data rows into 4-byte pixels in target starting at offset. In the loops
        /// written here, source rows advance by BytesPerLine and output rows by width·4, so row
        /// padding is skipped; the CMYK cases defer to ConvertCmyk, and Cmy or unlisted models
        /// write nothing.
        /// </summary>
        public static void WriteBitmapRows(CdrBmp bmp, ImageBufferHolder target, byte alpha, int offset, ColorProfileMap profiles)
        {
            int num1 = bmp.Width;

            byte[] buffer;
            int num2 = bmp.Height;
            CdrColorModel cdrColorModel = (CdrColorModel)bmp.ColorModel;
            int bpp = bmp.Bpp;
            ImageBufferHolder fastByteArray1 = bmp.Data;

            int bytesPerLine = bmp.BytesPerLine;
            int num3 = num1 * 4;
            int destIndex = offset;
            ImageBufferHolder fastByteArray2 = bmp.Data;
            ImageBufferHolder fastByteArray3 = target;

            switch (cdrColorModel)
            {
                case CdrColorModel.Cmyk100X01:
                    // Copies bpp/8 bytes of each pixel unchanged into a 4-byte slot, then sets
                    // byte 3 to alpha, overwriting any fourth source byte. Example: bpp 24 copies
                    // three bytes per pixel and adds alpha.
                    int num4 = bpp / 8;
                    int sourcePos = 0;
                    byte[] numArray1 = new byte[bytesPerLine];

                    byte[] numArray2 = new byte[num3];

                    for (int index2 = 0; index2 < num2; ++index2)
                    {
                        // The row buffer filled here is what the inner loop then reads as this
                        // row's source bytes.
                        fastByteArray2.WriteBytes(sourcePos, numArray1, 0, bytesPerLine);

                        int index3 = 0;
                        int index4 = 0;
                        int index5 = 0;

                        while (index4 < num1)
                        {
                            for (int index6 = 0; index6 < num4; ++index6)
                            {
                                numArray2[index3 + index6] = numArray1[index5 + index6];
                            }

                            numArray2[index3 + 3] = alpha;
                            ++index4;
                            index3 += 4;
                            index5 += num4;
                        }
                        // The finished row goes to target at destIndex; destIndex grows by width·4
                        // while sourcePos grows by bytesPerLine.
                        fastByteArray3.ReadBytes(destIndex, numArray2, 0, numArray2.Length);
                        sourcePos += bytesPerLine;
                        destIndex += num3;
                    }
                    break;
                case CdrColorModel.Cmyk100X02:
                case CdrColorModel.Cmyk100X14:
                case CdrColorModel.Cmyk100X15:

                    // Component maximum 100, so a source byte of 100 means full ink; the 255
                    // variant below treats 255 that way.
                    ColorConverter3.ConvertCmyk(fastByteArray1, target, num1, num2, bytesPerLine, profiles, (byte)100, alpha, offset);

                    break;
                case CdrColorModel.Cmyk255X03:
                case CdrColorModel.Cmyk255X11:

                    ColorConverter3.ConvertCmyk(fastByteArray1, target, num1, num2, bytesPerLine, profiles, (byte)byte.MaxValue, alpha, offset);

                    break;
                case CdrColorModel.Rgb100:
                    int index8 = 0;
                    // Each source byte is a level between a tint colour and white. The tint is the
                    // bitmap's palette entry when it has exactly one, otherwise black.
                    int argb = Color.Black.ToArgb();
                    if (bmp.Colors != null && bmp.Colors.Count == 1)
                    {
                        argb = bmp.Colors[0].RgbColorValue;
                    }

                    byte num5 = (byte)(argb >> 16);
                    byte num6 = (byte)(argb >> 8);
                    byte num7 = (byte)argb;
                    // A scale of (255 − tint)/255 makes level 0 give the tint byte and level 255
                    // give 255. Example: tint byte 64 and level 128 give 128·0.749 + 64 ≈ 159.9,
                    // which the byte cast truncates to 159.
                    float num8 = (float)((int)byte.MaxValue - (int)num5) / (float)byte.MaxValue;
                    float num9 = (float)((int)byte.MaxValue - (int)num6) / (float)byte.MaxValue;
                    float num10 = (float)((int)byte.MaxValue - (int)num7) / (float)byte.MaxValue;
                    buffer = new byte[bytesPerLine];
                    byte[] numArray3 = new byte[num3];

                    for (int index2 = 0; index2 < num2; ++index2)
                    {
                        fastByteArray2.WriteBytes(index8, buffer, 0, bytesPerLine);
                        int index3 = 0;

                        for (int index5 = 0; index5 < num1; ++index5)
                        {
                            int pixel = (int)buffer[index5];

                            // The tint's lowest byte, num7, goes to output byte 0 and num5 (bits
                            // 16–23) to byte 2. One source byte per pixel is read, so only the
                            // first width bytes of each row are used.
                            numArray3[index3] = (byte)(pixel * num10 + num7);
                            numArray3[index3 + 1] = (byte)(pixel * num9 + num6);
                            numArray3[index3 + 2] = (byte)(pixel * num8 + num5);
                            numArray3[index3 + 3] = alpha;
                            index3 += 4;
                        }
                        fastByteArray3.ReadBytes(destIndex, numArray3, 0, numArray3.Length);
                        index8 += bytesPerLine;
                        destIndex += num3;
                    }
                    break;
                // Cmy bitmaps leave target untouched.
                case CdrColorModel.Cmy:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stream counterpart of WriteBitmapRows: rows are read from stream and written into
        /// bmp.Data starting at dy. Per-row work runs in RowColorWriter's unsafe methods, so the
        /// size checks below bound their reads and writes to the two buffers.
        /// </summary>
        public static unsafe void WriteStreamRows(Stream stream, CdrBmp bmp, byte alpha, int dy, ColorProfileMap profilesManager)
        {
            ColorConverter3.RowColorWriter writer = new ColorConverter3.RowColorWriter();

            writer.Alpha = alpha;
            writer.Width = bmp.Width;

            int bytesPerLine;
            int index1;
            int index2 = bmp.Height;
            CdrColorModel cdrColorModel = (CdrColorModel)bmp.ColorModel;
            int bpp = bmp.Bpp;
            _ = bmp.Data;
            bytesPerLine = bmp.BytesPerLine;
            // Output rows are width·4 bytes; buffer1 holds one padded source row and buffer2 one
            // output row, both reused for every row.
            index1 = writer.Width * 4;
            int destPos = dy;

            byte[] buffer1 = new byte[bytesPerLine];

            byte[] buffer2 = new byte[index1];

            switch (cdrColorModel)
            {
                case CdrColorModel.Cmyk100X01:
                    writer.BytesPerPixel = bpp / 8;
                    writer.OutputOffset = dy;
                    // Rejects more than 4 bytes per pixel, which would spill into the next 4-byte
                    // slot, and rows whose pixel bytes exceed BytesPerLine, which would make
                    // CopyRowPixels read past buffer1. The long cast keeps the product from
                    // overflowing.
                    if (writer.BytesPerPixel > 4 || (long)writer.Width * writer.BytesPerPixel > bytesPerLine)
                    {
                        throw new InvalidDataException();
                    }

                    var img = bmp.Data;

                    for (int y = 0; y < index2; ++y)
                    {
                        ReadRow(stream, buffer1, bytesPerLine);

                        // The delegate is created on first use and kept on writer, so later rows
                        // reuse it.
                        NativeMemory.BytePointerAction copyAction = writer.CopyRowAction;
                        if (copyAction == null)
                        {
                            writer.CopyRowAction = copyAction = new NativeMemory.BytePointerAction(writer.CopyRowPixels);
                        }
                        NativeMemory.WithPointers(buffer1, buffer2, copyAction);

                        // Hands the converted row to bmp.Data at destPos, then advances by one
                        // output row.
                        img.ReadBytes(destPos, buffer2, 0, buffer2.Length);
                        destPos += index1;
                    }

                    return;
                case CdrColorModel.Cmyk100X02:
                case CdrColorModel.Cmyk100X14:
                case CdrColorModel.Cmyk100X15:
                    // The CMYK models go through the Stream overload of ConvertCmyk, which reads
                    // its own pixel bytes from stream as packed 4-byte groups; buffer1 and buffer2
                    // are not used on this path.
                    ColorConverter3.ConvertCmyk(stream, bmp.Data, writer.Width, index2, bytesPerLine, profilesManager, (byte)100, writer.Alpha, dy);

                    break;
                case CdrColorModel.Cmyk255X03:
                case CdrColorModel.Cmyk255X11:
                    ColorConverter3.ConvertCmyk(stream, bmp.Data, writer.Width, index2, bytesPerLine, profilesManager, (byte)byte.MaxValue, writer.Alpha, dy);

                    break;
                case CdrColorModel.Rgb100:
                    int color1 = Color.Black.ToArgb();

                    if (bmp.Colors != null && bmp.Colors.Count == 1)
                    {
                        color1 = bmp.Colors[0].RgbColorValue;
                    }

                    // Same tint set-up as the Rgb100 case of WriteBitmapRows, stored on writer for
                    // ScaleRowPixels; RedOffset takes bits 16–23 and ends up in output byte 2.
                    writer.RedOffset = (byte)(color1 >> 16);
                    writer.GreenOffset = (byte)(color1 >> 8);
                    writer.BlueOffset = (byte)color1;
                    writer.RedScale = (255f - (float)writer.RedOffset) / (float)byte.MaxValue;
                    writer.GreenScale = (255f - (float)writer.GreenOffset) / (float)byte.MaxValue;
                    writer.BlueScale = (255f - (float)writer.BlueOffset) / (float)byte.MaxValue;

                    // ScaleRowPixels reads one byte per pixel, so each source row needs at least
                    // Width bytes.
                    if (writer.Width > bytesPerLine)
                    {
                        throw new InvalidDataException();
                    }

                    for (int y = 0; y < index2; ++y)
                    {
                        ReadRow(stream, buffer1, bytesPerLine);

                        NativeMemory.BytePointerAction scaleAction = writer.ScaleRowAction;
                        if (scaleAction == null)
                        {
                            writer.ScaleRowAction = scaleAction = new NativeMemory.BytePointerAction(writer.ScaleRowPixels);
                        }
                        NativeMemory.WithPointers(buffer1, buffer2, scaleAction);
                        bmp.Data.ReadBytes(destPos, buffer2, 0, buffer2.Length);
                        destPos += index1;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Converts width·height pixels of 4 bytes each from source to target at offset through the
        /// CMYK profile, in chunks of at most 4 MiB. Pixels are read at done·4, so this path
        /// expects rows without padding; bytesPerLine is not read. maxValue is the byte value that
        /// means full ink.
        /// </summary>
        private static unsafe void ConvertCmyk(ImageBufferHolder source, ImageBufferHolder target, int width, int height, int bytesPerLine, ColorProfileMap profiles, byte maxValue, byte alpha, int offset)
        {
            ColorConverter3.BufferConversionSettings settings = new ColorConverter3.BufferConversionSettings();
            settings.Alpha = alpha;
            settings.Converter = new ColorConverter3();

            // The map's profile under this key is used if present; otherwise an embedded one is
            // created and disposed here once SetStreams has run.
            bool hasProfile = profiles.ContainsKey(StringDecoder.DecodeString(312508677));
            StreamContainer cmykProfile = hasProfile ? profiles[StringDecoder.DecodeString(312508677)] : EmbeddedResources.CreatePrimaryResourceSource().GetStreamContainer();
            using (StreamContainer rgbProfile = EmbeddedResources.CreateSecondaryResourceSource().GetStreamContainer())
            {
                // The converter is set up before either profile is disposed; disposing first would
                // hand SetStreams closed streams.
                settings.Converter.SetStreams(cmykProfile, rgbProfile, false, false);
                rgbProfile.Stream.Dispose();
            }

            if (!hasProfile)
            {
                cmykProfile.Stream.Dispose();
                cmykProfile.Dispose();
            }

            long pixelCount = (long)width * (long)height;
            // 4194304 is already a multiple of 4, so a chunk is at most 1,048,576 pixels. A
            // smaller image shrinks the chunk: 1000×800 pixels need 3,200,000 bytes, which fit in
            // one chunk.
            int maxChunkBytes = 4194304 - 4194304 % 4;
            long totalBytes = pixelCount * 4L;
            int chunkBytes = (int)Math.Min((long)maxChunkBytes, totalBytes);
            int alignedChunkBytes = chunkBytes - chunkBytes % 4;
            int chunkPixels = alignedChunkBytes / 4;
            byte[] sourceBuffer = new byte[alignedChunkBytes];
            byte[] targetBuffer = new byte[chunkPixels * 4];
            // Scale maps a source byte into 0–1: with maxValue 100, a byte of 50 becomes 0.5.
            settings.Scale = 1f / maxValue;
            long done = 0L;
            // Each slice's cache holds at most 256 entries, fewer for images narrower than that.
            settings.CacheSize = Math.Min(width, 256);

            while (done < pixelCount)
            {
                // A new worker per chunk carries that chunk's pixel count and pointers; the
                // settings struct is copied into it.
                ColorConverter3.ArgbBlockWorkerA worker = new ColorConverter3.ArgbBlockWorkerA();
                worker.Owner = settings;
                // RowCount is a pixel count: the full chunk, or the remainder on the last pass.
                worker.RowCount = (int)Math.Min((long)chunkPixels, pixelCount - done);
                int readCount = worker.RowCount * 4;
                int writeCount = worker.RowCount * 4;
                int sourcePos = (int)done * 4;
                int targetPos = (int)(offset + done * 4L);
                source.WriteBytes(sourcePos, sourceBuffer, 0, readCount);

                // Both buffers are pinned so the raw pointers stay valid while Parallel.For runs;
                // Parallel.For returns only after every slice finishes, so unpinning afterwards is
                // in order.
                using (PinnedArray<byte> sourcePin = new PinnedArray<byte>(sourceBuffer))
                {
                    using (PinnedArray<byte> targetPin = new PinnedArray<byte>(targetBuffer))
                    {
                        worker.SourcePointer = sourcePin.GetPointer();
                        worker.TargetPointer = targetPin.GetPointer();
                        // 256 slices each convert a contiguous part of the chunk and write only
                        // their own part of targetBuffer.
                        Parallel.For(0, 256, new Action<int>(worker.ConvertRowRange));
                    }
                }

                // Only writeCount bytes go out, so leftover bytes past a short last chunk are not
                // copied.
                target.ReadBytes(targetPos, targetBuffer, 0, writeCount);
                done += worker.RowCount;
            }
        }

        /// <summary>
        /// Stream variant of the method above: chunk buffers are 4 MiB regardless of image size,
        /// source bytes come from ReadRow so a short stream throws EndOfStreamException, and each
        /// chunk is split into 128 slices.
        /// </summary>
        private static unsafe void ConvertCmyk(Stream source, ImageBufferHolder target, int width, int height, int bytesPerLine, ColorProfileMap profiles, byte maxValue, byte alpha, int offset)
        {
            ColorConverter3.StreamConversionSettings settings = new ColorConverter3.StreamConversionSettings();
            settings.Alpha = alpha;
            settings.Converter = new ColorConverter3();

            bool hasProfile = profiles.ContainsKey(StringDecoder.DecodeString(312508677));
            StreamContainer cmykProfile = hasProfile ? profiles[StringDecoder.DecodeString(312508677)] : EmbeddedResources.CreatePrimaryResourceSource().GetStreamContainer();
            using (StreamContainer rgbProfile = EmbeddedResources.CreateSecondaryResourceSource().GetStreamContainer())
            {
                settings.Converter.SetStreams(cmykProfile, rgbProfile, false, false);
                rgbProfile.Stream.Dispose();
            }

            if (!hasProfile)
            {
                cmykProfile.Stream.Dispose();
                cmykProfile.Dispose();
            }

            int chunkBytes = 4194304 - 4194304 % 4;
            byte[] sourceBuffer = new byte[chunkBytes];
            byte[] targetBuffer = new byte[chunkBytes];
            settings.Scale = 1f / maxValue;
            long done = 0L;
            long pixelCount = (long)width * (long)height;
            settings.CacheSize = Math.Min(width, 256);

            while (done < pixelCount)
            {
                ColorConverter3.ArgbBlockWorkerB worker = new ColorConverter3.ArgbBlockWorkerB();
                worker.Owner = settings;
                // Full chunks hold 1,048,576 pixels; the last pass takes what remains.
                worker.RowCount = (int)Math.Min((long)(sourceBuffer.Length / 4), pixelCount - done);
                int byteCount = worker.RowCount * 4;
                ReadRow(source, sourceBuffer, byteCount);

                using (PinnedArray<byte> sourcePin = new PinnedArray<byte>(sourceBuffer))
                {
                    using (PinnedArray<byte> targetPin = new PinnedArray<byte>(targetBuffer))
                    {
                        worker.SourcePointer = sourcePin.GetPointer();
                        worker.TargetPointer = targetPin.GetPointer();
                        Parallel.For(0, 128, new Action<int>(worker.ConvertRowRange));
                    }
                }

                // The target position is computed as a long, then cast to int for ReadBytes.
                long targetPos = offset + done * 4L;
                target.ReadBytes((int)targetPos, targetBuffer, 0, byteCount);
                done += worker.RowCount;
            }
        }

        /// <summary>
        /// Fills exactly count bytes from stream. Stream.Read may return fewer bytes than asked, so
        /// it loops, and a return of 0 before count is reached throws EndOfStreamException. A count
        /// of 0 reads nothing.
        /// </summary>
        private static void ReadRow(Stream stream, byte[] buffer, int count)
        {
            int totalRead = 0;
            while (totalRead < count)
            {
                int read = stream.Read(buffer, totalRead, count - totalRead);
                if (read == 0)
                {
                    throw new EndOfStreamException();
                }

                totalRead += read;
            }
        }

        /// <summary>
        /// Builds a one-off converter from profile to the embedded secondary profile and converts
        /// one colour; callers use the first three bytes of the result. disposeProfile is true only
        /// for profiles the caller created from embedded resources.
        /// </summary>
        private static byte[] TransformColor(StreamContainer profile, float[] values, bool disposeProfile)
        {
            ColorConverter3 converter = new ColorConverter3();
            using (StreamContainer rgbProfile = EmbeddedResources.CreateSecondaryResourceSource().GetStreamContainer())
            {
                converter.SetStreams(profile, rgbProfile, false, false);
                rgbProfile.Stream.Dispose();
            }

            if (disposeProfile)
            {
                profile.Stream.Dispose();
                profile.Dispose();
            }

            return converter.ConvertToBytes(values);
        }

        /// <summary>
        /// Fallback Lab conversion when no profile is present: Lab to PELVILIA values against a
        /// fixed white, then to 8-bit channels. Example: L byte 255 with a = b = 0 gives L = 100,
        /// all three normalized values 1, and scaled values equal to the white 95.047, 100,
        /// 108.883.
        /// </summary>
        private static byte[] LabToRgb(byte[] lab)
        {
            double[] values = new double[6];
            // LabToPelvilia's outs come as reference Y, X, Z, then y, x, z, so values[0] pairs
            // with values[3] for the Y product below.
            ColorConverter3.LabToPelvilia(lab[0], lab[1], lab[2], out values[0], out values[1], out values[2], out values[3], out values[4], out values[5]);

            // Each normalized value is scaled by its reference white, giving the 0–100 scale
            // PelviliaToRgb expects.
            double yValue = values[0] * values[3];
            double xValue = values[1] * values[4];
            double zValue = values[2] * values[5];
            int[] rgb = new int[3];
            ColorConverter3.PelviliaToRgb(xValue, yValue, zValue, out rgb[0], out rgb[1], out rgb[2]);

            return new byte[] { (byte)rgb[0], (byte)rgb[1], (byte)rgb[2] };
        }

        /// <summary>
        /// Input PELVILIA is on a 0–100 scale (white Y = 100). The matrix gives linear sRGB for the
        /// white point used in LabToPelvilia, then the sRGB transfer curve is applied.
        /// </summary>
        private static void PelviliaToRgb(double x, double y, double z, out int red, out int green, out int blue)
        {
            // Example: white (95.047, 100, 108.883) becomes about (0.950, 1, 1.089) here, and each
            // linear channel below comes out close to 1.0.
            double xValue = x / 100.0;
            double yValue = y / 100.0;
            double zValue = z / 100.0;

            double r = xValue * 3.2406 + yValue * -1.5372 + zValue * -0.4986;
            double g = xValue * -0.9689 + yValue * 1.8758 + zValue * 0.0415;
            double b = xValue * 0.0557 + yValue * -0.204 + zValue * 1.057;

            // 0.4166… is 1/2.4; values at or below 0.0031308, negatives included, take the linear
            // 12.92 segment, which also keeps Math.Pow away from negative bases, where it returns
            // NaN.
            if (r > 0.0031308)
            {
                r = 1.055 * Math.Pow(r, 0.4166666666666667) - 0.055;
            }
            else
            {
                r = 12.92 * r;
            }

            if (g > 0.0031308)
            {
                g = 1.055 * Math.Pow(g, 0.4166666666666667) - 0.055;
            }
            else
            {
                g = 12.92 * g;
            }

            if (b > 0.0031308)
            {
                b = 1.055 * Math.Pow(b, 0.4166666666666667) - 0.055;
            }
            else
            {
                b = 12.92 * b;
            }

            // The int cast truncates toward zero, so 0.999 gives 254 and a small negative such as
            // −0.5 becomes 0; the clamps below handle the rest.
            red = (int)(r * 255.0);
            green = (int)(g * 255.0);
            blue = (int)(b * 255.0);

            if (red < 0)
            {
                red = 0;
            }
            else if (red > 255)
            {
                red = 255;
            }

            if (green < 0)
            {
                green = 0;
            }
            else if (green > 255)
            {
                green = 255;
            }

            if (blue < 0)
            {
                blue = 0;
            }
            else if (blue > 255)
            {
                blue = 255;
            }
        }

        /// <summary>
        /// Returns the reference white in the first three outs, Y before X, and the normalized y,
        /// x, z ratios in the last three; LabToRgb multiplies them pairwise.
        /// </summary>
        private static void LabToPelvilia(byte lightness, byte a, byte b, out double referenceY, out double referenceX, out double referenceZ, out double y, out double x, out double z)
        {
            referenceX = 95.047;
            referenceY = 100.0;
            referenceZ = 108.883;

            // The lightness byte 0–255 becomes L on 0–100, truncated: 128 gives 50.19, stored as
            // 50.
            int l = (int)(lightness * 100.0 / 255.0);
            // a and b are read as signed bytes, so 200 means −56.
            int aValue = (sbyte)a;
            int bValue = (sbyte)b;

            // y comes from L, then x and z are offset from it by a/500 and b/200. L = 50 with a =
            // b = 0 gives y = x = z ≈ 0.569.
            y = (l + 16.0) / 116.0;
            x = aValue / 500.0 + y;
            z = y - bValue / 200.0;

            // Cubes above 0.008856 are used directly; smaller ones use the linear segment (v −
            // 16/116)/7.787. For v ≈ 0.569 the cube is about 0.184, above the threshold.
            if (Math.Pow(y, 3.0) > 0.008856)
            {
                y = Math.Pow(y, 3.0);
            }
            else
            {
                y = (y - 0.13793103396892548) / 7.787;
            }

            if (Math.Pow(x, 3.0) > 0.008856)
            {
                x = Math.Pow(x, 3.0);
            }
            else
            {
                x = (x - 0.13793103396892548) / 7.787;
            }

            if (Math.Pow(z, 3.0) > 0.008856)
            {
                z = Math.Pow(z, 3.0);
            }
            else
            {
                z = (z - 0.13793103396892548) / 7.787;
            }
        }

        /// <summary>
        /// Per-call state for the two row delegates in WriteStreamRows: set once before the row
        /// loop, then reused for every row.
        /// </summary>
        private sealed class RowColorWriter
        {
            public byte Alpha;

            public int Width;

            public int OutputOffset;

            public int BytesPerPixel;

            public float BlueScale;

            public byte BlueOffset;

            public float GreenScale;

            public byte GreenOffset;

            public float RedScale;

            public byte RedOffset;

            /// <summary>
            /// Cached delegates, so each row does not allocate a new one.
            /// </summary>
            public NativeMemory.BytePointerAction CopyRowAction;

            public NativeMemory.BytePointerAction ScaleRowAction;

            /// <summary>
            /// buf is the padded source row and ptr the width·4 output row; BytesPerPixel bytes are
            /// copied per pixel and byte 3 then set to Alpha. With 3 bytes per pixel, pixel 2 reads
            /// buf[6..8] and writes ptr[8..11].
            /// </summary>
            internal unsafe void CopyRowPixels(byte* buf, byte* ptr)
            {
                // OutputOffset restarts at 0 for each row, so the value set in WriteStreamRows is
                // not the starting point.
                OutputOffset = 0;
                int num = 0;
                int num2 = 0;
                while (num < Width)
                {
                    for (int i = 0; i < BytesPerPixel; i++)
                    {
                        ptr[OutputOffset + i] = buf[num2 + i];
                    }
                    ptr[OutputOffset + 3] = Alpha;
                    num++;
                    OutputOffset += 4;
                    num2 += BytesPerPixel;
                }
            }

            /// <summary>
            /// One source byte per pixel becomes level·scale + offset per channel, truncated by the
            /// byte cast; the Blue pair fills byte 0 and the Red pair byte 2.
            /// </summary>
            internal unsafe void ScaleRowPixels(byte* buf, byte* ptr)
            {
                OutputOffset = 0;
                int num = 0;
                while (num < Width)
                {
                    int num2 = buf[num];
                    ptr[OutputOffset] = (byte)(num2 * BlueScale + BlueOffset);
                    ptr[OutputOffset + 1] = (byte)(num2 * GreenScale + GreenOffset);
                    ptr[OutputOffset + 2] = (byte)(num2 * RedScale + RedOffset);
                    ptr[OutputOffset + 3] = Alpha;
                    num++;
                    OutputOffset += 4;
                }
            }
        }

        /// <summary>
        /// Settings for the buffer path's slices; as a struct each worker gets a copy, but
        /// Converter is a reference, so every slice calls the same converter.
        /// </summary>
        private struct BufferConversionSettings
        {
            public byte Alpha;

            public ColorConverter3 Converter;

            /// <summary>
            /// Equal to 1/maxValue; multiplies a source byte into 0–1.
            /// </summary>
            public float Scale;

            /// <summary>
            /// Entry count for each slice's HashCache.
            /// </summary>
            public int CacheSize;
        }

        /// <summary>
        /// Converts one chunk of 4-byte CMYK pixels to 4-byte output pixels; Parallel.For calls
        /// ConvertRowRange once per slice index 0–255.
        /// </summary>
        private sealed class ArgbBlockWorkerA
        {
            public int RowCount;

            public unsafe byte* SourcePointer;

            public unsafe byte* TargetPointer;

            public ColorConverter3.BufferConversionSettings Owner;

            internal unsafe void ConvertRowRange(int i)
            {
                // Each slice gets its own cache, so no cache state is shared between threads;
                // entries hold the three colour bytes, and alpha is written separately.
                HashCache cache = new HashCache(Owner.CacheSize, 3);

                // Slice i covers pixels RowCount·i/256 up to RowCount·(i+1)/256, so slices are
                // contiguous and cover each pixel once; with RowCount 1000, slice 0 is 0–2 and
                // slice 1 is 3–6. The product stays within int range because a chunk holds at most
                // 1,048,576 pixels.
                int num4 = RowCount * i / 256;
                int num5 = RowCount * (i + 1) / 256;
                float[] numArray1 = new float[4];
                float[] local1 = new float[4];
                byte* descriptor16 = SourcePointer + num4 * 4;
                byte* descriptor17 = TargetPointer + num4 * 4;
                int num7 = num4;

                while (num7 < num5)
                {
                    // The four source bytes form the cache key, so identical CMYK values within a
                    // slice share one converted result.
                    int key = *descriptor16 | descriptor16[1] << 8 | descriptor16[2] << 16 | descriptor16[3] << 24;

                    int hashCode = cache.Hash(key);

                    // On a hit the cache supplies the three output bytes at descriptor17; on a
                    // miss they are computed and then stored.
                    if (!cache.TryGet(key, hashCode, descriptor17))
                    {
                        numArray1[0] = (float)(*descriptor16) * Owner.Scale;
                        numArray1[1] = (float)descriptor16[1] * Owner.Scale;
                        numArray1[2] = (float)descriptor16[2] * Owner.Scale;
                        numArray1[3] = (float)descriptor16[3] * Owner.Scale;
                        // Each output float is multiplied by 255 and truncated by the byte cast,
                        // so 1.0 gives 255 and 0.999 gives 254.
                        Owner.Converter.ApplyTransform(numArray1, local1);
                        *descriptor17 = (byte)(local1[0] * 255f);
                        descriptor17[1] = (byte)(local1[1] * 255f);
                        descriptor17[2] = (byte)(local1[2] * 255f);
                        cache.Set(key, hashCode, descriptor17);
                    }
                    // Alpha is written for every pixel, hit or miss, since cached entries hold
                    // only three bytes.
                    descriptor17[3] = Owner.Alpha;
                    descriptor16 += 4;
                    descriptor17 += 4;
                    ++num7;
                }
            }
        }

        /// <summary>
        /// Same per-slice conversion as ArgbBlockWorkerA, for the stream path; Parallel.For calls
        /// it with indices 0–127.
        /// </summary>
        private sealed class ArgbBlockWorkerB
        {
            public int RowCount;

            public unsafe byte* SourcePointer;

            public unsafe byte* TargetPointer;

            public ColorConverter3.StreamConversionSettings Owner;

            internal unsafe void ConvertRowRange(int i)
            {
                HashCache cache = new HashCache(Owner.CacheSize, 3);

                // Slice bounds are RowCount·i/128 up to RowCount·(i+1)/128, contiguous and
                // covering the chunk once.
                int num4 = RowCount * i / 128;
                int num5 = RowCount * (i + 1) / 128;
                float[] numArray1 = new float[4];
                float[] local1 = new float[4];
                byte* descriptor18 = SourcePointer + num4 * 4;
                byte* descriptor19 = TargetPointer + num4 * 4;
                int num7 = num4;

                while (num7 < num5)
                {
                    int key = *descriptor18 | descriptor18[1] << 8 | descriptor18[2] << 16 | descriptor18[3] << 24;

                    int hashCode = cache.Hash(key);

                    if (!cache.TryGet(key, hashCode, descriptor19))
                    {
                        numArray1[0] = (float)(*descriptor18) * Owner.Scale;
                        numArray1[1] = (float)descriptor18[1] * Owner.Scale;
                        numArray1[2] = (float)descriptor18[2] * Owner.Scale;
                        numArray1[3] = (float)descriptor18[3] * Owner.Scale;
                        Owner.Converter.ApplyTransform(numArray1, local1);
                        *descriptor19 = (byte)(local1[0] * 255f);
                        descriptor19[1] = (byte)(local1[1] * 255f);
                        descriptor19[2] = (byte)(local1[2] * 255f);
                        cache.Set(key, hashCode, descriptor19);
                    }
                    descriptor19[3] = Owner.Alpha;
                    descriptor18 += 4;
                    descriptor19 += 4;
                    ++num7;
                }
            }
        }

        /// <summary>
        /// Same fields as BufferConversionSettings, used by ArgbBlockWorkerB; copied into each
        /// worker, with Converter shared by reference.
        /// </summary>
        private struct StreamConversionSettings
        {
            public byte Alpha;

            public ColorConverter3 Converter;

            public float Scale;

            public int CacheSize;
        }
    }
}
