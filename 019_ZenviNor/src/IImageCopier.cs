/// <summary>
/// Produces a duplicate copier for an Image-derived T and exposes a Validate step.
/// </summary>
interface IImageCopier<T>
    where T: ZenviNor.Image
{
    IImageCopier<T> Duplicate();

    void Validate();
}
