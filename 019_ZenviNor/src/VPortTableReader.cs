/// <summary>
/// Reads and writes a viewport table entry as one fixed sequence of fields. ReadFields calls dagb
/// first, takes the name from dafq, then passes each 2D point to fflk and each 3D point to ffll,
/// and assigns reals from fflw and short values from __n0bd62a0c3a9979d7f0a1f779. WriteFields calls
/// dagc first and writes the same fields in the same order through ffkn, without a name. The twist
/// and snap rotation angles are converted from radians to degrees on read and back on write. Any
/// field added to one method must be added at the same position in the other.
/// </summary>
internal sealed class VPortTableReader : ViewportTableEntry2
{
    public override void ReadFields()
    {
        this.dagb();

        this.GetViewport().Name = this.dafq;

        this.fflk(this.GetViewport().LowerLeft);
        this.fflk(this.GetViewport().UpperRight);
        this.ffll(this.GetViewport().ViewTargetPoint);
        this.ffll(this.GetViewport().ViewDirection);
        this.GetViewport().ViewTwistAngle = AngleConverter.RadiansToDegrees(this.fflw());
        this.GetViewport().ViewHeight = this.fflw();
        this.fflk(this.GetViewport().CenterPoint);
        this.GetViewport().ViewAspectRatio = this.fflw();
        this.GetViewport().LensLength = this.fflw();
        this.GetViewport().FrontClipping = this.fflw();
        this.GetViewport().BackClipping = this.fflw();
        this.GetViewport().ViewMode = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().CircleSides = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().FastZoom = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().UcsIcon = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().SnapOnOff = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().GridOnOff = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().SnapStyle = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().SnapIsopair = this.__n0bd62a0c3a9979d7f0a1f779();
        this.GetViewport().SnapRotationAngle = AngleConverter.RadiansToDegrees(this.fflw());
        this.fflk(this.GetViewport().SnapPoint);
        this.fflk(this.GetViewport().SnapSpacing);
        this.fflk(this.GetViewport().GridSpacing);
    }

    public override void WriteFields(BitWriter5 writer)
    {
        this.dagc();

        this.ffkn.WritePoint2DCoords(this.GetViewport().LowerLeft);
        this.ffkn.WritePoint2DCoords(this.GetViewport().UpperRight);
        this.ffkn.WritePoint3DCoords(this.GetViewport().ViewTargetPoint);
        this.ffkn.WritePoint3DCoords(this.GetViewport().ViewDirection);
        this.ffkn.WriteReal(AngleConverter.DegreesToRadians(this.GetViewport().ViewTwistAngle));
        this.ffkn.WriteReal(this.GetViewport().ViewHeight);
        this.ffkn.WritePoint2DCoords(this.GetViewport().CenterPoint);
        this.ffkn.WriteReal(this.GetViewport().ViewAspectRatio);
        this.ffkn.WriteReal(this.GetViewport().LensLength);
        this.ffkn.WriteReal(this.GetViewport().FrontClipping);
        this.ffkn.WriteReal(this.GetViewport().BackClipping);
        this.ffkn.WriteShortFlagged(this.GetViewport().ViewMode);
        this.ffkn.WriteShortFlagged(this.GetViewport().CircleSides);
        this.ffkn.WriteShortFlagged(this.GetViewport().FastZoom);
        this.ffkn.WriteShortFlagged(this.GetViewport().UcsIcon);
        this.ffkn.WriteShortFlagged(this.GetViewport().SnapOnOff);
        this.ffkn.WriteShortFlagged(this.GetViewport().GridOnOff);
        this.ffkn.WriteShortFlagged(this.GetViewport().SnapStyle);
        this.ffkn.WriteShortFlagged(this.GetViewport().SnapIsopair);
        this.ffkn.WriteReal(AngleConverter.DegreesToRadians(this.GetViewport().SnapRotationAngle));
        this.ffkn.WritePoint2DCoords(this.GetViewport().SnapPoint);
        this.ffkn.WritePoint2DCoords(this.GetViewport().SnapSpacing);
        this.ffkn.WritePoint2DCoords(this.GetViewport().GridSpacing);
    }
}
