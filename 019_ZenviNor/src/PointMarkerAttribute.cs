/// <summary>
/// Keeps one point element and applies it as X and Y scale: WriteValue stores only values whose
/// payload is PrintCommand.Point, Accept passes the point's two floats to the state, which must be
/// an IRecordBuffer with a CanvasNode context or the casts throw, and WriteMarker writes the point
/// followed by code 107.
/// </summary>
internal sealed class PointMarkerAttribute : RecordBase4
{
    private ElementHolder2 _point;

    public override void Accept(IDocumentState state)
    {
        var buffer = (IRecordBuffer)state;

        _ = (CanvasNode)state.GetContext();
        if (_point != null)
        {
            var _coords = RecordBase4.GetFloatPair(_point);
            buffer.SetScaleX(_coords[0], true);
            buffer.SetScaleY(_coords[1], true);
        }
    }

    public override string GetName => RecordBase4.ToHexString(107);

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(_point, writer);
        writer.WriteByte(107);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.Point)
        {
            _point = value;
        }
    }

    public ElementHolder2 GetPoint()
    {
        return this._point;
    }

    public void AssignPoint(ElementHolder2 value)
    {
        this._point = value;
    }
}
