/*
 * A sealed HandleBase that also implements IHandleProvider, with a single constructor taking a
 * ColorSpec.
 */
using System.Xml.Serialization;

internal sealed class RegionWrapper :
    HandleBase,
    IHandleProvider
{
    public RegionWrapper(ColorSpec spec) : base (spec)
    {
    }
}
