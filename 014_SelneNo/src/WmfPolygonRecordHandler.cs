using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents default drawing operation for <see cref="WmfPolygon"/>
/// </summary>
internal sealed class WmfPolygonRecordHandler : WmfRecordHandler
{
    /// <strong>Execute drawing operation</strong>
    /// <param name="currentObject">Current object</param>
    /// <param name="isFill">Draw using Fill</param>
    public override void Execute(WmfObject currentObject, bool isFill, IPositionable device)
    {
        // Any other record type throws ArgumentException naming both type names.
        if (currentObject is not WmfPolygon polygon)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + currentObject.GetType().Name);
        }

        // In fill mode the device position moves through each point in order and ends on the last
        // one. Otherwise the whole polygon is added to the graphics path.
        if (isFill)
        {
            for (int i = 0; i < polygon.APoints.Length; i++)
            {
                device.SetPosition(polygon.APoints[i]);
            }
        }
        else
        {
            device.GetGraphicsPath().AddPolygon(GeometryConverter.ToPointFArray(polygon.APoints));
        }
    }
}
