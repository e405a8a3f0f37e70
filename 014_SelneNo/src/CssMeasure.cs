/*
 * Pairs a float value with a CSS unit type and compares measures by value. Two measures are equal
 * only when both the unit and the value match. The hash combines the same two fields, so equal
 * measures hash alike.
 */
using System;
using System.Globalization;
using Aspose.Css.Model.Type;

class CssMeasure
{
    internal static readonly CultureInfo SpecifiedCultureInfo = new CultureInfo(StringTable.GetString(1522949079));

    private CssUnitType type;
    private float value;

    public CssMeasure(float value, CssUnitType type)
    {
        this.value = value;
        this.type = type;
    }

    public CssUnitType GetUnit() { return type; }
    protected void SetUnit(CssUnitType value) { type = value; }

    public float GetValue() { return value; }
    protected void SetValue(float value) { this.value = value; }

    public override Boolean Equals(Object other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        CssMeasure asUnit = other as CssMeasure;
        if (asUnit == null)
        {
            return false;
        }

        return IsEqualTo(asUnit);
    }

    public Boolean IsEqualTo(CssMeasure other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // float.Equals treats two NaN values as equal, unlike ==, so a NaN measure still equals
        // itself.
        return Equals(other.type, type) && other.value.Equals(value);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than XOR, so this is (type hash × 397) XOR value hash.
        return type.GetHashCode() * 397 ^ value.GetHashCode();
    }
}
