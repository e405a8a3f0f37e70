/*
 * Rotates, flips, resizes, fills and crops image layers, acting either on the single ImageSource
 * held in dxrl or on every layer that shares its group id in an IdRegistry. For a group, the union
 * of the members' rectangles is computed. Each non-empty member is padded to that union with
 * ClipToRegion, transformed, and then trimmed back to its content with ResetOrigin. The per-layer
 * work changes the raster pixels, the mask data held in elud and re-encoded into channels -2 and
 * -3, and the transform matrices or point lists of drawable objects, paths and PsdImage layers.
 * Small index functions decide where each mask byte lands after a rotation or flip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;

/// <summary>
/// Wraps one layer for geometric edits; the static helpers take the layer as a parameter so that
/// group members go through the same code as dxrl.
/// </summary>
[StringValueAttribute]
internal sealed class TransformableLayer : ImageOperation2
{
    /// <summary>
    /// Null, or a GetId of zero or less for dxrl, makes every public operation act on dxrl alone.
    /// </summary>
    private readonly IdRegistry registry = null;
    /// <summary>
    /// Stays Rectangle.Empty unless SetBounds is called; a non-empty value makes ResizeImage assign
    /// it directly as the new rectangle instead of recentering and scaling paths, and the same
    /// value is passed to every group member.
    /// </summary>
    private Rectangle bounds = Rectangle.Empty;
    /// <summary>
    /// b may be null, which turns group handling off.
    /// </summary>
    public TransformableLayer(ImageSource a, IdRegistry b)
    {
        this.dxrl = a;
        this.registry = b;
    }
    public Rectangle GetBounds()
    {
        return this.bounds;
    }
    public void SetBounds(Rectangle a)
    {
        this.bounds = a;
    }
    /// <summary>
    /// In the group case each member is padded to the union, rotated about the union's origin with
    /// the union's width and height passed through RotateFlipPoint, and trimmed again; otherwise
    /// the corner comes from GetRotatedCorner and the origin is elum's location.
    /// </summary>
    public void Rotate(RotateFlipType a)
    {
        Rectangle b;
        if (this.registry != null && this.registry.GetId(this.dxrl) > 0)
        {
            // apply the operation to every image of the group within the union of their bounds
            ImageSource[] c = this.registry.GetGroup(this.registry.GetId(this.dxrl));
            b = GetUnionBounds(c);
            foreach (ImageSource i in c)
            {
                // Members whose __n18bb25ccec122b23cebc0db1 rectangle is empty are skipped and
                // keep their old size and position.
                if (!i.__n18bb25ccec122b23cebc0db1().IsEmpty)
                {
                    ClipToRegion(i, b);
                    Point k = PointTransform.RotateFlipPoint(b.Width, b.Height, a);
                    Rotate(i, a, b.Location, k);
                    ResetOrigin(i);
                }
            }
            // Returns so that the single-layer path below does not also run on dxrl.
            return;
        }
        Point m = GetRotatedCorner(this.dxrl, a);
        Rotate(this.dxrl, a, this.dxrl.elum().Location, m);
    }
    /// <summary>
    /// Takes the new size in pixels and derives old-to-new ratios; e.g. GetDpiX 200 and a 100 give
    /// g 2.0, and the cast to double keeps the division from truncating.
    /// </summary>
    public void __ncac0ab12cad7a63878720616(int a, int b, ImageTransform c)
    {
        double g = (double)this.dxrl.GetDpiX() / a;
        double i = (double)this.dxrl.GetDpiY() / b;
        this.ResizeAll(a, b, g, i, c);
    }
    /// <summary>
    /// Takes old-to-new ratios and derives the new size, rounded and at least 1; e.g. GetDpiX 200
    /// and a 0.5 give 400, while a ratio of 1000 gives round(0.2) = 0, raised to 1.
    /// </summary>
    public void __ncac0ab12cad7a63878720616(double a, double b, ImageTransform c)
    {
        int g = Math.Max((int)Math.Round(this.dxrl.GetDpiX() / a), 1);
        int i = Math.Max((int)Math.Round(this.dxrl.GetDpiY() / b), 1);
        this.ResizeAll(g, i, a, b, c);
    }
    /// <summary>
    /// Same group pattern as Rotate (union, pad, fill, trim); without a group only dxrl is filled.
    /// </summary>
    public void Fill(float a, bool b, Color c)
    {
        Rectangle f;
        if (this.registry != null && this.registry.GetId(this.dxrl) > 0)
        {
            // apply the operation to every image of the group within the union of their bounds
            short g = this.registry.GetId(this.dxrl);
            ImageSource[] j = this.registry.GetGroup(g);
            Rectangle m = GetUnionBounds(j);
            f = m;
            foreach (ImageSource k in j)
            {
                if (!k.__n18bb25ccec122b23cebc0db1().IsEmpty)
                {
                    ClipToRegion(k, f);
                    Fill(k, a, b, c);
                    ResetOrigin(k);
                }
            }
        }
        else
        {
            Fill(this.dxrl, a, b, c);
        }
    }
    /// <summary>
    /// In group mode each member is cropped with the same rectangle a after being padded to the
    /// union, and then trimmed back to its content.
    /// </summary>
    public void Crop(Rectangle a)
    {
        Rectangle b;
        if (this.registry != null && this.registry.GetId(this.dxrl) > 0)
        {
            ImageSource[] k = this.registry.GetGroup(this.registry.GetId(this.dxrl));
            b = GetUnionBounds(k);
            foreach (ImageSource i in k)
            {
                if (!i.__n18bb25ccec122b23cebc0db1().IsEmpty)
                {
                    ClipToRegion(i, b);
                    Crop(i, a);
                    ResetOrigin(i);
                }
            }
        }
        else
        {
            Crop(this.dxrl, a);
        }
    }
    /// <summary>
    /// Rotates the object transform first, then the raster and mask data, and the path last.
    /// Quarter-turn cases build the buffer with width and height swapped and pass true so that the
    /// mask sizes are swapped as well.
    /// </summary>
    internal static void ApplyRotateFlip(ImageSource a, RotateFlipType b, Point c, Point g)
    {
        RotateObjectTransform(a, b);
        // && binds tighter than ||, so a GroupLayer whose elud is non-null still enters the raster
        // branch, while an invisible non-group layer without elud skips it.
        if (!(a is GroupLayer) && a.__n18bb25ccec122b23cebc0db1().IsVisible || a.elud() != null)
        {
            CachedRasterBuffer h = null;
            try
            {
                // Each case pairs a buffer with the index function for that mapping;
                // Rotate180FlipX uses the vertical flip because a half turn plus a horizontal
                // mirror equals a vertical mirror.
                switch (b)
                {
                    case RotateFlipType.Rotate180FlipNone:
                        h = new BitmapPixelWriter(a.GetDpiX(), a.GetDpiY());
                        RotateData(a, h, b, Rotate180Index, c, g, false);
                        break;
                    case RotateFlipType.Rotate180FlipX:
                        h = new PixelWriter2(a.GetDpiX(), a.GetDpiY());
                        RotateData(a, h, b, FlipVerticalIndex, c, g, false);
                        break;
                    case RotateFlipType.RotateNoneFlipX:
                        h = new PixelBlitter(a.GetDpiX(), a.GetDpiY());
                        RotateData(a, h, b, FlipHorizontalIndex, c, g, false);
                        break;
                    case RotateFlipType.Rotate270FlipNone:
                        h = new PixelBufferWriter(a.GetDpiY(), a.GetDpiX());
                        RotateData(a, h, b, Rotate270Index, c, g, true);
                        break;
                    case RotateFlipType.Rotate270FlipX:
                        h = new BitmapPixelWriter2(a.GetDpiY(), a.GetDpiX());
                        RotateData(a, h, b, Rotate270FlipXIndex, c, g, true);
                        break;
                    case RotateFlipType.Rotate90FlipNone:
                        h = new RasterWriter(a.GetDpiY(), a.GetDpiX());
                        RotateData(a, h, b, Rotate90Index, c, g, true);
                        break;
                    case RotateFlipType.Rotate90FlipX:
                        h = new RasterRegionWriter(a.GetDpiY(), a.GetDpiX());
                        RotateData(a, h, b, Rotate90FlipXIndex, c, g, true);
                        break;
                    case RotateFlipType.RotateNoneFlipNone:
                        // The identity case returns before SetCacheEnabled and also skips
                        // RotatePath; the finally block still runs with h null.
                        return;
                    default:
                        // Any value not listed above ends in an ImageException, so SetCacheEnabled
                        // is reached only after a handled rotation.
                        throw new ImageException(ResourceStrings2.GetString(-923416678));
                }
                a.SetCacheEnabled(true);
            }
            finally
            {
                // The buffer is disposed even when RotateData throws; h is still null for the
                // identity and throwing cases.
                if (h != null)
                {
                    h.Dispose();
                }
            }
        }
        RotatePath(a, b);
    }
    /// <summary>
    /// Moves a layer's pixels into a zero-filled buffer the size of b. For example, a layer with
    /// eltj 30 and elth 40 under a union at (10,10) lands at (20,30) in the new buffer. elun then
    /// sets b as the layer's area, so afterwards the layer covers exactly the union.
    /// </summary>
    internal static void ClipToRegion(ImageSource a, Rectangle b)
    {
        int[] c = a.ReadPixels(a.__n18bb25ccec122b23cebc0db1());
        int[] d = new int[b.Width * b.Height];
        // point that we must draw at in the destination image
        Point e = new Point(a.eltj() - b.X, a.elth() - b.Y);
        // destination image dimensions
        Size f = b.Size;
        // draw our aligned image
        PixelCompositor.CopyOverlap(d, new Rectangle(new Point(), f), c, new Rectangle(e, a.GetSize()));
        // set image area
        a.elun(b);
        // update image
        a.Layout(new Rectangle(new Point(), b.Size), d);
    }

    internal static void ResetOrigin(ImageSource a)
    {
        ResetOrigin(a, Color.Empty);
    }
    /// <summary>
    /// Reverses ClipToRegion: GetContentBounds finds the content rectangle using b (Color.Empty
    /// from the one-argument overload), that region is copied out, and the rectangle is shifted by
    /// elum's location. For example, content at (5,7) in a layer whose elum starts at (100,200)
    /// becomes an area starting at (105,207).
    /// </summary>
    internal static void ResetOrigin(ImageSource a, Color b)
    {
        Rectangle c;
        int[] f = a.ReadPixels(a.__n18bb25ccec122b23cebc0db1());
        Rectangle g = GetContentBounds(a, b);
        c = g;
        int[] h;
        h = PixelCompositor.CopyRegion(f, a.__n18bb25ccec122b23cebc0db1(), c);
        int i = c.Left;
        Rectangle j = a.elum();
        c.X = i + j.X;
        int k = c.Top;
        j = a.elum();
        c.Y = k + j.Y;
        // set dimensions of the resultant image
        a.elun(c);
        // update image data
        a.Layout(new Rectangle(new Point(), c.Size), h);
    }
    /// <summary>
    /// Re-encodes the mask held in elud as channels -2 and -3 and merges them into eltq through
    /// eltr. With elud null the dictionary stays empty, so the merge strips any existing -2 and -3
    /// channels. The early returns for missing data leave eltq unchanged.
    /// </summary>
    internal static void BuildSurfaceMap(ImageSource a)
    {
        PlotItemBase b = a.elud();
        Dictionary<int, PsdChannelInfo> c = new Dictionary<int, PsdChannelInfo>(2);
        if (b != null)
        {
            BitmapHeader5 d = b as BitmapHeader5;
            BitmapHeader5 e = d;
            // we should generate data for rle compressed data and compressed raw data
            if (e == null)
            {
                if (b.GetData() == null)
                    return;
                // With MaskFromRenderedData set, the path mask is applied first and elud is read
                // again, so channel -2 is encoded from whatever object ApplyLayerMask leaves
                // there.
                if ((b.GetFormat() & ColorMode6.MaskFromRenderedData) != 0)
                {
                    PathSource i = (PathSource)a.elvd(typeof(PathSource));
                    PsdLayerLoader.ApplyLayerMask(a, i, a.eluo().GetWidth(), a.eluo().GetHeight());
                    b = a.elud();
                }
                // export rle-compressed data
                c[-2] = CreateChannel(a.eluo().GetBitsPerChannel(), a.eluo().GetVersion(), b.GetHorizontalDistance(), b.GetVerticalDistance(), b.GetData(), -2);
            }
            else
            {
                if (e.Data() == null)
                    // no masked data, just exit
                    return;
                // generate compressed data
                ComposeMask(a);
                // export rle-compressed data
                Rectangle f = e.Bounds();
                // ComposeMask has just replaced e's data and bounds, so channel -3 comes from the
                // composed mask, while channel -2 still uses b's own data and sizes.
                c[-3] = CreateChannel(a.eluo().GetBitsPerChannel(), a.eluo().GetVersion(), f.Width, f.Height, e.Data(), -3);
                c[-2] = CreateChannel(a.eluo().GetBitsPerChannel(), a.eluo().GetVersion(), b.GetHorizontalDistance(), b.GetVerticalDistance(), b.GetData(), -2);
            }
        }
        a.eltr(MergeChannels(a.eltq(), c));
    }
    /// <summary>
    /// Renders the path with BitmapTracer at eluo's width and height. Unless MaskDisabled is set,
    /// the new mask covers the union of the old mask bounds and the path's clip bounds: it is
    /// pre-filled with Flags() when that is non-zero (a new array is already zero), the old rows
    /// are copied in at their offset, and the rendered path is multiplied in. With MaskDisabled
    /// set, the rendered path replaces the old mask outright. If the mask has no data, nothing
    /// changes and null is returned.
    /// </summary>
    internal static byte[] ComposeMask(ImageSource a)
    {
        BitmapHeader5 f = (BitmapHeader5)a.elud();
        if (f.Data() == null) return null;
        // create Union rectangle
        byte[] c;
        var width_ = a.eluo().GetWidth();
        var height_ = a.eluo().GetHeight();
        BitmapTracer i = new BitmapTracer((PathSource)a.elvd(typeof(PathSource)), width_, height_);
        Rectangle d = i.GetClipBounds();
        byte[] g = i.Render(true);
        if ((f.Mode() & ColorMode6.MaskDisabled) == 0)
        {
            Rectangle h = f.Bounds();
            Rectangle j = Rectangle.Union(f.Bounds(), d);
            // new mask size
            c = new byte[j.Width * j.Height];
            // fill the area that is not contained in the previous mask with its default value
            if (f.Flags() != 0)
                FillBytes(c, f.Flags());
            // copy previously defined data
            CopyMaskRows(c, j, f.Data(), h);
            ArrayHelper.CloneBytes(f.Data());
            // new original rectangle areas
            AlphaMask k = new AlphaMask(g, d);
            k.MultiplyAlpha(j, c);
            f.SetBounds(j);
        }
        else
        {
            c = g;
            f.SetBounds(d);
        }
        f.SetData(c);
        return c;
    }
    /// <summary>
    /// Only PsdImage layers change; others pass through untouched. Both the main and the source
    /// transform are rotated about c and shifted by d, with mirroring turned off for the source
    /// one, and the image is then saved through SaveQuietly.
    /// </summary>
    internal static void RotateTransform(ImageSource a, RotateFlipType b, PointD c, PointD d)
    {
        switch (a)
        {
            case PsdImage psdImage:
                RotateFlipTransform j = new RotateFlipTransform(c.GetX(), c.GetY(), true);
                j.SetCurrentPoints(psdImage.GetTransform());
                j.ApplyRotateFlip(b);
                psdImage.SetTransform(j.GetPendingPoints().Translate(d));
                j.SetCurrentPoints(psdImage.GetSourceTransform());
                j.SetMirrored(false);
                j.ApplyRotateFlip(b);
                psdImage.SetSourceTransform(j.GetPendingPoints().Translate(d));
                psdImage.SaveQuietly();
                break;
        }
    }
    /// <summary>
    /// Follows the same two-transform sequence as RotateTransform but passes b to SetRotation; only
    /// PsdImage layers are affected.
    /// </summary>
    internal static void ScaleTransform(ImageSource a, double b, PointD c, PointD d)
    {
        switch (a)
        {
            case PsdImage psdImage:
                RotateFlipTransform h = new RotateFlipTransform(c.GetX(), c.GetY(), true);
                h.SetCurrentPoints(psdImage.GetTransform());
                h.SetRotation((float)b, false, Color.Empty);
                psdImage.SetTransform(h.GetPendingPoints().Translate(d));
                h.SetCurrentPoints(psdImage.GetSourceTransform());
                h.SetMirrored(false);
                h.SetRotation((float)b, false, Color.Empty);
                psdImage.SetSourceTransform(h.GetPendingPoints().Translate(d));
                psdImage.SaveQuietly();
                break;
        }
    }
    /// <summary>
    /// b is not read; PsdImage layers are only saved.
    /// </summary>
    internal static void CommitTransform(ImageSource a, Rectangle b)
    {
        switch (a)
        {
            case PsdImage psdImage:
                psdImage.SaveQuietly();
                break;
        }
    }
    /// <summary>
    /// Copies the overlap of the old rectangle e into buffer a, which is laid out as rectangle b,
    /// one row at a time using each buffer's own width as stride. For example, with b (0,0,10,10)
    /// and e (2,3,4,5), the source start is 0 and the destination start is 2+3*10 = 32, and five
    /// rows of four bytes are copied.
    /// </summary>
    private static void CopyMaskRows(byte[] a, Rectangle b, byte[] c, Rectangle e)
    {

        Rectangle f = Rectangle.Intersect(b, e);
        int g = f.Left - e.Left + (f.Top - e.Top) * e.Width;
        int h = f.Left - b.Left + (f.Top - b.Top) * b.Width;
        for (int i = 0; i < f.Height; i++)
            System.Buffer.BlockCopy(c, g + i * e.Width, a, h + i * b.Width, f.Width);
    }
    /// <summary>
    /// Fills whole 8096-byte blocks by copying a prepared chunk, then sets the tail byte by byte.
    /// For example, length 20000 gives two blocks covering 16192 bytes and a 3808-byte tail;
    /// lengths below 8096 use only the tail loop.
    /// </summary>
    private static void FillBytes(byte[] a, byte b)
    {
        int c = 8096;
        int d = a.Length / c;
        int e = d * c, h;
        if (d > 0)
        {
            byte[] f = new byte[c];
            for (h = 0; h < c; h++)
                f[h] = b;
            for (int i = 0; i < d; i++)
                System.Buffer.BlockCopy(f, 0, a, i * c, c);
        }
        int g = a.Length - e;
        for (int j = e; j < g + e; j++)
            a[j] = b;
    }
    /// <summary>
    /// The extents are read before ApplyRotateFlip, so CenterBounds can move the swapped rectangle
    /// back around the old center. The PsdImage transform is rotated about c plus half the old
    /// extent. Identity types return at once.
    /// </summary>
    private static void Rotate(ImageSource a, RotateFlipType b, Point c, Point g)
    {

        if (b == RotateFlipType.Rotate180FlipXY || b == RotateFlipType.RotateNoneFlipNone) return;
        // transform the image
        int i = a.GetDpiX(), j = a.GetDpiY();
        a.elum();
        ApplyRotateFlip(a, b, c, g);
        CenterBounds(a, i, j);
        PointD center = new PointD(c.X + i / 2d, c.Y + j / 2d);
        RotateTransform(a, b, center, default(PointD));
    }
    /// <summary>
    /// Empty layers are skipped. Without explicit bounds i, the layer is scaled about the center of
    /// elum by the new/old factors m: resource bounds and path points are scaled, the path uses the
    /// pivot divided by eluo's width and height, and CenterBounds keeps the center in place. With
    /// i, that rectangle is assigned and the pivot l stays zero. Either way the PsdImage transform
    /// gets old/new ratios; e.g. 200 to 100 gives m 0.5 and a ratio of 2.
    /// </summary>
    private static void ResizeImage(ImageSource a, int b, int c, ImageTransform g, Rectangle i)
    {

        if (a.__n18bb25ccec122b23cebc0db1().IsEmpty)
            return;
        int j = a.GetDpiX(), k = a.GetDpiY();
        // group layers have no own data area to scale
        if (!(a is GroupLayer))
            a.DrawRegion(b, c, g, false);
        PointD l = PointD.GetZero(), m;
        PsdHeader n;
        if (i.IsEmpty)
        {
            var rect = a.elum();
            l = new PointD(rect.X + j / 2d, rect.Y + k / 2d);
            m = new PointD((double)b / j, (double)c / k);
            l = ScaleResourceBounds(a, l, m);
            n = a.eluo();
            PointD o = new PointD(l.GetX() / n.GetWidth(), l.GetY() / n.GetHeight());
            ScalePath(a, o, m);
            CenterBounds(a, j, k);
        }
        else
        {
            a.elun(i);
        }
        ApplyScaleTransform(a, new PointD((double)j / b, (double)k / c), l);
    }
    /// <summary>
    /// Returns the first ResourceBlock3 in elsu, or null when elsu is null or holds none; a null
    /// layer throws FormatException.
    /// </summary>
    private static ResourceBlock3 FindResourceBlock(ImageSource a)
    {
        if (a == null)
            throw new FormatException(ResourceStrings2.GetString(-923780330));
        if (a.elsu() == null)
            return null;
        ResourceBlock3 b = null;
        foreach (var obj in a.elsu())
        {
            if (obj is ResourceBlock3)
            {
                b = (ResourceBlock3)obj;
                break;
            }
        }
        return b;
    }
    /// <summary>
    /// Only the first descriptor is scaled. If it has a style rectangle, that rectangle's center
    /// replaces b as the pivot and its four edges are scaled about it. Weights are read as x,y
    /// pairs and scaled about the same pivot. The pivot, possibly replaced, is returned for path
    /// scaling.
    /// </summary>
    private static PointD ScaleResourceBounds(ImageSource a, PointD b, PointD c)
    {
        double[] h;
        ConfigurationSet2 j;
        ResourceBlock3 g = FindResourceBlock(a);
        if (g != null)
        {
            if (g.GetDescriptors().Length != 0)
            {
                j = g.GetDescriptors()[0];
                if (j.HasStyle())
                {
                    RectBounds f = j.GetStyle();
                    double d = f.Left() + f.Width() / 2d;
                    double e = f.Top() + f.Height() / 2d;
                    b = new PointD(d, e);
                    f.SetLeft(ScaleValue(f.Left(), b.GetX(), c.GetX()));
                    f.SetRight(ScaleValue(f.Right(), b.GetX(), c.GetX()));
                    f.SetTop(ScaleValue(f.Top(), b.GetY(), c.GetY()));
                    f.SetBottom(ScaleValue(f.Bottom(), b.GetY(), c.GetY()));
                }
                if (j.HasWeights())
                {
                    h = j.GetWeights();
                    for (int i = 0; i < h.Length; i += 2)
                    {
                        h[i] = ScaleValue(h[i], b.GetX(), c.GetX());
                        h[i + 1] = ScaleValue(h[i + 1], b.GetY(), c.GetY());
                    }
                }
            }
        }
        return b;
    }
    private static void ScalePath(ImageSource a, PointD b, PointD c)
    {
        PathSource d = FindPathSource(a);
        if (d != null)
            ScalePathPoints(d, b, c);
    }
    /// <summary>
    /// Keeps the first element that is a PathSource; the loop goes on but later matches are
    /// ignored, and foreach casts every element to ChunkDescriptor.
    /// </summary>
    private static PathSource FindPathSource(ImageSource a)
    {
        if (a == null)
            throw new FormatException(ResourceStrings2.GetString(-923780330));
        if (a.elsu() == null)
            return null;
        PathSource b = null;
        foreach (ChunkDescriptor obj in a.elsu())
        {
            if (b == null)
            {
                b = obj as PathSource;
            }
        }
        return b;
    }
    /// <summary>
    /// Only TriangleRecord items change. Points are in normalized units, so each scaled coordinate
    /// is clamped to [0,1]; e.g. 0.9 scaled about 0.5 by 2 gives 1.3, which is stored as 1.
    /// </summary>
    private static void ScalePathPoints(PathSource a, PointD b, PointD c)
    {
        foreach (SerializableBlock obj in a.GetItems())
        {
            TriangleRecord g = obj as TriangleRecord;
            if (g == null) continue;
            PointF[] i = new PointF[g.GetPointsF().Length];
            for (int j = 0; j < g.GetPointsF().Length; j++)
            {
                PointF f = g.GetPointsF()[j];
                // normalized x value
                var d = ScaleValue(f.X, b.GetX(), c.GetX());
                // normalized y value
                var e = ScaleValue(f.Y, b.GetY(), c.GetY());
                float l = (float)Math.Min(1d, Math.Max(0d, d)), m = (float)Math.Min(1d, Math.Max(0d, e));
                i[j] = new PointF(l, m);
            }
            g.SetPointsF(i);
        }
    }
    /// <summary>
    /// Scales a about pivot b by factor c; for example a 10, b 4, c 2 gives 16, and a value equal
    /// to the pivot is unchanged.
    /// </summary>
    private static double ScaleValue(double a, double b, double c)
    {
        double d = (a - b) * c + b;
        return d;
    }
    /// <summary>
    /// For PsdImage layers only, both transforms are scaled by b about c with no translation and
    /// then saved.
    /// </summary>
    private static void ApplyScaleTransform(ImageSource a, PointD b, PointD c)
    {
        switch (a)
        {
            case PsdImage psdImage:
                RotateFlipTransform i = new RotateFlipTransform(c.GetX(), c.GetY());
                i.SetCurrentPoints(psdImage.GetTransform());
                i.Transform(b.GetX(), b.GetY(), ImageTransform.None);
                psdImage.SetTransform(i.GetPendingPoints());
                i.SetCurrentPoints(psdImage.GetSourceTransform());
                i.Transform(b.GetX(), b.GetY(), ImageTransform.None);
                psdImage.SetSourceTransform(i.GetPendingPoints());
                psdImage.SaveQuietly();
                break;
        }
    }
    /// <summary>
    /// RLE-encodes i into an in-memory stream, doubling both sink sizes and telling the encoder
    /// when version b is 2. The channel keeps i as extra data and stores the RLE bytes only when
    /// they are shorter than i, otherwise the raw bytes, so the stored data is never longer than i.
    /// </summary>
    private static PsdChannelInfo CreateChannel(short a, short b, int c, int g, byte[] i, short j)
    {
        using (ZenviNor.StreamContainer k = new ZenviNor.StreamContainer(new MemoryStream(), true))
        {
            var u = ImageSource.eluz(a, c);
            var v = RleEncoder2.Multiply(u, g);
            int p = g * 2, m, n;
            if (b == 2)
            {
                m = v * 2;
                n = p * 2;
            }
            else
            {
                m = v;
                n = p;
            }
            SpillBuffer.DataSink first, second;
            SpillBuffer.AllocateSinks(n, m, out first, out second);
            // export image
            new RleEncoder2(m, u, g, g, second, first, b == 2).Encode(i, 0, i.Length);
            first.__n8cd607feab54dc145dbfc352(k);
            second.__n8cd607feab54dc145dbfc352(k);
            PsdChannelInfo q = new PsdChannelInfo();
            q.SetChannelId(j);
            q.SetExtraData(i);
            q.SetCompression(k.Length < i.Length ? CompressionType3.RLE : CompressionType3.Raw);
            q.SetData(q.GetCompression() == CompressionType3.RLE ? k.ToBytes(0L, k.Length) : i);
            return q;
        }
    }
    /// <summary>
    /// Drops every existing channel with id -2 or -3 and appends the new ones, -2 before -3,
    /// keeping the order of the rest; e.g. ids [0,1,-2] with both new channels become [0,1,-2,-3].
    /// </summary>
    private static PsdChannelInfo[] MergeChannels(PsdChannelInfo[] a, Dictionary<int, PsdChannelInfo> b)
    {
        int c = a.Length;
        List<PsdChannelInfo> f = new List<PsdChannelInfo>();
        for (int i = 0; i < c; i++)
        {
            var g = a[i];
            if (g.GetChannelId() == -2 || g.GetChannelId() == -3) continue;
            f.Add(g);
        }
        if (b.ContainsKey(-2))
        {
            f.Add(b[-2]);
        }
        if (b.ContainsKey(-3))
        {
            f.Add(b[-3]);
        }
        return f.ToArray();
    }
    /// <summary>
    /// Uses the same encoding as CreateChannel, with bit depth and version taken from eluo, but
    /// overwrites the first existing channel whose id equals i. When no such channel exists, a
    /// FormatException is thrown after the encoding work. Callers pass the mask's horizontal and
    /// vertical sizes as b and c.
    /// </summary>
    private static void UpdateChannel(ImageSource a, int b, int c, byte[] g, int i)
    {
        using (ZenviNor.StreamContainer j = new ZenviNor.StreamContainer(new MemoryStream(), true))
        {
            var u = ImageSource.eluz(a.eluo().GetBitsPerChannel(), b);
            var v = RleEncoder2.Multiply(u, c);
            int p = c * 2;
            int m, n;
            if (a.eluo().GetVersion() == 2)
            {
                m = v * 2;
                n = p * 2;
            }
            else
            {
                m = v;
                n = p;
            }
            SpillBuffer.DataSink first, second;
            SpillBuffer.AllocateSinks(n, m, out first, out second);
            // export image
            new RleEncoder2(m, u, c, c, second, first, a.eluo().GetVersion() == 2).Encode(g, 0, g.Length);
            first.__n8cd607feab54dc145dbfc352(j);
            second.__n8cd607feab54dc145dbfc352(j);
            foreach (PsdChannelInfo k in a.eltq())
            {
                if (k.GetChannelId() == i)
                {
                    k.SetExtraData(g);
                    k.SetCompression(j.Length < g.Length ? CompressionType3.RLE : CompressionType3.Raw);
                    k.SetData(k.GetCompression() == CompressionType3.RLE ? j.ToBytes(0L, j.Length) : g);
                    return;
                }
            }

            throw new System.FormatException(ResourceStrings2.GetString(-923779850) + i.ToString());
        }
    }
    /// <summary>
    /// Acts only when elud has positive sizes. Each new size is the old one divided by its ratio,
    /// rounded and at least 1, and left and top are divided the same way; e.g. 100x60 with ratios 2
    /// and 3 gives 50x20. Plain masks are resampled and written to channel -2. A BitmapHeader5
    /// resamples its raw data into -3, scales its edges, then re-renders the path at the new size
    /// and multiplies it in to form the -2 data. The new rectangle is set last.
    /// </summary>
    private static void ResizeMaskData(ImageSource a, double b, double c)
    {

        PlotItemBase d = a.elud();
        if (d != null)
        {
            if (d.GetHorizontalDistance() > 0 && d.GetVerticalDistance() > 0)
            {
                BitmapHeader5 i = d as BitmapHeader5;
                // update usual part anyway
                int h = (int)Math.Max(1.0, Math.Round(d.GetHorizontalDistance() / b)), j = (int)Math.Max(1.0, Math.Round(d.GetVerticalDistance() / c));
                Rectangle k = new Rectangle(0, 0, d.GetHorizontalDistance(), d.GetVerticalDistance());
                Rectangle l = new Rectangle((int)Math.Round(d.GetLeft() / b), (int)Math.Round(d.GetTop() / c), h, j);
                ResizableImageTile m = new ResizableImageTile(d.GetHorizontalDistance(), d.GetVerticalDistance(), h, j);
                if (i == null)
                {
                    m.Resize(k, d.GetData());
                    d.SetData(m.GetPixels());
                    // export data
                    UpdateChannel(a, h, j, d.GetData(), -2);
                }
                else
                {
                    m.Resize(k, i.Data());
                    i.SetData2(m.GetPixels());
                    // export raw alpha data
                    UpdateChannel(a, h, j, i.Data(), -3);
                    // update boundaries of the masked area
                    ScaleMaskBounds(i, b, c);
                    // obtain raw image data
                    BitmapTracer p = new BitmapTracer((PathSource)a.elvd(typeof(PathSource)), h, j);
                    byte[] q = p.Render(true);
                    // combine self and mask data
                    byte[] r = ArrayHelper.CloneBytes(i.Data());
                    // export combined data
                    AlphaMask s = new AlphaMask(q, p.GetClipBounds());
                    s.MultiplyAlpha(l, r);
                    d.SetData(r);
                    UpdateChannel(a, h, j, r, -2);
                }
                d.SetBounds(l);
            }
        }
    }
    /// <summary>
    /// Positions, width and height are each divided and rounded separately, and right is derived
    /// from left plus the rounded width. Math.Round rounds halves to even, so left 3 and right 8
    /// with ratio 2 give left 2, width round(2.5) = 2 and right 4.
    /// </summary>
    private static Rectangle ScaleMaskBounds(BitmapHeader5 a, double b, double c)
    {
        // just correct boundaries
        Rectangle f = new Rectangle((int)Math.Round(a.Left() / b), (int)Math.Round(a.Top() / c), (int)Math.Round((a.Right() - a.Left()) / b), (int)Math.Round((a.Bottom() - a.Top()) / c));
        a.SetLeft2(f.Left);
        a.SetRight2(f.Right);
        a.SetTop2(f.Top);
        a.SetBottom2(f.Bottom);
        return f;
    }
    /// <summary>
    /// Only DrawableObject layers change; the matrix is cloned, scaled about half the extent
    /// (rounded), and written back with SetTransform.
    /// </summary>
    private static void ScaleObjectTransform(ImageSource a, double b, double c)
    {
        DrawableObject drawable = a as DrawableObject;
        if (drawable == null) return;
        RotatedTransform d = new RotatedTransform((int)Math.Round(a.GetDpiX() / 2.0), (int)Math.Round(a.GetDpiY() / 2.0));
        d.SetMatrix((double[])drawable.GetTransform().Clone());
        d.__ncac0ab12cad7a63878720616(b, c, ImageTransform.None);
        drawable.SetTransform(d.GetTransformedMatrix());
    }
    /// <summary>
    /// Captures the current pixels into buffer b through the shared RenderCache, keyed by both hash
    /// codes, before any bounds change; invisible areas are skipped.
    /// </summary>
    private static void CacheRaster(ImageSource a, CachedRasterBuffer b)
    {
        if (a.__n18bb25ccec122b23cebc0db1().IsVisible)
        {
            RenderCache d = RenderCache.GetInstance();
            d.Register(a, d.GetHashCode() ^ a.GetHashCode());
            d.Render(a, a.__n18bb25ccec122b23cebc0db1(), b);
        }
    }
    /// <summary>
    /// Each index function maps source column a and row b to an offset in a destination of width c
    /// and height g. This one mirrors the column, so in a row of width 4 column 0 goes to column 3.
    /// </summary>
    private static int FlipHorizontalIndex(int a, int b, int c, int g)
    {
        return c - a - 1 + b * c;
    }
    /// <summary>
    /// Mirrors the row: with height 5, row 0 lands on row 4.
    /// </summary>
    private static int FlipVerticalIndex(int a, int b, int c, int g)
    {
        return a + (g - b - 1) * c;
    }
    /// <summary>
    /// Mirrors both axes, a half turn.
    /// </summary>
    private static int Rotate180Index(int a, int b, int c, int g)
    {
        return c - a - 1 + (g - b - 1) * c;
    }
    /// <summary>
    /// The destination column is the source row and the destination row is g-a-1, a
    /// counterclockwise quarter turn. For a 3-wide, 2-tall source (2x3 result), pixel (0,0) goes to
    /// 0+(3-0-1)*2 = 4, the bottom-left.
    /// </summary>
    private static int Rotate270Index(int a, int b, int c, int g)
    {
        return b + (g - a - 1) * c;
    }
    /// <summary>
    /// Swaps the axes and mirrors both, sending (x,y) to column c-y-1 and row g-x-1.
    /// </summary>
    private static int Rotate270FlipXIndex(int a, int b, int c, int g)
    {
        return c - b - 1 + (g - a - 1) * c;
    }
    /// <summary>
    /// A plain transpose: source column x becomes row x and source row y becomes column y.
    /// </summary>
    private static int Rotate90FlipXIndex(int a, int b, int c, int g)
    {
        return b + a * c;
    }
    /// <summary>
    /// A clockwise quarter turn to row x and column c-y-1; with the 3x2 source above, (0,0) goes to
    /// index 1, the top-right of the 2-wide result.
    /// </summary>
    private static int Rotate90Index(int a, int b, int c, int g)
    {
        return c - b - 1 + a * c;
    }
    /// <summary>
    /// Rotates the flipper's source bounds and shifts the result by c.
    /// </summary>
    private static Rectangle GetRotatedBounds(ImageRotateFlipper a, RotateFlipType b, Point c)
    {
        a.Rotate(b);
        Rectangle f = a.GetResultBounds();
        return new Rectangle(f.Left + c.X, f.Top + c.Y, f.Width, f.Height);
    }
    /// <summary>
    /// For visible layers only, renders into b, rotates elum's rectangle, shifts it by g, stores it
    /// with elun and rebuilds the pixel surface from b at the new extent.
    /// </summary>
    private static void RotateRaster(ImageSource a, CachedRasterBuffer b, ImageRotateFlipper c, RotateFlipType f, Point g)
    {
        if (a.elum().IsVisible)
        {
            RenderCache h = RenderCache.GetInstance();
            h.Register(a, h.GetHashCode() ^ a.GetHashCode());
            h.Render(a, a.__n18bb25ccec122b23cebc0db1(), b);
            c.SetSourceBounds(a.elum());
            c.Rotate(f);
            Rectangle i = c.GetResultBounds();
            a.elun(new Rectangle(i.Left + g.X, i.Top + g.Y, i.Width, i.Height));
            RebuildSurface(a, a.GetDpiX(), a.GetDpiY(), b);
        }
    }
    /// <summary>
    /// Builds an indexed bitmap of b by c with a's palette and memory strategy, maps it to a,
    /// writes every tile from g into it and attaches it to a. If any step throws, the surface is
    /// disposed when disposable and the exception is rethrown.
    /// </summary>
    private static void RebuildSurface(ImageSource a, int b, int c, CachedRasterBuffer g)
    {
        IRasterSurface2 i = null;
        try
        {
            IndexedColorBitmap j = new IndexedColorBitmap(b, c, a.GetPalette(), a.GetMemoryStrategy());
            i = j;
            i = j.Map(a);
            TileRenderer2 k = new TileRenderer2(g, i, b, c);
            TileWriter2.WriteTiles(new Rectangle(0, 0, b, c), k, null);
            a.AttachDataSource(i);
        }
        catch
        {
            if (i is IDisposable)
            {
                ((IDisposable)i).Dispose();
            }
            throw;
        }
    }
    /// <summary>
    /// Only DrawableObject layers change; the pivot is half the extent using integer division.
    /// </summary>
    private static void RotateObjectTransform(ImageSource a, RotateFlipType b)
    {
        DrawableObject c = a as DrawableObject;
        if (c == null) return;
        RotatedTransform d = new RotatedTransform(a.GetDpiX() / 2, a.GetDpiY() / 2);
        d.SetMatrix((double[])c.GetTransform().Clone());
        d.Rotate(b);
        c.SetTransform(d.GetTransformedMatrix());
    }
    /// <summary>
    /// Layers without a PathSource keep their path as is.
    /// </summary>
    private static void RotatePath(ImageSource a, RotateFlipType b)
    {
        PathSource path = a.elvd(typeof(PathSource)) as PathSource;
        if (path == null) return;
        ImageTransformer e = new ImageTransformer(path, a.GetDpiX(), a.GetDpiY());
        e.Rotate(b);
    }
    /// <summary>
    /// The order matters: the raster is captured into b before RotateMaskData and RotateRaster
    /// change any bounds, the mask is remapped next, and RotateRaster finally sets the rotated
    /// rectangle and rebuilds the pixels. One flipper, placed at origin i, is shared by the mask
    /// and raster steps.
    /// </summary>
    private static void RotateData(ImageSource a, CachedRasterBuffer b, RotateFlipType c, Transformer4<int, int, int, int, int> g, Point i, Point j, bool k)
    {
        CacheRaster(a, b);
        ImageRotateFlipper m = new ImageRotateFlipper(i.X, i.Y);
        RotateMaskData(a, m, c, g, j, k);
        RotateRaster(a, b, m, c, j);
    }
    /// <summary>
    /// Returns when elud holds no data. A BitmapHeader5 first has its own data remapped into
    /// channel -3 with rotated bounds. Then the general data is remapped into channel -2 and its
    /// bounds are rotated. j swaps width and height for quarter turns.
    /// </summary>
    private static void RotateMaskData(ImageSource a, ImageRotateFlipper b, RotateFlipType c, Transformer4<int, int, int, int, int> g, Point i, bool j)
    {
        PlotItemBase k = a.elud();
        if (k == null || k.GetData() == null || k.GetData().Length == 0) return;
        BitmapHeader5 m = k as BitmapHeader5;
        Rectangle o;
        int n, h, p, q;
        if (m != null)
        {
            o = m.Bounds();
            GetDimensions(o.Size, j, out n, out h, out p, out q);
            var s = RemapBytes(g, n, h, p, q, m.Data());
            m.SetData2(s);
            // aligned image size
            b.SetSourceBounds(m.Bounds());
            Rectangle t = GetRotatedBounds(b, c, i);
            m.SetBounds3(t);
            // export the result
            UpdateChannel(a, p, q, s, -3);
        }
        o = k.GetBounds();
        GetDimensions(o.Size, j, out n, out h, out p, out q);
        var e = RemapBytes(g, n, h, p, q, k.GetData());
        k.SetData(e);
        UpdateChannel(a, p, q, e, -2);
        // aligned image size
        b.SetSourceBounds(k.GetBounds());
        Rectangle u = GetRotatedBounds(b, c, i);
        k.SetBounds(u);
    }
    /// <summary>
    /// c and g are the source width and height; i and j are the destination ones, swapped when b is
    /// true, e.g. 30x20 becomes 20x30.
    /// </summary>
    private static void GetDimensions(Size a, bool b, out int c, out int g, out int i, out int j)
    {
        c = a.Width;
        g = a.Height;
        if (b)
        {
            i = a.Height;
            j = a.Width;
        }
        else
        {
            i = a.Width;
            j = a.Height;
        }
    }
    /// <summary>
    /// Walks the source row by row (c rows of b bytes) and writes each byte to the offset a returns
    /// for a g by i destination. The result has j's length, so j is expected to hold exactly b*c
    /// bytes.
    /// </summary>
    private static byte[] RemapBytes(Transformer4<int, int, int, int, int> a, int b, int c, int g, int i, byte[] j)
    {

        int k, m, n;
        byte[] f;
        int l = 0;
        int h = 0;
        // fill the result image
        n = 0;
        f = new byte[j.Length];
        for (k = 0; k < c; k++)
        {
            for (m = 0; m < b; m++)
            {
                var d = a(m + h, k + l, g, i);
                f[d] = j[n++];
            }
        }
        return f;
    }
    /// <summary>
    /// Uses the BitmapHeader5 bounds when present, __n18bb25ccec122b23cebc0db1 when elud is null,
    /// and elud's bounds otherwise, and passes their right and bottom through RotateFlipPoint.
    /// </summary>
    private static Point GetRotatedCorner(ImageSource a, RotateFlipType b)
    {
        PlotItemBase c = a.elud();
        BitmapHeader5 f = c as BitmapHeader5;
        Rectangle d = f != null ? f.Bounds() : c == null ? a.__n18bb25ccec122b23cebc0db1() : c.GetBounds();
        Point e = PointTransform.RotateFlipPoint(d.Right, d.Bottom, b);
        return e;
    }
    /// <summary>
    /// Mask data and the object transform are scaled on dxrl only, before any group handling, and
    /// this step is skipped when the horizontal ratio c is within 1E-07 of zero. Then either each
    /// group member is padded, resized and trimmed, or dxrl alone is resized, with bounds passed in
    /// every case.
    /// </summary>
    private void ResizeAll(int a, int b, double c, double g, ImageTransform transform)
    {
        if (System.Math.Abs(c) > 1E-07)
        {
            if (System.Math.Abs(c) > 1E-07)
            {
                ResizeMaskData(this.dxrl, c, g);
                ScaleObjectTransform(this.dxrl, c, g);
            }
        }
        if (this.registry != null && this.registry.GetId(this.dxrl) > 0)
        {
            // apply the operation to every image of the group within the union of their bounds
            short e = this.registry.GetId(this.dxrl);
            ImageSource[] h = this.registry.GetGroup(e);
            Rectangle k = GetUnionBounds(h);
            foreach (ImageSource l in h)
            {
                if (!l.__n18bb25ccec122b23cebc0db1().IsEmpty)
                {
                    ClipToRegion(l, k);
                    ResizeImage(l, a, b, transform, this.bounds);
                    ResetOrigin(l);
                }
            }
        }
        else
        {
            ResizeImage(this.dxrl, a, b, transform, this.bounds);
        }
    }

    /// <summary>
    /// Records the old center before DrawStrokeInternal changes the extent, then moves the
    /// rectangle so that its center stays put. When c is true, the shift of the center (new minus
    /// old) becomes the translation for ScaleTransform, which applies b through SetRotation.
    /// </summary>
    private static void Fill(ImageSource a, float b, bool c, Color g)
    {

        Rectangle i = a.elum();
        PointD d, e = default(PointD);
        d = new PointD(i.Left + i.Width / 2d, i.Top + i.Height / 2d);
        a.DrawStrokeInternal(b, c, g, false);
        a.SetBackgroundColor(g);
        CenterBounds(a, i.Width, i.Height);
        if (c)
        {
            e = new PointD(a.eltj() + a.GetDpiX() / 2d, a.elth() + a.GetDpiY() / 2d) - d;
        }
        ScaleTransform(a, b, d, e);
    }
    /// <summary>
    /// After CropInternal, eltk and elto are set from eltj and eltn plus b.X, and elti and eltm
    /// from elth and eltl plus b.Y. The rebuilt rectangle spans (-X,-Y) to (0,0), but
    /// CommitTransform does not read it.
    /// </summary>
    private static void Crop(ImageSource a, Rectangle b)
    {
        a.CropInternal(b, false);
        a.eltk(a.eltj() + b.X);
        a.elto(a.eltn() + b.X);
        a.elti(a.elth() + b.Y);
        a.eltm(a.eltl() + b.Y);
        b = Rectangle.FromLeftTopRightBottom(-b.Location.X, -b.Location.Y, 0, 0);
        CommitTransform(a, b);
    }
    private static Rectangle GetUnionBounds(ImageSource[] a)
    {

        // Needs at least one element, since an empty array makes a[0] throw. For example, the
        // union of (0,0,10,10) and (5,5,10,10) is (0,0,15,15).
        Rectangle b = a[0].elum();
        for (int c = 1; c < a.Length; c++)
            b = Rectangle.Union(b, a[c].elum());
        return b;
    }
    // correct rectangle and data shifts
    private static void CenterBounds(ImageSource a, int b, int c)
    {
        // Moves elum by half the difference between the current extent and the old size b by c, so
        // the center stays fixed. For example, old width 100 and new 60 give g -20, moving both
        // edges 20 to the right. Integer division truncates, so an odd difference leaves the
        // rectangle half a pixel off-center.
        int g = (a.GetDpiX() - b) / 2, i = (a.GetDpiY() - c) / 2;
        Rectangle j = a.elum();
        j.Left -= g;
        j.Right -= g;
        j.Top -= i;
        j.Bottom -= i;
        a.elun(j);
    }
    private static Rectangle GetContentBounds(RasterCanvas image, Color b)
    {

        // Runs DualStrokeGroup over the whole area with b's ARGB value.
        DualStrokeGroup c = new DualStrokeGroup(image, b.ToArgb());
        TileWriter2.WriteTiles(image.__n18bb25ccec122b23cebc0db1(), c, null);
        // When CanFinish is true the edges come from its getters and are read as inclusive rows
        // and columns. Otherwise the area from (0,0) to the outer rectangle's last row and column
        // is used.
        int f = c.CanFinish() ? c.GetSecondaryFirst() : 0, h = c.CanFinish() ? c.GetSecondarySecond() : 0, j = c.CanFinish() ? c.GetPrimaryFirst() : image.__n18bb25ccec122b23cebc0db1().Bottom - 1, k = c.CanFinish() ? c.GetPrimarySecond() : image.__n18bb25ccec122b23cebc0db1().Right - 1;
        // Converts inclusive edges to a size, e.g. columns 2..5 and rows 1..3 give (2,1,4,3).
        return new Rectangle(h, f, k - h + 1, j - f + 1);
    }
}
