/*
 * Records drawing through a MetafileRecorder2 as a raster-format render context and turns the
 * recording into a CachedRasterImage once. FromCadPage works the other way: it renders an existing
 * CachedRasterImage into nodes, scales them by 96/72 under one root, and replays them through
 * ShapeRenderer10 onto a new 96-DPI page that takes the image's user data as its tag.
 */
using ZenviNor;
using ZenviNor.FileFormats.Dwf;
using System;
using System.Text;

internal sealed class RasterPageImage : RenderContextBase
{
    bool handleCreated;

    public RasterPageImage(Rectangle bounds, int dpi) : base(new MetafileRecorder2(bounds, dpi), new ObjectConverter())
    {
        SetFormat(OutputFormat.Raster);
    }

    internal override Size GetCanvasSize()
    {
        return ((MetafileRecorder2)GetTarget()).GetCanvasSize();
    }

    public OutputFormat GetFormat()
    {
        return (OutputFormat)GetMode();
    }

    public void SetFormat(OutputFormat format)
    {
        SetMode((short)format);
    }

    public CachedRasterImage ToEldeTix()
    {
        return (CachedRasterImage)CreateStateHandle();
    }

    internal override DrawableElement CreateStateHandle()
    {
        // Each instance produces only one image; a second call through ToEldeTix or
        // CreateStateHandle throws InvalidOperationException.
        if (handleCreated)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923685715));
        }
        MetafileRecorder2 recorder = (MetafileRecorder2)GetTarget();
        // ApplyOrder runs on the recorder before the image is created, and the context's tag
        // becomes the image's user data.
        recorder.ApplyOrder();
        CachedRasterImage image = recorder.CreateRenderer();
        image.SetUserData(GetTag());
        handleCreated = true;
        return image;
    }

    public static RasterPageImage FromCadPage(CachedRasterImage image)
    {
        DefaultValueHolder settings = new DefaultValueHolder();
        settings.SetBackground(image.GetBackgroundColor());
        settings.SetSize(image.GetSize());
        int index;
        VisitableNode2 root;
        RasterPageImage page;

        ToleranceValue nodes = new ImageRenderer5(image, FillMode.Winding).RenderNodes(settings, Rectangle.Empty);
        // 96 / 72 is about 1.333, so a span of 72 units in the rendered nodes becomes 96 units on
        // the 96-DPI page.
        float scale = 96f / 72f;
        root = new VisitableNode2();
        root.SetCurrent(new Transform2(
        scale, 0f, 0f,
        scale, 0f, 0f));
        for (index = 0; index < nodes.ChildCount(); index++)
        {
            root.AddChild(nodes[index]);
        }
        BitmapHeader6 header = new BitmapHeader6();
        header.SetWidth(image.GetDpiX());
        header.SetHeight(image.GetDpiY());
        DrawingCanvas canvas = new DrawingCanvas(header);
        canvas.AppendContainer(root);

        page = new RasterPageImage(image.GetBounds(), 96);
        page.SetTag(image.GetUserData());
        ShapeRenderer10 renderer = new ShapeRenderer10(canvas, page);
        renderer.Render();
        return page;
    }
}
