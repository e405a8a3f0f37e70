/*
 * Applies a WMF exclude-clip-rectangle record by handing its rectangle to the reader's graphics
 * context; any other object type raises ArgumentException naming both types.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ExcludeClipRectHandler : WmfRecordHandler
{
    public override void ApplyExcludeClipRect(WmfObject obj, bool customRead, IPositionable readerWrapper)
    {
        WmfExcludeClipRect objTyped = obj as WmfExcludeClipRect;
        if (objTyped == null)
        {
            throw new ArgumentException(GetType().Name + " cans't extract " + obj.GetType().Name);
        }

        readerWrapper.GetGraphicsContext().SetExcludedClip(objTyped.Rectangle);
    }
}
