using System.Numerics;

/// <summary>
/// Represents the 3-component version of <see cref="ColorMapBase"/>.
/// </summary>
internal sealed class Vector4Converter : ColorMapBase
{
    internal Vector4Converter(CollectionProvider accessor)
        : base(ColorMapConfig.cbxb, 8, accessor)
    {
    }

    /// <summary>
    /// Converts a three component packed value to a packed vector with alpha.
    /// </summary>
    internal override Vector4 ToVector4(SpanView<float> source)
    {
        // Only the first three floats are read, so source needs at least three; alpha is always 1.
        return new Vector4(source[0], source[1], source[2], 1f);
    }
}
