using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// The color model which supports four-dimensional color space. <br />
/// The color space is mapped into 4-dimensional rectangle with 100 values placed in every measurement.
/// </summary>
[StringValue]
internal sealed partial class CmykColorModel : ImageFilterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykColorModel" /> class. 
    /// </summary>
    /// <param name="format">The format.</param>
    /// <param name="probes">The probes.</param>
    internal CmykColorModel(PsdHeader format, ChunkDescriptor[] probes) : base(format, probes)
    {
        // The channels must exist before any getter or ConvertPixels reads the dictionary.
        this.CreateComponents();
    }

    #region Properties

    /// <summary>
    /// Gets the cyan component.
    /// </summary>
    /// <value>
    /// The cyan component.
    /// </value>
    public ShortPropertyBlock GetCyanChannel()
    {
        return this.components[(ChannelKind2)0];
    }

    /// <summary>
    /// Gets the magenta component.
    /// </summary>
    /// <value>
    /// The magenta component.
    /// </value>
    public ShortPropertyBlock GetMagentaChannel()
    {
        return this.components[(ChannelKind2)1];
    }

    /// <summary>
    /// Gets the yellow component.
    /// </summary>
    /// <value>
    /// The yellow component.
    /// </value>
    public ShortPropertyBlock GetYellowChannel()
    {
        return this.components[(ChannelKind2)2];
    }

    /// <summary>
    /// Gets the key component.
    /// </summary>
    /// <value>
    /// The key component.
    /// </value>
    public ShortPropertyBlock GetBlackChannel()
    {
        return this.components[(ChannelKind2)3];
    }

    /// <summary>
    /// Gets a color component by order number.
    /// </summary>
    /// <param name="ord">The ord: <br />
    /// 0 - Cyan component, <br />
    /// 1 - Magenta component, <br />
    /// 2 - Yellow component, <br />
    /// 3 - Key component, <br />
    /// </param>
    /// <returns>The color component.</returns>
    ///<exception cref="FormatException">The ord is outside the range 0 to 3.</exception>
    public override SampleBuffer2 GetChannel(int ord)
    {
        // Only the four keys 0 to 3 are added by CreateComponents.
        if (ord < 0 || ord > 3)
            throw new FormatException(ResourceStrings2.GetString(-923669556));

        return this.components[(ChannelKind2)ord];
    }
    #endregion

    #region Methods

    /// <summary>
    /// Applies the color components to every pixel of the array.
    /// </summary>
    /// <param name="bounds">The current image bounds (width, height, margins)</param>
    /// <param name="rgba">The pixels.</param>
    /// <param name="colorPoint">The color origin - the exact drawing point.</param>
    /// <param name="sourceSize">The size of the image</param>
    /// <returns>Returns the pixels and the bounds.</returns>
    internal override Pair5<int[], Rectangle> ConvertPixels(Rectangle bounds, int[] rgba, Point colorPoint, Point sourceSize)
    {
        this.SetSourceWidth(sourceSize.X);
        this.SetOriginX(colorPoint.X);
        this.SetOriginY(colorPoint.Y);
        this.SetSourceHeight(sourceSize.Y);

        // Origin and source size are stored before Layout runs.
        Layout(bounds, rgba);

        for (int i = 0; i < rgba.Length; i++)
        {
            ColorConverter2.UnpackArgb(rgba[i], out byte r, out byte g, out byte b, out byte a);
            // Each pixel is split into four values that every channel then mixes.
            ColorConverter2.RgbToCmyk(r, g, b, out double rp, out double gp, out double bp, out double kp);
            double[] componentsValues = new double[4];

            for (int j = 0; j < this.components.Count; j++)
            {
                var comp = this.components[(ChannelKind2)j];

                // Each channel's own value counts as a base term times 100, plus the four weights
                // times the pixel's split values; the total is scaled by 0.01.
                double colorComponentValue = 0.01 * (comp.ReadShort() * 100
                                           + comp.GetFirstShort() * rp
                                           + comp.GetSecondShort() * gp
                                           + comp.GetThirdShort() * bp
                                           + comp.GetFourthShort() * kp);

                // Limited to 0..100 so the result stays inside the 100-step range of each
                // measurement.
                componentsValues[j] = System.Math.Min(100, System.Math.Max(0, colorComponentValue));
            }

            // When enabled only the fourth channel is used, giving an opaque gray: a value of 25
            // gives (1 - 0.25) * 255 = 191.25, which Convert.ToByte rounds to 191.
            if (this.IsEnabled())
            {
                byte gray = System.Convert.ToByte((1 - componentsValues[3] / 100) * 255);
                rgba[i] = ColorConverter2.PackArgb(gray, gray, gray, 255);
            }
            else
            {
                // Alpha from the source pixel is kept only on this path.
                ColorConverter2.CmykToRgb(componentsValues[0], componentsValues[1], componentsValues[2], componentsValues[3], out r, out g, out b);
                rgba[i] = ColorConverter2.PackArgb(r, g, b, a);
            }
        }

        return new Pair5<int[], Rectangle>(rgba, bounds);
    }

    #endregion

    #region PrivateMethods

    /// <summary>
    /// Creates the components collection.
    /// </summary>
    private void CreateComponents()
    {
        // Keys 0 to 3 are created in order, matching the index used by GetChannel and the settings
        // slots.
        this.components = new System.Collections.Generic.Dictionary<ChannelKind2, ShortPropertyBlock>();
        for (int i = 0; i < 4; i++)
        {
            ChannelKind2 comp = (ChannelKind2)i;
            var colorComponent = new ShortPropertyBlock(this.GetSettings().GetChannelData(i));
            this.components.Add(comp, colorComponent);
            // Each channel reports edits here so the settings copy stays in step.
            colorComponent.AddValueChanged(new EventHandler<CodeEventArgs>(this.OnComponentChanged));
        }
    }

    /// <summary>
    /// Handles the format color change event.
    /// </summary>
    /// <param name="sender">The color component, sender of this event.</param>
    /// <param name="e">The event argument.</param>
    private void OnComponentChanged(object sender, System.EventArgs e)
    {
        byte[] init = null;
        foreach (var item in this.components)
        {
            if ((object)item.Value == sender)
            {
                // The changed channel's buffer is written back to settings under the same index.
                init = this.components[item.Key].GetBuffer();
                this.GetSettings().SetChannelData((int)item.Key, init);
                break;
            }
        }

        // When enabled, every other channel receives the changed buffer as well, keeping all four
        // identical.
        if (this.IsEnabled())
        {
            foreach (var item in this.components)
            {
                if ((object)item.Value != sender)
                {
                    item.Value.SetBuffer(init);
                    this.GetSettings().SetChannelData((int)item.Key, init);
                }
            }
        }
    }
    #endregion
}
