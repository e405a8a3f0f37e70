/*
 * Sets the size of the options' rectangle from a ShortPairNode record, keeping its location, and
 * returns IntRect2.njm(). Width comes from the second value and height from the first.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class RectSizeAdjuster : BoundsConverter
    {
        public RectSizeAdjuster()
        {
        }

        internal override IntRect2 ApplySize(RecordBase4 record, System.Drawing.Graphics graphics, DrawOptions options)
        {
            ShortPairNode node = (ShortPairNode) record;
            Rectangle bounds = options.v();
            bounds.Size = new Size((int) node.SecondValue(), (int) node.FirstValue());
            // The rectangle is a struct copy, so it must be stored back for the new size to take
            // effect.
            options.v(bounds);
            return IntRect2.njm();
        }
    }
}
