/// <summary>
/// Curve-drawing record that collects its attributes through WriteValue, draws them in Accept and
/// serializes them in WriteMarker. Points come either from the record's data bytes, sized by the
/// point-count and point-type attributes, or from three separate control-point attributes. The data
/// path takes priority whenever its three inputs are present.
/// </summary>
internal sealed class CurveRecord2 : RecordBase4
{
    private ElementHolder2 controlPoint1;

    private ElementHolder2 controlPoint2;

    private ElementHolder2 endPoint;

    private ElementHolder2 pointCount;

    private ElementHolder2 pointType;

    public override void Accept(IDocumentState picture)
    {
        float[] points = null;
        if (pointCount != null && pointType != null && GetData() != null)
        {
            int num = RecordBase4.GetInt(pointCount);
            int type = RecordBase4.GetInt(pointType);
            // Integer division must give 2 or 4 bytes per point. For 8 points, 32 bytes give 4 and
            // 16 bytes give 2, but 24 bytes give 3 and nothing is drawn, because the control-point
            // fallback is not tried in that case.
            if (num != 0 && (GetData().Length / num == 2 || GetData().Length / num == 4))
            {
                // Each point has two coordinates, so num * 2 values are read and decoded according
                // to the point-type attribute.
                points = ElementReader.ReadFloats(GetData(), num * 2, (ComponentType)type);
            }
        }
        else if (controlPoint1 != null && controlPoint2 != null && endPoint != null)
        {
            // The fallback layout is control point 1, control point 2, then the end point, each as
            // an x, y pair.
            points = new float[6];
            float[] first = RecordBase4.GetFloatPair(controlPoint1);
            points[0] = first[0];
            points[1] = first[1];
            float[] second = RecordBase4.GetFloatPair(controlPoint2);
            points[2] = second[0];
            points[3] = second[1];
            float[] third = RecordBase4.GetFloatPair(endPoint);
            points[4] = third[0];
            points[5] = third[1];
        }
        if (points != null)
        {
            picture.GetBody().DrawCurve(points, true);
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(149);
    }
    /// <summary>
    /// Each attribute is passed to WriteObject even when null, all before marker byte 149 (the
    /// value GetName formats), with the raw data bytes after the marker.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(controlPoint1, writer);
        RecordBase4.WriteObject(controlPoint2, writer);
        RecordBase4.WriteObject(endPoint, writer);
        RecordBase4.WriteObject(pointCount, writer);
        RecordBase4.WriteObject(pointType, writer);
        writer.WriteByte(149);
        if (GetData() != null)
        {
            RecordBase4.WriteBytes(GetData(), writer);
        }
    }
    /// <summary>
    /// Routes an attribute into its slot by payload kind; a repeated kind overwrites the earlier
    /// one and unknown kinds are dropped.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 attribute)
    {
        if (attribute.GetPayload() == PrintCommand.ControlPoint1)
        {
            controlPoint1 = attribute;
            return;
        }
        if (attribute.GetPayload() == PrintCommand.ControlPoint2)
        {
            controlPoint2 = attribute;
            return;
        }
        if (attribute.GetPayload() == PrintCommand.EndPoint)
        {
            endPoint = attribute;
            return;
        }
        if (attribute.GetPayload() == PrintCommand.NumberOfPoints)
        {
            pointCount = attribute;
            return;
        }
        if (attribute.GetPayload() == PrintCommand.PointType)
        {
            pointType = attribute;
        }
    }
    public ElementHolder2 GetControlPoint1()
    {
        return controlPoint1;
    }
    public void SetControlPoint1(ElementHolder2 value)
    {
        controlPoint1 = value;
    }
    public ElementHolder2 GetControlPoint2()
    {
        return controlPoint2;
    }
    public void SetControlPoint2(ElementHolder2 value)
    {
        controlPoint2 = value;
    }
    public ElementHolder2 GetEndPoint()
    {
        return endPoint;
    }
    public void SetEndPoint(ElementHolder2 value)
    {
        endPoint = value;
    }
    public ElementHolder2 GetPointCount()
    {
        return pointCount;
    }
    public void SetPointCount(ElementHolder2 value)
    {
        pointCount = value;
    }
    public ElementHolder2 GetPointType()
    {
        return pointType;
    }
    public void SetPointType(ElementHolder2 value)
    {
        pointType = value;
    }
}
