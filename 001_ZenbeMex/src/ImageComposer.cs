/*
 * Merges several positioned frames into one raster image, and bakes a shape's rotation into its
 * bitmap. The public ComposeFrames overloads map their inputs to kzh frames and differ only in the
 * two flags they pass to the private ComposeFrames. That method unions the frames' bounds, picks a
 * shared resolution, turns each frame into a pixel tile and draws every tile onto one canvas.
 * RenderShape uses RotateBitmap to draw a rotated image into its target rectangle and returns a
 * sink with rotation zero and an identity matrix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ZenbeMex.Drawing;

internal static partial class ImageComposer
{
    internal static kzh ComposeFrames(IReadOnlyCollection<ResultSink> d)
    {
        // Sink input is composed on a white background, because the last flag picks White over
        // Color.Empty.
        return ComposeFrames(d.Select(DelegateCache.SinkSelector ?? (DelegateCache.SinkSelector = new Func<ResultSink, kzh>(DelegateCache.Instance.dooc))).ToList(), false, true);
    }

    internal static kzh ComposeFrames(IReadOnlyCollection<Item2> d)
    {
        return ComposeFrames(d.Select(DelegateCache.ItemSelector ?? (DelegateCache.ItemSelector = new Func<Item2, kzh>(DelegateCache.Instance.dooc))).ToList(), true, false);
    }

    internal static ResultSink RenderShape(ResultSink d, RectangleF e)
    {
        if (d == null) throw new ArgumentNullException(StringTable.cgza(1246955497));
        // The input is returned unchanged when it has no image data or when Geometry.boiq accepts
        // its bounds against the target rectangle.
        if (d.cstm() == null || d.cstm().Length == 0 || Geometry.boiq(e, d.cstv(), khf.cigu(), false))
            return d;
        using (Bitmap bitmap = new Bitmap(d.cstm()))
        using (Bitmap bitmap2 = RotateBitmap(bitmap, d, e).btze())
            return new ResultSink(DocumentSerializer.emom(bitmap2, false), new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f), new PointF(e.X, e.Y), new SizeF(bitmap2.bhul(), bitmap2.bhum()), e.Size, 0f, e, d.cstq(), d.cstr(), FlipOrientation.None);
    }

    internal static DocumentSource RotateBitmap(Bitmap d, ResultSink e, RectangleF x)
    {
        // Pixels per unit: the size from cstt divided by the size from csto, e.g. 200 over 100
        // gives 2, and every later size and offset is multiplied by it.
        float realWidth = e.cstt().Width / e.csto().Width;
        float realHeight = e.cstt().Height / e.csto().Height;
        DocumentSerializer.emom(d, e.csts());
        using (Bitmap bitmap = new Bitmap((int)Math.Ceiling(e.cstv().Width * realWidth), (int)Math.Ceiling(e.cstv().Height * realHeight)))
        using (Graphics2 graphics = new Graphics2(bitmap))
        {
            graphics.btwy();
            graphics.btwv();
            graphics.btww();
            graphics.btwt(Color.Transparent, 0f, 0f, bitmap.bhul(), bitmap.bhum());
            Graphics graphics2 = graphics.btxb();
            // This output bitmap is not disposed here because it is handed back inside the
            // returned DocumentSource.
            Bitmap bitmap2 = new Bitmap((int)Math.Ceiling(x.Width * realWidth), (int)Math.Ceiling(x.Height * realHeight));
            using (Graphics2 graphics3 = new Graphics2(bitmap2))
            {
                Graphics graphics4 = graphics3.btxb();
                double num = e.cstp() * 3.141592653589793 / 180.0;
                float dy = (float)Math.Sin(num);
                float dx = (float)Math.Cos(num);
                TransformMatrix rotateMatrix = new TransformMatrix(dx, dy, -dy, dx, 0f, 0f);
                PointF[] points = new PointF[]
                {
                    new PointF(0f, 0),
                    new PointF(e.cstt().Width, 0),
                    new PointF(0, e.cstt().Height),
                    new PointF(e.cstt().Width, e.cstt().Height)
                };
                // The corners are rotated by the same angle, and their smallest x and y give the
                // shift that puts the rotated image at non-negative coordinates, e.g. at 90
                // degrees a 200 by 100 image spans x from -100 to 0, so it moves right by 100.
                rotateMatrix.cdov(points);
                float num2 = points.Min(DelegateCache.PointXSelector ?? (DelegateCache.PointXSelector = new Func<PointF, float>(DelegateCache.Instance.dooc)));
                float num3 = points.Min(DelegateCache.PointYSelector ?? (DelegateCache.PointYSelector = new Func<PointF, float>(DelegateCache.Instance.dood)));
                int x2 = (int)Math.Floor((e.cstv().X - x.X) * realWidth);
                int y = (int)Math.Floor((e.cstv().Y - x.Y) * realHeight);
                // With GDI+'s default prepend order the rotation applies to the image first and
                // this shift after it, so the translate call has to come before the rotate call.
                graphics2.TranslateTransform(-num2, -num3);
                graphics2.RotateTransform(e.cstp());
                graphics2.DrawImage(d.efjh(), 0f, 0f);
                graphics4.DrawImage(bitmap.efjh(), x2, y);
                return new DocumentSource(new SizeF(bitmap2.bhul(), bitmap2.bhum()), bitmap2);
            }
        }
    }

    private static kzh ComposeFrames(IReadOnlyCollection<kzh> d, bool e, bool x)
    {
        TileSettings settings = new TileSettings();
        RectangleF imageBounds = d.Select(DelegateCache.BoundsSelector ?? (DelegateCache.BoundsSelector = new Func<kzh, RectangleF>(DelegateCache.Instance.dooc))).Aggregate(DelegateCache.BoundsUnion ?? (DelegateCache.BoundsUnion = new Func<RectangleF, RectangleF, RectangleF>(DelegateCache.Instance.dooc)));
        // Frames use the highest resolution among the inputs; Max, like Aggregate, throws on an
        // empty collection, so at least one frame is required.
        settings.ResolutionX = d.Max(DelegateCache.ResolutionXSelector ?? (DelegateCache.ResolutionXSelector = new Func<kzh, int>(DelegateCache.Instance.dood)));
        settings.ResolutionY = d.Max(DelegateCache.ResolutionYSelector ?? (DelegateCache.ResolutionYSelector = new Func<kzh, int>(DelegateCache.Instance.dooe)));
        // dooh and dooi are delegates on this settings instance and run when Aggregate and ToList
        // enumerate, after the resolution fields are assigned.
        Rectangle bounds = d.Select(new Func<kzh, Rectangle>(settings.dooh)).Aggregate(DelegateCache.PixelBoundsUnion ?? (DelegateCache.PixelBoundsUnion = new Func<Rectangle, Rectangle, Rectangle>(DelegateCache.Instance.dooc)));
        if (bounds.Width > 32000f || bounds.Height > 32000f)
        {
            // Past 32000 pixels on a side, both resolutions are scaled by the smaller fit ratio
            // and clamped to 1..96, e.g. 40000 by 10000 at 150 gives 0.8, then 120, then 96.
            float num = Math.Min(32000f / bounds.Width, 32000f / bounds.Height);
            settings.ResolutionX = Math.Max(1, Math.Min(96, Convert.ToInt32(num * settings.ResolutionX)));
            settings.ResolutionY = Math.Max(1, Math.Min(96, Convert.ToInt32(num * settings.ResolutionY)));
        }
        List<fzt<byte[], FlipOrientation, float, Rectangle>> list = d.Select(new Func<kzh, fzt<byte[], FlipOrientation, float, Rectangle>>(settings.dooi)).ToList();
        Rectangle canvas = list.Select(DelegateCache.TileBoundsSelector ?? (DelegateCache.TileBoundsSelector = new Func<fzt<byte[], FlipOrientation, float, Rectangle>, Rectangle>(DelegateCache.Instance.dooc))).Aggregate(DelegateCache.TileBoundsUnion ?? (DelegateCache.TileBoundsUnion = new Func<Rectangle, Rectangle, Rectangle>(DelegateCache.Instance.dood)));
        int left = canvas.X;
        int top = canvas.Y;
        int width = canvas.Width;
        int height = canvas.Height;
        using (Bitmap bitmap = new Bitmap(width, height))
        using (Graphics2 graphics = new Graphics2(bitmap))
        {
            Color backColor = x ? Color.White : Color.Empty;
            graphics.btwt(backColor, 0f, 0f, width, height);
            foreach (fzt<byte[], FlipOrientation, float, Rectangle> tile in list)
            {
                using (MemoryStream stream = new MemoryStream(tile.bnkv()))
                using (Bitmap bitmap2 = new Bitmap(stream))
                using (Bitmap bitmap3 = new Bitmap(bitmap2.bhul(), bitmap2.bhum()))
                {
                    Rectangle rectangle = bitmap2.efji();
                    bitmap2.efjc(rectangle, bitmap3, rectangle);
                    DocumentSerializer.emom(bitmap3, tile.bnkw());
                    // The tile is turned clockwise by whole quarter turns, so its pixels match the
                    // swapped width and height of its target rectangle.
                    if (tile.bnkx() != 0f)
                    {
                        // The mask keeps the quarter-turn count in 0..3, e.g. 270 gives 3 and -90
                        // gives -1 & 3 = 3, both Rotate270FlipNone.
                        bitmap3.RotateFlip((RotateFlipType)((int)Math.Round(tile.bnkx() / 90f) & 3));
                    }
                    Rectangle rectDest = bitmap3.efji();
                    int width2 = tile.bnky().Size.Width;
                    int height2 = tile.bnky().Size.Height;
                    // The tile is resized to its target rectangle and drawn relative to the canvas
                    // origin, which can be non-zero.
                    using (Bitmap bitmap5 = bitmap3.efjc(rectDest, new Size(width2, height2), bitmap3.bhun(), bitmap3.bhuo()))
                    {
                        graphics.btwt(bitmap5, bitmap5.efji(), new Rectangle(tile.bnky().X - left, tile.bnky().Y - top, bitmap5.bhul(), bitmap5.bhum()));
                    }
                }
            }
            return new kzh(new RectangleF(imageBounds.Location, imageBounds.Size), new SizeF(bitmap.bhul(), bitmap.bhum()), DocumentSerializer.emom(bitmap, e), settings.ResolutionX, settings.ResolutionY);
        }
    }

    private static Rectangle GetPixelBounds(kzh d, int e, int x)
    {
        // True for any angle that is not a multiple of 180, e.g. 90 or 270, which swaps width and
        // height below.
        bool flag = d.cmfd() / 90f % 2f != 0f;
        int num = (int)d.cmfc().Width;
        if (d.cmey() != 0)
        {
            // Width is rescaled from the frame's own resolution to the target one, e.g. 300 at 150
            // to 96 gives 192; a zero resolution keeps it as is.
            num = (int)(d.cmfc().Width * e / d.cmey());
        }
        int num2 = (int)d.cmfc().Height;
        if (d.cmez() != 0)
        {
            num2 = (int)(d.cmfc().Height * x / d.cmez());
        }
        // Location is scaled by resolution over 72, e.g. 72 at 96 gives 96.
        Point location = new Point((int)(d.cmfb().X * e / 72.0), (int)(d.cmfb().Y * x / 72.0));
        Size size = new Size(flag ? num2 : num, flag ? num : num2);
        return new Rectangle(location, size);
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        public static readonly DelegateCache Instance = new DelegateCache();

        public static Func<ResultSink, kzh> SinkSelector;

        public static Func<Item2, kzh> ItemSelector;

        public static Func<PointF, float> PointXSelector;

        public static Func<PointF, float> PointYSelector;

        public static Func<kzh, RectangleF> BoundsSelector;

        public static Func<RectangleF, RectangleF, RectangleF> BoundsUnion;

        public static Func<kzh, int> ResolutionXSelector;

        public static Func<kzh, int> ResolutionYSelector;

        public static Func<Rectangle, Rectangle, Rectangle> PixelBoundsUnion;

        public static Func<fzt<byte[], FlipOrientation, float, Rectangle>, Rectangle> TileBoundsSelector;

        public static Func<Rectangle, Rectangle, Rectangle> TileBoundsUnion;
    }

    private sealed partial class TileSettings
    {
        public int ResolutionX;

        public int ResolutionY;
    }
}
