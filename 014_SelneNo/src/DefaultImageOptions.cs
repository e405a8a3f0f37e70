/*
 * Adds nothing to ImageOptionsBase; each constructor only calls a base constructor.
 */
using SelneNo;

internal sealed class DefaultImageOptions : ImageOptionsBase
{
    public DefaultImageOptions(Image source) : base(source)
    {
    }

    public DefaultImageOptions()
    {
    }
}
