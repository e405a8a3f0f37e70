using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfRectangleHandler : WmfRecordHandler
{
    /// <summary>
    /// Renders the rectangle record.
    /// </summary>
    /// <param name="wmfObject">The WMF object.</param>
    /// <param name="useBounds">Whether to set the bounds.</param>
    /// <param name="wmfImage">The target.</param>
    public override void RenderRectangle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool useBounds, IPositionable wmfImage)
    {
        // Any object other than WmfRectangle is rejected with an ArgumentException that names the
        // handler and the object type.
        var rectangle = wmfObject as WmfRectangle;
        if (rectangle == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + wmfObject.GetType().Name);
        }
        // With useBounds the rectangle sets the image position. Otherwise it is converted to
        // RectangleF and passed on.
        if (useBounds)
        {
            wmfImage.SetPosition(rectangle.Rectangle);
        }
        else
        {
            wmfImage.__n5494c4c189119ddac4bbeb55().bpmu((RectangleF)rectangle.Rectangle);
        }
    }
}
