/// <summary>
/// Image edits: rotating or flipping, resizing to an integer or a double size with a transform, a
/// fill taking an angle and a color, and cropping to a rectangle.
/// </summary>
internal interface ImageOperation2
{
    void Rotate(ZenviNor.RotateFlipType rotateFlipType);
    void Resize(int width, int height, ImageTransform transform);
    void Resize(double width, double height, ImageTransform transform);
    void Fill(float angle, bool resizeProportionally, ZenviNor.Color color);
    void Crop(ZenviNor.Rectangle rectangle);
}
