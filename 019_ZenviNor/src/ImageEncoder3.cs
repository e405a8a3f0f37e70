/*
 * Turns raw image data described by StyleSettings3 into a bitmap texture attached to a
 * VisitableNode2. Encode first sets the node's transform from OffsetY, GetLeft/GetTop, Alpha and
 * OffsetX. Then, for certain Index values, it wraps the pixel data in a bitmap header with a
 * palette taken from the owner's colors. Finally it adds the texture, optionally masked with a
 * brush built from Style. The other helpers re-render image bytes to PNG, save numbered PNG files
 * through a shared static counter, and check bit depths.
 */
using System;
using System.IO;
class ImageEncoder3 {
    /// <summary>
    /// Counts completed RecordExport saves; its value numbers the next file, and it is shared by
    /// all callers.
    /// </summary>
    internal static int ExportCount;
    public static VisitableNode2 Encode(StyleSettings3 settings, float width, float height, int flags) {
        VisitableNode2 node = new VisitableNode2();
        ImageEncoder3.Encode(settings, node, width, height, flags);
        return node;
    }
    public static void Encode(StyleSettings3 settings, VisitableNode2 node, float width, float height, int flags) {
        // With Index 1, Visible set and no Style, the style falls back to the owner's second
        // color, so the owner must then have at least two colors.
        if (settings.get_Index() == 1 && settings.get_Visible() && settings.get_Style() == null) {
            settings.set_Style(settings.get_Owner().GetColors()[1]);
        }
        Transform2 transform = new Transform2();
        transform.Rotate((double)(-(double)settings.get_OffsetY()));
        Transform2 translation = new Transform2();
        translation.Translate((double)settings.GetLeft(), (double)settings.GetTop());
        transform.Multiply(translation, MatrixOrder.Append);
        Transform2 scaling = new Transform2();
        // scaleY follows Alpha unless OffsetX is non-zero. Alpha 2 with OffsetX 0 scales by (2,
        // 2); with OffsetX 3 it scales by (2, 3).
        float scaleX = settings.get_Alpha();
        float scaleY = scaleX;
        if (settings.get_OffsetX() != 0f) {
            scaleY = settings.get_OffsetX();
        }
        scaling.Scale((double)scaleX, (double)scaleY);
        transform.Multiply(scaling);
        node.SetCurrent(transform);
        byte[] array = settings.get_Data();
        // Index 2 needs an owner and gives a 4-bit bitmap with an 8-entry palette. The owner's
        // colors fill it from the start, so more than eight colors would make Array.Copy throw.
        if (settings.get_Index() == 2)
        {
            BitmapHeader3 header = new BitmapHeader3();
            header.SetWidth((int)width);
            header.SetHeight((int)height);
            header.SetBitsPerPixel(4);
            header.SetColorsUsed(8);
            header.SetColorsImportant(4);
            Color5[] colors = new Color5[8];
            Array.Copy(settings.get_Owner().GetColors(), 0, colors, 0, settings.get_Owner().GetColors().Length);
            ColorTableBase palette = new VersionedItems(colors);
            palette.SetMarked(true);
            header.SetPalette(palette);
            header.ComputeSizes();
            using (MemoryStream memoryStream = new MemoryStream(header.GetFileSize()))
            {
                BinaryWriterBase writer = new BinaryWriterBase(memoryStream);
                header.WriteTo(writer);
                // The header is written first, followed by the pixels repacked by ToNibbles from
                // Order and the row width; array then holds the whole bitmap.
                byte[] buffer = BitConverterUtil.ToNibbles(array, settings.get_Order(), (int)width);
                writer.Write(buffer, 0, buffer.Length);
                array = ((MemoryStream)writer.BaseStream).ToArray();
            }
        }
        else if (settings.get_Index() == 3 || (settings.get_Index() > 4 && settings.get_Index() < 8))
        {
            BitmapHeader3 header2 = new BitmapHeader3();
            header2.SetWidth((int)width);
            header2.SetHeight((int)height);
            int bitsPerPixel = settings.get_Index();
            if (bitsPerPixel < 4)
            {
                bitsPerPixel = 4;
            }
            else if (bitsPerPixel > 4 && bitsPerPixel < 8)
            {
                bitsPerPixel = 8;
            }
            header2.SetBitsPerPixel(bitsPerPixel);
            // Without an owner no palette is set. Otherwise ColorsImportant is the owner's color
            // count, which must not exceed the 2^bits table size.
            if (settings.get_Owner() != null)
            {
                int colorCount = (int)Math.Pow(2.0, (double)bitsPerPixel);
                header2.SetColorsUsed(colorCount);
                header2.SetColorsImportant(settings.get_Owner().GetColors().Length);
                Color5[] colors2 = new Color5[colorCount];
                Array.Copy(settings.get_Owner().GetColors(), 0, colors2, 0, settings.get_Owner().GetColors().Length);
                ColorTableBase palette2 = new VersionedItems(colors2);
                header2.SetPalette(palette2);
            }
            header2.ComputeSizes();
            using (MemoryStream memoryStream2 = new MemoryStream(header2.GetFileSize()))
            {
                BinaryWriterBase writer2 = new BinaryWriterBase(memoryStream2);
                header2.WriteTo(writer2);
                byte[] pixels = array;
                // Only Index 3 data is repacked, by ToSixBits; for 5 to 7 the bytes follow the
                // header unchanged.
                if (settings.get_Index() == 3)
                {
                    pixels = BitConverterUtil.ToSixBits(array, settings.get_Order(), (int)width);
                }
                writer2.Write(pixels, 0, pixels.Length);
                array = ((MemoryStream)writer2.BaseStream).ToArray();
            }
        }
        BitmapTexture texture = new BitmapTexture(new Vector3D2(0.0, 0.0), new FloatPoint(width, height), array);
        // When Visible is set, the style's brush masks the texture with true. Otherwise a mask
        // with false is applied only when the style's kind equals the default ColorModel3; any
        // other style leaves the texture unmasked.
        if (settings.get_Style() != null)
        {
            Brush3 brush = BrushFactory.CreateBrush(settings.get_Style());
            if (settings.get_Visible())
            {
                texture = BitmapTexture.WithAlphaMask(texture, brush, true);
            }
            else if (settings.get_Style().GetKind().Equals(default(ColorModel3)))
            {
                texture = BitmapTexture.WithAlphaMask(texture, brush, false);
            }
        }
        node.AddChild(texture);
    }
    internal static void RecordExport(byte[] data) {
        using (ImageBuffer buffer = new ImageBuffer(data))
        {
            // The path joins a resource prefix, the counter formatted by a resource format string,
            // and a resource suffix. The counter advances only when Save returns normally.
            string path = ResourceStrings2.GetString(-922791470) + ImageEncoder3.ExportCount.ToString(ResourceStrings2.GetString(-922791566)) + ResourceStrings2.GetString(-923292618);
            buffer.Save(path, ImageFormat.Png);
        }
        ImageEncoder3.ExportCount++;
    }
    internal static byte[] RenderToBytes(byte[] data, bool useColorKey) {
        byte[] result;
        using (Canvas2 canvas = Canvas2.OpenStream(new MemoryStream(data)))
        {
            using (RasterImage3 image = new RasterImage3(canvas.GetWidth(), canvas.GetHeight()))
            {
                using (RenderBridge bridge = RenderBridge.FromHandle(image))
                {
                    GraphicsState2 state = new GraphicsState2();
                    if (useColorKey)
                    {
                        state.SetPosition(Color2.GetKeyColor(), Color2.GetKeyColor());
                    }
                    // The three points are the image's top-left, top-right and bottom-left
                    // corners, and the source rectangle is the full image in pixels, so the canvas
                    // is drawn at its own size.
                    bridge.Blit(canvas, new Offset2D[]
                    {
                        new Offset2D(0f, 0f),
                        new Offset2D(image.GetWidth(), 0f),
                        new Offset2D(0f, image.GetHeight())
                    }, new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight()), UnitKind.Pixel, state);
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        image.Write6(memoryStream, ImageFormatId.GetPng());
                        result = memoryStream.ToArray();
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Accepts exactly 1, 4, 8, 16 and 24; any other depth, such as 2 or 32, returns false.
    /// </summary>
    internal static bool IsValidBitDepth(int bitDepth) {
        bool result = true;
        if (bitDepth != 1)
        {
            switch (bitDepth)
            {
                case 4:
                case 8:
                case 16:
                case 24:
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }
}
