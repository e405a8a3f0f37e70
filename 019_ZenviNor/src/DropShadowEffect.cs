/*
 * Holds drop shadow settings taken from a descriptor group and renders a shadow image from layer
 * pixels. The constructor keeps the group and runs ReadDescriptor, which maps each child's header
 * string to a field. Reset writes fields back to children with the same keys, and
 * CreateDefaultGroup builds a fresh fifteen-child group. RenderShadow takes its settings from the
 * effect the layer's FindChannel returns, grows the layer's pixels by the shadow size on each
 * side, recolours, blurs, contours and adds noise, and leaves bounds and pixels in slot 0 of the
 * layer's channel arrays. Render then blends that result with the overlapping layer pixels.
 */
using System;
using ZenviNor;

/// <summary>
///  Represents drop shadow effects settings.
/// </summary>
[StringValue]
internal sealed class DropShadowEffect : IDrawingState
{
    ///<summary>
    /// Gets or sets a value indicating whether the effect is enabled.
    /// The default is true.
    ///</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public bool GetIsDirty()
    {
        return isDirty;
    }

    ///<summary>
    /// Gets or sets a value indicating whether the effect is enabled.
    /// The default is true.
    ///</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetIsDirty(bool value)
    {
        isDirty = value;
    }

    /// <summary>
    /// Gets or sets blend mode.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public ArgbColor4 GetLayout()
    {
        return blendMode;
    }

    /// <summary>
    /// Gets or sets blend mode.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetLayout(ArgbColor4 value)
    {
        blendMode = value;
    }

    /// <summary>
    /// Gets or sets <see cref="T:ZenviNor.Color"/>.
    /// </summary>
    public Color GetShadowColor()
    {
        return shadowColor;
    }

    /// <summary>
    /// Gets or sets <see cref="T:ZenviNor.Color"/>.
    /// </summary>
    public void SetShadowColor(Color value)
    {
        shadowColor = value;
    }

    /// <summary>
    /// No method of this class besides these two accessors reads or writes the secondary colour;
    /// ReadDescriptor, Reset and rendering all leave it alone.
    /// </summary>
    public Color GetSecondaryColor()
    {
        return secondaryColor;
    }

    public void SetSecondaryColor(Color value)
    {
        secondaryColor = value;
    }

    /// <summary>
    /// Gets or sets the opacity.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public byte GetFlags()
    {
        return opacity;
    }

    /// <summary>
    /// Gets or sets the opacity.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetFlags(byte value)
    {
        opacity = value;
    }

