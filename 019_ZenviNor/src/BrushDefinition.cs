/// <summary>
/// Describes a brush as a type tag plus a pattern object, and CreateBrush turns that pair into a
/// drawable brush. Equality and hashing use the pattern's own Equals and the type's value.
/// CreateBrush switches on the type and casts the pattern to the class that type implies: solid
/// color, hatch, texture, path gradient or linear gradient. It throws ArgumentException for any
/// other type or for missing texture data. Bit flags in the pattern's header or key decide which
/// optional parts are applied: transform, blend, interpolation colors, closed flag and focus
/// scales.
/// </summary>
internal sealed class BrushDefinition : HandleHolder3 {
    /// <summary>
    /// Its concrete class must match brushType, because CreateBrush casts it directly and a
    /// mismatched pair throws InvalidCastException.
    /// </summary>
    private BrushBase pattern;

    public BrushBase Pattern()
    {
        return pattern;
    }

    public void SetPattern(BrushBase value) {
        pattern = value;
    }

    private BrushType2 brushType;

    public BrushType2 BrushType()
    {
        return brushType;
    }

    public void SetBrushType(BrushType2 value) {
        brushType = value;
    }

    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-923731255), base.ToString(), pattern, brushType);
    }

    /// <summary>
    /// object.Equals lets two null patterns count as equal.
    /// </summary>
    private bool IsEqualTo(BrushDefinition other) {
        return object.Equals(pattern, other.pattern)
            && brushType == other.brushType;
    }

    public override bool Equals(object obj) {
        if (obj == null)
            return false;
        if ((object)this == obj)
            return true;
        return obj is BrushDefinition
            && IsEqualTo((BrushDefinition)obj);
    }

    /// <summary>
    /// A null pattern contributes 0. Otherwise the pattern's hash is multiplied by 397 and XORed
    /// with the type's numeric value, covering the two fields that Equals compares.
    /// </summary>
    public override int GetHashCode() {
        return (((pattern != null)
            ? pattern.GetHashCode()
            : 0)
            * 397)
            ^ (int)(uint)brushType;
    }

    /// <summary>
    /// The kind is 8 plus the pattern's kind, so the pattern must be set before this is called.
    /// </summary>
    internal override int GetKind() {
        return 0x08 + pattern.GetKind();
    }

    /// <summary>
    /// Every branch constructs a new object, so each call returns a separate brush.
    /// </summary>
    internal DisposableResource CreateBrush() {
        BrushType2 type = BrushType();
        switch (type) {
        // The solid case only needs the wrapped color, converted to RGBA.
        case BrushType2.BrushTypeSolidColor:
            return new PathAdapter(((ValueWrapper7)Pattern())
                .Target()
                .ToRgba());
        case BrushType2.BrushTypeHatchFill:
            // For hatch, the third value is the style, and the second key's color comes before the
            // first key's in the constructor call.
            ChannelBinding hatch = (ChannelBinding)Pattern();
            return new ArcGeometry2((HatchStyle2)hatch
                .GetThirdValue(), hatch
                .GetSecondKey()
                .ToRgba(), hatch
                .GetFirstKey()
                .ToRgba());
        case BrushType2.BrushTypeTextureFill:
            CompositeKey8 texture = (CompositeKey8)Pattern();
            WrapMode2 wrapMode = (WrapMode2)texture
                .GetSecondPart();
            RasterImage3 image = null;
            AffineMatrix8 transform = new AffineMatrix8();
            // A texture without a third part is rejected with ArgumentException below.
            if (texture.GetThirdPart() != null) {
                ResourcePair resources = texture.GetThirdPart();
                // Bit 0x02 of the first part means a transform must be present, and a missing
                // first resource then throws ArgumentException. If the bit is clear, the default
                // matrix created above is kept.
                if (((uint)texture
                        .GetFirstPart() & 0x02u) > 0u) {
                    if (resources
                            .GetFirst() != null) {
                        transform = resources
                            .GetFirst()
                            .enzj();
                    } else {
                        throw new System.ArgumentException(
                            ResourceStrings2.GetString(-923731276));
                    }
                }

                // The image comes from the second resource whether or not the transform bit is
                // set.
                image = resources
                    .GetSecond()
                    .fepp()
                    .__n8d067892f4448f00fe719d4b();
            } else {
                throw new System.ArgumentException(
                    ResourceStrings2.GetString(-923731312));
            }

            // The wrap mode comes from the second part, and the transform is applied after
            // construction through SetCommands.
            RasterLayer layer = new RasterLayer(
                (Canvas2)image,
                wrapMode);
            layer.SetCommands(
                transform);
            return layer;
        case BrushType2.BrushTypePathGradient:
            LayoutRecord2 gradient = (LayoutRecord2)Pattern();
            ThrowingCounter boundary;
            PathGradientBrush pathBrush;
            boundary = gradient
                .GetExtension();
            // The boundary is either a RankedValue converted as a whole or a Snapshot2 of points.
            // Any other subtype fails the cast to Snapshot2.
            if (boundary is RankedValue) {
                pathBrush = new PathGradientBrush(((RankedValue)boundary)
                    .GetValue()
                    .cfwj());
            } else {
                Snapshot2 points = (Snapshot2)boundary;
                Offset2D[] pointArray;
                // One point is made per GetDepth entry: a depth of 4 reads segments 0 to 3 and
                // converts each to a PointF.
                pointArray = new Offset2D[points
                    .GetDepth()];
                int u;
                for (u = 0; u < pointArray.Length; u++) {
                    pointArray[u] = points
                            .GetSegments()[u]
                        .ToPointF();
                }

                pathBrush = new PathGradientBrush(pointArray);
            }

            pathBrush.SetWrapMode((WrapMode2)gradient
                .GetLayout());
            pathBrush.SetCenterColor(gradient
                .GetParent()
                .ToRgba());
            pathBrush.SetCenterPoint(gradient
                .GetStyle()
                .ToPointF());
            // Surround colors are set only when the flags are nonzero, and their number follows
            // the children array length, not the flag value.
            if (gradient
                    .GetFlags() > 0u) {
                Color2[] surroundColors;
                CmykColor3[] children = gradient
                    .GetChildren();
                int v;
                surroundColors = new Color2[children
                    .Length];
                for (v = 0; v < children.Length; v++) {
                    surroundColors[v] = children[v]
                        .ToRgba();
                }

                pathBrush.SetSurroundColors(
                    surroundColors);
            }

            // Header bit 0x02 takes the transform from the footer; otherwise a default
            // AffineMatrix8 is passed, so SetPath is called either way.
            if (((uint)gradient
                    .GetHeader() & 0x02U) > 0u) {
                pathBrush.SetPath(
                    gradient
                        .GetFooter()
                        .bbmv()
                        .enzj());
            } else {
                pathBrush.SetPath(
                    new AffineMatrix8());
            }

            // Header bit 0x04 adds interpolation colors. GetCode gives the count, and entry g of
            // the items and values becomes color g and position g; for example, a count of 3 fills
            // three colors and three positions.
            if (((uint)gradient
                    .GetHeader() & 0x04U) > 0u) {
                RecordSet2 colorBlend = (RecordSet2)gradient
                    .GetFooter()
                    .bbmx();
                SampleBuffers interpolation = new SampleBuffers(
                    (int)colorBlend
                        .GetCode());
                Color2[] blendColors;
                float[] blendPositions;
                int g;
                blendColors = new Color2[colorBlend
                    .GetCode()];
                blendPositions = new float[colorBlend
                    .GetCode()];
                for (g = 0; (long)g < (long)colorBlend.GetCode(); g++) {
                    blendColors[g] = colorBlend
                            .GetItems()[g]
                        .ToRgba();
                    blendPositions[g] = colorBlend
                        .GetValues()[g];
                }

                interpolation.SetNodeArray(
                    blendColors);
                interpolation.SetWeightArray(
                    blendPositions);
                pathBrush.SetInterpolationColors(
                    interpolation);
            }

            // Header bit 0x08 adds a blend that pairs factors from GetValues2 with positions from
            // GetValues, again sized by GetCode.
            if (((uint)gradient
                    .GetHeader() & 0x08U) > 0u) {
                SingleArrayHolder blend = (SingleArrayHolder)gradient
                    .GetFooter()
                    .bbmx();
                FloatPairBuffer blendBuffer = new FloatPairBuffer(
                    (int)blend
                        .GetCode());
                float[] factors;
                float[] positions;
                int i;
                factors = new float[blend
                    .GetCode()];
                positions = new float[blend
                    .GetCode()];
                for (i = 0; (long)i < (long)blend.GetCode(); i++) {
                    factors[i] = blend
                            .GetValues2()[i];
                    positions[i] = blend
                        .GetValues()[i];
                }

                blendBuffer.SetPrimary(
                    factors);
                blendBuffer.SetSecondary(
                    positions);
                pathBrush.SetBlend(
                    blendBuffer);
            }

            // Header bit 0x40 sets the focus scales from the footer coordinate's X and Y.
            if (((uint)gradient
                    .GetHeader() & 0x40U) > 0u) {
                Coordinate2 focus = gradient
                    .GetFooter()
                    .bbmz();
                pathBrush.SetFocusScales(new Offset2D(
                    focus
                        .GetX(),
                    focus
                        .GetY()));
            }

            return pathBrush;
        case BrushType2.BrushTypeLinearGradient: {
            ImageState2 linear;
            ShapePath lineBrush;
            linear = (ImageState2)Pattern();
            Offset2D start;
            // The gradient line runs from the bounds' location to the opposite corner. For
            // example, bounds at (10,20) sized 100 by 50 give a line from (10,20) to (110,70).
            FloatRect bounds = linear
                .GetSource()
                .__n0e5bb4363ada66b4bdbb23f0();
            start = bounds.GetLocation();
            Offset2D end = new Offset2D(
                start.GetX() + bounds.GetWidth(),
                start.GetY() + bounds.GetHeight());
            lineBrush = new ShapePath(
                start,
                end,
                linear
                    .GetExtra()
                    .ToRgba(),
                linear
                    .GetSecondary()
                    .ToRgba());
            // The pattern's flags field is used as the wrap mode.
            lineBrush.SetStyle((WrapMode2)linear
                .GetFlags());
            // Key bit 0x80 turns on SetClosed; when the bit is clear, the setting is left
            // untouched.
            if (((uint)linear
                    .GetKey() & 0x80U)
                > 0u) {
                lineBrush.SetClosed(
                    true);
            }

            // Key bit 0x02 takes the transform from the tertiary data; otherwise a default
            // AffineMatrix8 is set.
            if (((uint)linear
                    .GetKey() & 0x02U) > 0u) {
                lineBrush.SetTransform(
                    linear
                        .GetTertiary()
                        .dujv()
                        .enzj());
            } else {
                lineBrush.SetTransform(
                    new AffineMatrix8());
            }

            // Key bit 0x08 uses only the first non-null entry as the blend and then breaks out. If
            // every entry is null, no blend is set.
            if (((uint)linear
                    .GetKey() & 0x08U) > 0u) {
                FloatArrayKey[] entries;
                int w;
                entries = linear
                    .GetTertiary()
                    .dujx();
                for (w = 0; w < entries.Length; w++) {
                    if (entries[w] != null) {
                        SingleArrayHolder entry = (SingleArrayHolder)entries[w];
                        FloatPairBuffer buffer = new FloatPairBuffer(
                            (int)entry
                                .GetCode());
                        float[] factors;
                        float[] positions;
                        factors = new float[entry
                            .GetCode()];
                        positions = new float[entry
                            .GetCode()];
                        int k;
                        for (k = 0; (long)k < (long)entry.GetCode(); k++) {
                            factors[k] = entry
                                    .GetValues2()[k];
                            positions[k] = entry
                                .GetValues()[k];
                        }

                        buffer.SetPrimary(
                            factors);
                        buffer.SetSecondary(
                            positions);
                        lineBrush.SetMatrix(
                            buffer);
                        break;
                    }
                }
            }

            // Key bit 0x04 always takes entry 0 as the color set, casts it to RecordSet2 and
            // passes the result to SetClip.
            if (((uint)linear
                    .GetKey() & 0x04U) > 0u) {
                RecordSet2 colorBlend = (RecordSet2)linear
                    .GetTertiary()
                    .dujx()[0];
                SampleBuffers interpolation = new SampleBuffers(
                    (int)colorBlend
                        .GetCode());
                Color2[] colors;
                float[] weights;
                int m;
                colors = new Color2[colorBlend
                    .GetCode()];
                weights = new float[colorBlend
                    .GetCode()];
                for (m = 0; (long)m < (long)colorBlend.GetCode(); m++) {
                    colors[m] = colorBlend
                            .GetItems()[m]
                        .ToRgba();
                    weights[m] = colorBlend
                        .GetValues()[m];
                }

                interpolation.SetNodeArray(
                    colors);
                interpolation.SetWeightArray(
                    weights);
                lineBrush.SetClip(
                    interpolation);
            }

            return lineBrush;
        }
        }

        // Reached for any brush type the switch does not handle.
        throw new System.ArgumentException(
            ResourceStrings2.GetString(-923731340));
    }
}
