/*
 * Measures the average alpha of an image as a fraction per pixel, from 0 for transparent to 1 for
 * opaque. AccumulateFrame picks a scanner, lets the ColorSpace3 feed it pixels through oEiFd, and
 * adds the scanner's total and the rectangle's area to running sums. AverageAlpha divides those
 * sums, so it gives NaN before any rectangle has been accumulated.
 */
#nullable enable
using System;

internal sealed class TransparencyMeter : DecodeHandler
{
    private readonly ColorSpace3 _histogram;
    private float _imageValueSum;
    private long _totalPixels;

    public TransparencyMeter(ColorSpace3 histogram)
    {
        _histogram = histogram;
    }

    public float AverageAlpha()
    {
        return _imageValueSum / _totalPixels;
    }

    public void AccumulateFrame(IntRect rectangle)
    {
        var rectangleValue = 0f;
        Color2 pq;
        AlphaScannerBase scanner;
        // When zFiFt() is true, the ARGB value of zFiFd() becomes a key colour that counts as
        // fully transparent.
        if (_histogram.zFiFt())
        {
            pq = _histogram.zFiFd();
            scanner = new ColorKeyAlphaScanner(pq.ToArgb());
        }
        else
        {
            scanner = new AlphaScanner();
        }

        _histogram.oEiFd(rectangle, scanner);
        rectangleValue = (float)scanner.Total();
        // A rectangle at the origin starts a new pass, so the earlier sums are dropped rather than
        // added to.
        if (rectangle.GetLeft() == 0 && rectangle.GetTop() == 0)
        {
            _imageValueSum = rectangleValue;
            // The long cast keeps large areas from overflowing int; for example, 50000 × 50000 =
            // 2.5e9.
            _totalPixels = (long)rectangle.GetWidth() * rectangle.GetHeight();
        }
        else
        {
            _imageValueSum += rectangleValue;
            _totalPixels += (long)rectangle.GetWidth() * rectangle.GetHeight();
        }
    }

    private sealed class ColorKeyAlphaScanner : AlphaScannerBase
    {
        private readonly int _alphaChannel;

        public ColorKeyAlphaScanner(int alphaChannel)
        {
            _alphaChannel = alphaChannel;
        }

        protected override double ScanAlpha(int[] pixelBuffer, int startPixel, int pixelCount)
        {
            var sum = 0d;

            var count = startPixel + pixelCount;
            for (var i = startPixel; i < count; ++i)
            {
                // Only exact key matches count as 0. For example, 0x80FF0000 gives 128, which adds
                // about 0.502 after the division below.
                var a = _alphaChannel == pixelBuffer[i] ? 0 : (pixelBuffer[i] >> 24) & 0xFF;
                sum += a;
            }

            // Dividing by 255 makes each opaque pixel add exactly 1.
            return sum / byte.MaxValue;
        }
    }

    private abstract class AlphaScannerBase : CopyStepBase
    {
        private double _total;

        protected abstract double ScanAlpha(int[] pixelBuffer, int startPixel, int pixelCount);

        public double Total()
        {
            return _total;
        }

        private void SetTotal(double value)
        {
            _total = value;
        }

        public void ScanRegion(IntRect rectangle, int[] pixelBuffer, PackedPoint previousPixel, PackedPoint currentPixel)
        {
            // Adds to the running total, reading at most width × height entries from the start of
            // the buffer.
            SetTotal(Total() + ScanAlpha(pixelBuffer, 0, Math.Min(pixelBuffer.Length, rectangle.GetWidth() * rectangle.GetHeight())));
        }
    }

    private sealed class AlphaScanner : AlphaScannerBase
    {
        protected override double ScanAlpha(int[] pixelBuffer, int startPixel, int pixelCount)
        {
            var sum = 0d;

            var count = startPixel + pixelCount;
            for (var i = startPixel; i < count; ++i)
            {
                // The mask drops the sign bits that the arithmetic shift carries in, which leaves
                // 0–255.
                var a = (pixelBuffer[i] >> 24) & 0xFF;
                sum += a;
            }

            return sum / byte.MaxValue;
        }
    }
}
