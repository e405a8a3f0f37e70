/*
 * Holds one pending point and alternates between capturing it and writing it back. A call made
 * while no point is pending reads X and Y from its source and marks the point pending. The next
 * call writes the stored point to its target and clears the mark.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal sealed class PointCursorState : IAiDocumentWriter
{
    private float _xCoord;

    private float _yCoord;

    private bool _f;

    public PointCursorState()
    {
    }

    public float GetPointX()
    {
        return _xCoord;
    }

    public void SetPointX(float value)
    {
        _xCoord = value;
    }

    public float GetPointY()
    {
        return _yCoord;
    }

    public void SetPointY(float value)
    {
        _yCoord = value;
    }

    public bool GetHasPendingPoint()
    {
        return _f;
    }

    public void SetHasPendingPoint(bool value)
    {
        _f = value;
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string id, AiFormatVersion version, ValueConverter converter)
    {
    }

    public void WriteStyle(IAttributeSetter setter)
    {
        if (GetHasPendingPoint())
        {
            // Write argument
            setter.SetAttribute(new PointF(GetPointX(), GetPointY()));
            SetHasPendingPoint(false);
            return;
        }

        // Read argument
        SetPointX(setter.GetAttribute().X);
        SetPointY(setter.GetAttribute().Y);
        SetHasPendingPoint(true);
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        // WriteStyle and WriteLayer share the same coordinates and flag, so a point captured by
        // one of them is written out by the next call to either. In this method the point is the
        // canvas zoom pair.
        if (GetHasPendingPoint())
        {
            // Write argument
            canvas.SetZoomX(GetPointX());
            canvas.SetZoomY(GetPointY());
            SetHasPendingPoint(false);
            return;
        }

        // Read argument
        SetPointX(canvas.GetZoomX());
        SetPointY(canvas.GetZoomY());
        SetHasPendingPoint(true);
    }
}
