/*
 * A sealed HandleBase that also implements IHandleProvider and forwards both constructors
 * unchanged to the base.
 */
using System.Xml.Serialization;

internal sealed class ResourceWrapper :
    HandleBase,
    IHandleProvider
{
    public ResourceWrapper(ColorSpec spec) : base (spec)
    {
    }

    public ResourceWrapper(ColorSpec spec, int first, int second) : base (spec, first, second)
    {
    }
}
