/*
 * Holds two border image repeat values: Horizontal returns the first and Vertical the second, and
 * neither can change after construction.
 */
using Aspose.Css.Model.Type;

/// <summary>
/// Represents a pair of border image repeat values.
/// </summary>
internal sealed partial class BorderImageRepeatPair : StyleValueBase
{
    private readonly BorderImageRepeat repeatOne;
    private readonly BorderImageRepeat repeatTwo;

    /// <summary>
    /// Static factory that wraps the constructor taking a ValueCodeBase.
    /// </summary>
    internal static BorderImageRepeatPair Create(ValueCodeBase value)
    {
        return new BorderImageRepeatPair(value);
    }

    public BorderImageRepeat Horizontal()
    {
        return repeatOne;
    }

    public BorderImageRepeat Vertical()
    {
        return repeatTwo;
    }
}
