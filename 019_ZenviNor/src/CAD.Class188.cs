/// <summary>
/// Holds the attributes of a Bézier path record, which WriteValue fills by payload, and writes them
/// back in a fixed layout. Accept turns them into a flat float array of x,y pairs and passes it to
/// the document body. The points come from the raw data when a point count, a point type and data
/// are all present, and otherwise from the three explicit points. WriteMarker emits the five
/// attributes, then the tag byte 147, then any raw data.
/// </summary>
internal sealed class BezierPathObject : RecordBase4 {
    private ElementHolder2 controlPoint1;
    private ElementHolder2 controlPoint2;
    private ElementHolder2 endPoint;
    private ElementHolder2 numberOfPoints;
    private ElementHolder2 pointType;

    public override void Accept(IDocumentState state) {
        float[] values = null;
        if (numberOfPoints != null && pointType != null && GetData() != null) {
            int n_pts = RecordBase4.GetInt(numberOfPoints);
            int ins = RecordBase4.GetInt(pointType);

            // Integer division per point must give 2 or 4 bytes: 16 bytes for 4 points gives 4 and
            // passes, and 10 bytes gives 2 and also passes. A mismatch leaves values null, nothing
            // is emitted, and the explicit points are not tried.
            if (n_pts > 0 && (GetData().Length / n_pts == 2 || GetData().Length / n_pts == 4)) {
                values = ElementReader.ReadFloats(GetData(), n_pts * 2, (ComponentType)ins);
            }
        } else {
            // All three points are needed; they fill control point 1, control point 2 and the end
            // point as six floats.
            if (controlPoint1 != null && controlPoint2 != null && endPoint != null) {
                values = new float[6];
                float[] pt = RecordBase4.GetFloatPair(controlPoint1);
                values[0] = pt[0];
                values[1] = pt[1];

                pt = RecordBase4.GetFloatPair(controlPoint2);
                values[2] = pt[0];
                values[3] = pt[1];

                pt = RecordBase4.GetFloatPair(endPoint);
                values[4] = pt[0];
                values[5] = pt[1];
            }
        }

        if (values != null) {
            state.GetBody().__n53de84ffa61f084bfdae6f54(values, false);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        // The name is the hex form of the same tag byte that WriteMarker writes.
        return RecordBase4.ToHexString(147);
    }

    public override void WriteMarker(ExtendedBinaryWriter container) {
        RecordBase4.WriteObject(controlPoint1, container);
        RecordBase4.WriteObject(controlPoint2, container);
        RecordBase4.WriteObject(endPoint, container);
        RecordBase4.WriteObject(numberOfPoints, container);
        RecordBase4.WriteObject(pointType, container);
        container.WriteByte(147);
        if (GetData() != null) {
            RecordBase4.WriteBytes(GetData(), container);
        }
    }

    /// <summary>
    /// Attributes with any other payload are ignored, and a repeated payload replaces the earlier
    /// one.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 attr) {
        if (attr.GetPayload() == PrintCommand.ControlPoint1) {
            controlPoint1 = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.ControlPoint2) {
            controlPoint2 = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.EndPoint) {
            endPoint = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.NumberOfPoints) {
            numberOfPoints = attr;
            return;
        }

        if (attr.GetPayload() == PrintCommand.PointType) {
            pointType = attr;
            return;
        }
    }

    public ElementHolder2 GetControlPoint1() {
        return controlPoint1;
    }

    public void SetControlPoint1(ElementHolder2 value) {
        controlPoint1 = value;
    }

    public ElementHolder2 GetControlPoint2() {
        return controlPoint2;
    }

    public void SetControlPoint2(ElementHolder2 value) {
        controlPoint2 = value;
    }

    public ElementHolder2 GetEndPoint() {
        return endPoint;
    }

    public void SetEndPoint(ElementHolder2 value) {
        endPoint = value;
    }

    public ElementHolder2 GetNumberOfPoints() {
        return numberOfPoints;
    }

    public void SetNumberOfPoints(ElementHolder2 value) {
        numberOfPoints = value;
    }

    public ElementHolder2 GetPointType() {
        return pointType;
    }

    public void SetPointType(ElementHolder2 value) {
        pointType = value;
    }
}
