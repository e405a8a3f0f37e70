using ZenviNor.Primitives;

internal abstract class EntityHolder : FrameRenderer
{
    private PixelRaster entity;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityHolder"/> class.
    /// </summary>
    protected EntityHolder(PixelRaster entity)
    {
        SetEntity(entity);
    }

    public PixelRaster GetEntity() { EntityHolder self = this; return self.entity; }

    public void SetEntity(PixelRaster value) { entity = value; }
}
