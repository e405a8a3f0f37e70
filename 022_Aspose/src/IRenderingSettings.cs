/// <summary>
/// Rendering settings on top of IGraphicsBase. They hold read-write smoothing, compositing,
/// interpolation, text hint and page unit modes, a pixel rectangle and a partial flag. SetImage and
/// a Clone method that returns another instance of this contract complete it.
/// </summary>
internal interface IRenderingSettings : IGraphicsBase
{
    Aspose.PSD.SmoothingMode SmoothingMode
    {
        get;
        set;
    }

    Aspose.PSD.CompositingQuality CompositingQuality
    {
        get;
        set;
    }

    Aspose.PSD.InterpolationMode InterpolationMode
    {
        get;
        set;
    }

    Aspose.PSD.TextRenderingHint TextRenderingHint
    {
        get;
        set;
    }

    Aspose.PSD.GraphicsUnit PageUnit
    {
        get;
        set;
    }

    Aspose.PSD.Rectangle PixelRectangle
    {
        get;
        set;
    }

    bool IsPartial
    {
        get;
        set;
    }

    void SetImage(Aspose.PSD.Image image);

    IRenderingSettings Clone();
}
