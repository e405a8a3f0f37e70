/*
 * Handles the WMF exclude-clip-rectangle record. Any other object type is rejected with an
 * ArgumentException that names both types. Otherwise the record's rectangle is removed from the
 * clip area of the current style.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfExcludeClipRectHandler : WmfObjectHandler
{
    public WmfExcludeClipRectHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool is32Bit, IBorderSettings metaState)
    {
        WmfExcludeClipRect record = wmfObject as WmfExcludeClipRect;
        if (record == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        metaState.GetStyle().ExcludeClipRectangle(record.Rectangle);
    }
}
