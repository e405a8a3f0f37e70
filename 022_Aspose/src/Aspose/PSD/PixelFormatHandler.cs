/*
 * A CodecFactoryBase subclass with a private format id that its constructor leaves at zero.
 */
namespace Aspose.PSD
{
    internal sealed class PixelFormatHandler : CodecFactoryBase
    {
        private int formatId;

        public PixelFormatHandler()
        {
        }
    }
}
