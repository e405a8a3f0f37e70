/*
 * A sealed HandleBase that also implements IHandleOwner, with a single ColorSpec constructor.
 */
using System.Xml.Serialization;

internal sealed class ValueWrapper :
    HandleBase,
    IHandleOwner
{
    public ValueWrapper(ColorSpec spec) : base (spec)
    {
    }
}
