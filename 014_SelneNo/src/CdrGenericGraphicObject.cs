/*
 * Declares a CDR graphic object subclass that adds no members.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrGenericGraphicObject : CdrGraphicObject
{
    public CdrGenericGraphicObject()
    {
    }
}
