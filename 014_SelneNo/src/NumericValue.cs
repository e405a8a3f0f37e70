/// <summary>
/// Represents a value with a unit.
/// </summary>
internal sealed class NumericValue : ColorData
{
    /// <summary>
    /// Unit names array.
    /// </summary>
    protected static readonly string[] UnitNames = new string[] {string.Empty,
                                                             StringTable.GetString(1522929370),
                                                             StringTable.GetString(1522925939),
                                                             StringTable.GetString(1522925946),
                                                             StringTable.GetString(1522925933),
                                                             StringTable.GetString(1522925908),
                                                             StringTable.GetString(1522925919),
                                                             StringTable.GetString(1522925894),
                                                             StringTable.GetString(1522925897),
                                                             StringTable.GetString(1522925872),
                                                             StringTable.GetString(1522925883),
                                                             StringTable.GetString(1522925869),
                                                             StringTable.GetString(1522925847),
                                                             StringTable.GetString(1522925848),
                                                             StringTable.GetString(1522925827),
                                                             StringTable.GetString(1522925835),
                                                             StringTable.GetString(1522926066),
                                                             string.Empty,
                                                             StringTable.GetString(1522944900),
                                                             StringTable.GetString(1522944910)
    };

    /// <summary>
    /// The numeric value.
    /// </summary>
    private float value;

    /// <summary>
    /// Index in <see cref="UnitNames"/> array.
    /// </summary>
    private short unitIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericValue" /> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="unitIndex">Index of the unit.</param>
    public NumericValue(float value, short unitIndex) : base(unitIndex)
    {
        this.value = value;
        this.unitIndex = unitIndex;
    }

    /// <summary>
    /// Gets a value instance with the specified value and unit.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="unitIndex">Index of the unit.</param>
    /// <returns>
    /// value instance.
    /// </returns>
    public static NumericValue Create(float value, short unitIndex)
    {
        return new NumericValue(value, unitIndex);
    }

    /// <summary>
    /// Gets the value for current instance.
    /// </summary>
    /// <param name="unit">The unit.</param>
    public override float GetValue(short unit)
    {
        // The stored value is returned unchanged whatever unit is requested; no conversion
        // happens.
        return value;
    }

    /// <summary>
    /// Gets the value as string
    /// </summary>
    /// <returns></returns>
    public override string FormatDisplay()
    {
        // The unit index is 1-based, so unit 1 maps to UnitNames[0], the empty name.
        return value.ToString(StyleResolver.InvariantCulture) + UnitNames[unitIndex - 1];
    }

    /// <summary>
    /// Sets the value from the string
    /// </summary>
    /// <param name="text"></param>
    public override void SetDisplay(string text)
    {
        // Values of this type cannot be parsed from text.
        throw new StatusException(15);
    }

    /// <summary>
    /// Compare current instance with specified one using code and value only
    /// </summary>
    /// <param name="other">The object.</param>
    protected override bool EqualsCore(ValueCodeBase other)
    {
        // Equality depends only on the code and the float value; any other type is never equal.
        NumericValue r = other as NumericValue;
        if (r == null)
        {
            return false;
        }
        if (this == r)
        {
            return true;
        }
        // float.Equals treats NaN as equal to NaN, unlike ==.
        return GetCode().Equals(r.GetCode()) && value.Equals(r.value);
    }
}
