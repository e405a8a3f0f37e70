/// <summary>
/// Image source with a replaceable image, an openable Stream, a frame count with frame selection,
/// and settable region Rectangle and Size.
/// </summary>
internal interface IImageSource
{
    SelneNo.Image Image();
    void SetImage2(SelneNo.Image p0);
    System.IO.Stream OpenStream();
    int FrameCount();
    void SetFrame(int p0);
    System.Drawing.Rectangle Region();
    void SetRegion(System.Drawing.Rectangle p0);
    System.Drawing.Size Size();
    void SetSize(System.Drawing.Size p0);
}
