/// <summary>
/// Registers an ImageCallback, which receives an Int32 index and an image.
/// </summary>
internal interface IImageListener {
    void Subscribe(ImageCallback callback);
}
