using System;

/// <summary>
/// Converts enumeration values to codes and back.
/// </summary>
internal sealed class EnumCodec
{
    /// <summary>
    /// The enum value is used as an index into this table, so X and Y must be 0 and 1; other values
    /// throw IndexOutOfRangeException.
    /// </summary>
    private static int[] codes = new[] { 1, 254 };

    /// <summary>
    /// Gets the code of the specified value.
    /// </summary>
    /// <param name="shapeCoOrdinate">The value.</param>
    /// <returns>The code.</returns>
    public static int GetCode(CommonShapeCoordinates shapeCoOrdinate)
    {
        return codes[(int)shapeCoOrdinate];
    }

    /// <summary>
    /// Gets the value of the specified code.
    /// </summary>
    /// <param name="value">The code.</param>
    /// <returns>
    /// The value.
    /// </returns>
    /// <exception cref="NotSupportedException"></exception>
    public static CommonShapeCoordinates FromCode(int value)
    {
        // Maps code 1 back to X and 254 to Y; any other code throws NotSupportedException with the
        // code appended to the message.
        if (value == GetCode(CommonShapeCoordinates.X))
        {
            return CommonShapeCoordinates.X;
        }
        if (value == GetCode(CommonShapeCoordinates.Y))
        {
            return CommonShapeCoordinates.Y;
        }
        else
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-922792428) + value);
        }
    }
}
