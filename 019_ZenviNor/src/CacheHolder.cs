/// <summary>
/// CacheHolder
/// </summary>
internal sealed class CacheHolder : BodyVisitorBase
{
    /// <summary>
    /// The inner renderer
    /// </summary>
    private readonly ShapeRenderer9 inner;

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheHolder"/> class
    /// </summary>
    public CacheHolder()
    {
        inner = new DefaultComponentHandler(this);
    }

    /// <summary>
    /// Gets the inner renderer
    /// </summary>
    /// <returns>The inner renderer</returns>
    public override ShapeRenderer9 GetInner()
    {
        return this.inner;
    }
}
