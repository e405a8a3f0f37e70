/// <summary>
/// Defines the <see cref="ImageWrapper2" />
/// </summary>
internal class ImageWrapper2 : ShallowCopyable, ICountable
{
    private HandlerKey source;
    private int count;
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageWrapper2"/> class.
    /// </summary>
    /// <param name="entity">The entity<see cref="ImageWrapper2"/></param>
    public ImageWrapper2(ImageWrapper2 entity)
    {
        this.SetCount(entity.GetCount());
        this.SetSource(entity.GetSource());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageWrapper2"/> class.
    /// </summary>
    /// <param name="entity">The entity<see cref="HandlerKey"/></param>
    public ImageWrapper2(HandlerKey entity)
    {
        // Count stays zero until set.
        this.source = entity;
    }

    /// <summary>
    /// The GetSource
    /// </summary>
    /// <returns>The <see cref="HandlerKey"/></returns>
    public HandlerKey GetSource()
    {
        return this.source;
    }

    /// <summary>
    /// The SetSource
    /// </summary>
    /// <param name="value">The value<see cref="HandlerKey"/></param>
    public void SetSource(HandlerKey value)
    {
        this.source = value;
    }

    /// <summary>
    /// The GetCount
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetCount()
    {
        return this.count;
    }

    /// <summary>
    /// The SetCount
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetCount(int value)
    {
        this.count = value;
    }
}
