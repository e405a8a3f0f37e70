internal sealed partial class CloneableEntity : PixelProfile
{
    /// <summary>
    /// Hands the drawable a new CloneableEntity built from this one, not this instance itself.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        return new TessellatedCurveDrawable(new CloneableEntity(this));
    }

    /// <summary>
    /// The kind code is the character 'C', whose byte value is 67.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return System.Convert.ToByte('C');
    }
}
