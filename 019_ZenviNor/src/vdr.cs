/*
 * Turns in-memory drawing objects (paths, pens, brushes, custom line caps, images, text layouts
 * and fonts) into the record objects that are later serialized, and holds two record writers and a
 * small value type. ConvertPen is the widest entry point: it fills a pen data record, converts
 * custom caps through ConvertCustomStartCap or ConvertCustomEndCap (which reuse ConvertPath), and
 * converts the pen's brush through ConvertBrush. ConvertBrush picks a type-specific converter from
 * GetBrushType, and texture brushes reach ConvertImageSource for PNG bytes. Converters set header
 * flag bits alongside each optional part they fill, and BrushDataWriter2 reads such flags back to
 * decide which optional parts to write, so flags and data must be kept in step.
 */
using System;
using System.IO;

/// <summary>
/// Converts graphics objects into metafile records.
/// </summary>
internal static class GraphicsConverter
{
    /// <summary>
    /// Copies each point into a FloatPair at the same index; a null input returns null instead of
    /// an empty array, and an empty input gives an empty array.
    /// </summary>
    internal static FloatPair[] ConvertPoints(Offset2D[] points)
    {
        if (points == null)
        {
            return null;
        }

        FloatPair[] result = new FloatPair[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = new FloatPair(points[i]);
        }

        return result;
    }

    /// <summary>
    /// Builds a path record holding the point count, the converted points, one type entry per point
    /// type byte, and bit 13 of the parent-handle field as the winding fill-mode marker; returns
    /// null for a null path.
    /// </summary>
    internal static EntityRecord3 ConvertPath(PathBuilder5 path)
    {
        if (path == null)
        {
            return null;
        }

        EntityRecord3 record = new EntityRecord3();
        // An empty path still yields a fully populated record (count 0, empty arrays, default
        // handle), so later writers never meet null arrays.
        if (path.ToPathData().GetPoints().Length == 0)
        {
            record.SetObjectFlags(0u);
            record.SetPrimaryEntries(new FloatPair[0]);
            record.SetParentHandle(default(PathKind));
            record.SetSecondaryEntries(new NibblePair2[0]);
            return record;
        }

        Offset2D[] points = path.GetPoints();
        byte[] pointTypes = path.GetPointTypes();
        // The object-flags field carries the point count, e.g. a triangle with 3 points stores 3u.
        record.SetObjectFlags((uint)points.Length);
        record.SetPrimaryEntries(ConvertPoints(points));

        // Each raw point-type byte is wrapped in its own NibblePair2 so the arrays stay
        // index-aligned with the points.
        NibblePair2[] types = new NibblePair2[pointTypes.Length];
        for (int i = 0; i < pointTypes.Length; i++)
        {
            NibblePair2 type = new NibblePair2();
            type.SetValue(pointTypes[i]);

            types[i] = type;
        }

        record.SetSecondaryEntries(types);
        // Only winding mode changes the handle: SetBit turns on bit 13 (mask 0x2000) of the
        // current value, e.g. 0 becomes 8192; other fill modes leave the handle untouched.
        if (path.GetFillMode() == PolygonFillMode.Winding)
        {
            record.SetParentHandle((PathKind)(short)SetBit((short)record.GetParentHandle(), 13, true));
        }

        return record;
    }

    /// <summary>
    /// Builds the pen record in two parts: a StyleRecord2 with the pen's values and a FillSpec
    /// header whose flag set grows with each optional or non-default value found, then attaches the
    /// converted pen brush.
    /// </summary>
    internal static PenRecord2 ConvertPen(TransformHolder pen)
    {
        // The dashed-line-offset flag is always present; every later flag is ORed onto it, so
        // repeating an OR for the same flag leaves it unchanged.
        FillSpec header = new FillSpec();
        header.SetFillStyle(PenDataFlags.PenDataDashedLineOffset);

        StyleRecord2 data = new StyleRecord2();
        // The transform is stored only when the pen's matrix is not the identity; no flag is added
        // for it here.
        if (!pen.GetScale().IsIdentity())
        {
            data.SetFill(ConvertMatrix(pen.GetScale()));
        }

        data.SetStroke((LineCapType)pen.GetCorner());
        data.SetShadow((LineCapType)pen.GetBounds());
        data.SetFont((LineJoinType)pen.GetOffset());
        data.SetOpacity(pen.GetWidth());
        data.SetAlignment((LineStyle)pen.GetInterpolation());
        data.SetLayout((LayoutInfo)pen.GetCurve());
        data.SetSpacing(pen.GetGamma());
        // A custom dash table is written only when the dash style is Custom and the table has
        // entries; its element count is stored next to the values.
        if (pen.GetInterpolation() == LineDashStyle.Custom && pen.GetTable().Length != 0)
        {
            data.SetClip(new ValueSet());
            data.GetClip().SetValues(pen.GetTable());
            data.GetClip().SetFlags((uint)pen.GetTable().Length);
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataDashedLine);
        }

