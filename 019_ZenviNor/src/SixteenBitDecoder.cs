/*
 * Reduces 16-bit big-endian samples to one byte each and passes them, with the other arguments
 * unchanged, to the wrapped IRenderOptions2. An odd trailing byte counts as a high byte with low
 * byte 0.
 */
using System;
using ZenviNor;

internal sealed class SixteenBitDecoder : IRenderOptions2
{
    private readonly bool isDarkColor;
    private readonly IRenderOptions2 inner;

    public SixteenBitDecoder(bool isDarkColor, IRenderOptions2 decoderInternal)
    {
        this.isDarkColor = isDarkColor;
        inner = decoderInternal;
    }

    public void Process(ZenviNor.Rectangle bounds, byte[] colors, ZenviNor.Point bitmapOffset, ZenviNor.Point source)
    {
        Process(bounds, colors, bitmapOffset, source, null);
    }

    public void Process(ZenviNor.Rectangle bounds, byte[] colors, ZenviNor.Point bitmapOffset, ZenviNor.Point source, EntityAppearance maskedColor)
    {
        byte[] arrayNew = new byte[(colors.Length + 1) / 2];
        int j = 0;
        for (int i = 0; i < colors.Length; i += 2)
        {
            // Scaling example: 65535 × 0.003891 ≈ 254.997, which rounds to 255; 0x8000 (32768)
            // gives 127.5003 + 0.5, floored to 128.
            arrayNew[j++] = (byte)System.Math.Floor((((colors[i] << 0x08) + (i + 1 < colors.Length ? colors[i + 1] : 0)) * 0.003891) + 0.5);
        }

        inner.Process(bounds, arrayNew, bitmapOffset, source, maskedColor);
    }
}
