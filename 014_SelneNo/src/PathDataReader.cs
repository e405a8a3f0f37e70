/*
 * Reads one boundary path from a sequence of tagged CAD attributes, each fetched from the
 * IPaintSource by GetFirstColor. ReadPathBody reads the flags and then calls ReadPolyline or
 * ReadEdges, each of which appends one object to the segment list. After that it reads an optional
 * count and any run of string labels. Every reader returns the attribute it fetched but did not
 * consume, and the caller continues from it. The calls must therefore run in this order, each
 * starting where the previous one stopped.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class PathDataReader : BoundaryLoop
{
    /// <summary>
    /// Holds one entry per ReadEdges or ReadPolyline call; it is null until SetSegments or
    /// ReadPathBody assigns a list.
    /// </summary>
    private List<ListOwnerBase> segments;
    private List<string> labels;
    private List<ValueDescriptorBase> entries;

    /// <summary>
    /// Creates the integer properties for group codes Cad092, Cad093 and Cad097 through
    /// ColumnFactory, plus empty entry and label lists, and leaves segments null.
    /// </summary>
    public PathDataReader()
    {
        flags = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad092);
        entries = new List<ValueDescriptorBase>();
        pendingValue = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad093);
        countValue = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad097);
        labels = new List<string>();
    }

    public List<ValueDescriptorBase> GetEntries()
    {
        return entries;
    }

    public void SetEntries(List<ValueDescriptorBase> value)
    {
        entries = value;
    }

    public List<ListOwnerBase> GetSegments()
    {
        return segments;
    }

    public void SetSegments(List<ListOwnerBase> value)
    {
        segments = value;
    }

    public int GetCountValue()
    {
        return countValue.Value;
    }

    /// <summary>
    /// The label list's Capacity follows the count, so a value below the number of labels already
    /// held makes List&lt;T&gt; throw ArgumentOutOfRangeException.
    /// </summary>
    public void SetCountValue(int value)
    {
        countValue.Value = value;
        labels.Capacity = value;
    }

    public List<string> GetLabels()
    {
        return labels;
    }

    public void SetLabels(List<string> value)
    {
        labels = value;
    }

    public int GetPendingValue()
    {
        return pendingValue.Value;
    }

    public void SetPendingValue(int value)
    {
        pendingValue.Value = value;
    }

    public int GetFlags()
    {
        return flags.Value;
    }

    public void SetFlags(int value)
    {
        flags.Value = value;
    }

    internal CadAttribute ReadPathBody(IPaintSource source, CadAttribute attribute)
    {
        // The current attribute holds the path flags, which are stored in the flags property
        // before the branch reads them.
        flags.Value = attribute.GetIntValue();
        int pathFlags = flags.Value;
        SetSegments(new List<ListOwnerBase>());
        // Bit value 2 selects the polyline form, so flags 3 read a polyline and flags 1 read
        // edges.
        if ((pathFlags & 2) == 2)
        {
            attribute = ReadPolyline(source);
        }
        else
        {
            // The next attribute gives the edge count, and its group code is not checked.
            attribute = source.GetFirstColor();
            attribute = ReadEdges(attribute.GetIntValue(), source);
        }

        // The Cad097 count is optional: when present it is stored and one more attribute is
        // fetched; otherwise the current attribute is left for the label loop.
        if (attribute.Attribute == CadGroupCode.Cad097)
        {
            countValue.Value = attribute.GetIntValue();
            attribute = source.GetFirstColor();
        }

        // Each consecutive Cad330 attribute appends its string. The list is not cleared first, so
        // labels from an earlier call on the same reader remain.
        while (attribute.Attribute == CadGroupCode.Cad330)
        {
            labels.Add(attribute.GetStringValue());
            attribute = source.GetFirstColor();
        }

        return attribute;
    }

    private CadAttribute ReadEdges(int edgeCount, IPaintSource source)
    {
        // All edges of the path are collected in one ColorTable2, which becomes a single segment
        // after the loop.
        ColorTable2 table = new ColorTable2();
        table.SetLimit(edgeCount);
        CadAttribute attribute = source.GetFirstColor();
        // A zero or negative count skips the loop, but the attribute fetched above is still
        // consumed and returned, and an empty table is still added.
        while (table.GetItems().Count < edgeCount)
        {
            // Every edge must begin with a Cad072 edge type; any other code throws with a message
            // from StringDecoder.
            if (attribute.Attribute != CadGroupCode.Cad072)
            {
                throw new Exception(StringDecoder.DecodeString(312964998));
            }

            short edgeType = attribute.GetShortValue();
            // The type is recorded before the kind is checked, so an unknown type still leaves an
            // entry in the color list before the exception at the end.
            table.GetColors().Add(new ShortProperty(CadGroupCode.Cad072) { Value = edgeType });
            RecordKind kind = (RecordKind)edgeType;
            attribute = source.GetFirstColor();
            // Each kind reads its optional fields in a fixed order and takes a field only if the
            // current attribute has its code. An attribute out of that order stays current, and
            // the Cad072 check on the next pass then throws.
            switch (kind)
            {
                // An unknown kind breaks out of the switch and reaches the
                // ArgumentOutOfRangeException, since every known kind ends with continue.
                default: break;

                case RecordKind.Line:
                    CadPointEntity2 line = new CadPointEntity2();
                    if (attribute.Attribute == CadGroupCode.Cad010)
                    {
                        line.get_Position().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad020)
                    {
                        line.get_Position().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad011)
                    {
                        line.get_Direction().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad021)
                    {
                        line.get_Direction().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    table.GetItems().Add(line);
                    continue;
                case RecordKind.CircularArc:
                    CadPointEntity arc = new CadPointEntity();
                    if (attribute.Attribute == CadGroupCode.Cad010)
                    {
                        arc.GetFormat().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad020)
                    {
                        arc.GetFormat().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad040)
                    {
                        arc.SetWidth(attribute.GetDoubleValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad050)
                    {
                        arc.SetWidth2(attribute.GetDoubleValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad051)
                    {
                        arc.SetHeight2(attribute.GetDoubleValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad073)
                    {
                        arc.SetResolution(attribute.GetShortValue());
                        attribute = source.GetFirstColor();
                    }
                    table.GetItems().Add(arc);
                    continue;
                case RecordKind.EllipticArc:
                    DwgEllipse ellipse = new DwgEllipse();
                    if (attribute.Attribute == CadGroupCode.Cad010)
                    {
                        ellipse.GetFormat().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad020)
                    {
                        ellipse.GetFormat().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad011)
                    {
                        ellipse.GetOwner().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad021)
                    {
                        ellipse.GetOwner().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad040)
                    {
                        ellipse.SetScale(attribute.GetDoubleValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad050)
                    {
                        ellipse.SetWidth2(attribute.GetDoubleValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad051)
                    {
                        ellipse.SetHeight2(attribute.GetDoubleValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad073)
                    {
                        short counterClockwise = attribute.GetShortValue();
                        ellipse.GetStyle().SetValue(attribute);
                        // A nonzero Cad073 rewrites Width2 and Height2 as 360 minus Width() and
                        // Height(); for example, a Width() of 30 gives a Width2 of 330. This runs
                        // after Cad050 and Cad051, which are read earlier.
                        if (counterClockwise != 0)
                        {
                            ellipse.SetWidth2(360.0 - ellipse.Width());
                            ellipse.SetHeight2(360.0 - ellipse.Height());
                        }
                        attribute = source.GetFirstColor();
                    }
                    table.GetItems().Add(ellipse);
                    continue;
                case RecordKind.Spline:
                    SplineWriter spline = new SplineWriter();
                    if (attribute.Attribute == CadGroupCode.Cad094)
                    {
                        spline.SetDepth(attribute.GetIntValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad073)
                    {
                        spline.SetLayer(attribute.GetShortValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad074)
                    {
                        spline.SetStyle(attribute.GetShortValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad095)
                    {
                        spline.SetKnotCount(attribute.GetShortValue());
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad096)
                    {
                        spline.SetControlPointCount(attribute.GetShortValue());
                        attribute = source.GetFirstColor();
                    }
                    // Exactly GetKnotCount attributes are fetched and only Cad040 ones are kept,
                    // so an attribute with another code inside that span is consumed and dropped.
                    for (int knotIndex = 0; knotIndex < spline.GetKnotCount(); knotIndex++)
                    {
                        if (attribute.Attribute == CadGroupCode.Cad040)
                        {
                            spline.GetValues().Add(attribute.GetDoubleValue());
                        }
                        attribute = source.GetFirstColor();
                    }
                    // Control points are read until a Cad072 edge type, a Cad097 count, or
                    // GetCodes() points. Each pass adds a point, leaving any missing coordinate at
                    // its default.
                    while (attribute.Attribute != CadGroupCode.Cad072 && attribute.Attribute != CadGroupCode.Cad097 && spline.GetEntries().Count < spline.GetCodes())
                    {
                        Vector3D controlPoint = new Vector3D();
                        if (attribute.Attribute == CadGroupCode.Cad010)
                        {
                            controlPoint.X = attribute.GetDoubleValue();
                            attribute = source.GetFirstColor();
                        }
                        if (attribute.Attribute == CadGroupCode.Cad020)
                        {
                            controlPoint.Y = attribute.GetDoubleValue();
                            attribute = source.GetFirstColor();
                        }
                        spline.GetEntries().Add(controlPoint);
                        // An optional Cad042 after a point adds one sample, so the samples list
                        // can be shorter than the point list.
                        if (attribute.Attribute == CadGroupCode.Cad042)
                        {
                            spline.GetSamples().Add(attribute.GetDoubleValue());
                            attribute = source.GetFirstColor();
                        }
                    }
                    // A Cad072 here starts the next edge, so the spline is stored without fit
                    // data.
                    if (attribute.Attribute == CadGroupCode.Cad072)
                    {
                        table.GetItems().Add(spline);
                        continue;
                    }
                    if (attribute.Attribute == CadGroupCode.Cad097)
                    {
                        int fitCount = attribute.GetIntValue();
                        attribute = source.GetFirstColor();
                        // A positive Cad097 counts fit points only if a Cad011 follows; otherwise
                        // it becomes the path's count value, and ReadPathBody then sees no Cad097.
                        // Counts above the short range wrap when cast.
                        if (fitCount > 0)
                        {
                            if (attribute.Attribute == CadGroupCode.Cad011)
                            {
                                spline.SetWeight((short)fitCount);
                            }
                            else
                            {
                                countValue.SetValue(fitCount);
                            }
                        }
                        else
                        {
                            // A zero or negative count becomes the weight, so the fit loop below
                            // does not run.
                            spline.SetWeight((short)fitCount);
                        }
                    }
                    // Fit points are read as Cad011 and Cad021 pairs for GetWeight passes, and
                    // each pass adds a point even when a coordinate is missing.
                    for (int fitIndex = 0; fitIndex < spline.GetWeight(); fitIndex++)
                    {
                        Vector3D fitPoint = new Vector3D();
                        if (attribute.Attribute == CadGroupCode.Cad011)
                        {
                            fitPoint.X = attribute.GetDoubleValue();
                            attribute = source.GetFirstColor();
                        }
                        if (attribute.Attribute == CadGroupCode.Cad021)
                        {
                            fitPoint.Y = attribute.GetDoubleValue();
                            attribute = source.GetFirstColor();
                        }
                        spline.GetItems().Add(fitPoint);
                    }
                    // With no fit points, the tangent pairs are not read and the spline is stored
                    // at once.
                    if (spline.GetWeight() == 0)
                    {
                        table.GetItems().Add(spline);
                        continue;
                    }
                    // The Cad012 and Cad022 pair goes into GetTarget, and the Cad013 and Cad023
                    // pair into GetOwner; each coordinate is optional.
                    if (attribute.Attribute == CadGroupCode.Cad012)
                    {
                        spline.GetTarget().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad022)
                    {
                        spline.GetTarget().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad013)
                    {
                        spline.GetOwner().X = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    if (attribute.Attribute == CadGroupCode.Cad023)
                    {
                        spline.GetOwner().Y = attribute.GetDoubleValue();
                        attribute = source.GetFirstColor();
                    }
                    table.GetItems().Add(spline);
                    continue;
            }
            // This line is reached only by an edge type that matches no case.
            throw new ArgumentOutOfRangeException();
        }
        GetSegments().Add(table);
        return attribute;
    }

    private CadAttribute ReadPolyline(IPaintSource source)
    {
        ToggleState polyline = new ToggleState();
        // Reading continues until an attribute whose code is not Cad072, Cad073 or Cad093 appears;
        // that attribute is returned.
        bool reading = true;
        CadAttribute attribute = source.GetFirstColor();
        while (reading)
        {
            switch (attribute.Attribute)
            {
                case CadGroupCode.Cad072:
                    // A nonzero Cad072 makes each vertex read one extra attribute for its bulge;
                    // it affects only vertices read after it.
                    if (attribute.GetShortValue() != 0)
                    {
                        polyline.SetIsEnabled(true);
                    }
                    attribute = source.GetFirstColor();
                    break;
                case CadGroupCode.Cad073:
                    if (attribute.GetShortValue() != 0)
                    {
                        polyline.SetIsVisible(true);
                    }
                    attribute = source.GetFirstColor();
                    break;
                case CadGroupCode.Cad093:
                    // Each vertex consumes exactly two attributes, or three with the bulge flag,
                    // whatever their codes, and an unmatched coordinate stays 0. For example, a
                    // count of 2 with the flag reads six attributes and then one more after the
                    // loop.
                    polyline.SetSize(attribute.GetIntValue());
                    for (int vertexIndex = 0; vertexIndex < polyline.GetSize(); vertexIndex++)
                    {
                        double x = 0.0;
                        double y = 0.0;
                        double bulge = 0.0;
                        attribute = source.GetFirstColor();
                        if (attribute.Attribute == CadGroupCode.Cad010)
                        {
                            x = attribute.GetDoubleValue();
                        }
                        attribute = source.GetFirstColor();
                        if (attribute.Attribute == CadGroupCode.Cad020)
                        {
                            y = attribute.GetDoubleValue();
                        }
                        LorriVanntity vertex = new LorriVanntity();
                        vertex.GetCurveType().X = x;
                        vertex.GetCurveType().Y = y;
                        if (polyline.GetIsEnabled())
                        {
                            attribute = source.GetFirstColor();
                            if (attribute.Attribute == CadGroupCode.Cad042)
                            {
                                bulge = attribute.GetDoubleValue();
                            }
                            // The bulge is stored only when the flag is set, and it stays 0 if the
                            // third attribute is not Cad042.
                            vertex.Rotation().Value = bulge;
                        }
                        polyline.GetItems().Add(vertex);
                    }
                    // One more attribute is fetched after the vertices, so the loop can check the
                    // next code.
                    attribute = source.GetFirstColor();
                    break;
                default:
                    reading = false;
                    break;
            }
        }
        // The whole polyline becomes one segment, added after all its vertices are read.
        GetSegments().Add(polyline);
        return attribute;
    }
}
