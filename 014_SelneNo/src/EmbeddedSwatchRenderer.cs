/*
 * Renders a vector scene, stored in this class as compressed bytes, into an int-per-pixel buffer
 * of the requested size. Each call decompresses and deserialises a fresh scene, so the edits Apply
 * makes never reach the stored data or later calls. CreateBuffer draws the scene as loaded, with
 * anti-aliasing. Apply first collects every CompositeShape under nested ShapeGroup2 containers,
 * gives each a black inset outline and a white, triple-width copy placed ahead of it, then draws
 * with smoothing off.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
internal sealed class EmbeddedSwatchRenderer : PixelTransformBase
{
    /// <summary>
    /// Raw deflate data, read by LoadImage through DeflateStream and then deserialised as a
    /// PaperSettings scene.
    /// </summary>
    private static readonly byte[] compressedImage = new byte[]
    {
    93, 84, 97, 108, 67, 94, 16, 127, 219, 111,
    57, 208, 39, 189, 225, 118, 232, 248, 130, 132,
    45, 65, 130, 200, 48, 118, 195, 209, 218, 225,
    225, 168, 173, 145, 130, 48, 131, 179, 181, 49,
    127, 72, 60, 166, 104, 207, 107, 171, 73, 246,
    161, 72, 231, 162, 21, 73, 29, 39, 177, 246,
    175, 229, 234, 234, 56, 177, 101, 125, 159, 84,
    141, 229, 250, 250, 157, 237, 172, 148, 237, 172,
    60, 169, 170, 41, 203, 85, 77, 212, 153, 57,
    230, 80, 82, 126, 0, 66, 130, 196, 109, 111,
    238, 244, 182, 85, 34, 175, 17, 218, 160, 149,
    91, 202, 41, 52, 46, 9, 52, 19, 151, 252,
    3, 147, 2, 139, 252, 0, 15, 42, 212, 51,
    195, 155, 88, 77, 75, 9, 49, 206, 72, 21,
    95, 181, 184, 108, 34, 231, 59, 36, 68, 151,
    193, 175, 242, 37, 25, 240, 171, 139, 151, 201,
    24, 141, 18, 11, 30, 146, 2, 143, 43, 99,
    29, 116, 128, 31, 9, 114, 76, 160, 55, 169,
    234, 120, 71, 130, 198, 195, 169, 157, 114, 148,
    112, 23, 189, 103, 72, 164, 173, 49, 228, 153,
    52, 44, 146, 122, 8, 25, 204, 21, 32, 116,
    197, 59, 99, 164, 137, 233, 21, 133, 26, 66,
    205, 165, 146, 251, 155, 180, 61, 64, 110, 68,
    145, 37, 143, 82, 18, 137, 92, 44, 33, 30,
    167, 126, 8, 59, 241, 55, 198, 38, 151, 126,
    14, 103, 25, 97, 117, 57, 184, 161, 126, 137,
    38, 176, 119, 78, 187, 191, 151, 47, 198, 152,
    247, 81, 113, 199, 150, 154, 46, 97, 157, 245,
    92, 6, 64, 179, 51, 6, 4, 239, 251, 45,
    38, 39, 213, 235, 114, 37, 150, 2, 168, 82,
    214, 124, 38, 167, 202, 233, 16, 126, 51, 107,
    255, 128, 2, 137, 128, 126, 101, 85, 70, 215,
    138, 236, 36, 89, 226, 34, 89, 89, 128, 133,
    67, 248, 2, 93, 211, 115, 5, 1
    };
    public override int[] CreateBuffer(int width, int height)
    {
        PaperSettings image = LoadImage();
        return CreateBuffer(width, height, image, SmoothingMode.AntiAlias);
    }

    public override int[] Apply(int width, int height, int[] quality)
    {
        PaperSettings image = LoadImage();
        var stack = new Stack<ShapeGroup2>();
        var lines = new List<CompositeShape>();

        // Only ShapeGroup2 children of the root seed the walk; shapes lying directly under the
        // root are not restyled.
        for (int i = 0; i < image.ChildCount(); i++)
        {
            if (image[i] is ShapeGroup2 compoundGraphicsElement)
            {
                stack.Push(compoundGraphicsElement);
            }
        }

        // Depth-first walk with an explicit stack, so deep nesting does not grow the call stack.
        // Shapes are collected first and changed afterwards, because the loop below inserts
        // children into the groups being walked.
        while (stack.Count > 0)
        {
            ShapeGroup2 element = stack.Pop();
            for (int k = 0; k < element.ChildCount(); k++)
            {
                SceneNode item = element[k];
                if (item is CompositeShape line)
                {
                    lines.Add(line);
                }
                else if (item is ShapeGroup2 el)
                {
                    stack.Push(el);
                }
            }
        }

        foreach (CompositeShape line in lines)
        {
            CompositeShape l = line;
            // The outline keeps the original pen's width but is black, mitre-clipped and aligned
            // inset.
            StrokeStyle outlinePen = new StrokeStyle(ArgbColor.Black, line.GetPen().GetWidth());
            outlinePen.SetLineJoin(LineJoin.MiterClipped);
            outlinePen.SetAlignment(AnchorPosition.Inset);
            l.SetPen(outlinePen);

            // Read after SetPen above, so the clone starts from the pen the shape now holds. Its
            // brush is then made white and its width tripled; for example, 2 becomes 6.
            var haloPen = line.GetPen().Clone();
            haloPen.SetBrush(new SolidFill(ArgbColor.White));
            haloPen.SetWidth(haloPen.GetWidth() * 3);

            var haloShape = line.Clone();
            haloShape.SetPen(haloPen);
            var container = line.GetParent() as ShapeGroup2;
            // Index 0 puts the halo copy first among the container's children, ahead of the
            // original shape.
            container.InsertChild(0, haloShape);
        }

        return CreateBuffer(width, height, image, SmoothingMode.None);
    }

    private static PaperSettings LoadImage()
    {
        // Only an initial capacity; the stream grows as the decompressed bytes are copied in.
        var memory = new MemoryStream(10000);
        using var memory1 = new DeflateStream(new MemoryStream(compressedImage), CompressionMode.Decompress);

        DataHelper.CopyStream(memory1, memory);

        // Rewind so the serializer reads from the start of the decompressed bytes.
        memory.Position = 0;

        return new ImageSerializer2().Load(memory) as PaperSettings;
    }

    private static int[] CreateBuffer(int width, int height, PaperSettings image, SmoothingMode quality)
    {
        using var bitmap = new Bitmap(width, height);
        // At 96 DPI with PageUnit set to points, one point spans 96/72 pixels; for example, 72
        // points cover 96 pixels.
        bitmap.SetResolution(96f, 96f);
        var renderer = new PageRenderer2();
        renderer.pageBitmap = bitmap;
        using (var graphics = Graphics.FromImage(bitmap))
        {
            graphics.PageUnit = GraphicsUnit.Point;
            graphics.SmoothingMode = quality;
            // The full bitmap rectangle (0, 0, width, height) is passed as the target area for the
            // scene's size.
            renderer.FitScale(image, image.GetSize(), graphics, 0, 0, width, height);
        }

        // One int per pixel, width * height entries, filled from the bitmap before the using
        // declaration disposes it.
        var pixels = new int[width * height];
        BitmapHelper.WritePixels(bitmap, pixels);
        return pixels;
    }
}
