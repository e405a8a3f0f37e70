/*
 * An options type that adds nothing to FilterBase2 except a public parameterless constructor.
 */
namespace Aspose.PSD
{
    internal sealed class DefaultCodecOptions : FilterBase2
    {
        public DefaultCodecOptions()
        {
        }
    }
}
