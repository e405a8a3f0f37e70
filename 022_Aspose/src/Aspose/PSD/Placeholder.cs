/*
 * Sealed class with no members and no base type beyond object.
 */
namespace Aspose.PSD
{
  internal sealed class Placeholder
  {
  }
}
