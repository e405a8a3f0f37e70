using System;

/// <summary>
/// Holds an array of values together with the region that describes its shape.
/// </summary>
internal sealed class TensorData
{
    private readonly ImageSource2 source;
    private int[] values;
    private ImageRegion shape;

    /// <summary>
    /// Initializes a new instance of the <see cref="TensorData"/> class.
    /// </summary>
    /// <param name="source">The <see cref="ImageSource2"/> instance that provides the values.</param>
    public TensorData(ImageSource2 source)
    {
        this.source = source;
    }

    /// <summary>
    /// Gets the provider of the values.
    /// </summary>
    public ImageSource2 GetSource()
    {
        return this.source;
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    public int[] GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Private so that values change only through Load, which keeps them consistent with the shape.
    /// </summary>
    private void SetValues(int[] values)
    {
        this.values = values;
    }

    /// <summary>
    /// Gets the shape of the values.
    /// </summary>
    public ImageRegion GetShape()
    {
        return this.shape;
    }

    private void SetShape(ImageRegion shape)
    {
        this.shape = shape;
    }

    /// <summary>
    /// Sets the values and their shape.
    /// </summary>
    /// <param name="values">The array of values.</param>
    /// <param name="shape">The region that describes the shape of the values.</param>
    /// <exception cref="ArgumentOutOfRangeException">The length of <paramref name="values"/> does not match the size of <paramref name="shape"/>.</exception>
    public void Load(int[] values, ImageRegion shape)
    {
        // The value count has to equal c() times t() of the shape; for example a 4 by 3 shape
        // needs exactly 12 values.
        if (values.Length != shape.c() * shape.t())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405629105));
        }

        // Values and shape are stored only after the size check passes, so a failed Load leaves
        // the earlier pair unchanged.
        this.SetValues(values);
        this.SetShape(shape);
    }
}
