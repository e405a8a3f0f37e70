/*
 * Wraps one colour and turns it into a uniform drawing brush.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System.Drawing;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class SolidBrush : Brush
    {
        public SolidBrush(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; set; }

        internal override System.Drawing.Brush CreateBrush(SignatureSettings settings, int width = 1, int height = 1)
        {
            // The settings and the size are not read, so every call yields the same colour.
            return new System.Drawing.SolidBrush(this.Color);
        }
    }
}