    /// <summary>
    /// The visible and enabled flags are plain storage; ReadDescriptor and Reset never touch them
    /// and rendering does not check them.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public bool GetIsVisible()
    {
        return isVisible;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    /// <summary>
    /// Gets or sets a light source angle.
    /// </summary>
    public int GetAngle()
    {
        return angle;
    }

    /// <summary>
    /// Gets or sets a light source angle.
    /// </summary>
    public void SetAngle(int value)
    {
        angle = value;
    }

    /// <summary>
    /// Gets or sets Use global light.
    /// The default is false.
    /// </summary>
    public bool UseGlobalLight()
    {
        return useGlobalLight;
    }

    /// <summary>
    /// Gets or sets Use global light.
    /// The default is false.
    /// </summary>
    public void SetUseGlobalLight(bool value)
    {
        useGlobalLight = value;
    }

    /// <summary>
    /// Gets or sets distance of light source.
    /// </summary>
    public int GetDistance()
    {
        return distance;
    }

    /// <summary>
    /// Gets or sets the distance of the light source. 
    /// </summary>
    public void SetDistance(int value)
    {
        distance = value;
    }

    public int GetChoke()
    {
        return choke;
    }

    public void SetChoke(int value)
    {
        choke = value;
    }

    /// <summary>
    /// Gets value representing drop shadow size.
    /// </summary>
    public int GetSize()
    {
        return size;
    }

    /// <summary>
    ///  Sets value representing drop shadow size.
    /// </summary>
    public void SetSize(int value)
    {
        size = value;
    }

    /// <summary>
    /// Gets value representing drop shadow contour. 
    /// </summary>
    public byte[] GetContourTable()
    {
        return contourTable;
    }

    /// <summary>
    /// Sets value representing drop shadow contour. 
    /// </summary>
    public void SetContourTable(byte[] value)
    {
        contourTable = value;
    }

    public bool UseContour()
    {
        return useContour;
    }

    public void SetUseContour(bool value)
    {
        useContour = value;
    }

    public int GetNoiseAmount()
    {
        return noiseAmount;
    }

    public void SetNoiseAmount(int value)
    {
        noiseAmount = value;
    }

    /// <summary>
    /// Gets or sets value indicating whether layer was knocked out in psd application.
    /// </summary>
    public bool IsLayerKnockout()
    {
        return layerKnockout;
    }

    /// <summary>
    /// Gets or sets value indicating whether layer was knocked out in psd application.
    /// </summary>
    public void SetLayerKnockout(bool value)
    {
        layerKnockout = value;
    }

    /// <summary>
    /// This constant is the kind that RenderShadow passes to FindChannel, so the layer is searched
    /// for an effect of this same kind.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public LayerEffect GetSettings()
    {
        return LayerEffect.DropShadow;
    }

    /// <inheritdoc />
    public Pair5<int[], Rectangle> Render(int[] psdBlendedArray, PsdLayer psdContainer, Rectangle unionRect, Point psdPoint,
        Point cadPoint, ImageSource options)
    {
        // The shadow is built first because its rectangle decides which part of the layer pixels
        // takes part in the blend.
        Pair5<int[], Rectangle> effectsResult = RenderShadow(psdBlendedArray, psdContainer, unionRect, psdPoint, cadPoint, options);
        // Only the part of the shadow that lies inside unionRect has layer pixels to blend with,
        // so the blend is limited to this overlap.
        Rectangle intersectRect = Rectangle.Intersect(effectsResult.GetSecond(), unionRect);
        // Copies just the overlap region out of psdBlendedArray, which is laid out over the whole
        // of unionRect.
        int[] layerPixelsClip = PixelCompositor.CopyRegion(psdBlendedArray, unionRect, intersectRect);
        // Combines the clipped layer pixels with the shadow pixels over the overlap, using the
        // blend mode and opacity from options rather than from the effect's own fields.
        PixelCompositor.BlendPixels(effectsResult.GetFirst(), effectsResult.GetSecond(), layerPixelsClip, intersectRect, options.GetBlendMode(), options.GetOpacity());

        // The returned pair is the one produced by RenderShadow: the shadow pixels and the
        // shadow's rectangle in document coordinates.
        return effectsResult;
    }

    /// <inheritdoc />
    public Pair5<int[], Rectangle> RenderShadow(int[] psdBlendedArray, PsdLayer psdContainer, Rectangle unionRect, Point psdPoint,
        Point cadPoint, ImageSource options)
    {
        // Settings come from the drop shadow the layer holds, not from this instance's fields; a
        // layer without one gets a PsdImageException.
        IDrawingState shadowItem = psdContainer.FindChannel(LayerEffect.DropShadow);
        if (shadowItem == null)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923792039));
        }

        // A drop shadow entry of any other class makes this cast throw InvalidCastException.
        DropShadowEffect effect = (DropShadowEffect)shadowItem;
        PixelBuffer shadowCup, layerShadowCup;
        // The opacity byte is combined with the shadow colour to give the colour every shadow
        // pixel is filled with.
        var dropShadowColor = Color.FromArgb(effect.GetFlags(), effect.GetShadowColor());
        Rectangle psdShadowRect;
        shadowCup = new PixelBuffer();
        layerShadowCup = new PixelBuffer();
        int tempAngle;
        // With global light on, the angle is the owning image's rotation, so options.GetOwner()
        // must be a PsdImage2 or the cast throws.
        if (effect.UseGlobalLight())
        {
            tempAngle = ((PsdImage2)options.GetOwner()).GetRotation();
        }
        else
        {
            tempAngle = effect.GetAngle();
        }

        // Each offset is rounded by adding 0.5 and flooring. For example, distance 3 at 90
        // degrees gives X = -floor(0 + 0.5) = 0 and Y = floor(3 + 0.5) = 3. X is negated so that
        // the shadow falls opposite the light.
        int tempOffsetX = -(int)Math.Floor(effect.GetDistance() * Math.Cos(Math.PI * (tempAngle / 180.0)) + 0.5);
        int tempOffsetY = (int)Math.Floor(effect.GetDistance() * Math.Sin(Math.PI * (tempAngle / 180.0)) + 0.5);

        int width, height;
        // options.GetDpiX() and GetDpiY() serve as the layer's pixel width and height; the canvas
        // gains the shadow size on each side, e.g. width 100 and size 7 give 114. The checked
        // block turns an overflow into OverflowException instead of a wrong size.
        width = checked(options.GetDpiX() + effect.GetSize() * 2);
        height = checked(options.GetDpiY() + effect.GetSize() * 2);

        // Bounds, blend mode and opacity are recorded in channel slot 0 before any pixels exist;
        // the noise step later reads these bounds back.
        SetChannelBounds(effect, psdContainer, width, height, tempOffsetX, tempOffsetY);
        // Every pixel of the enlarged canvas starts as the shadow colour, so the margins hold that
        // colour before recolouring and blurring.
        uint[] shadowPixelsWithSize = new uint[checked(width * height)];
        // Slot 0 of the data-length and compression arrays receives the enlarged width and height.
        psdContainer.GetChannelDataLength()[0] = width;
        psdContainer.GetChannelCompression()[0] = height;
        for (int i = 0; i < shadowPixelsWithSize.Length; i++)
        {
            shadowPixelsWithSize[i] = (uint)dropShadowColor.ToArgb();
        }

        shadowCup.SetWidth(options.GetDpiX());
        shadowCup.SetHeight(options.GetDpiY());

        // The part of the layer's own rectangle that falls inside unionRect; only those pixels
        // exist in psdBlendedArray.
        Rectangle efltj = Rectangle.Intersect(new Rectangle(options.GetLeft(), options.GetTop(),
                options.GetDpiX(), options.GetDpiY()),
            unionRect);

        // A layer-sized buffer; pixels of the layer outside unionRect stay zero after the overlap
        // copy.
        int[] temp = new int[checked(options.GetDpiX() * options.GetDpiY())];
        PixelCompositor.CopyOverlap(temp, efltj, psdBlendedArray, unionRect);
        // The double cast reinterprets the same int array as uint[] without copying it, which the
        // runtime allows for same-sized integer arrays.
        shadowCup.SetPixels((uint[])(object)temp);

        layerShadowCup.SetWidth(width);
        layerShadowCup.SetHeight(height);
        layerShadowCup.SetPixels(shadowPixelsWithSize);

        // With size 0 the canvas is exactly layer-sized, so the shadow is a solid fill that takes
        // its alpha from the layer pixels; otherwise the layer is pasted at offset (size, size),
        // centring it in the enlarged canvas, and recoloured while keeping its alpha.
        if (effect.GetSize() == 0)
        {
            PixelOps.FillWithColor(ref layerShadowCup, dropShadowColor);
            PixelOps.TransferAlpha(ref layerShadowCup, shadowCup);
        }
        else
        {
            PixelOps.PasteRegion(ref layerShadowCup, shadowCup, effect.GetSize(), effect.GetSize());
            PixelOps.SetColorKeepAlpha(ref layerShadowCup, dropShadowColor);
        }

        // Choke is a percentage of size, rounded to the nearest pixel: choke 25 with size 7 gives
        // (175 + 50) / 100 = 2, leaving 5 for the second blur. Choke 0 sends the whole size to the
        // second blur, and choke 100 sends it all to the first.
        int shadowRatio = (effect.GetChoke() * effect.GetSize() + 50) / 100;
        int invSpreadRatio = effect.GetSize() - shadowRatio;
        if (shadowRatio != 0)
        {
            // The choke part is blurred and its alpha normalised before the remaining blur, so a
            // larger choke gives a harder shadow edge.
            PixelOps.ApplyGaussianBlur(ref layerShadowCup, shadowRatio);
            PixelOps.NormalizeAlpha(ref layerShadowCup, true);
        }

        // Skipped when choke is 100, since then the whole size has gone to the first blur.
        if (invSpreadRatio != 0)
        {
            PixelOps.ApplyGaussianBlur(ref layerShadowCup, invSpreadRatio);
        }

        // The contour step always runs; UseContour is handed to it as a flag rather than used to
        // skip it.
        PixelOps.ApplyContour(ref layerShadowCup, effect.GetContourTable(), effect.UseContour(), true);
        // Noise is added only for a positive amount, at the shadow's document origin: ChannelX
        // slot 0 plus left, and ChannelWidth slot 0, which SetChannelBounds filled with the
        // vertical offset, plus top.
        if (effect.GetNoiseAmount() > 0)
        {
            PixelOps.ApplyKernelFilter(ref layerShadowCup, effect.GetNoiseAmount(), psdContainer.GetChannelX()[0] + options.GetLeft(),
                psdContainer.GetChannelWidth()[0] + options.GetTop(), psdContainer);
        }

        // The finished pixels are stored in channel rows slot 0, reinterpreted back to int[]
        // without copying.
        psdContainer.GetChannelRows()[0] = (int[])(object)layerShadowCup.GetPixels();
        // Shifting by minus size covers the added margin, and the offsets move the shadow away
        // from the light. For example left 10, top 20, size 7 and offsets (0, 3) give origin (3,
        // 16) with width 114.
        psdShadowRect = new Rectangle(
            -effect.GetSize() + tempOffsetX + options.GetLeft(),
            -effect.GetSize() + tempOffsetY + options.GetTop(), width, height);

        return new Pair5<int[], Rectangle>(ArrayHelper.CloneInts((int[])(object)layerShadowCup.GetPixels()), psdShadowRect);
    }

    /// <inheritdoc />
    public void Reset()
    {
        string name;
        // Walks the children of the descriptor kept by the constructor and updates each one whose
        // header string matches a field's key; a child with any other key is left as is, and a key
        // with no child is not added.
        foreach (var shadowItem in descriptor.GetChildren())
        {
            name = shadowItem.GetHeader().GetString2();
            // These keys are the ones ReadDescriptor matches, so a value read at construction goes
            // back to the same child.
            if (name == ResourceStrings2.GetString(-923792821))
            {
                ((ExtensionBlock)shadowItem).SetEnabled(isDirty);
            }
            else if (name == ResourceStrings2.GetString(-923792866))
            {
                ((ParameterRecord)shadowItem).SetWidth(GetAngle());
            }
            else if (name == ResourceStrings2.GetString(-923792413))
            {
                ((ParameterRecord)shadowItem).SetWidth(GetDistance());
            }
            else if (name == ResourceStrings2.GetString(-923792408))
            {
                ((ParameterRecord)shadowItem).SetWidth(GetChoke());
            }
            else if (name == ResourceStrings2.GetString(-923792387))
            {
                ((ParameterRecord)shadowItem).SetWidth(GetSize());
            }
            else if (name == ResourceStrings2.GetString(-923792446))
            {
                ((ParameterRecord)shadowItem).SetWidth(GetNoiseAmount());
            }
            else if (name == ResourceStrings2.GetString(-923674997))
            {
                ((ExtensionBlock)shadowItem).SetEnabled(UseContour());
            }
            else if (name == ResourceStrings2.GetString(-923792887))
            {
                ((ExtensionBlock)shadowItem).SetEnabled(UseGlobalLight());
            }
            else if (name == ResourceStrings2.GetString(-923792479))
            {
                ((ExtensionBlock)shadowItem).SetEnabled(IsLayerKnockout());
            }
            else if (name == ResourceStrings2.GetString(-923792833))
            {
                ((DualStringLayer)shadowItem).set_Caption(new CadName(PsdDescriptorMapper.GetColorSpaceName(GetLayout())));
            }
            else if (name == ResourceStrings2.GetString(-923671110))
            {
                // The colour block is expected to have ScaleRecord children for red, green and
                // blue at positions 0, 1 and 2; the colour's alpha is not written.
                PsdResourceBlock colorBlock = (PsdResourceBlock)shadowItem;
                ((ScaleRecord)colorBlock.GetChildren()[0]).SetScale(shadowColor.R);
                ((ScaleRecord)colorBlock.GetChildren()[1]).SetScale(shadowColor.G);
                ((ScaleRecord)colorBlock.GetChildren()[2]).SetScale(shadowColor.B);
            }
            else if (name == ResourceStrings2.GetString(-923792663))
            {
                ((ParameterRecord)shadowItem).SetWidth(opacity / 255.0 * 100);
            }
        }
    }

    /// <summary>
    /// Builds a new descriptor group with default drop shadow settings, in the child layout that
    /// ReadDescriptor and Reset work with.
    /// </summary>
    internal static PsdResourceBlock CreateDefaultGroup()
    {
        // The array has exactly fifteen slots and each of them is filled once below; adding a
        // child means raising this size.
        ContainerSegment[] dropShadowDefaultPath = new ContainerSegment[15];
        // This is the key ReadDescriptor stores through SetIsDirty and Reset writes back from the
        // same field.
        ExtensionBlock enabledItem = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792821)));
        enabledItem.SetEnabled(true);
        dropShadowDefaultPath[0] = enabledItem;
        ExtensionBlock secondItem = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792816)));
        secondItem.SetEnabled(true);
        dropShadowDefaultPath[1] = secondItem;
        ExtensionBlock thirdItem = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792862)));
        thirdItem.SetEnabled(true);
        dropShadowDefaultPath[2] = thirdItem;
        // The default blend mode is Normal, stored through the same colour space name mapping that
        // Reset uses.
        dropShadowDefaultPath[3] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792833)), new CadName(ResourceStrings2.GetString(-923792892)),
            new CadName(PsdDescriptorMapper.GetColorSpaceName(ArgbColor4.Normal)));
        // The default shadow colour is black.
        dropShadowDefaultPath[4] = PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0);
        ParameterRecord opacityItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
        opacityItem.SetCurve(MeasureUnit.Percent);
        // 100 percent becomes opacity byte 255 when read, since 100 * 2.55 + 0.5 = 255.5 truncates
        // to 255.
        opacityItem.SetWidth(100);
        dropShadowDefaultPath[5] = opacityItem;
        ExtensionBlock globalLightItem = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792887)));
        globalLightItem.SetEnabled(true);
        dropShadowDefaultPath[6] = globalLightItem;
        ParameterRecord angleItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792866)));
        angleItem.SetCurve(MeasureUnit.Angle);
        // Default angle 90 and distance 3 put the shadow 3 pixels down with no horizontal shift.
        angleItem.SetWidth(90);
        dropShadowDefaultPath[7] = angleItem;
        ParameterRecord distanceItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792413)));
        distanceItem.SetCurve(MeasureUnit.Pixels);
        distanceItem.SetWidth(3);
        dropShadowDefaultPath[8] = distanceItem;
        ParameterRecord chokeItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792408)));
        chokeItem.SetCurve(MeasureUnit.Pixels);
        chokeItem.SetWidth(0);
        dropShadowDefaultPath[9] = chokeItem;
        ParameterRecord sizeItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792387)));
        sizeItem.SetCurve(MeasureUnit.Pixels);
        // Default size 7 with choke 0 sends all seven pixels to the second blur in RenderShadow.
        sizeItem.SetWidth(7);
        dropShadowDefaultPath[10] = sizeItem;
        ParameterRecord noiseItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792446)));
        noiseItem.SetCurve(MeasureUnit.Percent);
        noiseItem.SetWidth(0);
        dropShadowDefaultPath[11] = noiseItem;
        ExtensionBlock contourItem = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923674997)));
        contourItem.SetEnabled(false);
        dropShadowDefaultPath[12] = contourItem;
        // A gradient child under the key that ReadDescriptor parses into the contour table.
        dropShadowDefaultPath[13] = PixelOps.CreateGradientPaint(ResourceStrings2.GetString(-923792668));
        ExtensionBlock knockoutItem = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792479)));
        knockoutItem.SetEnabled(true);
        dropShadowDefaultPath[14] = knockoutItem;

        // The fifteen children are wrapped in one group under the drop shadow's own key.
        PsdResourceBlock group = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923792425)), CadName.CreateDefault(), string.Empty, dropShadowDefaultPath);
        return group;
    }

    /// <summary>
    /// Stores the shadow bounds in slot 0, relative to the layer's origin: ChannelX holds left,
    /// ChannelWidth holds top, ChannelY holds left plus width and ChannelHeight holds top plus
    /// height. For example size 7, offsets (0, 3) and a 114 by 64 canvas give -7, -4, 107 and 60.
    /// </summary>
    private void SetChannelBounds(DropShadowEffect shadow, PsdLayer container, int width, int height, int offsetX, int offsetY)
    {
        int en = 0;
        container.GetChannelX()[en] = -shadow.GetSize() + offsetX;
        container.GetChannelWidth()[en] = -shadow.GetSize() + offsetY;
        container.GetChannelY()[en] = container.GetChannelX()[en] + width;
        container.GetChannelHeight()[en] = container.GetChannelWidth()[en] + height;
        // Slot 0 also carries the blend mode and the opacity byte, next to the bounds.
        container.GetChannelImages()[en] = shadow.GetLayout();
        container.GetChannelKinds()[en] = shadow.GetFlags();
    }

    /// <summary>
    /// Sets shadow effects data list
    /// </summary>
    private void ReadDescriptor(PsdResourceBlock psdPath)
    {
        ContainerSegment docItem;
        int i;
        int j;
        // Children are matched by header string; unknown keys are skipped, and when a key appears
        // twice the later child wins.
        for (j = 0; j < psdPath.GetChildren().Length; j++)
        {
            docItem = psdPath.GetChildren()[j];
            if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792833)))
            {
                DualStringLayer angleTemp = (DualStringLayer)docItem;
                SetLayout(PsdDescriptorMapper.GetColorSpaceId(angleTemp));
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923671110)))
            {
                PsdResourceBlock color = (PsdResourceBlock)docItem;
                SetShadowColor(PsdDescriptorMapper.ReadColorDescriptor(color));
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792663)))
            {
                ParameterRecord opacityValue = (ParameterRecord)docItem;
                // The descriptor holds a percentage, converted to 0-255 and rounded by adding 0.5
                // before the truncating cast: 75 gives 191.75, stored as 191.
                SetFlags((byte)(opacityValue.GetWidth() * 2.55 + 0.5));
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792866)))
            {
                ParameterRecord localLightingAngle = (ParameterRecord)docItem;
                // The cast truncates any fractional part toward zero; distance, choke, size and
                // noise below are converted the same way.
                SetAngle((int)localLightingAngle.GetWidth());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792413)))
            {
                ParameterRecord distanceValue = (ParameterRecord)docItem;
                SetDistance((int)distanceValue.GetWidth());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792408)))
            {
                ParameterRecord blurValue = (ParameterRecord)docItem;
                SetChoke((int)blurValue.GetWidth());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792387)))
            {
                ParameterRecord spreadValue = (ParameterRecord)docItem;
                SetSize((int)spreadValue.GetWidth());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792446)))
            {
                ParameterRecord chokeValue = (ParameterRecord)docItem;
                SetNoiseAmount((int)chokeValue.GetWidth());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923674997)))
            {
                ExtensionBlock global = (ExtensionBlock)docItem;
                SetUseContour(global.GetEnabled());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792887)))
            {
                ExtensionBlock global = (ExtensionBlock)docItem;
                SetUseGlobalLight(global.GetEnabled());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792821)))
            {
                ExtensionBlock value = (ExtensionBlock)docItem;
                SetIsDirty(value.GetEnabled());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792479)))
            {
                ExtensionBlock aliased = (ExtensionBlock)docItem;
                SetLayerKnockout(aliased.GetEnabled());
            }
            else if (docItem.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792668)))
            {
                // Inside the contour child, every child whose key matches the curve list is parsed
                // into point tables; each such child refills the contour table again.
                ContainerSegment[] items = ((PsdResourceBlock)docItem).GetChildren();
                int itemCount = items.Length;
                // Each table holds up to 256 points, one per possible contour input value.
                byte[] r = new byte[256], g = new byte[256], b = new byte[256];
                int index = 0;
                for (i = 0; i < itemCount; i++)
                {
                    if (items[i].GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923666769)))
                    {
                        EntityGroup3 colorValues = (EntityGroup3)items[i];
                        index = 0;
                        // At most 256 entries are looked at, since the point tables are only 256
                        // long.
                        for (int count = Math.Min(colorValues.GetChildren().Length, r.Length), n = 0; n < count; n++)
                        {
                            // Matched points are stored packed at index, so an entry that is not
                            // a point leaves no slot.
                            r[index] = g[index] = b[index] = 0;
                            if (colorValues.GetChildren()[n] is PsdResourceBlock tdSys)
                            {
                                // Only groups whose nested type string matches count as points;
                                // other entries leave index unchanged.
                                if (tdSys.GetNestedData().GetString2().Equals(ResourceStrings2.GetString(-923792099)))
                                {
                                    ContainerSegment[] values = tdSys.GetChildren();
                                    for (int valueCount = values.Length, k = 0; k < valueCount; k++)
                                    {
                                        ContainerSegment gt = values[k];
                                        if (gt.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923675002)))
                                        {
                                            ScaleRecord real = (ScaleRecord)gt;
                                            r[index] = (byte)real.GetScale();
                                        }
                                        else if (gt.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792783)))
                                        {
                                            ScaleRecord real = (ScaleRecord)gt;
                                            g[index] = (byte)real.GetScale();
                                        }
                                        else if (gt.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923791646)))
                                        {
                                            ExtensionBlock bln = (ExtensionBlock)gt;
                                            // The flag is inverted when stored: an enabled flag
                                            // gives 0, a disabled one gives 1.
                                            b[index] = (byte)(bln.GetEnabled() ? 0 : 1);
                                        }
                                    }
                                    // Advances once per matched point, so after the loop index is
                                    // the number of points found.
                                    index++;
                                }
                            }
                        }

                        // The current table is passed by reference together with the point count
                        // and stored back, so FillCurveTable's result replaces the contour.
                        byte[] contour = GetContourTable();
                        CurveInterpolator3.FillCurveTable(ref contour, index, r, g, b);
                        SetContourTable(contour);
                    }
                }
            }
        }
    }

    internal static readonly double[,] KernelTable;
    private ArgbColor4 blendMode;
    private Color shadowColor;
    private Color secondaryColor;
    /// <summary>
    /// Kept as 0-255; the descriptor stores a percentage, converted in ReadDescriptor and back in
    /// Reset.
    /// </summary>
    private byte opacity;
    /// <summary>
    /// Starts true, and keeps that value unless the descriptor holds the key that
    /// CreateDefaultGroup stores first.
    /// </summary>
    private bool isDirty = true;
    private int angle;
    private bool useGlobalLight;
    private int distance;
    private int choke;
    private int size;
    /// <summary>
    /// Filled from the descriptor's contour curve and passed to the contour step of RenderShadow.
    /// </summary>
    private byte[] contourTable = new byte[256];
    private bool useContour;
    /// <summary>
    /// Defaults to true, matching the knockout flag CreateDefaultGroup writes.
    /// </summary>
    private bool layerKnockout = true;
    private int noiseAmount;
    /// <summary>
    /// Kept from the constructor so that Reset can write current values back into the same child
    /// objects.
    /// </summary>
    private PsdResourceBlock descriptor;
    private bool isVisible;
    private bool isEnabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="DropShadowEffect"/> class.
    /// </summary>
    public DropShadowEffect(ContainerSegment effectItem)
    {
        // Field initialisers have already run, so defaults stand for any key the descriptor lacks;
        // a segment that is not a PsdResourceBlock makes this cast throw InvalidCastException.
        descriptor = (PsdResourceBlock)effectItem;
        ReadDescriptor(descriptor);
    }
}
