/*
 * Sealed subtype of PixelOperationBase that adds no members.
 */
namespace Aspose.PSD
{
  internal sealed class PixelOperationHelper : PixelOperationBase
  {
  }
}
