/// <summary>
/// Holds mutable text rendering flags, a weight byte and a ColorTriplet. CopyFrom copies every
/// field, delegating to the triplet's own CopyFrom so the existing Attributes object is kept.
/// </summary>
internal sealed class RenderState8
{
    public ColorTriplet Attributes = new ColorTriplet();

    public bool IsVisible;

    public bool IsItalic;

    public bool IsUnderlined;

    public bool IsBold;

    public byte Weight;

    public void CopyFrom(RenderState8 other)
    {
        Attributes.CopyFrom(other.Attributes);
        Weight = other.Weight;
        IsBold = other.IsBold;
        IsUnderlined = other.IsUnderlined;
        IsVisible = other.IsVisible;
        IsItalic = other.IsItalic;
    }
}
