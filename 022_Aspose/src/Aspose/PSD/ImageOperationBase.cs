/*
 * Abstract base with only a protected empty constructor, so it can only be derived from.
 */
using Aspose.PSD.Sources;

namespace Aspose.PSD
{
  internal abstract class ImageOperationBase
  {
    protected ImageOperationBase()
    {
    }
  }
}
