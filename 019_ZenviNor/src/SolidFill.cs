using System;

/// <summary>
/// Represents a solid fill.
/// </summary>
[Serializable]
internal sealed class SolidFill : Brush3
{
    private ArgbColor3 color;

    /// <summary>
    /// Initializes a new instance of the <see cref="SolidFill"/> class.
    /// </summary>
    /// <param name="color">The fill color.</param>
    public SolidFill(ArgbColor3 color)
        : base(BrushType3.Solid)
    {
        // Routed through the setter so a null colour is rejected at construction as well.
        this.SetShape(color);
    }

    /// <summary>
    /// Gets the fill color.
    /// </summary>
    /// <returns>The fill color.</returns>
    public ArgbColor3 GetShape()
    {
        return this.color;
    }

    /// <summary>
    /// Sets the fill color.
    /// </summary>
    /// <param name="value">The fill color.</param>
    public void SetShape(ArgbColor3 value)
    {
        // The fill always holds a colour; null throws.
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        this.color = value;
    }
}
