/// <summary>
/// Abstract canvas base keeping the given ImageFile in protected payload.
/// </summary>
internal abstract class ResourceBase : GraphicsCanvas
{
    protected ImageFile payload;

    protected ResourceBase(ImageFile image)
    {
        this.payload = image;
    }
}
