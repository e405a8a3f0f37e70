/*
 * Builds metafile record objects from drawing objects: paths, pens, brushes, regions, image
 * attributes, custom line caps, matrices, images, icons, string formats and fonts. Each converter
 * creates a new record, copies fields across, often by casting one enum to another, and ORs in a
 * flag bit for each optional part it fills, so a writer can tell which parts are present. Larger
 * objects are built from the smaller converters: ConvertPen uses ConvertMatrix, the cap converters
 * and ConvertBrush, and the cap and path gradient converters use ConvertPath. Image data is stored
 * as PNG bytes padded to a multiple of four. No state is kept between calls.
 */
using System;
using System.IO;
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Imaging;

static class EmfPlusConverter
{
    /// <summary>
    /// Wraps each point in its own PenRecord, keeping the order; a null array gives null and an
    /// empty one gives an empty array.
    /// </summary>
    internal static PenRecord[] ToPointRecords(PointF[] points)
    {
        if (points == null) 
        {
            return null;
        }
        PenRecord[] records = new PenRecord[points.Length];
        for (int i = 0; i < points.Length; i++) 
        {
            records[i] = new PenRecord(points[i]);
        }
        return records;
    }
    /// <summary>
    /// A null path gives null. A path with no points still gets a handle with a zero count, empty
    /// point and type arrays and zero flags, so every field is set even when there is nothing to
    /// draw.
    /// </summary>
    internal static PathHandle ConvertPath(GraphicsPath path)
    {
        if (path == null) 
        {
            return null;
        }
        PathHandle handle = new PathHandle();
        if (path.PathData.Points.Length == 0) 
        {
            handle.SetPointCount(0u);
            handle.SetPoints(new PenRecord[0]);
            handle.SetFlags(0);
            handle.SetPointTypes(new PathPointTypeRecord[0]);
            return handle;
        }
        // Points and types are parallel arrays from the path; each type byte becomes one
        // PathPointTypeRecord at the same index.
        PointF[] points = path.PathPoints;
        byte[] types = path.PathTypes;
        handle.SetPointCount((uint)points.Length);
        handle.SetPoints(EmfPlusConverter.ToPointRecords(points));
        PathPointTypeRecord[] typeRecords = new PathPointTypeRecord[types.Length];
        for (int i = 0; i < types.Length; i++) 
        {
            PathPointTypeRecord typeRecord = new PathPointTypeRecord();
            typeRecord.SetPointType(types[i]);
            typeRecords[i] = typeRecord;
        }
        handle.SetPointTypes(typeRecords);
        // Winding fill is recorded by setting bit 13 (0x2000) of the flags; for any other fill
        // mode the flags are left unchanged.
        if (path.FillMode == FillMode.Winding) 
        {
            handle.SetFlags((PathFlags)EmfPlusConverter.SetBit((int)handle.GetFlags(), 13, true));
        }
        return handle;
    }
    /// <summary>
    /// Fills a pen body from the pen and builds a flag word marking each field that is present or
    /// not at its default. The dashed line offset flag is always set first, and the others are ORed
    /// in as each condition holds. The start and end cap flags can be ORed twice, once for a custom
    /// cap and once for a non-flat cap, which changes nothing. Width is stored in world units, and
    /// the pen's brush is converted separately into the same record.
    /// </summary>
    internal static MetafileRecord ConvertPen(PenWrapper pen)
    {
        PenDataRecord penData = new PenDataRecord();
        penData.SetFlags(PenDataFlags.PenDataDashedLineOffset);
        PenBodyRecord body = new PenBodyRecord();
        // The transform is stored only when it is not the identity; no flag is set for it here.
        if (!pen.GetTransform().IsIdentity) 
        {
            body.SetTransform(EmfPlusConverter.ConvertMatrix(pen.GetTransform()));
        }
        body.SetStartCap((LineCapKind)pen.GetStartCap());
        body.SetEndCap((LineCapKind)pen.GetEndCap());
        body.SetLineJoin((LineJoinStyle)pen.GetLineJoin());
        body.SetMiterLimit(pen.GetMiterLimit());
        body.SetDashStyle((DashStyleKind)pen.GetDashStyle());
        body.SetDashCap((DashCapKind)pen.GetDashCap());
        body.SetDashOffset(pen.GetDashOffset());
        // A dash pattern is stored only for the custom style with at least one entry, and its
        // count is the pattern length.
        if (pen.GetDashStyle() == DashStyle.Custom && pen.GetDashPattern().Length != 0) 
        {
            body.SetDashPattern(new DashPatternRecord());
            body.GetDashPattern().SetValues(pen.GetDashPattern());
            body.GetDashPattern().SetCount((uint)pen.GetDashPattern().Length);
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataDashedLine);
        }
        body.SetAlignment((PenAlignmentKind)pen.GetAlignment());
        if (pen.GetCompoundArray().Length != 0) 
        {
            body.SetCompoundLine(new CompoundLineRecord());
            body.GetCompoundLine().SetValues(pen.GetCompoundArray());
            body.GetCompoundLine().SetCount(pen.GetCompoundArray().Length);
        }
        // The custom cap record comes from the private cap converters; a null custom cap gives a
        // null record, while the two cap flags are still set.
        if (pen.GetStartCap() == LineCap.Custom) 
        {
            body.SetCustomStartCap(EmfPlusConverter.ConvertCustomStartCap(pen.GetCustomStartCap()));
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataStartCap);
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataCustomStartCap);
        }
        if (pen.GetEndCap() == LineCap.Custom) 
        {
            body.SetCustomEndCap(ConvertCustomEndCap(pen.GetCustomEndCap()));
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataEndCap);
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataCustomEndCap);
        }
        if (pen.GetAlignment() != PenAlignment.Center) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataNonCenter);
        }
        if (pen.GetCompoundArray().Length != 0) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataCompoundLine);
        }
        // The line style flag is set only for predefined dashed styles; solid needs none, and
        // custom is marked by the dashed line flag set above.
        if (pen.GetDashStyle() != DashStyle.Solid && pen.GetDashStyle() != DashStyle.Custom) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataLineStyle);
        }
        if (pen.GetDashCap() != DashCap.Flat) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataDashedLineCap);
        }
        if (pen.GetEndCap() != LineCap.Flat) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataEndCap);
        }
        if (pen.GetStartCap() != LineCap.Flat) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataStartCap);
        }
        if (pen.GetLineJoin() != LineJoin.Miter) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataJoin);
        }
        // The flag is set when the limit differs from 10 by more than 0.001; e.g. 10.0005 sets no
        // flag but 10.01 does.
        if (Math.Abs(pen.GetMiterLimit() - 10f) > 0.001) 
        {
            penData.SetFlags(penData.GetFlags() | PenDataFlags.PenDataMiterLimit);
        }
        penData.SetUnit(FontUnitKind.UnitTypeWorld);
        penData.SetWidth(pen.GetWidth());
        penData.SetBody(body);
        MetafileRecord record = new MetafileRecord();
        record.SetPenData(penData);
        record.SetBrush(EmfPlusConverter.ConvertBrush(pen.GetBrush()));
        return record;
    }
    /// <summary>
    /// DetectBrushType picks the kind and the switch casts the brush to the matching wrapper; a
    /// brush of any other type has already thrown in DetectBrushType, so the switch needs no
    /// default.
    /// </summary>
    internal static BrushHandle ConvertBrush(BrushWrapper brush)
    {
        BrushHandle handle = new BrushHandle();
        handle.SetBrushType(DetectBrushType(brush));
        switch (handle.GetBrushType())
        {
            case BrushTypeKind.BrushTypeSolidColor:
                handle.SetBrushData(EmfPlusConverter.ConvertSolidBrush((SolidBrushWrapper)brush));
                break;
            case BrushTypeKind.BrushTypeHatchFill:
                handle.SetBrushData(EmfPlusConverter.ConvertHatchBrush((HatchBrushWrapper)brush));
                break;
            case BrushTypeKind.BrushTypeTextureFill:
                handle.SetBrushData(EmfPlusConverter.ConvertTextureBrush((TextureBrushWrapper)brush));
                break;
            case BrushTypeKind.BrushTypePathGradient:
                handle.SetBrushData(EmfPlusConverter.ConvertPathGradientBrush((GradientBrushWrapper)brush));
                break;
            case BrushTypeKind.BrushTypeLinearGradient:
                handle.SetBrushData(EmfPlusConverter.ConvertLinearGradientBrush((LinearGradientBrushWrapper)brush));
                break;
        }
        return handle;
    }
    internal static RegionHandle ConvertRegion(Region region)
    {
        // The first two 32-bit integers (8 bytes) of the region data are skipped, and the rest is
        // parsed by RegionDataReader and cast to RegionHandle.
        BinaryReader reader = new BinaryReader(new MemoryStream(region.GetRegionData().Data));
        reader.ReadInt32();
        reader.ReadInt32();
        return (RegionHandle)new RegionDataReader().Read(reader);
    }
    /// <summary>
    /// Copies wrap mode and clamp color; both reserved fields are 0 and the object clamp is always
    /// RectClamp.
    /// </summary>
    internal static ImageAttributesHandle ConvertImageAttributes(ImageAttributesWrapper attributes)
    {
        ImageAttributesHandle handle = new ImageAttributesHandle();
        handle.SetReserved1(0);
        handle.SetWrapMode((GeometryInfo)attributes.GetWrapMode());
        handle.SetClampColor(new BrushBase2(attributes.GetClampColor()));
        handle.SetObjectClamp(ClampKind.RectClamp);
        handle.SetReserved2(0);
        return handle;
    }
    /// <summary>
    /// Returns null for a null cap. An ArrowCapWrapper becomes adjustable-arrow data; any other cap
    /// becomes default cap data with optional fill and line paths, each adding its flag only when
    /// that path exists. The miter limit is fixed at 10 and both hot spots are default PenRecords.
    /// The size is taken last, from the finished cap record, so it covers the cap data set just
    /// before.
    /// </summary>
    private static CustomStartCapRecord ConvertCustomStartCap(CustomLineCapHolder cap)
    {
        if (cap != null) 
        {
            CustomStartCapRecord record = new CustomStartCapRecord();
            record.SetCapRecord(new CustomLineCapRecord());
            record.GetCapRecord().SetHeader(new CustomLineCapHeader());
            if (cap is ArrowCapWrapper) 
            {
                record.GetCapRecord().SetCapType(CustomLineCapKind.CustomLineCapDataTypeAdjustableArrow);
                ArrowCapWrapper arrowCap = (ArrowCapWrapper)cap;
                AdjustableArrowCapRecord arrowData = new AdjustableArrowCapRecord();
                arrowData.SetWidth(arrowCap.GetWidth());
                arrowData.SetHeight(arrowCap.GetHeight());
                // Middle inset takes the value of GetWidthScale, the same value that SetWidthScale
                // receives below.
                arrowData.SetMiddleInset(arrowCap.GetWidthScale());
                arrowData.SetFillState(arrowCap.GetFilled());
                LineCap startCap, endCap;
                arrowCap.GetStrokeCaps(out startCap, out endCap);
                arrowData.SetStartCap((LineCapKind)startCap);
                arrowData.SetEndCap((LineCapKind)endCap);
                arrowData.SetLineJoin((LineJoinStyle)arrowCap.GetStrokeJoin());
                arrowData.SetMiterLimit(10f);
                arrowData.SetWidthScale(((CustomLineCapHolder)arrowCap).GetWidthScale());
                arrowData.SetFillHotSpot(new PenRecord());
                arrowData.SetLineHotSpot(new PenRecord());
                record.GetCapRecord().SetCapData(arrowData);
            }
            else
            {
                record.GetCapRecord().SetCapType(CustomLineCapKind.CustomLineCapDataTypeDefault);
                DefaultCapRecord capData = new DefaultCapRecord();
                capData.SetBaseCap((LineCapKind)cap.GetBaseCap());
                capData.SetBaseInset(cap.GetBaseInset());
                LineCap startCap, endCap;
                cap.GetStrokeCaps(out startCap, out endCap);
                capData.SetStrokeStartCap((uint)startCap);
                capData.SetStrokeEndCap((uint)endCap);
                capData.SetStrokeJoin((LineJoinStyle)cap.GetStrokeJoin());
                capData.SetStrokeMiterLimit(10f);
                capData.SetWidthScale(cap.GetWidthScale());
                capData.SetFillHotSpot(new PenRecord());
                capData.SetLineHotSpot(new PenRecord());
                capData.SetOptionalData(new SerializableRecord());
                if (cap.GetBasePath() != null) 
                {
                    // Each path size is read back from the converted path, so the stored size
                    // matches what was actually built.
                    FillPathRecord fillPath = new FillPathRecord();
                    fillPath.SetPath(EmfPlusConverter.ConvertPath(cap.GetBasePath()));
                    fillPath.SetPathSize(fillPath.GetPath().GetRecordSize());
                    capData.GetOptionalData().SetFillData(fillPath);
                    capData.SetFlags(capData.GetFlags() | SerializationParts.CustomLineCapDataFillPath);
                }
                if (cap.GetStrokePath() != null) 
                {
                    RecordItem linePath = new RecordItem();
                    linePath.SetPath(EmfPlusConverter.ConvertPath(cap.GetStrokePath()));
                    linePath.SetPathSize(linePath.GetPath().GetRecordSize());
                    capData.GetOptionalData().SetLineData(linePath);
                    capData.SetFlags(capData.GetFlags() | SerializationParts.CustomLineCapDataLinePath);
                }
                record.GetCapRecord().SetCapData(capData);
            }
            record.SetSize((uint)record.GetCapRecord().GetRecordSize());
            return record;
        }
        return null;
    }
    /// <summary>
    /// Performs the same steps as ConvertCustomStartCap, including null for a null cap, but
    /// produces an end cap record.
    /// </summary>
    private static CustomEndCapRecord ConvertCustomEndCap(CustomLineCapHolder cap)
    {
        if (cap != null) 
        {
            CustomEndCapRecord record = new CustomEndCapRecord();
            record.SetCapRecord(new CustomLineCapRecord());
            record.GetCapRecord().SetHeader(new CustomLineCapHeader());
            if (cap is ArrowCapWrapper) 
            {
                record.GetCapRecord().SetCapType(CustomLineCapKind.CustomLineCapDataTypeAdjustableArrow);
                ArrowCapWrapper arrowCap = (ArrowCapWrapper)cap;
                AdjustableArrowCapRecord arrowData = new AdjustableArrowCapRecord();
                arrowData.SetWidth(arrowCap.GetWidth());
                arrowData.SetHeight(arrowCap.GetHeight());
                arrowData.SetMiddleInset(arrowCap.GetWidthScale());
                arrowData.SetFillState(arrowCap.GetFilled());
                LineCap startCap, endCap;
                arrowCap.GetStrokeCaps(out startCap, out endCap);
                arrowData.SetStartCap((LineCapKind)startCap);
                arrowData.SetEndCap((LineCapKind)endCap);
                arrowData.SetLineJoin((LineJoinStyle)arrowCap.GetStrokeJoin());
                arrowData.SetMiterLimit(10f);
                arrowData.SetWidthScale(((CustomLineCapHolder)arrowCap).GetWidthScale());
                arrowData.SetFillHotSpot(new PenRecord());
                arrowData.SetLineHotSpot(new PenRecord());
                record.GetCapRecord().SetCapData(arrowData);
            }
            else
            {
                record.GetCapRecord().SetCapType(CustomLineCapKind.CustomLineCapDataTypeDefault);
                DefaultCapRecord capData = new DefaultCapRecord();
                capData.SetBaseCap((LineCapKind)cap.GetBaseCap());
                capData.SetBaseInset(cap.GetBaseInset());
                LineCap startCap, endCap;
                cap.GetStrokeCaps(out startCap, out endCap);
                capData.SetStrokeStartCap((uint)startCap);
                capData.SetStrokeEndCap((uint)endCap);
                capData.SetStrokeJoin((LineJoinStyle)cap.GetStrokeJoin());
                capData.SetStrokeMiterLimit(10f);
                capData.SetWidthScale(cap.GetWidthScale());
                capData.SetFillHotSpot(new PenRecord());
                capData.SetLineHotSpot(new PenRecord());
                capData.SetOptionalData(new SerializableRecord());
                if (cap.GetBasePath() != null) 
                {
                    FillPathRecord fillPath = new FillPathRecord();
                    fillPath.SetPath(EmfPlusConverter.ConvertPath(cap.GetBasePath()));
                    fillPath.SetPathSize(fillPath.GetPath().GetRecordSize());
                    capData.GetOptionalData().SetFillData(fillPath);
                    capData.SetFlags(capData.GetFlags() | SerializationParts.CustomLineCapDataFillPath);
                }
                if (cap.GetStrokePath() != null) 
                {
                    RecordItem linePath = new RecordItem();
                    linePath.SetPath(EmfPlusConverter.ConvertPath(cap.GetStrokePath()));
                    linePath.SetPathSize(linePath.GetPath().GetRecordSize());
                    capData.GetOptionalData().SetLineData(linePath);
                    capData.SetFlags(capData.GetFlags() | SerializationParts.CustomLineCapDataLinePath);
                }
                record.GetCapRecord().SetCapData(capData);
            }
            record.SetSize(record.GetCapRecord().GetRecordSize());
            return record;
        }
        return null;
    }
    /// <summary>
    /// Copies the six matrix elements in the order m11, m12, m21, m22, dx, dy; e.g. a translation
    /// by (5, 7) has elements [1, 0, 0, 1, 5, 7].
    /// </summary>
    internal static MatrixRecord ConvertMatrix(Matrix matrix)
    {
        MatrixRecord record = new MatrixRecord();
        record.SetM11(matrix.Elements[0]);
        record.SetM12(matrix.Elements[1]);
        record.SetM21(matrix.Elements[2]);
        record.SetM22(matrix.Elements[3]);
        record.SetDx(matrix.Elements[4]);
        record.SetDy(matrix.Elements[5]);
        return record;
    }
    private static BrushDescriptor ConvertSolidBrush(SolidBrushWrapper brush)
    {
        BrushDescriptor record = new BrushDescriptor();
        record.SetColor(new BrushBase2(brush.GetColor()));
        return record;
    }
    private static HatchBrushRecord ConvertHatchBrush(HatchBrushWrapper brush)
    {
        HatchBrushRecord record = new HatchBrushRecord();
        record.SetBackColor(new BrushBase2(brush.GetBackgroundColor()));
        record.SetForeColor(new BrushBase2(brush.GetForegroundColor()));
        record.SetHatchStyle((HatchStyleKind)brush.GetHatchStyle());
        return record;
    }
    /// <summary>
    /// The transform and its flag are added only when the transform is not the identity. The
    /// texture image is wrapped in an ImageWrapper, so ConvertImage stores it as PNG data.
    /// </summary>
    private static ObjectRecord ConvertTextureBrush(TextureBrushWrapper brush)
    {
        ObjectRecord record = new ObjectRecord();
        ListItem optionalData = new ListItem();
        if (!brush.GetTransform().IsIdentity) 
        {
            optionalData.SetTransform(EmfPlusConverter.ConvertMatrix(brush.GetTransform()));
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataTransform);
        }
        optionalData.SetImage(EmfPlusConverter.ConvertImage(new ImageWrapper(((TextureBrush)brush.GetBrush()).Image)));
        record.SetWrapMode((GeometryInfo)brush.GetWrapMode());
        record.SetOptionalData(optionalData);
        return record;
    }
    /// <summary>
    /// The boundary path, center color and center point are always stored and the path flag is
    /// always set. Surround colors are fitted to the path's point count as below. Interpolation
    /// colors take priority over blend factors, so at most one of them is stored, and focus scales
    /// are added when changed, each with its own flag.
    /// </summary>
    private static CompositeRecord ConvertPathGradientBrush(GradientBrushWrapper brush)
    {
        CompositeRecord record = new CompositeRecord();
        record.SetFlags(0);
        record.SetWrapMode((GeometryInfo)brush.GetWrapMode());
        record.SetCenterColor(new BrushBase2(brush.GetCenterColor()));
        record.SetCenterPoint(new PenRecord(brush.GetCenterPoint()));
        record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataPath);
        FillRecord boundary = new FillRecord();
        boundary.SetPath(EmfPlusConverter.ConvertPath(brush.GetPath()));
        boundary.SetPathSize(boundary.GetPath().GetRecordSize());
        record.SetBoundary(boundary);
        // The point count comes from the brush's path and decides whether the surround colors get
        // padded.
        int pointCount = brush.GetPath().PathPoints.Length;
        if (brush.GetSurroundColors() != null && brush.GetSurroundColors().Length != 0) 
        {
            // With more than one color but fewer colors than points, the list is padded with the
            // last color; e.g. colors [A, B] on a 4-point path become [A, B, B, B]. A single
            // color, or at least as many colors as points, is copied as given.
            if (brush.GetSurroundColors().Length > 1 && brush.GetSurroundColors().Length < pointCount) 
            {
                record.SetSurroundingColorCount((uint)pointCount);
                record.SetSurroundingColors(new BrushBase2[(int)record.GetSurroundingColorCount()]);
                for (int i = 0; i < brush.GetSurroundColors().Length; i++) 
                {
                    record.GetSurroundingColors()[i] = new BrushBase2(brush.GetSurroundColors()[i]);
                }
                for (int i = brush.GetSurroundColors().Length; i < pointCount; i++) 
                {
                    record.GetSurroundingColors()[i] = new BrushBase2(brush.GetSurroundColors()[brush.GetSurroundColors().Length - 1]);
                }
            }
            else
            {
                record.SetSurroundingColorCount((uint)brush.GetSurroundColors().Length);
                record.SetSurroundingColors(new BrushBase2[(int)record.GetSurroundingColorCount()]);
                for (int i = 0; i < brush.GetSurroundColors().Length; i++) 
                {
                    record.GetSurroundingColors()[i] = new BrushBase2(brush.GetSurroundColors()[i]);
                }
            }
        }
        else
        {
            // With no surround colors only the count is set to 0 and the colors array is left
            // unset.
            record.SetSurroundingColorCount(0u);
        }
        ObjectRecord2 optionalData = new ObjectRecord2();
        if (!brush.GetTransform().IsIdentity) 
        {
            optionalData.SetTransform(EmfPlusConverter.ConvertMatrix(brush.GetTransform()));
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataTransform);
        }
        if (brush.InterpolationColorsChanged) 
        {
            // Colors and positions are copied in pairs over the color count, so the positions
            // array must be at least as long as the colors array.
            PresetColorsRecord presetColors = new PresetColorsRecord();
            presetColors.SetCount((uint)brush.GetInterpolationColors().Colors.Length);
            presetColors.SetColors(new BrushBase2[brush.GetInterpolationColors().Colors.Length]);
            presetColors.SetPositions(new float[brush.GetInterpolationColors().Positions.Length]);
            for (int i = 0; i < presetColors.GetColors().Length; i++) 
            {
                presetColors.GetColors()[i] = new BrushBase2(brush.GetInterpolationColors().Colors[i]);
                presetColors.GetPositions()[i] = brush.GetInterpolationColors().Positions[i];
            }
            optionalData.SetBlend(presetColors);
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataPresetColors);
        }
        else if (brush.BlendChanged) 
        {
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataBlendFactorsH);
            BlendFactorsRecord blendFactors = new BlendFactorsRecord();
            // Factors and positions are likewise copied in pairs over the factor count.
            blendFactors.SetCount((uint)brush.GetBlend().Factors.Length);
            blendFactors.SetFactors(new float[brush.GetBlend().Factors.Length]);
            blendFactors.SetPositions(new float[brush.GetBlend().Positions.Length]);
            for (int i = 0; i < blendFactors.GetFactors().Length; i++) 
            {
                blendFactors.GetFactors()[i] = brush.GetBlend().Factors[i];
                blendFactors.GetPositions()[i] = brush.GetBlend().Positions[i];
            }
            optionalData.SetBlend(blendFactors);
        }
        if (brush.FocusChanged) 
        {
            // X and Y scales are stored with a fixed count of 2.
            FocusScalesRecord focusScales = new FocusScalesRecord();
            focusScales.SetScaleX(brush.GetFocusScales().X);
            focusScales.SetScaleY(brush.GetFocusScales().Y);
            focusScales.SetCount(2u);
            optionalData.SetFocusScales(focusScales);
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataFocusScales);
        }
        record.SetOptionalData(optionalData);
        return record;
    }
    /// <summary>
    /// The transform flag is always set and the transform always stored, even when it is the
    /// identity. Start and end colors come from index 0 and 1 of the linear colors array.
    /// </summary>
    private static TiffDirectoryEntry ConvertLinearGradientBrush(LinearGradientBrushWrapper brush)
    {
        TiffDirectoryEntry record = new TiffDirectoryEntry();
        record.SetFlags(BrushDataFlags.BrushDataTransform);
        record.SetEndColor(new BrushBase2(brush.GetLinearColors()[1]));
        record.SetStartColor(new BrushBase2(brush.GetLinearColors()[0]));
        record.SetRectangle(new RectangleRecord(brush.GetRectangle()));
        record.SetWrapMode((GeometryInfo)brush.GetWrapMode());
        if (brush.GetGammaCorrection()) 
        {
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataIsGammaCorrected);
        }
        BrushData optionalData = new BrushData();
        optionalData.SetTransform(EmfPlusConverter.ConvertMatrix(brush.GetTransform()));
        // Blend factors go in the second slot of the blends array with the first left null; when
        // there is no blend, preset colors fill a one-element array instead.
        if (brush.GetBlend() != null) 
        {
            record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataBlendFactorsH);
            BlendFactorsRecord blendFactors = new BlendFactorsRecord();
            blendFactors.SetCount((uint)brush.GetBlend().Factors.Length);
            blendFactors.SetFactors(new float[brush.GetBlend().Factors.Length]);
            blendFactors.SetPositions(new float[brush.GetBlend().Positions.Length]);
            for (int i = 0; i < blendFactors.GetFactors().Length; i++) 
            {
                blendFactors.GetFactors()[i] = brush.GetBlend().Factors[i];
                blendFactors.GetPositions()[i] = brush.GetBlend().Positions[i];
            }
            optionalData.SetBlends(new BlendRecordBase[]
            {
                null, 
                blendFactors
            });
        }
        else
        {
            // If reading the interpolation colors throws ArgumentException, the record keeps no
            // preset colors and gets no preset colors flag.
            try
            {
                PresetColorsRecord presetColors = new PresetColorsRecord();
                presetColors.SetCount((uint)brush.GetInterpolationColors().Colors.Length);
                presetColors.SetColors(new BrushBase2[brush.GetInterpolationColors().Colors.Length]);
                presetColors.SetPositions(new float[brush.GetInterpolationColors().Positions.Length]);
                for (int i = 0; i < presetColors.GetColors().Length; i++) 
                {
                    presetColors.GetColors()[i] = new BrushBase2(brush.GetInterpolationColors().Colors[i]);
                    presetColors.GetPositions()[i] = brush.GetInterpolationColors().Positions[i];
                }
                optionalData.SetBlends(new BlendRecordBase[]
                {
                    presetColors
                });
                record.SetFlags(record.GetFlags() | BrushDataFlags.BrushDataPresetColors);
            }
            catch (ArgumentException)
            {
            }
        }
        record.SetReserved1(-65536);
        record.SetReserved2(-16776961);
        record.SetOptionalData(optionalData);
        return record;
    }
    /// <summary>
    /// Renders the icon to a temporary bitmap, saves it as PNG into memory and stores the bytes
    /// padded to a multiple of four; the bitmap and the stream are both disposed even when saving
    /// fails.
    /// </summary>
    internal static EffectHandle ConvertIcon(Icon icon)
    {
        EffectHandle record = new EffectHandle();
        record.SetDataType(ImageDataType.ImageDataTypeBitmap);
        BitmapData2 bitmapData = new BitmapData2();
        bitmapData.SetBitmapType(BitmapDataType.BitmapDataTypeCompressed);
        CompressedImageRecord compressed = new CompressedImageRecord();
        MemoryStream stream = new MemoryStream();
        try
        {
            using (Bitmap iconBitmap = icon.ToBitmap())
            {
                iconBitmap.Save(stream, ImageFormat.Png);
            }
            compressed.SetData(EmfPlusConverter.PadToFourBytes(stream.ToArray()));
        }
        finally
        {
            stream.Dispose();
        }
        bitmapData.SetBitmapData(compressed);
        record.SetImageData(bitmapData);
        return record;
    }
    /// <summary>
    /// Two kinds are accepted. An ImageWrapper becomes compressed bitmap data holding its source
    /// image saved as padded PNG. A ProcessingContext becomes metafile data holding the bytes the
    /// memory stream contains after LoadFrom is called on it, with the data size set to their
    /// count. Any other DecoderBase throws ArgumentException.
    /// </summary>
    internal static EffectHandle ConvertImage(DecoderBase image)
    {
        if (image is ImageWrapper) 
        {
            Image source = ((ImageWrapper)image).GetSourceImage();
            EffectHandle bitmapRecord = new EffectHandle();
            bitmapRecord.SetDataType(ImageDataType.ImageDataTypeBitmap);
            BitmapData2 bitmapData = new BitmapData2();
            bitmapData.SetBitmapType(BitmapDataType.BitmapDataTypeCompressed);
            CompressedImageRecord compressed = new CompressedImageRecord();
            MemoryStream pngStream = new MemoryStream();
            try
            {
                source.Save(pngStream, ImageFormat.Png);
                compressed.SetData(EmfPlusConverter.PadToFourBytes(pngStream.ToArray()));
            }
            finally
            {
                pngStream.Dispose();
            }
            bitmapData.SetBitmapData(compressed);
            bitmapRecord.SetImageData(bitmapData);
            return bitmapRecord;
        }
        else if (!(image is ProcessingContext))
        {
            throw new ArgumentException(StringTable.Get(2013525505));
        } 
        ProcessingContext metafile = (ProcessingContext)image;
        EffectHandle metafileRecord = new EffectHandle();
        metafileRecord.SetDataType(ImageDataType.ImageDataTypeMetafile);
        MetafileData metafileData = new MetafileData();
        metafileData.SetMetafileType(MetafileDataType.MetafileDataTypeEmfPlusOnly);
        MemoryStream metafileStream = new MemoryStream();
        try
        {
            metafile.LoadFrom(metafileStream);
            metafileStream.Seek(0L, SeekOrigin.Begin);
            metafileData.SetData(metafileStream.ToArray());
            metafileData.SetDataSize((uint)metafileData.GetData().Length);
        }
        finally
        {
            metafileStream.Dispose();
        }
        metafileRecord.SetImageData(metafileData);
        return metafileRecord;
    }
    /// <summary>
    /// Tab stops and the first tab offset come from one call, and the tab stop count is the array
    /// length. With no character ranges the range count is 0 and the ranges array in the data is
    /// left unset, while tab stops are always stored.
    /// </summary>
    internal static StringFormatHandle ConvertStringFormat(StringFormatWrapper format)
    {
        float firstTabOffset;
        float[] tabStops = format.GetTabStops(out firstTabOffset);
        StringFormatHandle record = new StringFormatHandle();
        record.SetFormatFlags((StringFormatFlagsKind)format.GetFormatFlags());
        record.SetLanguage((LanguageId)format.GetLanguage());
        record.SetLineAlignment((StringAlignmentKind)format.GetLineAlignment());
        record.SetAlignment((StringAlignmentKind)format.GetAlignment());
        record.SetDigitSubstitution((DigitSubstitutionKind)format.GetDigitSubstitutionMethod());
        record.SetDigitLanguage((LanguageId)format.GetDigitSubstitutionLanguage());
        record.SetFirstTabOffset(firstTabOffset);
        record.SetHotkeyPrefix((HotkeyPrefix)format.GetHotkeyPrefix());
        record.SetLeadingMargin(format.GetLeadingMargin());
        record.SetTrailingMargin(format.GetTrailingMargin());
        record.SetTracking(format.GetTracking());
        record.SetTrimming((StringTrimmingKind)format.GetTrimming());
        record.SetTabStopCount(tabStops.Length);
        record.SetRangeCount(format.GetCharacterRanges() == null ? 0 : format.GetCharacterRanges().Length);
        StringFormatData data = new StringFormatData();
        if (format.GetCharacterRanges() != null) 
        {
            data.SetCharacterRanges(new CharacterRangeRecord[format.GetCharacterRanges().Length]);
            for (int i = 0; i < format.GetCharacterRanges().Length; i++) 
            {
                data.GetCharacterRanges()[i] = new CharacterRangeRecord(format.GetCharacterRanges()[i]);
            }
        }
        data.SetTabStops(tabStops);
        record.SetFormatData(data);
        return record;
    }
    /// <summary>
    /// Copies size, unit and style with flags 0; the family name is stored upper-cased and its
    /// character count goes to SetHeight, e.g. "Arial" gives "ARIAL" and 5.
    /// </summary>
    internal static FontSpec ConvertFont(Font font)
    {
        FontSpec record = new FontSpec();
        record.SetFontSize(font.Size);
        record.SetUnit((FontUnitKind)font.Unit);
        record.SetStyle((FontStyleKind)font.Style);
        record.SetFlags(0u);
        record.SetFamilyName(font.Name.ToUpper());
        record.SetHeight((uint)font.Name.Length);
        return record;
    }
    /// <summary>
    /// Draws the whole image through the attributes into a new bitmap of CountItems by MeasureItems
    /// pixels; the caller owns the returned bitmap and must dispose it.
    /// </summary>
    internal static Bitmap RenderImage(DecoderBase image, ImageAttributesWrapper attributes)
    {
        Bitmap result = new Bitmap(image.CountItems(), image.MeasureItems());
        using (Graphics graphics = Graphics.FromImage(result))
        {
            graphics.DrawImage((Image)image.ToImage(), new Rectangle(0, 0, image.CountItems(), image.MeasureItems()), 0, 0, image.CountItems(), image.MeasureItems(), GraphicsUnit.Pixel, attributes.GetImageAttributes());
        }
        return result;
    }
    /// <summary>
    /// LinearGradientBrushWrapper is tested before GradientBrushWrapper, so an object of both types
    /// maps to the linear kind and reordering the tests would change the result. A brush matching
    /// none of the types throws ArgumentException.
    /// </summary>
    private static BrushTypeKind DetectBrushType(BrushWrapper brush)
    {
        if (brush is SolidBrushWrapper) 
        {
            return BrushTypeKind.BrushTypeSolidColor;
        }
        else if (brush is HatchBrushWrapper)
        {
            return BrushTypeKind.BrushTypeHatchFill;
        } 
        else if (brush is LinearGradientBrushWrapper)
        {
            return BrushTypeKind.BrushTypeLinearGradient;
        } 
        else if (brush is GradientBrushWrapper)
        {
            return BrushTypeKind.BrushTypePathGradient;
        } 
        else if (brush is TextureBrushWrapper)
        {
            return BrushTypeKind.BrushTypeTextureFill;
        }
        throw new ArgumentException(StringTable.Get(2013525734));
    }
    /// <summary>
    /// True only when the bit is 1; e.g. value 0x2001 with bit 13 gives mask 0x2000, so the result
    /// is true.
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
    /// Sets or clears one bit and returns the new value; e.g. value 0, bit 13, set true gives 8192,
    /// and clearing bit 0 of 3 gives 2.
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
    /// Pads with trailing zero bytes up to a multiple of four; e.g. 10 bytes leave remainder 2 and
    /// give a new 12-byte array. A length already divisible by four returns the same array without
    /// copying.
    /// </summary>
    internal static byte[] PadToFourBytes(byte[] data)
    {
        int remainder = data.Length % 4;
        if (remainder != 0) 
        {
            int padding = 4 - remainder;
            byte[] padded = new byte[data.Length + padding];
            Array.Copy(data, 0, padded, 0, data.Length);
            return padded;
        }
        return data;
    }
}
