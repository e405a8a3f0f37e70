internal abstract class Wrapper<T> : ITransformable
    where T : ImageFilter
{
    private T wrapped;

    public abstract TileInfo Transform(TileInfo region);

    internal Wrapper(T geometry)
    {
        this.SetWrapped(geometry);
    }

    /// <summary>
    /// Gets the wrapped value.
    /// </summary>
    public T GetWrapped()
    {
        return this.wrapped;
    }

    /// <summary>
    /// Sets the wrapped value.
    /// </summary>
    /// <param name="value">The wrapped value.</param>
    private void SetWrapped(T value)
    {
        this.wrapped = value;
    }

    /// <summary>
    /// The filter is set only in the constructor and is returned as this object's ITransformable
    /// matrix.
    /// </summary>
    ImageFilter ITransformable.GetMatrix()
    {
        return this.GetWrapped();
    }
}
