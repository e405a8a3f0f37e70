/*
 * Holds the settings of an inner shadow layer effect, loads them from a descriptor block of keyed
 * child segments, and can write them back into that same block. Getters and setters hold the
 * state; the angle, spread and noise setters reject out-of-range values. ApplyEffect calls
 * GetShadow, which builds a shadow bitmap from the layer's pixels through a fixed chain of
 * PixelOps steps, and then blends it into the source. GetShadow fills slot 7 of the layer's
 * channel arrays and stores its result there. CreateDefaultGroup builds a fresh descriptor with
 * fixed default values.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Implements the inner shadow layer effect.
/// </summary>
[StringValue]
internal sealed class InnerShadowEffect : IDrawingState
{
    #region Fields

    internal static readonly double[,] Coefficients;

    /// <summary>
    /// The descriptor block that the constructor reads from and that Reset writes back into.
    /// </summary>
    private readonly PsdResourceBlock _descriptor;
    private ArgbColor4 _layout;
    private Color _shadowColor;
    private Color _glowColor;
    /// <summary>
    /// Holds a 0–255 value converted from a percent entry on load. Reset converts it back to a
    /// percent.
    /// </summary>
    private byte _flags;
    private int _angle;
    private bool _useGlobalLight;
    private int _distance;
    private int _spread;
    private int _size;
    private bool _antiAliased;
    private int _noise;
    private bool _isVisible;
    private bool _isEnabled;
    /// <summary>
    /// Starts true, but LoadFromDescriptor overwrites it when its key is present. Reset writes it
    /// back under the same key.
    /// </summary>
    private bool _isDirty = true;
    /// <summary>
    /// A 256-entry lookup table that the curve points in the descriptor fill. GetShadow hands it to
    /// ApplyContour.
    /// </summary>
    private byte[] _contour = new byte[256];

    #endregion

    /// <summary>
    /// The cast throws InvalidCastException for any other segment type. Loading runs the validating
    /// setters, so an out-of-range angle, spread or noise in the descriptor makes construction
    /// throw FormatException.
    /// </summary>
    public InnerShadowEffect(ContainerSegment segment)
    {
        _descriptor = (PsdResourceBlock)segment;
        LoadFromDescriptor(_descriptor);
    }

    #region Properties

    public bool GetIsDirty()
    {
        return _isDirty;
    }

    public void SetIsDirty(bool value)
    {
        _isDirty = value;
    }

    public ArgbColor4 GetLayout()
    {
        return _layout;
    }

    public void SetLayout(ArgbColor4 value)
    {
        _layout = value;
    }

    public Color GetShadowColor()
    {
        return _shadowColor;
    }

    public void SetShadowColor(Color value)
    {
        _shadowColor = value;
    }

    public Color GetGlowColor()
    {
        return _glowColor;
    }

    public void SetGlowColor(Color value)
    {
        _glowColor = value;
    }

    public byte GetFlags()
    {
        return _flags;
    }

    public void SetFlags(byte value)
    {
        _flags = value;
    }

    public bool GetIsVisible()
    {
        return _isVisible;
    }

    public void SetIsVisible(bool value)
    {
        _isVisible = value;
    }

    public bool GetIsEnabled()
    {
        return _isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        _isEnabled = value;
    }

    public int GetAngle()
    {
        return _angle;
    }

    public void SetAngle(int value)
    {
        // Accepts -179 through 180 inclusive, so -180 is rejected and 180 is allowed.
        if (value < -179 || value > 180) throw new FormatException(ResourceStrings2.GetString(-923791507));
        _angle = value;
    }

    public bool GetUseGlobalLight()
    {
        return _useGlobalLight;
    }

    public void SetUseGlobalLight(bool value)
    {
        _useGlobalLight = value;
    }

    public int GetDistance()
    {
        return _distance;
    }

    public void SetDistance(int value)
    {
        _distance = value;
    }

    public int GetSpread()
    {
        return _spread;
    }

    public void SetSpread(int value)
    {
        // Spread is a 0–100 share of size that GetShadow uses to split the blur.
        if (value < 0 || value > 100) throw new FormatException(ResourceStrings2.GetString(-923791581));
        _spread = value;
    }

    public int GetSize()
    {
        return _size;
    }

    public void SetSize(int value)
    {
        _size = value;
    }

    public byte[] GetContour()
    {
        return _contour;
    }

    public void SetContour(byte[] value)
    {
        _contour = value;
    }

    public bool GetAntiAliased()
    {
        return _antiAliased;
    }

    public void SetAntiAliased(bool value)
    {
        _antiAliased = value;
    }

    public int GetNoise()
    {
        return _noise;
    }

    public void SetNoise(int value)
    {
        // Noise is 0–100. GetShadow applies the kernel filter only when the value is above zero.
        if (value < 0 || value > 100) throw new FormatException(ResourceStrings2.GetString(-923668416));
        _noise = value;
    }

    /// <summary>
    /// Returns a constant kind, which matches the key GetShadow uses to find this effect on a
    /// layer.
    /// </summary>
    public LayerEffect GetSettings()
    {
        return LayerEffect.InnerShadow;
    }

    #endregion

    #region convert function

    /// <summary>
    /// Blends the shadow into src in place, using the layout and the flags value. It then returns
    /// the part of src that falls within the shadow's bounds, together with those bounds.
    /// </summary>
    public Pair5<int[], ZenviNor.Rectangle> ApplyEffect(int[] src, PsdLayer layer, ZenviNor.Rectangle srcBounds, Point offset, Point canvasSize, ImageSource image)
    {
        Pair5<int[], ZenviNor.Rectangle> shadowResult = GetShadow(src, layer, srcBounds, offset, canvasSize, image);
        // Reference equality: GetShadow returns src itself when the image and source bounds do not
        // overlap, and in that case there is nothing to blend.
        if (shadowResult.GetFirst() != src)
        {
            PixelCompositor.BlendPixels(src, srcBounds, shadowResult.GetFirst(), shadowResult.GetSecond(), GetLayout(), GetFlags());
        }
        return new Pair5<int[], ZenviNor.Rectangle>(PixelCompositor.CopyRegion(src, srcBounds, shadowResult.GetSecond()), shadowResult.GetSecond());
    }

    /// <summary>
    /// Reads its settings from the inner shadow effect found on the layer, not from this instance.
    /// It returns the shadow pixels clipped to the overlap of the image rectangle and srcBounds,
    /// along with that overlap.
    /// </summary>
    public Pair5<int[], ZenviNor.Rectangle> GetShadow(int[] src, PsdLayer layer, ZenviNor.Rectangle srcBounds, Point offset, Point canvasSize, ImageSource image)
    {
        // Throws PsdImageException when the layer has no inner shadow effect or holds some other
        // type under that key.
        object effect = layer.FindChannel(LayerEffect.InnerShadow);
        InnerShadowEffect innerShadow = effect as InnerShadowEffect;
        if (innerShadow == null)
            throw new PsdImageException(ResourceStrings2.GetString(-923795217));

        int i;
        PixelBuffer shadow = new PixelBuffer();
        PixelBuffer clip = new PixelBuffer();
        PixelBuffer temp = new PixelBuffer();

        int sTurned;
        // With global light on, the angle comes from the owning image's rotation, so the owner
        // must be a PsdImage2 or the cast throws.
        if (innerShadow.GetUseGlobalLight())
        {
            object owner = image.GetOwner();
            sTurned = ((PsdImage2)owner).GetRotation();
        }
        else
        {
            sTurned = innerShadow.GetAngle();
        }

        // Worked example: angle 0, distance 3 gives cos 1, so dx = (int)-(3.5) = -3 and dy =
        // (int)(0.5) = 0. Angle 90 gives dx = (int)-(0.5) = 0 and dy = 3. The truncation toward
        // zero is what does the rounding.
        double iFortyFiveRadian = Math.PI * (sTurned / 180.0);
        int dx = (int) -((innerShadow.GetDistance() * Math.Cos(iFortyFiveRadian)) + 0.5);
        int dy = (int) (innerShadow.GetDistance()*Math.Sin(iFortyFiveRadian) + 0.5);

        int imageBorderSize = innerShadow.GetSize();
        // Example: size 7 and dx -3 give a shift of 4, so the padded width x is the
        // image.GetDpiX() value plus 11.
        int shiftBorderSize = imageBorderSize + dx;
        int shiftBorderSize2 = imageBorderSize + dy;

        int x = image.GetDpiX() + imageBorderSize + shiftBorderSize;
        int y = image.GetDpiY() + imageBorderSize + shiftBorderSize2;

        // Must run before the noise step and before slot 7 of the channel rows is written, because
        // both use channel slot 7.
        PrepareChannel(innerShadow, layer, x, y);

        // The padded canvas starts fully covered with the shadow color, so any area outside the
        // pasted cut-out keeps shadow coverage.
        var buf = new uint[x*y];

        //fill buf array by shadow color
        int shadowColorArgb = innerShadow.GetShadowColor().ToArgb();
        for (i = 0; i < buf.Length; i++)
            buf[i] = (uint)shadowColorArgb;

        // prepare mask
        shadow.SetWidth(image.GetDpiX());
        shadow.SetHeight(image.GetDpiY());
        ZenviNor.Rectangle borders;
        borders = ZenviNor.Rectangle.Intersect
            (new ZenviNor.Rectangle(image.GetLeft(), image.GetTop(), image.GetDpiX(), image.GetDpiY()), srcBounds);

        // With no overlap, returns src unchanged. ApplyEffect detects this by reference and skips
        // blending.
        if (borders.IsEmpty) return new Pair5<int[], ZenviNor.Rectangle>(src, srcBounds);

        // buf2 receives the source pixels inside the overlap and becomes the mask. Its alpha is
        // also used in the final loop.
        var buf2 = new int[image.GetDpiX()*image.GetDpiY()];
        PixelCompositor.CopyOverlap(buf2, borders, src, srcBounds);
        shadow.SetPixels((uint[])(Array)buf2);

        // The cast through Array reinterprets the int[] as uint[] without copying, so temp's
        // pixels are buf3 itself. Writes made through temp show up in buf3.
        var buf3 = new int[image.GetDpiX() * image.GetDpiY()];
        temp.SetWidth(image.GetDpiX());
        temp.SetHeight(image.GetDpiY());
        temp.SetPixels((uint[])(Array)buf3);

        clip.SetWidth(x);
        clip.SetHeight(y);
        clip.SetPixels(buf);

        // Fills temp with the shadow color and then cuts it by the mask's alpha. The result is
        // pasted into the padded canvas at the shifted offset, which moves the cut-out by the
        // distance.
        PixelOps.FillWithColor(ref temp, innerShadow.GetShadowColor());
        PixelOps.CutOutAlpha(ref temp, shadow);
        PixelOps.PasteRegion(ref clip, temp, shiftBorderSize, shiftBorderSize2, GetShadowColor());

        // Splits size into two blur radii with rounding. Example: spread 50 and size 7 give
        // (350+50)/100 = 4 and 7-4 = 3. Spread 0 gives 0 and 7, so only the second blur runs.
        int tempStartX = (innerShadow.GetSpread()*innerShadow.GetSize() + 50)/100;
        int tempEndX = innerShadow.GetSize() - tempStartX;

        // The spread part blurs first and then has its alpha normalized. This pulls the edge
        // outward before the remaining softening blur.
        if (tempStartX != 0)
        {
            PixelOps.ApplyGaussianBlur(ref clip, tempStartX);
            PixelOps.NormalizeAlpha(ref clip, true);
        }

        if (tempEndX != 0)
        {
            PixelOps.ApplyGaussianBlur(ref clip, tempEndX);
        }
        // Maps alpha through the 256-entry contour table after both blurs.
        PixelOps.ApplyContour(ref clip, innerShadow.GetContour(), innerShadow.GetAntiAliased(), true);

        if (innerShadow.GetNoise() > 0)
        {
            // The offset passed here is channel slot 7's X and Width entries, which PrepareChannel
            // set to zero, plus the image's left and top.
            PixelOps.ApplyKernelFilter(ref clip, innerShadow.GetNoise(), layer.GetChannelX()[7] + image.GetLeft(), layer.GetChannelWidth()[7] + image.GetTop(), layer);
        }

        // Copies the processed canvas back into temp, skipping the size border. Through the shared
        // array this fills buf3, which is then stored in channel slot 7's rows.
        PixelOps.CopyRegion(temp, clip, imageBorderSize, imageBorderSize);
        layer.GetChannelRows()[7] = buf3;

        // Multiplies the shadow alpha by the source alpha and keeps the RGB. Example: 128 and 255
        // give 128, and 128 and 128 give 64. The & 255 removes sign extension from the int shift.
        for (i = 0; i < buf2.Length; i++)
        {
            int leftVal = (buf2[i] >> 24) & 255;
            int rightVal = (buf3[i] >> 24) & 255;
            int res = leftVal * rightVal / 255;
            buf3[i] = (buf3[i] & 0x00FFFFFF) | (res << 24);
        }
        var result = new Pair5<int[], ZenviNor.Rectangle>(buf3, borders);
        return result;
    }

    /// <summary>
    /// Sets channel slot 7's X and Width entries to zero. Its Y and Height entries then equal the
    /// padded width and height. The padded size is also stored in its data-length and compression
    /// entries, and the layout and flags in its image and kind entries.
    /// </summary>
    private void PrepareChannel(InnerShadowEffect innerShadow, PsdLayer layer, int currentImageWidth, int currentImageHeight)
    {
        int ID = 7;
        layer.GetChannelX()[ID] = 0;
        layer.GetChannelWidth()[ID] = 0;
        layer.GetChannelY()[ID] = layer.GetChannelX()[ID] + currentImageWidth;
        layer.GetChannelHeight()[ID] = layer.GetChannelWidth()[ID] + currentImageHeight;
        layer.GetChannelDataLength()[ID] = currentImageWidth;
        layer.GetChannelCompression()[ID] = currentImageHeight;
        layer.GetChannelImages()[ID] = innerShadow.GetLayout();
        layer.GetChannelKinds()[ID] = innerShadow.GetFlags();
    }

    #endregion

    #region descriptor

    /// <summary>
    /// Writes the current state into the descriptor children whose keys it recognizes and leaves
    /// other children alone. The percent entry gets _flags/255*100, so 255 becomes 100 and 128
    /// about 50.2.
    /// </summary>
    public void Reset()
    {
        foreach (ContainerSegment segment in _descriptor.GetChildren())
        {
            string key = segment.GetHeader().GetString2();
            if (key == ResourceStrings2.GetString(-923792821))
            {
                ((ExtensionBlock)segment).SetEnabled(_isDirty);
            }
            else if (key == ResourceStrings2.GetString(-923792866))
            {
                ((ParameterRecord)segment).SetWidth(GetAngle());
            }
            else if (key == ResourceStrings2.GetString(-923792413))
            {
                ((ParameterRecord)segment).SetWidth(GetDistance());
            }
            else if (key == ResourceStrings2.GetString(-923792408))
            {
                ((ParameterRecord)segment).SetWidth(GetSpread());
            }
            else if (key == ResourceStrings2.GetString(-923792387))
            {
                ((ParameterRecord)segment).SetWidth(GetSize());
            }
            else if (key == ResourceStrings2.GetString(-923792446))
            {
                ((ParameterRecord)segment).SetWidth(GetNoise());
            }
            else if (key == ResourceStrings2.GetString(-923674997))
            {
                ((ExtensionBlock)segment).SetEnabled(GetAntiAliased());
            }
            else if (key == ResourceStrings2.GetString(-923792887))
            {
                ((ExtensionBlock)segment).SetEnabled(GetUseGlobalLight());
            }
            else if (key == ResourceStrings2.GetString(-923792479))
            {
                // Reaching this key stops the write-back with NotSupportedException, and children
                // after it are not updated.
                throw new NotSupportedException();
            }
            else if (key == ResourceStrings2.GetString(-923792833))
            {
                ((DualStringLayer)segment).Caption = new CadName(PsdDescriptorMapper.GetColorSpaceName(GetLayout()));
            }
            else if (key == ResourceStrings2.GetString(-923671110))
            {
                // The first three children of the color block receive R, G and B in that order.
                // Alpha is not written.
                PsdResourceBlock colorBlock = (PsdResourceBlock)segment;
                ((ScaleRecord)colorBlock.GetChildren()[0]).SetScale(_shadowColor.R);
                ((ScaleRecord)colorBlock.GetChildren()[1]).SetScale(_shadowColor.G);
                ((ScaleRecord)colorBlock.GetChildren()[2]).SetScale(_shadowColor.B);
            }
            else if (key == ResourceStrings2.GetString(-923792663))
            {
                ((ParameterRecord)segment).SetWidth(_flags / 255d * 100d);
            }
        }
    }

    /// <summary>
    /// Builds a descriptor with 14 children in a fixed order. Defaults include black color, 100
    /// percent, global light on, angle 90, distance 3, spread 0, size 7, noise 0 and anti-aliasing
    /// off.
    /// </summary>
    internal static PsdResourceBlock CreateDefaultGroup()
    {
        ContainerSegment[] items = new ContainerSegment[14];

        ExtensionBlock enabled = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792821)));
        enabled.SetEnabled(true);
        items[0] = enabled;

        ExtensionBlock visible = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792816)));
        visible.SetEnabled(true);
        items[1] = visible;

        ExtensionBlock shown = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792862)));
        shown.SetEnabled(true);
        items[2] = shown;

        items[3] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792833)), new CadName(ResourceStrings2.GetString(-923792892)), new CadName(PsdDescriptorMapper.GetColorSpaceName(ArgbColor4.Normal)));
        // An RGB descriptor of 0, 0, 0.
        items[4] = PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0);

        ParameterRecord opacity = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
        opacity.SetCurve(MeasureUnit.Percent);
        opacity.SetWidth(100d);
        items[5] = opacity;

        ExtensionBlock useGlobalLight = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792887)));
        useGlobalLight.SetEnabled(true);
        items[6] = useGlobalLight;

        ParameterRecord angle = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792866)));
        angle.SetCurve(MeasureUnit.Angle);
        angle.SetWidth(90d);
        items[7] = angle;

        ParameterRecord distance = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792413)));
        distance.SetCurve(MeasureUnit.Pixels);
        distance.SetWidth(3d);
        items[8] = distance;

        ParameterRecord spread = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792408)));
        spread.SetCurve(MeasureUnit.Pixels);
        spread.SetWidth(0d);
        items[9] = spread;

        ParameterRecord size = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792387)));
        size.SetCurve(MeasureUnit.Pixels);
        size.SetWidth(7d);
        items[10] = size;

        ParameterRecord noise = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792446)));
        noise.SetCurve(MeasureUnit.Percent);
        noise.SetWidth(0d);
        items[11] = noise;

        ExtensionBlock antiAliased = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923674997)));
        antiAliased.SetEnabled(false);
        items[12] = antiAliased;

        // The curve entry, which LoadFromDescriptor later parses into the contour table.
        items[13] = PixelOps.CreateGradientPaint(ResourceStrings2.GetString(-923792668));

        // Wraps the items in a block with a default name and an empty string.
        return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923792420)), CadName.CreateDefault(), string.Empty, items);
    }

    /// <summary>
    /// Matches each child by its header key and sets the corresponding field. Unknown keys are
    /// ignored and repeated keys overwrite earlier values.
    /// </summary>
    private void LoadFromDescriptor(PsdResourceBlock block)
    {
        for (int j = 0; j < block.GetChildren().Length; j++)
        {
            ContainerSegment item = block.GetChildren()[j];
            string key = item.GetHeader().GetString2();

            if (key.Equals(ResourceStrings2.GetString(-923792833)))
            {
                SetLayout(PsdDescriptorMapper.GetColorSpaceId((DualStringLayer)item));
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792816)))
            {
                SetIsVisible(((ExtensionBlock)item).GetEnabled());
            }

            // Starts a second chain, so every key is also tested here after the first pair of
            // checks.
            if (key.Equals(ResourceStrings2.GetString(-923792862)))
            {
                SetIsEnabled(((ExtensionBlock)item).GetEnabled());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923671110)))
            {
                SetShadowColor(PsdDescriptorMapper.ReadColorDescriptor((PsdResourceBlock)item));
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792663)))
            {
                // Percent to 0–255 with rounding. Example: 75 gives 191.75 + 0.5, truncated to
                // 192, and 100 gives 255.5, truncated to 255.
                SetFlags((byte)(((ParameterRecord)item).GetWidth() * 2.55 + 0.5));
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792866)))
            {
                // Truncates the stored double, then validates the range in SetAngle.
                SetAngle((int)((ParameterRecord)item).GetWidth());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792413)))
            {
                SetDistance((int)((ParameterRecord)item).GetWidth());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792408)))
            {
                SetSpread((int)((ParameterRecord)item).GetWidth());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792387)))
            {
                SetSize((int)((ParameterRecord)item).GetWidth());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792446)))
            {
                SetNoise((int)((ParameterRecord)item).GetWidth());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923674997)))
            {
                SetAntiAliased(((ExtensionBlock)item).GetEnabled());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792887)))
            {
                SetUseGlobalLight(((ExtensionBlock)item).GetEnabled());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792821)))
            {
                SetIsDirty(((ExtensionBlock)item).GetEnabled());
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792479)))
            {
                // A descriptor containing this key cannot be loaded, and the exception propagates
                // out of the constructor.
                throw new NotSupportedException();
            }
            else if (key.Equals(ResourceStrings2.GetString(-923792668)))
            {
                // Scratch arrays for up to 256 curve points: input, output and a corner flag for
                // each point.
                ContainerSegment[] curveItems = ((PsdResourceBlock)item).GetChildren();
                byte[] inputs = new byte[256];
                byte[] outputs = new byte[256];
                byte[] corners = new byte[256];
                int pointCount = 0;

                for (int g = 0; g < curveItems.Length; g++)
                {
                    // Only children with the curve-list key are parsed. Each one that matches
                    // rebuilds the contour, so the last match wins.
                    if (!curveItems[g].GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923666769)))
                        continue;

                    pointCount = 0;
                    EntityGroup3 points = (EntityGroup3)curveItems[g];
                    // Caps the point count at 256 so indexing into the scratch arrays stays in
                    // bounds.
                    int count = Math.Min(points.GetChildren().Length, inputs.Length);
                    for (int c = 0; c < count; c++)
                    {
                        // Clears the slot first, so a point that lacks some fields gets 0 for
                        // those values.
                        inputs[pointCount] = 0;
                        outputs[pointCount] = 0;
                        corners[pointCount] = 0;

                        object entry = points.GetChildren()[c];
                        PsdResourceBlock point = entry as PsdResourceBlock;
                        // An entry that is not a block of the expected type is skipped. Because
                        // pointCount is not advanced, the next point reuses the cleared slot.
                        if (point == null || !point.GetNestedData().GetString2().Equals(ResourceStrings2.GetString(-923792099)))
                            continue;

                        ContainerSegment[] fields = point.GetChildren();
                        for (int k = 0; k < fields.Length; k++)
                        {
                            ContainerSegment field = fields[k];
                            string fieldKey = field.GetHeader().GetString2();
                            if (fieldKey.Equals(ResourceStrings2.GetString(-923675002)))
                            {
                                inputs[pointCount] = (byte)((ScaleRecord)field).GetScale();
                            }
                            else if (fieldKey.Equals(ResourceStrings2.GetString(-923792783)))
                            {
                                outputs[pointCount] = (byte)((ScaleRecord)field).GetScale();
                            }
                            else if (fieldKey.Equals(ResourceStrings2.GetString(-923791646)))
                            {
                                // Inverted: an enabled flag stores 0 and a disabled flag stores 1.
                                corners[pointCount] = (byte)(((ExtensionBlock)field).GetEnabled() ? 0 : 1);
                            }
                        }
                        pointCount++;
                    }

                    byte[] contour = GetContour();
                    // Builds the table from the gathered points into the current contour array,
                    // then stores that array again through SetContour.
                    CurveInterpolator3.FillCurveTable(ref contour, Math.Min(pointCount, inputs.Length), inputs, outputs, corners);
                    SetContour(contour);
                }
            }
        }
    }

    #endregion
}
