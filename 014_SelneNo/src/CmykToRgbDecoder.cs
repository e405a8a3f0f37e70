/*
 * Decodes a stream of CMYK bytes into RGB triples through a colour transform built from two
 * embedded profile streams. DecodeByte buffers one channel per call. On every fourth byte it
 * inverts the four values to ratios from 0 to 1, runs the transform and writes three bytes. It
 * returns how many bytes it wrote.
 */
using System;
using SelneNo;

internal sealed class CmykToRgbDecoder : PixelDecoder
{
    // 颜色转换
    private readonly ColorTransformPipeline colorTransform;

    // CMYK四通道值
    private readonly int[] cmykValues = new int[4];

    // 通道比例
    private readonly double[] channelRatios = new double[4];

    // 转换后的RGB值
    private readonly double[] rgbValues = new double[3];

    public CmykToRgbDecoder()
    {
        var newMapStream = EmbeddedResources.CreatePrimaryResourceSource().Stream;
        var outputStream = EmbeddedResources.CreateSecondaryResourceSource().Stream;
        var inputStreamContainer = new StreamContainer(newMapStream);
        var outputStreamContainer = new StreamContainer(outputStream);
        colorTransform = new ColorTransformPipeline(true, true, true);
        try
        {
            colorTransform.AddProfileStream(inputStreamContainer.Stream);
        }
        catch (InvalidBoxException)
        {
            // When adding a profile throws InvalidBoxException, a freshly created stream from the
            // same embedded source is added instead. Any other exception propagates out of the
            // constructor.
            colorTransform.AddProfileStream(EmbeddedResources.CreatePrimaryResourceSource().Stream);
        }

        try
        {
            colorTransform.AddProfileStream(outputStreamContainer.Stream);
        }
        catch (InvalidBoxException)
        {
            colorTransform.AddProfileStream(EmbeddedResources.CreateSecondaryResourceSource().Stream);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SelneNo.PixelDataFormat GetPixelFormat()
    {
        var pixelDataFormat = SelneNo.PixelDataFormat.Cmyk;
        return new SelneNo.PixelDataFormat(pixelDataFormat.ChannelBits, pixelDataFormat.PixelFormat,
            StringDecoder.DecodeString(312950549), false);
    }

    public override int DecodeByte(byte value, byte[] destination, int offset)
    {
        // 将tiff jpeg 四通道值转为标准CMYK四通道值
        cmykValues[currentByte++] = value & 0xFF;
        // Returns 0 while fewer than four channels are buffered, so nothing is written to
        // destination yet.
        if (currentByte != 4)
            return 0;
        // 各通道值换算比例
        for (var i = 0; i < 4; i++)
        {
            // Math.Abs(v - 255) equals 255 - v for byte values, so 0 maps to 1.0 and 255 maps to
            // 0.0. For example, 51 gives 0.8.
            channelRatios[i] = Math.Abs(cmykValues[i] - 255) / 255.0;
        }

        // 根据颜色转换转为RGB
        colorTransform.Transform(channelRatios, rgbValues);
        // The cast truncates rather than rounds, so a ratio of 0.999 gives 254.
        destination[offset++] = (byte)(rgbValues[0] * 255.0);
        destination[offset++] = (byte)(rgbValues[1] * 255.0);
        destination[offset] = (byte)(rgbValues[2] * 255.0);
        // Resetting the counter makes the next call start a new pixel.
        currentByte = 0;
        return 3;
    }
}
