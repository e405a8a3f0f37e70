using System.Drawing;

namespace ZenbeMex.Internal
{
    /// <summary>
    /// Static methods to support rendering.
    /// </summary>
    internal static class Z9a
    {
        internal static Qh a(Qh shape, Ht bounds, iu len)
        {
            if (!(shape is Ai) || ((Ai)shape).n())
                return shape;

            Fv converter = new Fv();
            RectangleF rect = converter.l(bounds);
            return Z9a.b(shape, rect, len);
        }

        /// <summary>
        /// Transforms an image inside a metafile to fit into a rectangle in the given page size.
        /// Does nothing if the given shape does not have a metafile.
        /// </summary>
        /// <param name="shape">The shape to be transformed.</param>
        /// <param name="rect">Rectangle where the image shall be scaled to. In pixels.</param>
        /// <param name="len">Page len of an image.</param>
        /// <returns>Transformed metafile.</returns>
        internal static Qh b(Qh shape, RectangleF rect, iu len)
        {
            if (!(shape is Ai) || ((Ai)shape).n())
                return shape;

            Ai metafile = (Ai)shape;
            Oo size = Po.q(metafile.g());
            metafile.c().q();
            // The enum value of len divides the rectangle size. With rect 200 by 100, len 2 and a
            // 50 by 25 size, scaleX and scaleY are both 2.
            float divisor = (int)len;
            float scaleX;
            float scaleY;
            float width = rect.Width / divisor;
            float height = rect.Height / divisor;
            float left = rect.Left;
            float top = rect.Top;
            scaleX = width / size.q();
            scaleY = height / size.r();
            // Transforming the image
            metafile.c().S(-(rect.Width / 2.0f), -(rect.Height / 2.0f), (aEb)1);
            metafile.c().R(scaleX, scaleY, (aEb)1);
            metafile.c().S(rect.Width / 2.0f * scaleX, rect.Height / 2.0f * scaleY, (aEb)1);
            metafile.c().S(left, top, (aEb)1);
            return metafile;
        }

        /// <summary>
        /// Order is reversed and each e() becomes 1 - e(), so e values 0, 0.3, 1 come out as 0,
        /// 0.7, 1.
        /// </summary>
        internal static hi[] c(hi[] stops)
        {
            hi[] reversed = new hi[stops.Length];
            for (int index = 0; index < stops.Length; index++)
            {
                reversed[reversed.Length - 1 - index] = new hi(stops[index].c(), 1 - stops[index].e());
            }
            return reversed;
        }
    }
}
