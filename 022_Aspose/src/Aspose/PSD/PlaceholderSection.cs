/*
 * A sealed class with no members beyond a public parameterless constructor.
 */
namespace Aspose.PSD
{
    internal sealed class PlaceholderSection
    {
        public PlaceholderSection()
        {
        }
    }
}
