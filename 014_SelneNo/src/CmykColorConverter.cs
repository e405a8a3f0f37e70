/*
 * Adjusts ARGB pixels through four curves for cyan, magenta, yellow and black, each a
 * ShortQuadRecord built from the layer's stored color data for that index. ReadPixelRegion sets
 * the region bounds, converts each pixel to scaled CMYK, mixes the four components with each
 * curve's coefficients and tail term, clamps the result to 0..100 and converts back to ARGB, or to
 * gray when GetFlag is set. When a curve changes, its data is written back to the layer, and with
 * the flag set the same data is copied into the other three curves so they stay identical.
 */
using System;
using System.Collections.Generic;

using SelneNo;

/// <summary>
/// Applies per-channel CMYK curves to ARGB pixels.
/// </summary>
[Configuration(FormatKind.Included)]
[Label]
internal sealed class CmykColorConverter : ColorModeImageBase
{
    /// <summary>
    /// Keyed by channels 0 to 3; ReadPlane and ReadPixelRegion depend on those four keys being
    /// present.
    /// </summary>
    [Serialized]
    private Dictionary<ChannelIndex, ShortQuadRecord> curves;

    [DefaultConstructor]
    private protected CmykColorConverter()
    {
    }

    internal CmykColorConverter(PsdHeader header, ImageHeaderBase[] blocks)
        : base(header, blocks)
    {
        this.InitializeCurves();
    }

    public ShortQuadRecord GetCyanCurve()
    {
        return this.curves[ChannelIndex.Cyan];
    }

    public ShortQuadRecord GetMagentaCurve()
    {
        return this.curves[ChannelIndex.Magenta];
    }

    public ShortQuadRecord GetYellowCurve()
    {
        return this.curves[ChannelIndex.Yellow];
    }

    public ShortQuadRecord GetBlackCurve()
    {
        return this.curves[ChannelIndex.Black];
    }

    public override BufferedShortRecord ReadPlane(int index)
    {
        // Only indices 0 to 3 are accepted, matching the four curves; any other index throws
        // before the dictionary lookup.
        if (index >= 4 || index < 0)
        {
            throw new PsdFormatException2("Channel index is out of range.");
        }

        return this.curves[(ChannelIndex)index];
    }

    internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rectangle, int[] pixels, Point topLeft, Point bottomRight)
    {
        this.SetRight(bottomRight.X);
        this.SetLeft(topLeft.X);
        this.SetTop(topLeft.Y);
        this.SetBottom(bottomRight.Y);
        // This save runs before the loop, so it is handed the pixels before the curves change
        // them.
        this.SaveArgb32Pixels(rectangle, pixels);

        for (int i = 0; i < pixels.Length; i++)
        {
            byte red, green, blue, alpha;
            ColorConverter.UnpackArgb(pixels[i], out red, out green, out blue, out alpha);

            double cyan, magenta, yellow, black;
            ColorConverter.RgbToCmykScaled(red, green, blue, out cyan, out magenta, out yellow, out black);

            double[] values = new double[4];
            for (int channel = 0; channel < this.curves.Count; channel++)
            {
                ShortQuadRecord curve = this.curves[(ChannelIndex)channel];
                // The tail is scaled by 100 and added to the weighted sum: with tail 0, a cyan
                // coefficient of 100, the others 0 and cyan 40, value is 0.01 * (100 * 40) = 40.
                double value = 0.01 * (curve.ReadTail() * 100 + curve.GetValue0() * cyan + curve.GetValue1() * magenta + curve.GetValue2() * yellow + curve.GetValue3() * black);
                values[channel] = Math.Min(100d, Math.Max(0d, value));
            }

            if (this.GetFlag())
            {
                // Gray depends only on the black channel: black 25 gives (1 - 0.25) * 255 =
                // 191.25, which Convert.ToByte rounds to 191, and alpha is forced to 255.
                byte gray = Convert.ToByte((1d - values[3] / 100d) * 255d);
                pixels[i] = ColorConverter.PackArgb(gray, gray, gray, 255);
            }
            else
            {
                // The original pixel alpha is kept on this path, unlike the gray path.
                ColorConverter.CmykToRgb(values[0], values[1], values[2], values[3], out red, out green, out blue);
                pixels[i] = ColorConverter.PackArgb(red, green, blue, alpha);
            }
        }

        return new Pair2<int[], Rectangle>(pixels, rectangle);
    }

    private void InitializeCurves()
    {
        this.curves = new Dictionary<ChannelIndex, ShortQuadRecord>();
        for (int i = 0; i < 4; i++)
        {
            ChannelIndex key = (ChannelIndex)i;
            ShortQuadRecord curve = new ShortQuadRecord(this.Layer.GetColor(i));
            this.curves.Add(key, curve);
            curve.AddChangedHandler(new EventHandler<ShortValueEventArgs>(this.OnCurveChanged));
        }
    }

    /// <summary>
    /// Finds the curve that raised the event by reference and writes its data to the layer color
    /// slot of the same index; if no curve matches, data stays null.
    /// </summary>
    private void OnCurveChanged(object sender, EventArgs e)
    {
        byte[] data = null;
        foreach (KeyValuePair<ChannelIndex, ShortQuadRecord> pair in this.curves)
        {
            if (pair.Value == sender)
            {
                data = this.curves[pair.Key].GetData();
                this.Layer.SetColor((int)pair.Key, data);
                break;
            }
        }

        // With the flag set, the changed curve's data is pushed into every other curve and its
        // layer slot, so all four match.
        if (this.GetFlag())
        {
            foreach (KeyValuePair<ChannelIndex, ShortQuadRecord> pair in this.curves)
            {
                if (pair.Value != sender)
                {
                    pair.Value.SetData(data);
                    this.Layer.SetColor((int)pair.Key, data);
                }
            }
        }
    }
}
