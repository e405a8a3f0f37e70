using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents a process for the <see cref="WmfSetWindowOrg"/>.
/// </summary>
internal sealed class WmfSetWindowOrgHandler2 : WmfRecordHandler
{
    /// <summary>
    /// Processes the specified record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="play">If set to <c>true</c> this is play processing.</param>
    /// <param name="context">The context.</param>
    public override void ApplyRecord(WmfObject record, bool play, IPositionable context)
    {
        var windowOrg = record as WmfSetWindowOrg;
        if (windowOrg == null)
        {
            throw new System.ArgumentException(this.GetType().Name + ExceptionMessages.NotSupported + record.GetType().Name);
        }

        // During play the canvas data is updated before the selection check, so it happens even
        // when the origin is not changed.
        if (play)
        {
            context.UpdateCanvasData(true);
        }

        // While selected, the device context keeps its current window origin.
        if (context.GetSelected())
        {
            return;
        }

        context.GetPlayerContext().GetDeviceContext().OrgWindow = GeometryConverter2.ToDrawing(windowOrg.Point);
    }
}
