/*
 * A sealed HandleBase that also implements IHandleOwner and forwards both constructors unchanged
 * to the base.
 */
using System.Xml.Serialization;

internal sealed class HandleWrapper :
    HandleBase,
    IHandleOwner
{
    public HandleWrapper(ColorSpec spec) : base (spec)
    {
    }

    public HandleWrapper(ColorSpec spec, int first, int second) : base (spec, first, second)
    {
    }
}
