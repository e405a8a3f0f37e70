/*
 * Holds drop-shadow settings for an image layer, renders the shadow, and keeps the settings in
 * step with a descriptor record. The constructor keeps the given NamedGroupRecord and copies its
 * child values into fields through ReadDescriptor, and Flush writes the fields back into those
 * same children, matched by key. RenderTile calls RenderTileAsync to build a padded, blurred
 * shadow bitmap and its rectangle, then blends it over the part of the tile it overlaps.
 * RenderTileAsync takes its settings from the DropShadow effect found in layerData, not from this
 * instance, and writes geometry and pixels into slot 0 of several layerData arrays.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Label]
internal sealed class DropShadowEffect : IBitmapRenderer
{
    private NamedGroupRecord descriptor;

    public DropShadowEffect(WmfObjectBase source)
    {
        // Any record other than a NamedGroupRecord fails this cast with InvalidCastException.
        this.descriptor = (NamedGroupRecord)source;
        this.ReadDescriptor(this.descriptor);
    }

    /// <summary>
    /// Shares its descriptor key with the first flag in CreateDefaultEffectGroup, and stays true
    /// when the descriptor lacks that key.
    /// </summary>
    private bool useAntialias = true;

    public bool GetUseAntialias()
    {
        return this.useAntialias;
    }

    public void SetUseAntialias(bool a)
    {
        this.useAntialias = a;
    }

    private BlendMode quality;

    /// <summary>
    /// Blend mode, read from and written to the descriptor as a mode name through
    /// PsdDescriptorWriter.
    /// </summary>
    public BlendMode GetQuality()
    {
        return this.quality;
    }

    public void SetQuality(BlendMode a)
    {
        this.quality = a;
    }

    private Color shadowColor;

    public Color GetShadowColor()
    {
        return this.shadowColor;
    }

    public void SetShadowColor(Color a)
    {
        this.shadowColor = a;
    }

    private Color contourColor;

    public Color GetContourColor()
    {
        return this.contourColor;
    }

    public void SetContourColor(Color a)
    {
        this.contourColor = a;
    }

    /// <summary>
    /// Alpha from 0 to 255, while the descriptor stores a percentage. ReadDescriptor converts one
    /// way and Flush the other, so a round trip can drift: 75% becomes 191 and is written back as
    /// about 74.9%.
    /// </summary>
    private byte opacity;

    public byte GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(byte a)
    {
        this.opacity = a;
    }

    /// <summary>
    /// Degrees; RenderTileAsync ignores it when the global-light flag is set.
    /// </summary>
    private int angle;

    public int GetAngle()
    {
        return this.angle;
    }

    public void SetAngle(int a)
    {
        this.angle = a;
    }

    private bool useGlobalLight;

    public bool GetUseGlobalLight()
    {
        return this.useGlobalLight;
    }

    public void SetUseGlobalLight(bool a)
    {
        this.useGlobalLight = a;
    }

    private int distance;

    public int GetDistance()
    {
        return this.distance;
    }

    public void SetDistance(int a)
    {
        this.distance = a;
    }

    /// <summary>
    /// Percentage of size spent on the first blur, which Spread follows; the rest of size goes to a
    /// second blur.
    /// </summary>
    private int spread;

    public int GetSpread()
    {
        return this.spread;
    }

    public void SetSpread(int a)
    {
        this.spread = a;
    }

    /// <summary>
    /// Pixels of padding added on every side of the shadow bitmap, and also the sum of the two blur
    /// amounts in RenderTileAsync.
    /// </summary>
    private int size;

    public int GetSize()
    {
        return this.size;
    }

    public void SetSize(int a)
    {
        this.size = a;
    }

    /// <summary>
    /// 256-entry lookup that ReadDescriptor rebuilds from the contour curve and RenderTileAsync
    /// passes to ApplyContour.
    /// </summary>
    private byte[] contourTable = new byte[256];

    public byte[] GetContourTable()
    {
        return this.contourTable;
    }

    public void SetContourTable(byte[] a)
    {
        this.contourTable = a;
    }

    private bool antiAliased = false;

    public bool GetAntiAliased()
    {
        return this.antiAliased;
    }

    public void SetAntiAliased(bool a)
    {
        this.antiAliased = a;
    }

    private int noise = 0;

    public int GetNoise()
    {
        return this.noise;
    }

    public void SetNoise(int a)
    {
        this.noise = a;
    }

    private bool knockOut = true;

    public bool GetKnockOut()
    {
        return this.knockOut;
    }

    public void SetKnockOut(bool a)
    {
        this.knockOut = a;
    }

    private bool interpolate = false;

    public bool GetInterpolate() => this.interpolate;

    public void SetInterpolate(bool a) => this.interpolate = a;

    private bool smooth = false;

    public bool GetSmooth() => this.smooth;

    public void SetSmooth(bool a) => this.smooth = a;

    public LayerEffect GetTag() => LayerEffect.DropShadow;

    internal static readonly double[,] BicubicCoefficients = new double[,] {
        { -0.5, 1.5, -1.5, 0.5 },
        { 1, -2.5, 2, -0.5 },
        { -0.5, 0, 0.5, 0 },
        { 0, 1, 0, 0 }
    };

    public Pair2<int[], Rectangle> RenderTile(int[] pixels, PsdLayer2 layerData, Rectangle bounds, Point origin, Point offset, PsdLayer layer)
    {
        // The shadow rectangle may extend past bounds, so only the intersection is extracted and
        // blended.
        Pair2<int[], Rectangle> shadow = this.RenderTileAsync(pixels, layerData, bounds, origin, offset, layer);

        Rectangle overlap = Rectangle.Intersect(shadow.GetSecond(), bounds);

        int[] region = PixelBlender2.ExtractRegion(pixels, bounds, overlap);

        PixelBlender2.BlendWithMask(shadow.GetFirst(), shadow.GetSecond(), region, overlap, layer.GetCompressionMethod(), layer.GetChannelDepthFlags());
        // Returns the full shadow pair, not only the overlapping part.
        return shadow;
    }

    public Pair2<int[], Rectangle> RenderTileAsync(int[] pixels, PsdLayer2 layerData, Rectangle bounds, Point origin, Point offset, PsdLayer layer)
    {
        // Settings come from the DropShadow effect registered on layerData. If there is none, this
        // throws PsdImageException, and an effect of another type fails the cast below.
        IBitmapRenderer renderer = layerData.FindEffect(LayerEffect.DropShadow);

        if (renderer == null)
        {
            throw new PsdImageException(StringTable.GetString(1522721246));
        }

        DropShadowEffect effect = (DropShadowEffect)renderer;

        BitmapBuffer layerBitmap;

        BitmapBuffer shadowBitmap;

        int width;

        int height;

        int index;

        uint[] shadowPixels;

        // Opacity becomes the alpha of the shadow color.
        Color color = Color.FromArgb((int)effect.GetOpacity(), effect.GetShadowColor());

        layerBitmap = new BitmapBuffer();

        shadowBitmap = new BitmapBuffer();

        int lightAngle;

        if (effect.GetUseGlobalLight())
        {
            // Global light uses the rotation angle of the layer's container, which must be a
            // PsdImage2.
            lightAngle = ((PsdImage2)layer.Container).GetRotationAngle();
        }
        else
        {
            lightAngle = effect.GetAngle();
        }

        // Floor(x + 0.5) rounds half up. With distance 3, angle 90 gives offsets (0, 3), angle 0
        // gives (-3, 0) and angle 180 gives (3, 0).
        int offsetX = -(int)System.Math.Floor(effect.GetDistance() * System.Math.Cos(Math.PI * (lightAngle / 180.0)) + 0.5);

        int offsetY = (int)System.Math.Floor(effect.GetDistance() * System.Math.Sin(Math.PI * (lightAngle / 180.0)) + 0.5);

        // Padding by size on each side: a 100 x 50 layer with size 7 gives a 114 x 64 shadow
        // bitmap.
        width = layer.Width + effect.GetSize() * 2;

        height = layer.Height + effect.GetSize() * 2;

        // Records the shadow's edges, blend mode and opacity in slot 0 of the layerData arrays.
        this.SetChannelGeometry(effect, layerData, width, height, offsetX, offsetY);

        shadowPixels = new uint[width * height];

        int[] layerPixels;

        int innerBlur;

        uint fill = (uint)color.ToArgb();

        // Slot 0 of these two arrays receives the padded width and height.
        layerData.GetChannelDepths()[0] = width;

        layerData.GetChannelCompression()[0] = height;

        // Every pixel starts as the shadow color, with the opacity as its alpha.
        for (index = 0; index < shadowPixels.Length; index++)
        {
            shadowPixels[index] = fill;
        }

        layerBitmap.SetWidth(layer.Width);

        layerBitmap.SetHeight(layer.Height);

        // The copy is limited to the part of the layer rectangle that lies inside bounds.
        Rectangle layerArea = Rectangle.Intersect(new Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height), bounds);

        layerPixels = new int[layer.Width * layer.Height];

        PixelBlender2.CopyRectangle(layerPixels, layerArea, pixels, bounds);

        // The cast through object lets the runtime treat the int[] as a uint[] without copying it.
        layerBitmap.SetPixelData((uint[])(object)layerPixels);

        shadowBitmap.SetWidth(width);

        shadowBitmap.SetHeight(height);

        shadowBitmap.SetPixelData(shadowPixels);

        // With size 0 the two bitmaps are the same size, so the layer goes at the origin;
        // otherwise it is placed at (size, size), centred in the padding. The color step runs
        // before the blit in the first branch and after it in the second.
        if (effect.GetSize() == 0)
        {
            PsdEntryFactory.MakeTransparent(ref shadowBitmap, color);

            PsdEntryFactory.Blit(ref shadowBitmap, layerBitmap);
        }
        else
        {
            PsdEntryFactory.BlitAt(ref shadowBitmap, layerBitmap, effect.GetSize(), effect.GetSize());

            PsdEntryFactory.ClearColor(ref shadowBitmap, color);
        }

        // Spread percent of size, rounded by integer arithmetic, and innerBlur takes the rest, so
        // the two always sum to size. Spread 25 with size 7 gives (175 + 50) / 100 = 2, leaving 5.
        int spreadBlur = (effect.GetSpread() * effect.GetSize() + 50) / 100;

        innerBlur = effect.GetSize() - spreadBlur;

        // A zero amount skips its blur step; with spread 100, only the first blur and Spread run.
        if (spreadBlur != 0)
        {
            PsdEntryFactory.GaussianBlur(ref shadowBitmap, spreadBlur);

            PsdEntryFactory.Spread(ref shadowBitmap, true);
        }

        if (innerBlur != 0)
        {
            PsdEntryFactory.GaussianBlur(ref shadowBitmap, innerBlur);
        }

        PsdEntryFactory.ApplyContour(ref shadowBitmap, effect.GetContourTable(), effect.GetAntiAliased(), true);

        if (effect.GetNoise() > 0)
        {
            // Noise is positioned from the shadow's left and top in slot 0, shifted by the layer
            // position.
            PsdEntryFactory.AddNoise(ref shadowBitmap, effect.GetNoise(), layerData.GetChannelOffsetsX()[0] + layer.GetLeft(), layerData.GetChannelWidths()[0] + layer.GetTop(), layerData);
        }

        // The bitmap's own array is stored in layerData, while the returned array comes from
        // ArrayHelper2.CloneInt32s.
        layerData.GetChannelRowLengths()[0] = (int[])(object)shadowBitmap.GetPixelData();

        // Placed at the layer position minus size plus the light offset: a layer at (10, 20) with
        // size 7 and offset (0, 3) gives (3, 16).
        return new Pair2<int[], Rectangle>(ArrayHelper2.CloneInt32s((int[])(object)shadowBitmap.GetPixelData()), new Rectangle(-effect.GetSize() + offsetX + layer.GetLeft(), -effect.GetSize() + offsetY + layer.GetTop(), width, height));
    }

    public void Flush()
    {
        string key;

        // Children whose key is null are skipped, and children with keys not listed below are left
        // untouched.
        foreach (WmfObjectBase item in this.descriptor.GetChildren())
        {
            key = item.GetHandler().GetText();

            if (key == null)
            {
                continue;
            }

            // Each known key assumes a fixed record type, so a child of another type fails its
            // cast.
            if (key == StringTable.GetString(1522722028))
            {
                ((FillStyleRecord)item).SetFlag(this.useAntialias);
            }
            else if (key == StringTable.GetString(1522721939))
            {
                ((NumberProperty)item).SetOffset(this.GetAngle());
            }
            else if (key == StringTable.GetString(1522721924))
            {
                ((NumberProperty)item).SetOffset(this.GetDistance());
            }
            else if (key == StringTable.GetString(1522721929))
            {
                ((NumberProperty)item).SetOffset(this.GetSpread());
            }
            else if (key == StringTable.GetString(1522727203))
            {
                // Expects at least three EmfPlusDoubleRecord children holding R, G and B in that
                // order.
                NamedGroupRecord colorGroup = (NamedGroupRecord)item;
                ((EmfPlusDoubleRecord)colorGroup.GetChildren()[0]).SetWeight(this.shadowColor.R);
                ((EmfPlusDoubleRecord)colorGroup.GetChildren()[1]).SetWeight(this.shadowColor.G);
                ((EmfPlusDoubleRecord)colorGroup.GetChildren()[2]).SetWeight(this.shadowColor.B);
            }
            else if (key == StringTable.GetString(1522722674))
            {
                ((NumberProperty)item).SetOffset(this.GetSize());
            }
            else if (key == StringTable.GetString(1522722663))
            {
                ((NumberProperty)item).SetOffset(this.GetNoise());
            }
            else if (key == StringTable.GetString(1522714686))
            {
                ((FillStyleRecord)item).SetFlag(this.GetAntiAliased());
            }
            else if (key == StringTable.GetString(1522721966))
            {
                ((FillStyleRecord)item).SetFlag(this.GetUseGlobalLight());
            }
            else if (key == StringTable.GetString(1522721968))
            {
                ((DualChildRecord)item).SetRightChild(new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(this.GetQuality())));
            }
            else if (key == StringTable.GetString(1522722190))
            {
                ((NumberProperty)item).SetOffset(this.opacity / 255d * 100d);
            }
            else if (key == StringTable.GetString(1522722630))
            {
                ((FillStyleRecord)item).SetFlag(this.GetKnockOut());
            }
        }
    }

    internal static NamedGroupRecord CreateDefaultEffectGroup()
    {
        // Builds fifteen children in a fixed order. Read back through ReadDescriptor, they give
        // opacity 255, distance 3, size 7 and spread 0, plus an angle of 90 that RenderTileAsync
        // overrides because global light is also on.
        WmfObjectBase[] items = new WmfObjectBase[15];

        FillStyleRecord enabled = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722028)));
        enabled.SetFlag(true);
        items[0] = enabled;

        FillStyleRecord secondFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722001)));
        secondFlag.SetFlag(true);
        items[1] = secondFlag;

        FillStyleRecord thirdFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721991)));
        thirdFlag.SetFlag(true);
        items[2] = thirdFlag;

        items[3] = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522721968)), new PrefixedValue(StringTable.GetString(1522721957)), new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(BlendMode.Normal)));

        items[4] = PsdDescriptorWriter.CreateRgbRecord(0, 0, 0);

        NumberProperty opacityValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
        opacityValue.SetMode(LengthUnit.Percent);
        opacityValue.SetOffset(100d);
        items[5] = opacityValue;

        FillStyleRecord globalLight = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721966)));
        globalLight.SetFlag(true);
        items[6] = globalLight;

        NumberProperty angleValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721939)));
        angleValue.SetMode(LengthUnit.Angle);
        angleValue.SetOffset(90d);
        items[7] = angleValue;

        NumberProperty distanceValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721924)));
        distanceValue.SetMode(LengthUnit.Pixels);
        distanceValue.SetOffset(3d);
        items[8] = distanceValue;

        NumberProperty spreadValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721929)));
        spreadValue.SetMode(LengthUnit.Pixels);
        spreadValue.SetOffset(0d);
        items[9] = spreadValue;

        NumberProperty sizeValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722674)));
        sizeValue.SetMode(LengthUnit.Pixels);
        sizeValue.SetOffset(7d);
        items[10] = sizeValue;

        NumberProperty noiseValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722663)));
        noiseValue.SetMode(LengthUnit.Percent);
        noiseValue.SetOffset(0d);
        items[11] = noiseValue;

        FillStyleRecord antiAliasedFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522714686)));
        antiAliasedFlag.SetFlag(false);
        items[12] = antiAliasedFlag;

        items[13] = PsdEntryFactory.CreateContourRecord(StringTable.GetString(1522722181));

        FillStyleRecord knockOutFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722630)));
        knockOutFlag.SetFlag(true);
        items[14] = knockOutFlag;

        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522722664)), PrefixedValue.CreateEmpty(), string.Empty, items);
    }

    private void SetChannelGeometry(DropShadowEffect effect, PsdLayer2 layerData, int width, int height, int offsetX, int offsetY)
    {
        // Slot 0 receives the shadow's left, top, right and bottom relative to the layer, in the
        // arrays named OffsetsX, Widths, OffsetsY and Heights, in that order. Size 7, offset (0,
        // 3) and a 114 x 64 bitmap give -7, -4, 107 and 60.
        int index = 0;
        layerData.GetChannelOffsetsX()[index] = -effect.GetSize() + offsetX;
        layerData.GetChannelWidths()[index] = -effect.GetSize() + offsetY;
        layerData.GetChannelOffsetsY()[index] = layerData.GetChannelOffsetsX()[index] + width;
        layerData.GetChannelHeights()[index] = layerData.GetChannelWidths()[index] + height;
        layerData.GetChannelBounds()[index] = effect.GetQuality();
        layerData.GetChannelAlphas()[index] = effect.GetOpacity();
    }

    private void ReadDescriptor(NamedGroupRecord group)
    {
        // Keys are compared by calling Equals on the key itself, so a child whose key is null
        // throws NullReferenceException, unlike in Flush, which skips it; unmatched keys are
        // ignored.
        for (int i = 0; i < group.GetChildren().Length; i++)
        {
            WmfObjectBase item = group.GetChildren()[i];
            string key = item.GetHandler().GetText();

            if (key.Equals(StringTable.GetString(1522721968)))
            {
                this.SetQuality(PsdDescriptorWriter.GetBlendModeKey((DualChildRecord)item));
            }
            else if (key.Equals(StringTable.GetString(1522727203)))
            {
                this.SetShadowColor(PsdDescriptorWriter.ParseColor((NamedGroupRecord)item));
            }
            else if (key.Equals(StringTable.GetString(1522722190)))
            {
                NumberProperty value = (NumberProperty)item;
                // Converts a percentage to a byte with rounding: 100 gives 255, and 75 gives 191.
                this.SetOpacity((byte)(value.GetOffset() * 2.55 + 0.5));
            }
            else if (key.Equals(StringTable.GetString(1522721939)))
            {
                // The cast truncates toward zero, so 37.9 becomes 37.
                this.SetAngle((int)((NumberProperty)item).GetOffset());
            }
            else if (key.Equals(StringTable.GetString(1522721924)))
            {
                this.SetDistance((int)((NumberProperty)item).GetOffset());
            }
            else if (key.Equals(StringTable.GetString(1522721929)))
            {
                this.SetSpread((int)((NumberProperty)item).GetOffset());
            }
            else if (key.Equals(StringTable.GetString(1522722674)))
            {
                this.SetSize((int)((NumberProperty)item).GetOffset());
            }
            else if (key.Equals(StringTable.GetString(1522722663)))
            {
                this.SetNoise((int)((NumberProperty)item).GetOffset());
            }
            else if (key.Equals(StringTable.GetString(1522714686)))
            {
                this.SetAntiAliased(((FillStyleRecord)item).GetFlag());
            }
            else if (key.Equals(StringTable.GetString(1522721966)))
            {
                this.SetUseGlobalLight(((FillStyleRecord)item).GetFlag());
            }
            else if (key.Equals(StringTable.GetString(1522722028)))
            {
                this.SetUseAntialias(((FillStyleRecord)item).GetFlag());
            }
            else if (key.Equals(StringTable.GetString(1522722630)))
            {
                this.SetKnockOut(((FillStyleRecord)item).GetFlag());
            }
            else if (key.Equals(StringTable.GetString(1522722181)))
            {
                // Each curve child rebuilds the contour table from its points, taking at most 256
                // entries per curve.
                WmfObjectBase[] curveItems = ((NamedGroupRecord)item).GetChildren();
                int curveCount = curveItems.Length;
                byte[] inputs = new byte[256];
                byte[] outputs = new byte[256];
                byte[] corners = new byte[256];
                int pointCount = 0;

                for (int j = 0; j < curveCount; j++)
                {
                    if (curveItems[j].GetHandler().GetText().Equals(StringTable.GetString(1522722865)))
                    {
                        ChildContainerRecord curve = (ChildContainerRecord)curveItems[j];
                        pointCount = 0;

                        // The cap keeps pointCount within the 256-byte arrays.
                        for (int k = 0, pointTotal = Math.Min(curve.Children.Length, inputs.Length); k < pointTotal; k++)
                        {
                            // Slots are cleared first. An entry that is not a point leaves
                            // pointCount unchanged, so the next point reuses the cleared slot.
                            inputs[pointCount] = 0;
                            outputs[pointCount] = 0;
                            corners[pointCount] = 0;

                            object entry = curve.Children[k];
                            NamedGroupRecord point = entry as NamedGroupRecord;

                            if (point != null && point.PrimaryData().GetText().Equals(StringTable.GetString(1522721170)))
                            {
                                WmfObjectBase[] fields = point.GetChildren();

                                for (int m = 0, fieldCount = fields.Length; m < fieldCount; m++)
                                {
                                    WmfObjectBase field = fields[m];
                                    string fieldKey = field.GetHandler().GetText();

                                    if (fieldKey.Equals(StringTable.GetString(1522714677)))
                                    {
                                        inputs[pointCount] = (byte)((EmfPlusDoubleRecord)field).GetWeight();
                                    }
                                    else if (fieldKey.Equals(StringTable.GetString(1522722038)))
                                    {
                                        outputs[pointCount] = (byte)((EmfPlusDoubleRecord)field).GetWeight();
                                    }
                                    else if (fieldKey.Equals(StringTable.GetString(1522721159)))
                                    {
                                        // The corner byte is the inverse of the flag: true gives 0
                                        // and false gives 1.
                                        corners[pointCount] = (byte)(((FillStyleRecord)field).GetFlag() ? 0 : 1);
                                    }
                                }
                                pointCount++;
                            }
                        }

                        byte[] table = this.GetContourTable();
                        // The table is passed by ref, so BuildCurveTable may replace the array;
                        // the result is stored back with SetContourTable.
                        CurveInterpolator2.BuildCurveTable(ref table, pointCount, inputs, outputs, corners);
                        this.SetContourTable(table);
                    }
                }
            }
        }
    }
}
