/*
 * Holds an index, bounds, a channel id, a compression byte and a data buffer, all left at their
 * default values.
 */
namespace Aspose.PSD
{
  internal sealed class LayerDescriptor
  {
    private int index;
    private Rectangle bounds;
    private short channelId;
    private byte compression;
    private ByteBuffer data;

    public LayerDescriptor()
    {
    }
  }
}
