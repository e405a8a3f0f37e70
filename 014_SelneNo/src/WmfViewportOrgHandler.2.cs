using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
///     Handles the WMF SetViewportOrg record.
/// </summary>
internal sealed class WmfViewportOrgHandler : WmfRecordHandler
{
    /// <summary>
    ///     Applies a WMF SetViewportOrg Object to the specified WMF graphics/device context
    ///     interpreter.
    /// </summary>
    public override void Apply(WmfObject owner, bool deselect, IPositionable deviceContext)
    {
        // Only WmfSetViewportOrg records are accepted. Any other record throws ArgumentException
        // naming both the handler and the record type.
        WmfSetViewportOrg obj = owner as WmfSetViewportOrg;
        if (obj == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + owner.GetType().Name);
        }

        // Replaces the device state's viewport origin with the record's point, converted to the
        // drawing type.
        deviceContext.GetContext().GetDeviceState().OrgViewport = GeometryConverter2.ToDrawing(obj.Point);
    }
}
