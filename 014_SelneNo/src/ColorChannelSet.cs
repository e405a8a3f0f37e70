/*
 * Keeps three channel mixers, one for each channel index 0 to 2, each built from the layer's data
 * for that channel, and applies them to pixels. ReadPixelRegion saves the requested area's pixels,
 * then recomputes each pixel's three colour bytes as a percentage-weighted mix of its red, green
 * and blue plus a constant term, keeping alpha. When the flag is set, the result is collapsed to
 * grey. When a mixer raises its change event, its data is written back to the layer. With the flag
 * set, that data is also pushed to the other two mixers and their layer channels.
 */
using System.Collections.Generic;
using System.Linq;

[Configuration(FormatKind.Fields)]
[Label]
internal sealed class ColorChannelSet : ColorModeImageBase
{
    [Serialized]
    private Dictionary<ChannelKind, ChannelMixer> channels;

    [DefaultConstructor]
    private protected ColorChannelSet()
    {}

    internal ColorChannelSet( PsdHeader header,  ImageHeaderBase[] headers)
        : base( header, headers)
    {
        this.InitializeChannels();
    }

    public ChannelMixer GetLuminanceChannel()
    {
        return this.channels[ChannelKind.Luminance];
    }

    public ChannelMixer GetChromaBlueChannel()
    {
        return this.channels[ChannelKind.ChromaBlue];
    }

    public ChannelMixer GetChromaRedChannel()
    {
        return this.channels[ChannelKind.ChromaRed];
    }

    /// <summary>
    /// Only indexes 0 to 2 are valid. The index is cast straight to a channel kind, so plane order
    /// matches mixer order.
    /// </summary>
    public override BufferedShortRecord ReadPlane( int index)
    {
        if (index >= 3 || index < 0)
            throw new PsdFormatException2(StringTable.GetString(1522728552));
        return this.channels[(ChannelKind)index];
    }

    internal override Pair2<int[], SelneNo.Rectangle> ReadPixelRegion( SelneNo.Rectangle area,  int[] pixels,  SelneNo.Point topLeft,  SelneNo.Point bottomRight)
    {
        // The four bounds are taken from the corner points before the base class saves the area's
        // pixels.
        this.SetRight(bottomRight.X);
        this.SetLeft(topLeft.X);
        this.SetTop(topLeft.Y);
        this.SetBottom(bottomRight.Y);
        base.SaveArgb32Pixels(area, pixels);
        // The pixel array is rewritten in place and then returned together with the same area.
        for (int index = 0; index < pixels.Length; ++index)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            ColorConverter.UnpackArgb(pixels[index], out red, out green, out blue, out alpha);
            byte[] numArray = new byte[3] { red, green, blue };
            // Output byte key comes from the mixer stored under key, so mixer 0 produces the first
            // packed byte, mixer 1 the second and mixer 2 the third.
            for (int key = 0; key < this.channels.Count; ++key)
            {
                ChannelMixer mixer = this.channels[(ChannelKind)key];
                // Factors act as percentages and the tail as a percentage of 255. With red factor
                // 100, others 0 and tail 0, the result is 0.01 * 100 * red = red. A tail of 100
                // alone gives 255.
                double val1 = (double)mixer.ReadTail() * (double)byte.MaxValue + (double)mixer.GetRedFactor() * (double)red + (double)mixer.GetGreenFactor() * (double)green + (double)mixer.GetBlueFactor() * (double)blue;
                // The value is clamped to 0 to 255 before conversion, so out-of-range mixes
                // saturate instead of throwing. Convert.ToByte rounds to the nearest whole number.
                numArray[key] = System.Convert.ToByte(System.Math.Min(byte.MaxValue, System.Math.Max(0.0, 0.01 * val1)));
            }
            pixels[index] = ColorConverter.PackArgb(numArray[0], numArray[1], numArray[2], alpha);
        }
        // When the flag is set, the mixed pixels are replaced by grey.
        if (this.GetFlag())
            this.ConvertToGray(pixels);
        return new Pair2<int[], SelneNo.Rectangle>(pixels, area);
    }

    private void InitializeChannels()
    {
        this.channels = new Dictionary<ChannelKind, ChannelMixer>();
        for (int ch = 0; ch < 3; ++ch)
        {
            ChannelKind key = (ChannelKind)ch;
            // Each mixer is subscribed to OnChannelChanged, which is how edits to a mixer reach
            // the layer.
            ChannelMixer mixer = new ChannelMixer(Layer.GetChannelData(ch));
            this.channels.Add(key, mixer);
            mixer.AddChangedHandler(new System.EventHandler<ShortValueEventArgs>(this.OnChannelChanged));
        }
    }

    /// <summary>
    /// Greys by taking the largest of the three bytes and forcing alpha to 255. For example, (10,
    /// 200, 50) becomes (200, 200, 200) and is fully opaque.
    /// </summary>
    private void ConvertToGray(int[] pixels)
    {
        for (int index = 0; index < pixels.Length; ++index)
        {
            byte byte0;
            byte byte1;
            byte byte2;
            ColorConverter.UnpackRgb(pixels[index], out byte0, out byte1, out byte2);
            byte val1 = System.Math.Max(byte0, System.Math.Max(byte1, byte2));
            pixels[index] = ColorConverter.PackArgb(val1, val1, val1, byte.MaxValue);
        }
    }

    private void OnChannelChanged( object sender,  ShortValueEventArgs e)
    {
        byte[] numArray = null;
        foreach (KeyValuePair<ChannelKind, ChannelMixer> keyValuePair in this.channels)
        {
            // The sender is matched by reference to find which channel changed.
            if ((object)keyValuePair.Value == sender)
            {
                numArray = this.channels[keyValuePair.Key].GetData();
                Layer.SetChannelData((int)keyValuePair.Key, numArray);
                break;
            }
        }
        // With the flag off, only the changed channel is written back. With it on, the other
        // channels and their layer data receive the same bytes, keeping all three equal.
        if (!this.GetFlag())
            return;
        foreach (KeyValuePair<ChannelKind, ChannelMixer> keyValuePair in this.channels)
        {
            if ((object)keyValuePair.Value != sender)
            {
                keyValuePair.Value.SetData(numArray);
                Layer.SetChannelData((int)keyValuePair.Key, numArray);
            }
        }
    }
}
