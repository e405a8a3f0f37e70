/*
 * Sealed subclass of ValueWriterBase that adds only a parameterless constructor.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class PlaceholderRenderer : ValueWriterBase
    {
        public PlaceholderRenderer()
        {
        }
    }
}
