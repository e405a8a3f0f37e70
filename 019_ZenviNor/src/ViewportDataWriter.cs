/// <summary>
/// Writes a viewport's fields in two fixed-order steps for its base record writer. Step two covers
/// view vectors, twist, height, lens length, clip planes, snap and grid settings, and the
/// circle-zoom value. Step three covers status, plot style sheet, render mode, UCS flags and axes,
/// elevation and the orthographic value.
/// </summary>
internal class ViewportDataWriter : ViewportRecord3
{
    protected override void OnWriteStepTwo()
    {
        WritePoint3D(GetViewport().ViewTargetVector);
        WritePoint3D(GetViewport().ViewDirectionVector);
        // Twist and snap angles are converted from degrees to radians before they are written.
        WriteDouble(AngleConverter.DegreesToRadians(GetViewport().TwistAngle));
        WriteDouble(GetViewport().ViewHeight);
        WriteDouble(GetViewport().PerspectiveLensLength);
        WriteDouble(GetViewport().FrontClipZValue);
        WriteDouble(GetViewport().BackClipZValue);
        WriteDouble(AngleConverter.DegreesToRadians(GetViewport().SnapAngle));
        WritePoint2DCoords(GetViewport().ViewCenterPoint);
        WritePoint2DCoords(GetViewport().SnapBasePoint);
        WritePoint2DCoords(GetViewport().SnapSpacing);
        WritePoint2DCoords(GetViewport().GridSpacing);
        WriteSmallInt(GetViewport().CircleZoomPresent);
    }

    protected override void OnWriteStepThree()
    {
        // A literal zero integer is written ahead of the status.
        WriteInteger(0);
        WriteInteger(GetViewport().ViewPortStatus);
        // Writing the status also sets HasNewStatus on the viewport itself.
        GetViewport().HasNewStatus = true;
        WriteString(GetViewport().PlotStyleSheetName);
        WriteByte((byte) GetViewport().RenderMode);
        // Any nonzero DisplayUcs or UcsPerViewPort is written as a true flag.
        WriteFlag((GetViewport().DisplayUcs == 0) ? false : true);
        WriteFlag((GetViewport().UcsPerViewPort == 0) ? false : true);
        WritePoint3D(GetViewport().OriginUcs);
        WritePoint3D(GetViewport().AxisXOfUcs);
        WritePoint3D(GetViewport().AxisYOfUcs);
        WriteDouble(GetViewport().Elevation);
        WriteSmallInt(GetViewport().Orthographic);
    }
}
