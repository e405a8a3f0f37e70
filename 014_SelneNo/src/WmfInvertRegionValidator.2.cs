/*
 * Accepts only WmfInvertRegion objects: for any other WmfObject, ProcessObject throws an
 * ArgumentException naming this handler's type and the object's type, and otherwise it does
 * nothing.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfInvertRegionValidator : WmfObjectHandler
{
    public WmfInvertRegionValidator()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool xFormIsSet, IBorderSettings settings)
    {
        if (!(wmfObject is WmfInvertRegion))
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }
    }
}
