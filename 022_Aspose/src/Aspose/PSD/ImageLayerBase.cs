/*
 * Abstract base that holds a position, a width, a color layer and a value setter, all private.
 */
namespace Aspose.PSD
{
    internal abstract class ImageLayerBase
    {
        private PointF position;

        private float width;

        private ColorLayerBase colorLayer;

        private IValueSetter valueSetter;

        protected ImageLayerBase()
        {
        }
    }
}
