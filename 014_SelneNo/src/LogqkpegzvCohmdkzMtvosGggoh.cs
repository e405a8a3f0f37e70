using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Wmf set textalign ( align modes ) command definition
/// </summary>
internal sealed class WmfTextAlignHandler : WmfRecordHandler
{
    /// <summary>
    /// Execute command
    /// </summary>
    /// <param name="wmfObject">Wmf Command Data</param>
    /// <param name="isPen">Pen mode flag</param>
    /// <param name="drawer">Base drawer</param>
    public override void Execute(WmfObject wmfObject, bool isPen, IPositionable drawer)
    {
        WmfSetTextAlign textAlign = wmfObject as WmfSetTextAlign;
        if (textAlign == null)
        {
            // Only a WmfSetTextAlign record is accepted. Any other record throws, and the message
            // names both types.
            throw new System.ArgumentException(GetType().Name + " cannot execute " + wmfObject.GetType().Name);
        }

        // The alignment flags are stored on the drawing device as a plain int.
        drawer.GetRenderer().GetDrawingDevice().TextAlignMode = (int) (textAlign.TextAlign);
    }
}

/// <summary>
/// Wmf ScaleWindowExt command definition.<br/>
/// Shrinks or expands the horizontal or vertical extents of the current window, by using the ratios formed by the specified multiplicands and divisors.
/// </summary> 
internal sealed class WmfScaleWindowExtHandler : WmfRecordHandler
{
    /// <summary>
    /// Execute command
    /// </summary>
    /// <param name="wmfObject">Wmf Command Data</param>
    /// <param name="isPen">Pen mode flag</param>
    /// <param name="drawer">Base drawer</param>
    public override void Execute(WmfObject wmfObject, bool isPen, IPositionable drawer)
    {
        WmfScaleWindowExt param = wmfObject as WmfScaleWindowExt;
        if (param == null)
        {
            // Only a WmfScaleWindowExt record is accepted. Any other record throws, and the
            // message names both types.
            throw new System.ArgumentException(GetType().Name + " cannot execute " + wmfObject.GetType().Name);
        }

        // The extent is read from the device, scaled and then assigned back to it.
        var extWindow = drawer.GetRenderer().GetDrawingDevice().ExtWindow;
        // Each axis is multiplied first and then divided. For example, width 1000 with XNum 3 and
        // XDenom 2 becomes 1500.
        extWindow.Width = extWindow.Width * param.XNum / param.XDenom;
        extWindow.Height = extWindow.Height * param.YNum / param.YDenom; 
        drawer.GetRenderer().GetDrawingDevice().ExtWindow = extWindow;
    }
}
