/*
 * Applies a WMF set-text-color record to the current style's text color.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetTextColorHandler : WmfObjectHandler
{
    public WmfSetTextColorHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool isRelative, IBorderSettings factory)
    {
        WmfSetTextColor wmfSetTextColor = wmfObject as WmfSetTextColor;
        if (wmfSetTextColor == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        // ColorRef is passed to SetFromAbgr, which reads it as ABGR. isRelative is not used.
        factory.GetStyle().GetTextColor().SetFromAbgr(wmfSetTextColor.ColorRef);
    }
}
