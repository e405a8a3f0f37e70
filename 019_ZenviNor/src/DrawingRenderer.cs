/*
 * Renders a hatch or a texture into a new RasterImage3 and returns it. Each public method rejects
 * a null argument, creates the image and opens a RenderBridge over it in a using block. Inside
 * that block a single Resize call draws a prepared object across the whole image, so the bridge is
 * disposed before the image is returned. The texture path builds a RasterLayer whose state may
 * carry color stops made from pairs of entries in the texture's mip-level array.
 */
using System;

internal static class DrawingRenderer
{
    public static RasterImage3 RenderThumbnail(HatchEntityAdapter hatch)
    {
        if (hatch == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923683056));
        }

        // Thumbnails always have a fixed 256 by 256 size, and the geometry is drawn across that
        // whole area.
        RasterImage3 image = new RasterImage3(256, 256);
        using (RenderBridge bridge = RenderBridge.FromHandle(image))
        {
            ArcGeometry2 geometry = new ArcGeometry2(
                hatch.GetPattern(),
                hatch.GetSecondaryBoundary().ToNativeColor(),
                hatch.GetPrimaryBoundary().ToNativeColor());
            bridge.Attach(Color2.GetBackground());
            bridge.Resize(geometry, 0f, 0f, image.GetWidth(), image.GetHeight());
        }

        return image;
    }

    public static RasterImage3 RenderDrawing(TextureData texture)
    {
        if (texture == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678491));
        }

        Canvas2 canvas = StreamUtils.LoadCanvas(texture.GetPixelData());
        RasterImage3 image = new RasterImage3(canvas.GetWidth(), canvas.GetHeight());
        using (RenderBridge bridge = RenderBridge.FromHandle(image))
        {
            RasterLayer layer = CreateLayer(canvas, texture);
            bridge.Resize(layer, 0f, 0f, canvas.GetWidth(), canvas.GetHeight());
        }

        return image;
    }

    private static RasterLayer CreateLayer(Canvas2 canvas, TextureData texture)
    {
        GraphicsState2 state = CreateState(texture.GetMipLevels());
        FloatRect bounds = new FloatRect(0f, 0f, canvas.GetWidth(), canvas.GetHeight());
        RasterLayer layer = new RasterLayer(canvas, bounds, state);
        layer.SetTile(texture.GetOwner());
        return layer;
    }

    private static GraphicsState2 CreateState(ArgbColor3[] colors)
    {
        GraphicsState2 state = new GraphicsState2();
        if (!IsEmpty(colors))
        {
            state.SetStops(CreateStops(colors));
        }

        return state;
    }

    private static bool IsEmpty(ArgbColor3[] colors)
    {
        return colors == null || colors.Length == 0;
    }

    private static ItemPair3[] CreateStops(ArgbColor3[] colors)
    {
        // Colors are taken two at a time: the first becomes the primary item and the second the
        // secondary item. With five colors this makes two stops, (0,1) and (2,3), and the fifth
        // color is ignored. A single color yields an empty stop array, which CreateState still
        // passes to SetStops.
        ItemPair3[] stops = new ItemPair3[colors.Length / 2];
        for (int index = 0; index < stops.Length; index++)
        {
            ItemPair3 stop = new ItemPair3();
            stop.SetPrimaryItem(colors[index * 2].ToNativeColor());
            stop.SetSecondaryItem(colors[index * 2 + 1].ToNativeColor());
            stops[index] = stop;
        }

        return stops;
    }
}
