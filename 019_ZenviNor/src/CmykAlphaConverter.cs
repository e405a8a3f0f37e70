/*
 * Turns decoded CMYK-plus-alpha data into plain CMYK by blending each pixel over the image's
 * background color. The constructor converts that background from RGB to CMYK once and keeps the
 * render options. ConvertData then chooses by export settings: with no options, or with the CMYK
 * default, it passes the decoded bytes through unchanged; when the settings equal
 * ColorValue.fgon() it blends. The component count given to the base comes from the export
 * settings, or is 4 without options.
 */
using System;
using ZenviNor;

internal sealed partial class CmykAlphaConverter : PaletteRowEncoder.TiffDecoderBase
{
    public CmykAlphaConverter(TiffImageOptions fromImage, int colorType, int buffWidth, int buffHeight, RenderOptions6 dataOption, CacheNode cPaletteData)
        : base(fromImage, colorType, buffWidth, buffHeight, (dataOption != null) ? dataOption.GetExportSettings().GetComponentSum() : 4, cPaletteData)
    {
        renderOptions = dataOption;
        backgroundCmyk = GetBackgroundCmyk(fromImage.GetBackgroundColor());
    }

    protected override void ConvertData(byte[] uncompressedData, int sourceIndex, int size)
    {
        if (renderOptions == null || renderOptions.GetExportSettings() == ColorValue.GetCmykDefault())
        {
            Buffer = uncompressedData;
        }
        else if (renderOptions.GetExportSettings() == ColorValue.fgon())
        {
            // Input holds 5 bytes per pixel and output holds 4, so 10 input bytes make an 8-byte
            // buffer.
            Buffer = new byte[uncompressedData.Length / 5 * 4];
            BlendWithBackground(uncompressedData, Buffer, backgroundCmyk);
        }

        BufferOffset = Buffer.Length;
    }

    private static void BlendWithBackground(byte[] fromImage, byte[] buffData, byte[] backColor)
    {
        int destPos = 0;
        for (int imageStart = 0; imageStart < fromImage.Length; imageStart += 5)
        {
            byte a;
            switch (a = fromImage[imageStart + 4])
            {
                case 0:
                    buffData[destPos++] = backColor[0];
                    buffData[destPos++] = backColor[1];
                    buffData[destPos++] = backColor[2];
                    buffData[destPos++] = backColor[3];
                    break;
                case byte.MaxValue:
                    buffData[destPos++] = fromImage[imageStart];
                    buffData[destPos++] = fromImage[imageStart + 1];
                    buffData[destPos++] = fromImage[imageStart + 2];
                    buffData[destPos++] = fromImage[imageStart + 3];
                    break;
                default:
                    {
                        // The pixel is weighted by a/255 and the background by (255 - a)/255,
                        // since ~a as a byte is 255 - a. With C 200, background C 0 and a 128 the
                        // result is 200 × 0.502 = 100.4, truncated to 100.
                        double num = (double)(int)a / 255.0;
                        double num2 = (double)(byte)(~a) / 255.0;
                        buffData[destPos++] = (byte)((double)fromImage[imageStart] * num + (double)backColor[0] * num2);
                        buffData[destPos++] = (byte)((double)fromImage[imageStart + 1] * num + (double)backColor[1] * num2);
                        buffData[destPos++] = (byte)((double)fromImage[imageStart + 2] * num + (double)backColor[2] * num2);
                        buffData[destPos++] = (byte)((double)fromImage[imageStart + 3] * num + (double)backColor[3] * num2);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Gets the background color as CMYK components.
    /// </summary>
    /// <param name="fromImage">The background color.</param>
    private byte[] GetBackgroundCmyk(Color fromImage)
    {
        double num = 1.0 - (double)fromImage.R / 255.0;
        double num2 = 1.0 - (double)fromImage.G / 255.0;
        double num3 = 1.0 - (double)fromImage.B / 255.0;
        // K is the smallest ink value. When it lies within 0.001 of 1 the color is black, and C, M
        // and Y are set to 0 instead of dividing by zero.
        double num4 = Math.Min(Math.Min(num, num2), num3);
        if (Math.Abs(num4 - 1.0) < 0.001)
        {
            double num5 = (num3 = (num2 = (num = 0.0)));
        }
        else
        {
            num = (num - num4) / (1.0 - num4);
            num2 = (num2 - num4) / (1.0 - num4);
            num3 = (num3 - num4) / (1.0 - num4);
        }

        // Magenta (R 255, G 0, B 255) has inks 0, 1, 0 and K 0, giving bytes 0, 255, 0, 0. Black
        // gives 0, 0, 0, 255.
        return new byte[4]
        {
                (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num)),
                (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num2)),
                (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num3)),
                (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num4))
        };
    }
}
