/*
 * Maps a single gray channel to an opaque colour by inverting it, so an input of 0.25 gives 0.75
 * for red, green and blue.
 */
using System.Numerics;

/// <summary>
///     Defines a subtractive color operation.
/// </summary>
internal abstract class InvertedShadeBase : ColorMapBase
{
    #region Private Constructors

    internal InvertedShadeBase() :
        base(ColorMapConfig.Gray, 8, null)
    {
    }

    #endregion

    #region Protected Override Methods
    internal override Vector4 ToVector4(SpanView<float> m)
    {
        float c = 1.0f - m[0];
        return new Vector4(c, c, c, 1.0f);
    }
    #endregion
}