        data.SetTransform((PenAlignment)pen.GetStartPoint());
        // Compound-line elements are copied with their count only when there are any; the matching
        // compound-line flag is added further down.
        if (pen.GetElements().Length != 0)
        {
            data.SetEffect(new FloatVector());
            data.GetEffect().SetValues(pen.GetElements());
            data.GetEffect().SetCount(pen.GetElements().Length);
        }

        // A custom start cap is converted from the pen's cap object and flagged both as a start
        // cap and as a custom start cap.
        if (pen.GetCorner() == LineCap3.Custom)
        {
            data.SetBorder(ConvertCustomStartCap(pen.GetGreenChannel()));
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataStartCap);
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataCustomStartCap);
        }

        if (pen.GetBounds() == LineCap3.Custom)
        {
            data.SetMargin(ConvertCustomEndCap(pen.GetRedChannel()));
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataEndCap);
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataCustomEndCap);
        }

        // A non-zero alignment read from GetStartPoint marks the pen as not centered.
        if (pen.GetStartPoint() != 0)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataNonCenter);
        }

        if (pen.GetElements().Length != 0)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataCompoundLine);
        }

        // The line-style flag covers only predefined non-solid dash styles; zero and Custom are
        // excluded because Custom is signalled by the dashed-line flag instead.
        if ((pen.GetInterpolation() != 0) &&
            (pen.GetInterpolation() != LineDashStyle.Custom))
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataLineStyle);
        }

        if (pen.GetCurve() != 0)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataDashedLineCap);
        }

        if (pen.GetBounds() != 0)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataEndCap);
        }

        if (pen.GetCorner() != 0)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataStartCap);
        }

        if (pen.GetOffset() != 0)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataJoin);
        }

        // The miter-limit flag appears only when the value differs from 10 by more than 0.001,
        // e.g. 4 sets it while 10.0005 does not.
        if (System.Math.Abs(pen.GetWidth() - 10f) > 0.001)
        {
            header.SetFillStyle(header.GetFillStyle() | PenDataFlags.PenDataMiterLimit);
        }

        // The header always uses world units, and the pen width from GetRadius goes into the
        // header rather than the data record.
        header.SetStroke(MeasurementUnit.UnitTypeWorld);

        header.SetOpacity(pen.GetRadius());
        header.SetTransform(data);

        PenRecord2 record = new PenRecord2();
        record.SetHeader(header);
        // The pen's brush goes through ConvertBrush, which throws ArgumentException for any brush
        // type it does not recognize.
        record.SetData(ConvertBrush(pen.GetPen()));

        return record;
    }

    /// <summary>
    /// Stores the brush type from GetBrushType and then the matching brush data; the casts through
    /// object let the general resource be cast to each concrete brush class.
    /// </summary>
    internal static BrushDefinition ConvertBrush(ManagedResource brush)
    {
        BrushDefinition result = new BrushDefinition();
        result.SetBrushType(GetBrushType(brush));
        switch (result.BrushType())
        {
            case BrushType2.BrushTypeSolidColor:
                result.SetBrushData(ConvertSolidBrush((ResourceHandle)(object)brush));
                break;
            case BrushType2.BrushTypeHatchFill:
                result.SetBrushData(ConvertHatchBrush((SegmentPair)(object)brush));
                break;
            case BrushType2.BrushTypeTextureFill:
                result.SetBrushData(ConvertTextureBrush((ImageDrawer)(object)brush));
                break;
            case BrushType2.BrushTypePathGradient:
                result.SetBrushData(ConvertPathGradientBrush((DrawingState3)(object)brush));
                break;
            case BrushType2.BrushTypeLinearGradient:
                result.SetBrushData(ConvertLinearGradientBrush((ShapeAdapter)(object)brush));
                break;
            // GetBrushType either returns one of the five handled types or throws, so this branch
            // leaves the brush data unset only for a type value that none of the cases list.
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Copies the handle's source bytes into a new in-memory stream and reads the record payload
    /// from it.
    /// </summary>
    internal static RegionRecord DeserializeObject(StoreHandle handle)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(handle.GetSource().ToArray()));

        // The first two 32-bit integers (8 bytes) are read and discarded so that the payload
        // reader starts at the record body.
        reader.ReadInt32();
        reader.ReadInt32();

        return (RegionRecord)(object)new HeaderReader35().ReadPayload(reader);
    }

    /// <summary>
    /// Builds image attributes from the wrap mode and the color, with the index and length fixed at
    /// 0 and the clamp mode fixed at RectClamp.
    /// </summary>
    internal static RecordValue ConvertImageAttributes(ElementHandle attributes)
    {
        RecordValue result = new RecordValue();
        result.SetIndex(0);
        result.SetKey((WrapMode4)attributes.GetPrimarySource());
        result.SetTarget(new CmykColor3(attributes.GetSecondarySource()));
        result.SetSource(ClampMode.RectClamp);
        result.SetLength(0);

        return result;
    }

    /// <summary>
    /// Converts a custom start cap into a line-cap record, returning null for a null cap; the
    /// record's kind is then copied into the result index.
    /// </summary>
    private static ReferenceUintKey ConvertCustomStartCap(LineStyleContainer cap)
    {
        if (cap == null)
        {
            return null;
        }

        ReferenceUintKey result = new ReferenceUintKey();
        result.SetReference(new LineCapRecord());
        result.GetReference().SetHandle(new EmfPlusHeaderRecord());

        // The adjustable-arrow subtype is tested first because it stores its own geometry; any
        // other cap takes the default layout with optional fill and line paths.
        StrokeStyle2 arrow = cap as StrokeStyle2;
        if (arrow != null)
        {
            result.GetReference().SetDataType(CustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow);

            RenderState arrowData = new RenderState();
            arrowData.SetThreshold(arrow.get_Right());
            arrowData.SetOffset(arrow.get_Left());
            arrowData.SetScale(arrow.get_Top());
            arrowData.SetEnabled(arrow.get_IsEnabled());

            LineCap3 startCap, endCap;
            arrow.GetPoints(out startCap, out endCap);
            arrowData.SetSource((LineCapType)startCap);
            arrowData.SetTarget((LineCapType)endCap);
            arrowData.SetMode((LineJoinType)arrow.GetOffset());
            // The value 10 and the width take the same places as the default pen's miter limit and
            // its GetWidth value in ConvertPen; both offset pairs start at their default values.
            arrowData.SetOpacity(10f);
            arrowData.SetBlend(arrow.GetWidth());
            arrowData.SetBrush(new FloatPair());
            arrowData.SetOutline(new FloatPair());

            result.GetReference().SetData(arrowData);
        }
        else
        {
            result.GetReference().SetDataType(CustomLineCapDataType.CustomLineCapDataTypeDefault);

            DrawState capData = new DrawState();
            capData.SetPen((LineCapType)cap.GetStyle());
            capData.SetWidth(cap.GetScale());

            LineCap3 startCap, endCap;
            cap.GetPoints(out startCap, out endCap);
            capData.SetFlags((uint)(int)startCap);
            capData.SetMode((uint)(int)endCap);
            capData.SetTransform((LineJoinType)cap.GetOffset());
            capData.SetScale(10f);
            capData.SetOffset(cap.GetWidth());
            capData.SetClip(new FloatPair());
            capData.SetMask(new FloatPair());
            capData.SetEffect(new FillStyle4());

            // A start symbol becomes the cap's fill path: it is converted with ConvertPath, the
            // path's kind is stored as the sort key, and the fill-path flag is ORed in.
            if (cap.GetStartSymbol() != null)
            {
                ChainedItem fillPath = new ChainedItem();
                fillPath.SetChild(ConvertPath(cap.GetStartSymbol()));
                fillPath.SetSortKey(fillPath.GetChild().GetKind());

                capData.GetEffect().SetColor(fillPath);
                capData.SetBrush(capData.GetBrush() | CustomLineCapDataFlags.CustomLineCapDataFillPath);
            }

            // An end symbol becomes the cap's line path in the same way, with its kind stored as
            // the depth and the line-path flag added; a cap may carry both, one or neither.
            if (cap.GetEndSymbol() != null)
            {
                ValueNode3 linePath = new ValueNode3();
                linePath.SetChild(ConvertPath(cap.GetEndSymbol()));
                linePath.SetDepth(linePath.GetChild().GetKind());

                capData.GetEffect().SetPattern(linePath);
                capData.SetBrush(capData.GetBrush() | CustomLineCapDataFlags.CustomLineCapDataLinePath);
            }

            result.GetReference().SetData(capData);
        }

        // The index is read back from the filled reference, so it must come after SetData.
        result.SetIndex((uint)result.GetReference().GetKind());

        return result;
    }

    /// <summary>
    /// Follows the same steps as ConvertCustomStartCap for the end cap, differing only in the
    /// result type and in taking the kind as the index without a uint cast.
    /// </summary>
    private static ReferenceRecord2 ConvertCustomEndCap(LineStyleContainer cap)
    {
        if (cap == null)
        {
            return null;
        }

        ReferenceRecord2 result = new ReferenceRecord2();
        result.SetReference(new LineCapRecord());
        result.GetReference().SetHandle(new EmfPlusHeaderRecord());

        StrokeStyle2 arrow = cap as StrokeStyle2;
        if (arrow != null)
        {
            result.GetReference().SetDataType(CustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow);

            RenderState arrowData = new RenderState();
            arrowData.SetThreshold(arrow.get_Right());
            arrowData.SetOffset(arrow.get_Left());
            arrowData.SetScale(arrow.get_Top());
            arrowData.SetEnabled(arrow.get_IsEnabled());

            LineCap3 startCap, endCap;
            arrow.GetPoints(out startCap, out endCap);
            arrowData.SetSource((LineCapType)startCap);
            arrowData.SetTarget((LineCapType)endCap);
            arrowData.SetMode((LineJoinType)arrow.GetOffset());
            arrowData.SetOpacity(10f);
            arrowData.SetBlend(arrow.GetWidth());
            arrowData.SetBrush(new FloatPair());
            arrowData.SetOutline(new FloatPair());

            result.GetReference().SetData(arrowData);
        }
        else
        {
            result.GetReference().SetDataType(CustomLineCapDataType.CustomLineCapDataTypeDefault);

            DrawState capData = new DrawState();
            capData.SetPen((LineCapType)cap.GetStyle());
            capData.SetWidth(cap.GetScale());

            LineCap3 startCap, endCap;
            cap.GetPoints(out startCap, out endCap);
            capData.SetFlags((uint)(int)startCap);
            capData.SetMode((uint)(int)endCap);
            capData.SetTransform((LineJoinType)cap.GetOffset());
            capData.SetScale(10f);
            capData.SetOffset(cap.GetWidth());
            capData.SetClip(new FloatPair());
            capData.SetMask(new FloatPair());
            capData.SetEffect(new FillStyle4());

            if (cap.GetStartSymbol() != null)
            {
                ChainedItem fillPath = new ChainedItem();
                fillPath.SetChild(ConvertPath(cap.GetStartSymbol()));
                fillPath.SetSortKey(fillPath.GetChild().GetKind());

                capData.GetEffect().SetColor(fillPath);
                capData.SetBrush(capData.GetBrush() | CustomLineCapDataFlags.CustomLineCapDataFillPath);
            }

            if (cap.GetEndSymbol() != null)
            {
                ValueNode3 linePath = new ValueNode3();
                linePath.SetChild(ConvertPath(cap.GetEndSymbol()));
                linePath.SetDepth(linePath.GetChild().GetKind());

                capData.GetEffect().SetPattern(linePath);
                capData.SetBrush(capData.GetBrush() | CustomLineCapDataFlags.CustomLineCapDataLinePath);
            }

            result.GetReference().SetData(capData);
        }

        result.SetIndex(result.GetReference().GetKind());

        return result;
    }

    /// <summary>
    /// Maps the six matrix elements in order to M11, M12, M21, M22, OffsetX and OffsetY; each line
    /// calls ToArray again and reads one index from it.
    /// </summary>
    internal static AffineTransform3 ConvertMatrix(AffineMatrix8 matrix)
    {
        AffineTransform3 result = new AffineTransform3();
        result.SetM11(matrix.ToArray()[0]);
        result.SetM12(matrix.ToArray()[1]);
        result.SetM21(matrix.ToArray()[2]);
        result.SetM22(matrix.ToArray()[3]);
        result.SetOffsetX(matrix.ToArray()[4]);
        result.SetOffsetY(matrix.ToArray()[5]);

        return result;
    }

    private static ValueWrapper7 ConvertSolidBrush(ResourceHandle brush)
    {
        ValueWrapper7 result = new ValueWrapper7();
        result.SetTarget(new CmykColor3(brush.GetInner()));

        return result;
    }

    /// <summary>
    /// Copies the hatch's end and start colors into the second and first keys, and its style into
    /// the hatch pattern.
    /// </summary>
    private static ChannelBinding ConvertHatchBrush(SegmentPair brush)
    {
        ChannelBinding result = new ChannelBinding();
        result.SetSecondKey(new CmykColor3(brush.GetEnd()));
        result.SetFirstKey(new CmykColor3(brush.GetStart()));
        result.SetThirdValue((HatchPattern)brush.GetBounds());

        return result;
    }

    /// <summary>
    /// A texture brush stores an optional transform with its flag, the image converted to PNG data,
    /// and the wrap mode taken from GetPalette.
    /// </summary>
    private static CompositeKey8 ConvertTextureBrush(ImageDrawer brush)
    {
        CompositeKey8 result = new CompositeKey8();
        ResourcePair data = new ResourcePair();
        if (!brush.GetPath().IsIdentity())
        {
            data.SetFirst(ConvertMatrix(brush.GetPath()));
            result.SetFirstPart(result.GetFirstPart() | BrushDataFlags.BrushDataTransform);
        }

        // The brush handle is taken as a raster layer and its source wrapped, so
        // ConvertImageSource always takes the bitmap branch here.
        data.SetSecond(ConvertImageSource(new WrappedByteSource(((RasterLayer)(object)brush.GetHandle()).GetSource())));
        result.SetSecondPart((WrapMode4)brush.GetPalette());
        result.SetThirdPart(data);

        return result;
    }

    /// <summary>
    /// Builds path-gradient data: wrap mode, center color, center point, the boundary path, the
    /// surround colors, and an optional footer whose parts are each marked by a header flag.
    /// </summary>
    private static LayoutRecord2 ConvertPathGradientBrush(DrawingState3 brush)
    {
        LayoutRecord2 result = new LayoutRecord2();
        result.SetHeader(default(BrushDataFlags));
        result.SetLayout((WrapMode4)brush.GetLayer());
        result.SetParent(new CmykColor3(brush.GetBrush()));
        result.SetStyle(new FloatPair(brush.GetStartPoint()));
        // The path flag is always set because the boundary is always stored as a converted path,
        // whose kind is also stored as the rank.
        result.SetHeader(result.GetHeader() | BrushDataFlags.BrushDataPath);

        RankedValue boundary = new RankedValue();
        boundary.SetValue(ConvertPath(brush.GetAttributes()));
        boundary.SetRank(boundary.GetValue().GetKind());
        result.SetExtension(boundary);

        // The boundary's point count decides how many surround colors are stored.
        int pointCount = brush.GetAttributes().GetPoints().Length;
        if (brush.GetBrushes() != null && brush.GetBrushes().Length != 0)
        {
            // With more than one color but fewer colors than points, the last color fills the
            // rest, e.g. colors A,B,C on 5 points give A,B,C,C,C with a stored count of 5.
            if (brush.GetBrushes().Length > 1 && brush.GetBrushes().Length < pointCount)
            {
                result.SetFlags((uint)pointCount);
                result.SetChildren(new CmykColor3[(int)result.GetFlags()]);
                for (int i = 0; i < brush.GetBrushes().Length; i++)
                {
                    result.GetChildren()[i] = new CmykColor3(brush.GetBrushes()[i]);
                }

                for (int i = brush.GetBrushes().Length; i < pointCount; i++)
                {
                    result.GetChildren()[i] = new CmykColor3(brush.GetBrushes()[brush.GetBrushes().Length - 1]);
                }
            }
            else
            {
                // A single color, or as many colors as points or more, is stored as given with its
                // own count.
                result.SetFlags((uint)brush.GetBrushes().Length);
                result.SetChildren(new CmykColor3[(int)result.GetFlags()]);
                for (int i = 0; i < brush.GetBrushes().Length; i++)
                {
                    result.GetChildren()[i] = new CmykColor3(brush.GetBrushes()[i]);
                }
            }
        }
        else
        {
            // With no surround colors only the count is set to 0 and the children array is not
            // assigned.
            result.SetFlags(0u);
        }

        CompositeKey optional = new CompositeKey();
        if (!brush.GetPath().IsIdentity())
        {
            optional.SetFirst(ConvertMatrix(brush.GetPath()));
            result.SetHeader(result.GetHeader() | BrushDataFlags.BrushDataTransform);
        }

        // Preset colors take priority over blend factors; when both change flags are set, only the
        // preset colors go into the footer's second slot.
        if (brush.lineChanged)
        {
            RecordSet2 presetColors = new RecordSet2();
            presetColors.SetCode((uint)brush.GetFont().GetColors().Length);
            presetColors.SetItems(new CmykColor3[brush.GetFont().GetColors().Length]);
            presetColors.SetValues(new float[brush.GetFont().GetPositions().Length]);
            // Color i is paired with position i, and the loop runs over the number of colors.
            for (int i = 0; i < presetColors.GetItems().Length; i++)
            {
                presetColors.GetItems()[i] = new CmykColor3(brush.GetFont().GetColors()[i]);
                presetColors.GetValues()[i] = brush.GetFont().GetPositions()[i];
            }

            optional.SetSecond(presetColors);
            result.SetHeader(result.GetHeader() | BrushDataFlags.BrushDataPresetColors);
        }
        else if (brush.transformChanged)
        {
            // Blend factors use the horizontal blend flag and copy each factor with its position
            // at the same index.
            result.SetHeader(result.GetHeader() | BrushDataFlags.BrushDataBlendFactorsH);

            SingleArrayHolder blend = new SingleArrayHolder();
            blend.SetCode((uint)brush.GetTransform().GetFactors().Length);
            blend.SetValues2(new float[brush.GetTransform().GetFactors().Length]);
            blend.SetValues(new float[brush.GetTransform().GetPositions().Length]);
            for (int i = 0; i < blend.GetValues2().Length; i++)
            {
                blend.GetValues2()[i] = brush.GetTransform().GetFactors()[i];
                blend.GetValues()[i] = brush.GetTransform().GetPositions()[i];
            }

            optional.SetSecond(blend);
        }

        if (brush.pointChanged)
        {
            Coordinate2 focusScales = new Coordinate2();
            focusScales.SetX(brush.GetEndPoint().GetX());
            focusScales.SetY(brush.GetEndPoint().GetY());
            // Focus scales always hold two values, the X and Y of the brush end point, so their
            // count is fixed at 2.
            focusScales.SetFlags(2u);

            optional.SetThird(focusScales);
            result.SetHeader(result.GetHeader() | BrushDataFlags.BrushDataFocusScales);
        }

        result.SetFooter(optional);

        return result;
    }

    /// <summary>
    /// Builds linear-gradient data; the transform flag is always set because the matrix is always
    /// stored, and the rectangle, wrap mode and gamma flag come from the brush.
    /// </summary>
    private static ImageState2 ConvertLinearGradientBrush(ShapeAdapter brush)
    {
        ImageState2 result = new ImageState2();
        result.SetKey(BrushDataFlags.BrushDataTransform);
        // The second level supplies the secondary color and the first level the extra color.
        result.SetSecondary(new CmykColor3(brush.GetLevels()[1]));
        result.SetExtra(new CmykColor3(brush.GetLevels()[0]));
        result.SetSource(new FloatRect3(brush.GetBrush()));
        result.SetFlags((WrapMode4)brush.GetTint());
        if (brush.GetFlag())
        {
            result.SetKey(result.GetKey() | BrushDataFlags.BrushDataIsGammaCorrected);
        }

        Composite2 optional = new Composite2();
        optional.SetOwner(ConvertMatrix(brush.GetOffset()));
        // Blend factors take precedence over preset colors; they go into the second item slot,
        // with the first left null.
        if (brush.GetSamples() != null)
        {
            result.SetKey(result.GetKey() | BrushDataFlags.BrushDataBlendFactorsH);

            SingleArrayHolder blend = new SingleArrayHolder();
            blend.SetCode((uint)brush.GetSamples().GetFactors().Length);
            blend.SetValues2(new float[brush.GetSamples().GetFactors().Length]);
            blend.SetValues(new float[brush.GetSamples().GetPositions().Length]);
            for (int i = 0; i < blend.GetValues2().Length; i++)
            {
                blend.GetValues2()[i] = brush.GetSamples().GetFactors()[i];
                blend.GetValues()[i] = brush.GetSamples().GetPositions()[i];
            }

            optional.SetItems(new FloatArrayKey[] { null, blend });
        }
        else
        {
            // Preset colors are tried only when there are no blend factors; if reading them throws
            // ArgumentException, neither the items nor the preset-colors flag are set.
            try
            {
                RecordSet2 presetColors = new RecordSet2();
                presetColors.SetCode((uint)brush.GetAnchor().GetColors().Length);
                presetColors.SetItems(new CmykColor3[brush.GetAnchor().GetColors().Length]);
                presetColors.SetValues(new float[brush.GetAnchor().GetPositions().Length]);
                for (int i = 0; i < presetColors.GetItems().Length; i++)
                {
                    presetColors.GetItems()[i] = new CmykColor3(brush.GetAnchor().GetColors()[i]);
                    presetColors.GetValues()[i] = brush.GetAnchor().GetPositions()[i];
                }

                optional.SetItems(new FloatArrayKey[] { presetColors });
                result.SetKey(result.GetKey() | BrushDataFlags.BrushDataPresetColors);
            }
            catch (ArgumentException)
            {
            }
        }

        // Both fields receive fixed constants whatever the brush holds.
        result.SetIndex(-65536);
        result.SetOffset(-16776961);
        result.SetTertiary(optional);

        return result;
    }

    /// <summary>
    /// Encodes the buffer as PNG into memory, pads the bytes to a multiple of four and stores them
    /// as compressed bitmap data.
    /// </summary>
    internal static ItemPair ConvertBitmapImage(DataBuffer2 buffer)
    {
        ItemPair result = new ItemPair();
        result.SetSecond(ImageDataKind.ImageDataTypeBitmap);

        BitmapDataRecord bitmap = new BitmapDataRecord();
        bitmap.SetDataType(BitmapDataType.BitmapDataTypeCompressed);

        BinaryBlob blob = new BinaryBlob();
        MemoryStream stream = new MemoryStream();

        try
        {
            buffer.CreateReader().Write6(stream, ImageFormatId.GetPng());
            // Padding is applied to the encoded bytes before they are stored, so the stored length
            // is always divisible by four.
            blob.SetBytes(PadToMultipleOfFour(stream.ToArray()));
        }
        finally
        {
            stream.Dispose();
        }

        bitmap.SetImageData(blob);
        result.SetFirst(bitmap);

        return result;
    }

    /// <summary>
    /// Image sources become either compressed PNG bitmap data or EMF+ metafile bytes; any other
    /// source type throws ArgumentException.
    /// </summary>
    internal static ItemPair ConvertImageSource(ImageLoaderBase source)
    {
        // A byte-wrapped source takes the same PNG-and-pad path as ConvertBitmapImage, starting
        // from its canvas.
        if (source is WrappedByteSource)
        {
            Canvas2 canvas = ((WrappedByteSource)source).GetSource();

            ItemPair bitmapResult = new ItemPair();
            bitmapResult.SetSecond(ImageDataKind.ImageDataTypeBitmap);

            BitmapDataRecord bitmap = new BitmapDataRecord();
            bitmap.SetDataType(BitmapDataType.BitmapDataTypeCompressed);

            BinaryBlob blob = new BinaryBlob();
            MemoryStream bitmapStream = new MemoryStream();

            try
            {
                canvas.Write6(bitmapStream, ImageFormatId.GetPng());
                blob.SetBytes(PadToMultipleOfFour(bitmapStream.ToArray()));
            }
            finally
            {
                bitmapStream.Dispose();
            }

            bitmap.SetImageData(blob);
            bitmapResult.SetFirst(bitmap);

            return bitmapResult;
        }

        DocumentFile document = source as DocumentFile;
        if (document == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923735938));
        }

        ItemPair metafileResult = new ItemPair();
        metafileResult.SetSecond(ImageDataKind.ImageDataTypeMetafile);

        KeyedPayload2 metafile = new KeyedPayload2();
        // The document is loaded into memory and the whole buffer is stored as the payload, with
        // its byte length written into the version field.
        metafile.SetOwner(MetafileDataType.MetafileDataTypeEmfPlusOnly);
        MemoryStream metafileStream = new MemoryStream();
        try
        {
            document.LoadStream(metafileStream);
            metafileStream.Seek(0L, SeekOrigin.Begin);
            metafile.SetPayload(metafileStream.ToArray());
            metafile.SetVersion((uint)metafile.GetPayload().Length);
        }
        finally
        {
            metafileStream.Dispose();
        }

        metafileResult.SetFirst(metafile);
        return metafileResult;
    }

    /// <summary>
    /// Copies the layout's values into a text-style descriptor; the samples and the width factor
    /// come from one GetSamples call through its out parameter.
    /// </summary>
    internal static TextStyleDescriptor ConvertLineCapData(LayoutState layout)
    {
        float widthFactor;
        float[] samples = layout.GetSamples(out widthFactor);

        TextStyleDescriptor result = new TextStyleDescriptor();
        result.SetFormatFlags((StringFormatOptions)layout.Source());
        result.SetFontSlant((LanguageId)(short)layout.Index());
        result.SetOutlineColor((ColorRecord)layout.Matrix());
        result.SetFillColor((ColorRecord)layout.Offset());
        result.SetColorValue((DigitSubstitution)layout.Shape());
        result.SetFontId((LanguageId)(short)layout.Count());
        result.SetWidthFactor(widthFactor);
        result.SetJustification((HotkeyPrefix)layout.Pen());
        result.SetLineSpacing(layout.Spacing());
        result.SetHeightScale(layout.Leading());
        result.SetObliqueAngle(layout.Zoom());
        result.SetTrimming((TextTrimmingMode)layout.Clip());
        // The two count fields hold the sample count and the entry count, where null entries count
        // as 0.
        result.SetCharsetCode(samples.Length);
        result.SetBackgroundMode(layout.Entries() == null ? 0 : layout.Entries().Length);

        MeshBuffers buffers = new MeshBuffers();
        // Vertices are filled only when entries exist, while the samples are always stored as the
        // weights.
        if (layout.Entries() != null)
        {
            buffers.SetVertices(new ImageSize[layout.Entries().Length]);
            for (int i = 0; i < layout.Entries().Length; i++)
            {
                buffers.GetVertices()[i] = new ImageSize(layout.Entries()[i]);
            }
        }

        buffers.SetWeights(samples);
        result.SetExtendedPayload(buffers);

        return result;
    }

    /// <summary>
    /// Stores the font size, unit and style, and the family name in upper case; the length is taken
    /// from the family name before it is upper-cased.
    /// </summary>
    internal static ShapeRecord ConvertFontFamily(TextFont font)
    {
        ShapeRecord result = new ShapeRecord();
        result.SetScale(font.GetSize());
        result.SetSource((MeasurementUnit)font.GetUnit());
        result.SetTarget((FontStyles2)font.GetStyle());
        result.SetStart(0u);
        result.SetLabel(font.GetFamilyName().ToUpper());
        result.SetLength((uint)font.GetFamilyName().Length);

        return result;
    }

    /// <summary>
    /// Draws the whole source onto a new bitmap of the same pixel size at the origin, using the
    /// attributes' target; the drawing object is disposed before the bitmap is returned.
    /// </summary>
    internal static RasterImage3 RenderToBitmap(ImageLoaderBase source, ElementHandle attributes)
    {
        RasterImage3 bitmap = new RasterImage3(source.GetWidth(), source.GetHeight());
        using (RenderBridge graphics = RenderBridge.FromHandle(bitmap))
        {
            graphics.Blit((Canvas2)source.GetDocument(), new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), 0, 0, source.GetWidth(), source.GetHeight(), UnitKind.Pixel, attributes.GetTarget());
        }

        return bitmap;
    }

    /// <summary>
    /// Checks the concrete brush class in a fixed order and throws ArgumentException for any class
    /// not listed.
    /// </summary>
    private static BrushType2 GetBrushType(ManagedResource brush)
    {
        if (brush is ResourceHandle)
        {
            return BrushType2.BrushTypeSolidColor;
        }

        if (brush is SegmentPair)
        {
            return BrushType2.BrushTypeHatchFill;
        }

        if (brush is ShapeAdapter)
        {
            return BrushType2.BrushTypeLinearGradient;
        }

        if (brush is DrawingState3)
        {
            return BrushType2.BrushTypePathGradient;
        }

        if (brush is ImageDrawer)
        {
            return BrushType2.BrushTypeTextureFill;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923735979));
    }

    /// <summary>
    /// Reports whether the given bit is set, e.g. value 0x2001 with bit 13 gives true and with bit
    /// 1 gives false.
    /// </summary>
    internal static bool IsBitSet(short value, int bit)
    {
        bool isSet = false;
        int mask = 1 << bit;
        if ((value & mask) == mask)
        {
            isSet = true;
        }

        return isSet;
    }

    /// <summary>
    /// Sets or clears one bit and leaves the rest as they were, e.g. (5, 0, false) gives 4 and (0,
    /// 13, true) gives 8192.
    /// </summary>
    internal static int SetBit(int value, int bit, bool set)
    {
        int mask = 1 << bit;
        int result = value;
        if (set)
        {
            result |= mask;
        }
        else
        {
            result &= ~mask;
        }

        return result;
    }

    /// <summary>
    /// Appends zero bytes until the length is a multiple of four, e.g. 10 bytes become 12; an
    /// already aligned or empty array is returned as the same instance.
    /// </summary>
    internal static byte[] PadToMultipleOfFour(byte[] data)
    {
        int remainder = data.Length % 4;
        if (remainder != 0)
        {
            int padding = 4 - remainder;
            byte[] padded = new byte[data.Length + padding];
            System.Array.Copy(data, 0, padded, 0, data.Length);
            return padded;
        }

        return data;
    }
}

