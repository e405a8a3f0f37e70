/*
 * A sealed HandleBase that also implements IHandleOwner and forwards both constructors unchanged
 * to the base.
 */
using System.Xml.Serialization;

internal sealed class ObjectWrapper :
    HandleBase,
    IHandleOwner
{
    public ObjectWrapper(ColorSpec spec) : base (spec)
    {
    }

    public ObjectWrapper(ColorSpec spec, int first, int second) : base (spec, first, second)
    {
    }
}
