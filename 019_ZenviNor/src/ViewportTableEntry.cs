/*
 * Writes a CadVportTableObject as a VPORT record through OwnedObjectRecord and BitWriter5.
 * HasExtraData emits the viewport's values in a fixed sequence that defines the record layout, so
 * moving a call changes the output bytes. Virtual hooks sit at fixed points in that sequence, and
 * the four reserved ones write nothing here, so subclasses can add or change fields in place. The
 * entity name comes from the viewport's Name, and the record is always reported unlocked and
 * enabled.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes a VPORT table entry.
/// </summary>
internal class ViewportTableEntry : OwnedObjectRecord
{
    private CadVportTableObject viewport;

    public ViewportTableEntry(BitWriter5 writer, CadVportTableObject viewport, DimensionData data)
        : base(writer, viewport, AcDbObjectType.VPORT, data)
    {
        SetViewport(viewport);
        // hasFlag is a base-class field and is set after the base constructor has run.
        hasFlag = true;
    }

    protected CadVportTableObject GetViewport()
    {
        return viewport;
    }

    protected void SetViewport(CadVportTableObject value)
    {
        viewport = value;
    }

    public override bool HasExtraData()
    {
        WriteDouble(GetViewport().ViewHeight);
        // The width is derived rather than stored: height 10 and aspect ratio 1.5 give 15.
        double viewWidth = GetViewport().ViewAspectRatio * GetViewport().ViewHeight;
        WriteDouble(viewWidth);
        WritePoint2DCoords(GetViewport().CenterPoint);
        WritePoint3D(GetViewport().ViewTargetPoint);
        WritePoint3D(GetViewport().ViewDirection);
        WriteDouble(GetViewport().ViewTwistAngle);
        WriteDouble(GetViewport().LensLength);
        WriteDouble(GetViewport().FrontClipping);
        WriteDouble(GetViewport().BackClipping);
        WriteViewModeFlags();
        WriteReservedA();
        WriteReservedB();
        WritePoint2DCoords(GetViewport().LowerLeft);
        WritePoint2DCoords(GetViewport().UpperRight);
        // The UCS-follow flag is bit 3 (value 8) of the view mode.
        int ucsFollow = (GetViewport().ViewMode & 8) >> 3;
        WriteFlag(ucsFollow > 0);
        WriteSmallInt(GetViewport().CircleSides);
        // On/off values such as FastZoom, GridOnOff and SnapOnOff are written as flags: only
        // positive values give true, and zero or negative values give false.
        WriteFlag(GetViewport().FastZoom > 0);
        WriteUcsIconFlags();
        WriteFlag(GetViewport().GridOnOff > 0);
        WritePoint2DCoords(GetViewport().GridSpacing);
        WriteFlag(GetViewport().SnapOnOff > 0);
        WriteFlag(GetViewport().SnapStyle > 0);
        WriteSmallInt(GetViewport().SnapIsopair);
        WriteDouble(GetViewport().SnapRotationAngle);
        WritePoint2DCoords(GetViewport().SnapPoint);
        WritePoint2DCoords(GetViewport().SnapSpacing);
        WriteReservedC();
        WriteReservedD();
        // Always returns true after writing, so callers always see extra data for a viewport
        // entry.
        return true;
    }

    public override void ClearXdataNames(ItemCollection12 items)
    {
        // The viewport's own CadXdata objects are changed in place: their names are set to null.
        // The items argument is not used.
        if (GetViewport().XdataContainer != null && GetViewport().XdataContainer.Xdatas.Count > 0)
        {
            foreach (CadXdata xdata in GetViewport().XdataContainer.Xdatas)
            {
                xdata.Name = null;
            }
        }
    }

    protected override string GetEntityName()
    {
        return GetViewport().Name;
    }

    protected override bool GetLockedFlag()
    {
        return false;
    }

    protected override bool GetEnabledFlag()
    {
        return true;
    }

    /// <summary>
    /// Writes four flags: always false first, then bit 1, bit 2, and the inverse of bit 8. ViewMode
    /// 9 gives false, true, false, false.
    /// </summary>
    protected virtual void WriteViewModeFlags()
    {
        short viewMode = GetViewport().ViewMode;
        WriteFlag(false);
        WriteFlag((viewMode & 1) != 0);
        WriteFlag((viewMode & 2) != 0);
        WriteFlag((viewMode & 8) == 0);
    }

    protected virtual void WriteReservedA()
    {
    }

    protected virtual void WriteReservedB()
    {
    }

    /// <summary>
    /// UcsIcon 1 sets only "on", 2 sets only "at origin", and 3 sets both. Any other value,
    /// including 0, writes two false flags.
    /// </summary>
    protected virtual void WriteUcsIconFlags()
    {
        short ucsIcon = GetViewport().UcsIcon;
        bool iconOn = ucsIcon == 1 || ucsIcon == 3;
        bool iconAtOrigin = ucsIcon == 2 || ucsIcon == 3;
        WriteFlag(iconOn);
        WriteFlag(iconAtOrigin);
    }

    protected virtual void WriteReservedC()
    {
    }

    protected virtual void WriteReservedD()
    {
    }

    /// <summary>
    /// Passes one byte straight to WriteByte; HasExtraData does not call it.
    /// </summary>
    protected virtual void WriteRawByte(byte value)
    {
        WriteByte(value);
    }
}