/// <summary>
/// Writes an object record.
/// </summary>
internal sealed class ObjectRecordWriter2 : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the common header, then the context, width, height, the index array and the entries,
    /// in that order; the order is the byte layout readers expect.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        EntryRecord5 record = (EntryRecord5)(object)key;
        new BrushWriter2().WriteTo(writer, record.GetContext());

        writer.Write(record.GetWidth());
        writer.Write(record.GetHeight());
        BinaryArrayHelper.WriteUInt32Array(writer, record.GetIndices());

        ArrayWriters.WriteGgoArray(writer, record.GetEntries());

        return true;
    }
}

/// <summary>
/// Holds a horizontal and a vertical value.
/// </summary>
internal sealed class FloatPairValue2 : ArrayBase
{
    private float horizontal;

    private float vertical;

    internal float GetHorizontal()
    {
        return horizontal;
    }

    internal void SetHorizontal(float value)
    {
        horizontal = value;
    }

    internal float GetVertical()
    {
        return vertical;
    }

    internal void SetVertical(float value)
    {
        vertical = value;
    }

    /// <summary>
    /// Compares both values with float.Equals, so NaN matches NaN and 0 matches -0 only if their
    /// Equals says so.
    /// </summary>
    protected bool ValuesEqual(FloatPairValue2 other)
    {
        if (GetHorizontal().Equals(other.GetHorizontal()))
        {
            return GetVertical().Equals(other.GetVertical());
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact runtime-type match is required before comparing values.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return ValuesEqual((FloatPairValue2)obj);
    }

    public override int GetHashCode()
    {
        // Combines both hash codes with the multiplier 397, consistent with ValuesEqual since
        // equal floats give equal hashes.
        return (GetHorizontal().GetHashCode() * 397) ^ GetVertical().GetHashCode();
    }

    internal override int GetEntryKind()
    {
        return 8;
    }
}

/// <summary>
/// Writes the optional brush data.
/// </summary>
internal sealed class BrushDataWriter2 : BinaryWritableBase
{
    /// <summary>
    /// The flags given at construction decide which parts of the CompositeKey are written, so they
    /// must match the flags set when the data was built.
    /// </summary>
    private readonly BrushDataFlags flags;

