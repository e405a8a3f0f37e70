[Configuration(FormatKind.Wmf)]
internal sealed class DimensionPair
{
    [Serialized]
    private int _vertical;

    [Serialized]
    private int _horizontal;

    /// <summary>
    /// A parameterless constructor used by the serializer, and private so that code must use the
    /// two-value constructor.
    /// </summary>
    [DefaultConstructor]
    private DimensionPair() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DimensionPair"/> class.
    /// </summary>
    /// <param name="horizontal">The horizontal value.</param>
    /// <param name="vertical">The vertical value.</param>
    public DimensionPair(int horizontal, int vertical)
    {
        SetHorizontal(horizontal);
        SetVertical(vertical);
    }

    /// <summary>
    /// Gets the horizontal value.
    /// </summary>
    /// <returns>The horizontal value.</returns>
    public int GetHorizontal()
    {
        return _horizontal;
    }

    /// <summary>
    /// Gets the vertical value.
    /// </summary>
    /// <returns>The vertical value.</returns>
    public int GetVertical()
    {
        return _vertical;
    }

    /// <summary>
    /// Sets the horizontal value.
    /// </summary>
    /// <param name="value">The horizontal value.</param>
    public void SetHorizontal(int value)
    {
        // Setting a value equal to the current one leaves the field as it is.
        if (GetHorizontal() != value)
        {
            _horizontal = value;
        }
    }

    /// <summary>
    /// Sets the vertical value.
    /// </summary>
    /// <param name="value">The vertical value.</param>
    public void SetVertical(int value)
    {
        if (GetVertical() != value)
        {
            _vertical = value;
        }
    }
}
