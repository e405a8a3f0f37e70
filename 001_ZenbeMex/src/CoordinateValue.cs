#pragma warning disable SA1121
#pragma warning disable SA1122
#pragma warning disable SA1131
#pragma warning disable SA1401
#pragma warning disable SA1616
using System;

/// <summary>
/// The result value of an eval function can be text, integer or a real number.
/// This class deals with integer values.
/// </summary>
internal sealed class CoordinateValue : ObjectFactoryBase
{
    private readonly PointRecord2 numericValue;

    public CoordinateValue(PointRecord2 value)
    {
        this.numericValue = value;
    }

    /// <summary>
    /// Built through FromWhole, so both use the double overload of PointRecord2.
    /// </summary>
    public static readonly CoordinateValue Zero = FromWhole(0);
    public static readonly CoordinateValue One = FromWhole(1);

    /// <summary>
    /// Creates a new instance.
    /// The value is stored as a double.
    /// </summary>
    /// <param name="value">Value to initialize a new instance.</param>
    /// <returns>New instance.</returns>
    public static CoordinateValue FromWhole(int value)
    {
        return new CoordinateValue(new PointRecord2((double) value));
    }

    /// <summary>
    /// Unlike FromWhole, passes the int itself, so PointRecord2's int overload is chosen.
    /// </summary>
    public static CoordinateValue FromInt(int value)
    {
        return new CoordinateValue(new PointRecord2(value));
    }

    public static CoordinateValue FromDouble(double value)
    {
        return new CoordinateValue(new PointRecord2(value));
    }

    /// <summary>
    /// Returns internal <see cref="PointRecord2"/> type instance.
    /// </summary>
    public PointRecord2 GetNumber()
    {
        return this.numericValue;
    }

    /// <summary>
    /// Returns value as integer.
    /// </summary>
    public int GetIntegerPart()
    {
        // Integer division truncates toward zero: 98304 gives 1 and -98304 gives -1.
        return this.GetNumber().bmju() / 65536;
    }

    /// <summary>
    /// Returns value as real number.
    /// </summary>
    public double GetDouble()
    {
        return this.GetNumber().bmjw();
    }

    /// <summary>
    /// Return boolean value: true for non-zero, false - for zero.
    /// </summary>
    /// <returns>Boolean value for this integer.</returns>
    public bool IsNonZero()
    {
        // Tests the raw bmju() value, so a raw value of 100 counts as true even though
        // GetIntegerPart returns 0.
        return this.GetNumber().bmju() != 0;
    }

    public override void abio(EvalStack visitor)
    {
        visitor.back(this);
    }
}