    internal BrushDataWriter2(BrushDataFlags flags)
    {
        this.flags = flags;
    }

    internal override void WriteTo(KindedBase value, BinaryWriter writer)
    {
        CompositeKey data = (CompositeKey)(object)value;

        // The transform is written first, and only when its flag is set.
        if ((flags & BrushDataFlags.BrushDataTransform) == BrushDataFlags.BrushDataTransform)
        {
            new TransformBinaryWriter().WriteTo(data.GetFirst(), writer);
        }

        // The second slot is written once at most: as preset colors when that flag is set,
        // otherwise as blend factors, the same priority ConvertPathGradientBrush uses.
        if ((flags & BrushDataFlags.BrushDataPresetColors) != 0 || (flags & BrushDataFlags.BrushDataBlendFactorsH) != 0)
        {
            if ((flags & BrushDataFlags.BrushDataPresetColors) == BrushDataFlags.BrushDataPresetColors)
            {
                new ShapeWriter2().WriteTo(data.GetSecond(), writer);
            }
            else if ((flags & BrushDataFlags.BrushDataBlendFactorsH) == BrushDataFlags.BrushDataBlendFactorsH)
            {
                new RecordSerializer19().WriteTo(data.GetSecond(), writer);
            }
        }

        // Focus scales are written last, and only when their flag is set.
        if ((flags & BrushDataFlags.BrushDataFocusScales) == BrushDataFlags.BrushDataFocusScales)
        {
            new Point3DSerializer().WriteTo(data.GetThird(), writer);
        }
    }
}
