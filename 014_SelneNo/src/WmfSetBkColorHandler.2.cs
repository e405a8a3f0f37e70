/*
 * Applies a WMF SetBkColor record by passing its ColorRef into the style chain reached from c.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetBkColorHandler : WmfObjectHandler
{
    public WmfSetBkColorHandler()
    {
    }

    public override void ProcessObject(WmfObject a, bool b, IBorderSettings c)
    {
        // Any other record type throws ArgumentException naming this handler and the record's
        // actual type.
        if (!(a is WmfSetBkColor))
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765473) + a.GetType().Name);
        }
        WmfSetBkColor wmfSetBkColor = (WmfSetBkColor)a;
        c.GetStyle().bpbf().cbtz(wmfSetBkColor.ColorRef);
    }
}
