/*
 * Replaces a shape group with one image element when a mode check passes. ApplyFilter returns the
 * shape unchanged unless copt().aeht() equals value 2. RenderOverlay measures the shape's bounds,
 * renders the source into a bitmap through a painter, and places the resulting image bytes centred
 * on those bounds.
 */
using ZenbeMex.Drawing;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class BitmapOverlayFilter : ImageFilterBase
    {
        private readonly WrapperNode2 source;

        public BitmapOverlayFilter(WrapperNode2 metafile, FilterContext mapping)
            : base(mapping)
        {
            source = metafile;
        }

        public override ShapeGroup ApplyFilter(ShapeGroup shape)
        {
            if (copt().aeht() != (nty)2)
            {
                return shape;
            }
            return RenderOverlay(shape);
        }

        private ShapeGroup RenderOverlay(ShapeGroup shape)
        {
            RectangleF rectangleF = cops().dtwu(shape);
            // If MathUtil.efpi flags either dimension, the input is returned without rendering.
            if (MathUtil.efpi(rectangleF.Width) || MathUtil.efpi(rectangleF.Height))
            {
                return shape;
            }
            Bitmap2 bitmap = new Bitmap2(cops(shape));
            byte[] bytes;
            // The bitmap is disposed in finally, so it is released even if rendering throws; only
            // the byte array outlives it.
            try
            {
                BlockNode block = new BlockNode(bitmap);
                ((IBorderPainter)NodeFactory.Create(source.ewyf(), copt().aehq())).Render(block, (ImageFormat3)6, null);
                bytes = block.dzqh();
            }
            finally
            {
                ((IDisposable)bitmap).Dispose();
            }
            ImageInfo2 info = ImageCodecHelper.LoadFromBytes(bytes);
            // Pixel size divided by copt().aehx() gives the drawn size.
            SizeF size = new SizeF((float)info.bezb() / copt().aehx(), (float)info.bezc() / copt().aehx());
            // Centres the image on the bounds: bounds X 10 and width 20 with an image width of 30
            // give x = 10 - (30 - 20) / 2 = 5.
            float x = rectangleF.X - (size.Width - rectangleF.Width) / 2f;
            float y = rectangleF.Y - (size.Height - rectangleF.Height) / 2f;
            ShapeGroup group = new ShapeGroup(null);
            group.ahsr(new Border3(new PointF(x, y), size, bytes));
            return group;
        }
    }
}
