/*
 * Holds four static singletons that the field initializers create once. The constructor adds no
 * state.
 */
namespace Aspose.PSD
{
  internal sealed class SharedCaches
  {
    public SharedCaches()
    {
    }

    /// <summary>
    /// Static field initializers run in textual order, from this field down to emptyDecoder.
    /// </summary>
    private static VectorPathHandler vectorPathHandler = new VectorPathHandler();
    private static EmptyRenderer2 emptyRenderer = new EmptyRenderer2();
    private static SharedBuffer sharedBuffer = new SharedBuffer();
    private static EmptyDecoder emptyDecoder = new EmptyDecoder();
  }
}
