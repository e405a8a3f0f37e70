/// <summary>
/// Collects a spline's parameters and raw data; WriteValue assigns each ElementHolder2 by payload
/// (end points, number of points, point type) and ignores other payloads. When count, type and data
/// are all present, Accept decodes count*2 floats by type. This happens only if data length divided
/// by count, in integer division, is 2 or 4, so 45 bytes for 10 points passes; otherwise nothing is
/// added. Only if a parameter or the data is missing does it use the end-point pair. Points go to
/// the state body, which must be an IPathBuilder. WriteMarker emits the holders, byte 155, then the
/// data.
/// </summary>
internal sealed class SplineData : RecordBase4
{
    private ElementHolder2 endPoints;
    private ElementHolder2 numberOfPoints;
    private ElementHolder2 pointType;

    public override void Accept(IDocumentState state)
    {
        float[] points = null;
        if (this.numberOfPoints != null && this.pointType != null && GetData() != null)
        {
            int count = GetInt(this.numberOfPoints);
            int type = GetInt(this.pointType);
            if (count != 0 && (GetData().Length / count == 2 || GetData().Length / count == 4))
            {
                points = ElementReader.ReadFloats(GetData(), count * 2, (ComponentType)type);
            }
        }
        else if (this.endPoints != null)
        {
            points = GetFloatPair(this.endPoints);
        }

        if (points != null)
        {
            ((IPathBuilder)state.GetBody()).AddPoints(points, false);
        }
    }

    public override string GetName()
    {
        return ToHexString(155);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        WriteObject(this.endPoints, writer);
        WriteObject(this.numberOfPoints, writer);
        WriteObject(this.pointType, writer);
        writer.WriteByte(155);
        if (GetData() != null)
        {
            WriteBytes(GetData(), writer);
        }
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.EndPoint)
        {
            this.endPoints = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.NumberOfPoints)
        {
            this.numberOfPoints = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.PointType)
        {
            this.pointType = value;
        }
    }

    public ElementHolder2 GetEndPoints()
    {
        return this.endPoints;
    }

    public void SetEndPoints(ElementHolder2 value)
    {
        this.endPoints = value;
    }

    public ElementHolder2 GetNumberOfPoints()
    {
        return this.numberOfPoints;
    }

    public void SetNumberOfPoints(ElementHolder2 value)
    {
        this.numberOfPoints = value;
    }

    public ElementHolder2 GetPointType()
    {
        return this.pointType;
    }

    public void SetPointType(ElementHolder2 value)
    {
        this.pointType = value;
    }
}
