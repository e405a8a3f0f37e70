/*
 * Declares an empty sealed class with just a parameterless constructor.
 */
namespace Aspose.Drawing.Internal;

internal sealed class NullMarker
{
  public NullMarker()
  {
  }
}
