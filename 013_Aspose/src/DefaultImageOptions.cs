/*
 * A sealed ResourceLimitOptions that only forwards its default and copy constructors.
 */
using System.Xml.Serialization;

internal sealed class DefaultImageOptions : ResourceLimitOptions
{
    public DefaultImageOptions()
    {
    }

    public DefaultImageOptions(ResourceLimitOptions source) : base (source)
    {
    }
}
