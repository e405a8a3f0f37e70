/*
 * Handles WmfPolygon objects, throwing ArgumentException for any other WmfObject type, and passes
 * the polygon's points to IBorderSettings.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PolygonHandler : WmfObjectHandler
{
    /// <summary>
    /// Initializes the handler.
    /// </summary>
    public PolygonHandler()
    {
    }

    /// <summary>
    /// Processes the specified polygon object.
    /// </summary>
    public override void ProcessObject(WmfObject o, bool fromObjectMode, IBorderSettings settings)
    {
        var polygon = o as WmfPolygon;

        if (polygon == null)
            throw new ArgumentException(GetType().Name + "cannot serialize object of type:" + o.GetType().Name);

        // In object mode each point goes to SetOffset in array order; otherwise all points are
        // converted to PointFs and passed to GetStyle().czue in one call.
        if (fromObjectMode)
        {
            // Points
            for (var i = 0; i < polygon.APoints.Length; i++)
            {
                settings.SetOffset(polygon.APoints[i]);
            }
        }
        else
        {
            settings.GetStyle().czue(GeometryConverter.ToPointFs(polygon.APoints));
        }
    }
}
