/// <summary>
/// Bundles two colour and vector pairs so they can be mixed as one value. Blend combines this
/// segment with two others field by field using the weights, Multiply calls Lerp toward another
/// segment by amount, and Scale passes the factor to every field. The Position member reads and
/// writes StartColor.
/// </summary>
internal struct Segment : IPositioned<Segment>, IArithmetic<Segment>
{
    public ColorRgba StartColor;
    public Vector33 StartValue;
    public ColorRgba EndColor;
    public Vector33 EndValue;

    /// <summary>
    /// The parameters fill the fields in order: position to StartColor, normal to StartValue,
    /// tangent to EndColor and bitangent to EndValue.
    /// </summary>
    public Segment(ColorRgba position, Vector33 normal, ColorRgba tangent, Vector33 bitangent)
    {
        this.StartColor = position;
        this.StartValue = normal;
        this.EndColor = tangent;
        this.EndValue = bitangent;
    }

    ColorRgba IPositioned<Segment>.Position
    {
        get => StartColor;
        set => StartColor = value;
    }

    public Segment Blend(Segment first, Segment second, Vector33 weights)
    {
        // Each field is computed from the same field of the receiver, first and second, with the
        // same weights applied throughout.
        return new Segment(StartColor.Interpolate(first.StartColor, second.StartColor, weights), this.StartValue.Barycentric(first.StartValue, second.StartValue, weights), this.EndColor.Interpolate(first.EndColor, second.EndColor, weights), this.EndValue.Barycentric(first.EndValue, second.EndValue, weights));
    }

    public Segment Multiply(Segment other, float amount)
    {
        return new Segment(StartColor.Lerp(other.StartColor, amount), this.StartValue.Lerp(other.StartValue, amount), this.EndColor.Lerp(other.EndColor, amount), this.EndValue.Lerp(other.EndValue, amount));
    }

    public Segment Scale(float factor)
    {
        return new Segment(StartColor.ScaleComponents(factor), this.StartValue.MapComponents(factor), this.EndColor.ScaleComponents(factor), this.EndValue.MapComponents(factor));
    }
}
