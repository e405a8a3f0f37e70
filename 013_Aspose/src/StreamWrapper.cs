/*
 * A sealed HandleBase that also implements IHandleProvider and forwards both constructors
 * unchanged to the base.
 */
using System.Xml.Serialization;

internal sealed class StreamWrapper :
    HandleBase,
    IHandleProvider
{
    public StreamWrapper(ColorSpec spec) : base (spec)
    {
    }

    public StreamWrapper(ColorSpec spec, int first, int second) : base (spec, first, second)
    {
    }
}
