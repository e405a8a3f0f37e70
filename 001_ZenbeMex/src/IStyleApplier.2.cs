/// <summary>
/// Applies a style to a given Bitmap2.
/// </summary>
internal interface IStyleApplier
{
    void Apply(Bitmap2 bitmap);
}
