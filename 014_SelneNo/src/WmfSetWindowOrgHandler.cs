/*
 * Reads and writes the point of a WmfSetWindowOrg record: reading takes a swapped point from the
 * reader, and writing emits the point Y first. Both methods throw ArgumentException for any other
 * object type.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfSetWindowOrgHandler : WmfRecordHandler2
{
    public override void ApplyToObject(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        // A null object fails the type test, and building the message then throws
        // NullReferenceException.
        if (!(wmfObject is WmfSetWindowOrg wmfSetWindowOrg))
        {
            throw new ArgumentException(GetType().Name + " works with WmfSetWindowOrg, not with " + wmfObject.GetType().Name);
        }

        wmfSetWindowOrg.Point = reader.ReadSwappedPoint();
    }

    public override void ApplyPointOffset(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        if (!(wmfObject is WmfSetWindowOrg wmfSetWindowOrg))
        {
            throw new ArgumentException(GetType().Name + " works with WmfSetWindowOrg, not with " + wmfObject.GetType().Name);
        }

        writer.WritePointYFirst(wmfSetWindowOrg.Point);
    }
}
