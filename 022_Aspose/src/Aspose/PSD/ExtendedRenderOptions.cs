/*
 * Sealed subtype of PlaceholderFive with an empty public constructor.
 */
namespace Aspose.PSD
{
  internal sealed class ExtendedRenderOptions : PlaceholderFive
  {
    public ExtendedRenderOptions()
    {
    }
  }
}
