/*
 * ToString returns each subclass's XMP representation; Clone defaults to a shallow memberwise
 * copy.
 */
using System;

namespace SelneNo.Xmp.Types;

public abstract class XmpTypeBase : IXmpType, ICloneable
{
    public abstract string GetXmpRepresentation();

    public override string ToString() => GetXmpRepresentation();

    public virtual object Clone() => MemberwiseClone();
}
