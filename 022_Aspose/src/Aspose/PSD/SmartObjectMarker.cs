/*
 * Sealed subtype of PixelConverterBase that inherits all behavior unchanged.
 */
namespace Aspose.PSD
{
  internal sealed class SmartObjectMarker : PixelConverterBase
  {
  }
}
