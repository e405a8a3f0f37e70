/*
 * Renders a page, stored as an embedded deflate-compressed serialized node tree, into an int array
 * of pixels. Every call goes through GetPage, which inflates Data and deserializes a fresh
 * GarmenixPage, so edits to one page never reach the next call. SampleRange draws the page
 * antialiased. SampleRangeInto first gives every path in nested canvases a black outline and
 * places a grey copy three times as wide beneath it, then draws without smoothing. Draw creates
 * the bitmap, lets GdiRenderer paint into it and copies the pixels out.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using Aspose.Rendering;
using DrPenAlignment = Aspose.Drawing.DrPenAlignment;
using LineJoin = System.Drawing.Drawing2D.LineJoin;
using SmoothingMode = System.Drawing.Drawing2D.SmoothingMode;

internal sealed class PageRenderer4 : RandomArrayBase
{
    /// <summary>
    /// Raw deflate data that GetPage reads through a DeflateStream.
    /// </summary>
    private static readonly byte[] Data = new byte[]
    {
        237, 90, 221, 110, 211, 48, 20, 190, 30, 18, 239, 96, 153, 235, 185, 254,
        143, 45, 181, 76, 163, 80, 1, 218, 196, 196, 144, 6, 151, 17, 117, 219,
        72, 105, 50, 37, 233, 196, 120, 53, 46, 120, 36, 94, 129, 99, 167, 235,
        223, 66, 219, 11, 122, 231, 86, 90, 235, 200, 95, 142, 207, 119, 142, 79,
        190, 30, 239, 207, 175, 223, 253, 139, 31, 243, 28, 61, 184, 170, 206, 202,
        98, 128, 25, 161, 24, 185, 226, 123, 57, 206, 138, 233, 0, 47, 154, 201,
        185, 193, 168, 110, 210, 98, 156, 230, 101, 225, 6, 248, 209, 213, 248, 226,
        245, 203, 23, 253, 203, 251, 26, 62, 206, 250, 55, 233, 212, 161, 187, 108,
        220, 204, 6, 88, 36, 10, 163, 247, 46, 155, 206, 154, 229, 224, 38, 189,
        119, 213, 151, 42, 125, 28, 96, 138, 253, 252, 179, 254, 48, 45, 30, 210,
        128, 93, 13, 208, 103, 87, 140, 195, 188, 162, 158, 148, 213, 28, 38, 147,
        68, 33, 234, 223, 203, 47, 45, 120, 63, 66, 112, 201, 153, 125, 130, 173,
        71, 79, 216, 109, 219, 29, 99, 239, 77, 51, 67, 163, 44, 207, 175, 203,
        49, 120, 123, 151, 21, 158, 137, 213, 13, 194, 20, 87, 160, 203, 60, 155,
        22, 115, 87, 128, 155, 67, 248, 235, 42, 140, 222, 166, 245, 108, 152, 222,
        15, 240, 40, 79, 155, 118, 248, 105, 50, 169, 29, 76, 161, 237, 240, 182,
        121, 204, 225, 158, 183, 101, 158, 141, 49, 122, 87, 140, 55, 166, 95, 101,
        133, 251, 88, 102, 16, 130, 235, 44, 220, 46, 124, 92, 101, 243, 12, 240,
        12, 110, 112, 219, 164, 85, 179, 1, 88, 50, 174, 55, 151, 118, 214, 127,
        83, 45, 234, 217, 230, 149, 179, 126, 48, 23, 174, 163, 97, 153, 151, 213,
        0, 191, 26, 141, 12, 245, 111, 140, 122, 91, 232, 222, 46, 188, 223, 3,
        103, 183, 124, 7, 122, 70, 217, 116, 81, 57, 244, 161, 30, 230, 101, 237,
        198, 176, 160, 52, 175, 221, 206, 58, 220, 207, 204, 85, 104, 184, 168, 30,
        220, 218, 42, 13, 47, 188, 179, 62, 239, 216, 13, 184, 222, 160, 175, 144,
        52, 92, 16, 171, 33, 118, 24, 125, 27, 224, 132, 8, 195, 168, 54, 59,
        11, 133, 184, 149, 69, 83, 149, 121, 128, 49, 143, 227, 82, 19, 99, 185,
        16, 1, 71, 247, 2, 184, 7, 48, 147, 144, 132, 169, 48, 157, 115, 194,
        132, 209, 84, 61, 131, 65, 144, 86, 75, 99, 146, 19, 33, 164, 150, 1,
        163, 18, 194, 149, 79, 177, 231, 36, 6, 223, 255, 15, 29, 199, 217, 236,
        224, 195, 106, 98, 149, 228, 166, 117, 208, 194, 93, 116, 98, 204, 97, 90,
        180, 33, 210, 194, 43, 192, 152, 50, 36, 209, 140, 139, 189, 188, 104, 75,
        56, 183, 202, 180, 84, 82, 128, 0, 151, 167, 165, 229, 40, 147, 29, 172,
        0, 206, 42, 203, 124, 97, 242, 64, 239, 30, 211, 135, 73, 177, 190, 8,
        241, 164, 5, 89, 67, 24, 132, 69, 239, 207, 21, 78, 137, 160, 76, 180,
        60, 10, 150, 16, 106, 132, 57, 109, 170, 28, 99, 178, 131, 19, 38, 20,
        81, 48, 189, 117, 79, 112, 216, 71, 154, 249, 125, 116, 112, 7, 41, 136,
        2, 133, 28, 107, 129, 144, 169, 137, 146, 244, 0, 47, 86, 18, 46, 91,
        250, 133, 164, 144, 107, 66, 168, 211, 210, 114, 132, 197, 174, 122, 34, 24,
        225, 64, 231, 18, 40, 32, 232, 52, 225, 135, 73, 225, 144, 98, 90, 106,
        187, 100, 147, 106, 162, 25, 101, 201, 94, 82, 120, 34, 32, 2, 148, 182,
        181, 139, 67, 182, 9, 120, 112, 137, 147, 210, 114, 156, 205, 46, 98, 168,
        4, 7, 41, 93, 70, 29, 246, 30, 228, 129, 58, 130, 25, 38, 45, 84,
        232, 176, 223, 188, 69, 45, 137, 52, 134, 31, 168, 184, 155, 16, 102, 24,
        145, 138, 157, 186, 224, 30, 97, 178, 107, 23, 109, 225, 160, 70, 72, 168,
        17, 62, 123, 14, 38, 140, 128, 74, 45, 56, 111, 43, 60, 131, 236, 49,
        220, 116, 20, 165, 77, 94, 186, 30, 146, 146, 31, 177, 143, 224, 121, 190,
        122, 128, 111, 136, 158, 112, 117, 45, 138, 122, 221, 42, 169, 67, 114, 33,
        134, 206, 25, 40, 44, 160, 136, 80, 105, 19, 137, 206, 41, 49, 80, 4,
        160, 12, 68, 81, 245, 20, 133, 40, 170, 162, 168, 138, 162, 42, 138, 170,
        40, 170, 162, 168, 138, 162, 42, 138, 170, 253, 162, 42, 8, 42, 234, 117,
        149, 87, 85, 198, 82, 1, 95, 224, 199, 8, 181, 76, 70, 81, 21, 69,
        85, 236, 84, 197, 78, 213, 63, 127, 77, 198, 78, 85, 236, 84, 197, 78,
        85, 236, 84, 197, 78, 213, 110, 167, 10, 244, 84, 16, 86, 203, 246, 212,
        186, 101, 21, 53, 85, 212, 84, 81, 83, 69, 77, 21, 53, 85, 60, 253,
        139, 167, 127, 241, 244, 47, 158, 254, 109, 157, 254, 237, 156, 6, 110, 15,
        183, 70, 155, 3, 127, 164, 56, 245, 71, 140, 253, 158, 255, 63, 177, 191
    };

    public override int[] SampleRange(int width, int height)
    {
        // Draws the unmodified page antialiased at the requested pixel size.
        var page = GetPage();
        return Draw(width, height, page, SmoothingMode.AntiAlias);
    }

    public override int[] SampleRangeInto(int width, int height, int[] border)
    {
        var page = GetPage();

        // get all border(s)
        var stack = new Stack<GarmenixCanvas>();
        // Only canvases that are direct children of the page seed the walk, so a path placed
        // directly on the page is not collected.
        for (int i = 0; i < page.GetCount(); i++)
        {
            var canvas = page[i] as GarmenixCanvas;
            if (canvas != null)
            {
                stack.Push(canvas);
            }
        }

        List<GarmenixPath> paths = new List<GarmenixPath>();
        // A depth-first walk gathers paths at any depth below the seeded canvases. Paths are all
        // collected before any edit, so the Insert calls below cannot shift indices while a canvas
        // is being iterated.
        while (stack.Count > 0)
        {
            var canvas = stack.Pop();
            for (int i = 0; i < canvas.GetCount(); i++)
            {
                var node = canvas[i];
                var path = node as GarmenixPath;
                if (path != null)
                {
                    paths.Add(path);
                    continue;
                }

                var c = node as GarmenixCanvas;
                if (c != null)
                {
                    stack.Push(c);
                }
            }
        }

        foreach (var path in paths)
        {
            var p = path;
            // p and path are the same object. Its outline is replaced by a black pen of the
            // existing width.
            var pe = new PenStyle2(ArgbColor.ColorFF000000, path.GetOutline().GetWidth());
            pe.SetLineJoin(LineJoin.MiterClipped);
            pe.SetAlignment(DrPenAlignment.Inset);
            p.SetOutline(pe);

            // The grey outline is cloned from the outline as it stands after SetOutline, and its
            // width is tripled, so a width of 2 becomes 6.
            var br = path.GetOutline().Clone();
            br.SetBrush(new SolidBrushHolder(ArgbColor.SlateGray));
            br.SetWidth(br.GetWidth() * 3f);

            // The cloned path carries the grey outline, and the original keeps the black one.
            var newPath = path.Clone();
            newPath.SetOutline(br);

            // make thicker all paths
            var canvas = path.GetParent() as GarmenixCanvas;
            // Inserting at index 0 draws the wide grey copy first, underneath the original black
            // outline. This assumes every collected path's parent is an GarmenixCanvas, which holds
            // because paths are only gathered from canvases.
            canvas.Insert(0, newPath);
        }

        // Smoothing is off, so edges are not antialiased.
        return Draw(width, height, page, SmoothingMode.None);
    }

    private static GarmenixPage GetPage()
    {
        // 10000 is only the starting capacity; the MemoryStream grows as the inflated bytes are
        // copied in.
        var ms = new MemoryStream(10000);
        using (var input = new DeflateStream(new MemoryStream(Data), CompressionMode.Decompress))
        {
            GeneralUtils.CopyStream(input, ms);
        }

        // Rewinds after the copy; otherwise the serializer would start reading at the end of the
        // stream.
        ms.Position = 0;
        // The result is null if the deserialized root is another node type.
        var page = new GarmenixNodeSerializer().Load(ms) as GarmenixPage;
        return page;
    }

    private static int[] Draw(int width, int height, GarmenixPage page, SmoothingMode smoothingMode)
    {
        // new Bitmap(width, height) uses 32-bit ARGB. The bitmap is disposed when Draw returns,
        // after its pixels have been copied into res.
        using (Bitmap bitmap = new Bitmap(width, height))
        {
            bitmap.SetResolution(96, 96);
            GdiRenderer renderer = new GdiRenderer() {outputBitmap = bitmap};
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // One point is 1/72 inch, so at the 96 dpi set above a point spans 96 / 72 = 1.33
                // pixels.
                graphics.PageUnit = GraphicsUnit.Point;
                graphics.SmoothingMode = smoothingMode;
                // The configured Graphics goes to the renderer together with the full 0, 0, width,
                // height area, and it is disposed before the pixels are read.
                renderer.ComputeFitScale(page, page.GetSize(), graphics, 0, 0, width, height);
            }

            // Holds one int per pixel, width * height in total, filled from the bitmap's ARGB
            // data.
            var res = new int[width * height];
            BitmapPixelCopier.ReadArgbPixels(bitmap, res);
            return res;
        }
    }
}
