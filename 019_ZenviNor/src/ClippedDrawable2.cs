/// <summary>
/// A drawable with cached data and measurable bounds.
/// </summary>
internal abstract class ClippedDrawable2 : IBoundsMeasurable, IBoundsAware, IDataHolder
{
    /// <summary>
    /// The cached data.
    /// </summary>
    private CacheNode data;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClippedDrawable2"/> class.
    /// </summary>
    /// <param name="a">The data<see cref="CacheNode"/>.</param>
    protected ClippedDrawable2(CacheNode a) => this.SetData(a);

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <returns>The <see cref="CacheNode"/>.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public CacheNode GetData() => this.data;

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="a">The data<see cref="CacheNode"/>.</param>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetData(CacheNode a) => this.data = a;

    /// <summary>
    /// Measures the area times the rectangle width.
    /// </summary>
    /// <param name="a">The destRect<see cref="ZenviNor.Rectangle"/>.</param>
    /// <returns>The <see cref="ulong"/>.</returns>
    public ulong MeasureHeight(ZenviNor.Rectangle a) => (ulong)((long)this.MeasureArea() * a.Width);

    /// <summary>
    /// Measures the result of <see cref="MeasureHeight"/> times the rectangle height.
    /// </summary>
    /// <param name="a">The destRect<see cref="ZenviNor.Rectangle"/>.</param>
    /// <returns>The <see cref="ulong"/>.</returns>
    public ulong MeasureWidth(ZenviNor.Rectangle a) => (ulong)((long)this.MeasureHeight(a) * a.Height);

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="a">The destRect<see cref="ZenviNor.Rectangle"/>.</param>
    public abstract void SetBounds(ZenviNor.Rectangle a);

    /// <summary>
    /// Measures the area.
    /// </summary>
    /// <returns>The <see cref="ulong"/>.</returns>
    public abstract ulong MeasureArea();
}
