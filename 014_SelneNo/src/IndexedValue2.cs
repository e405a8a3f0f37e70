/*
 * Holds an integer and a unit code, which also goes to the ColorData base; both numeric getters
 * return the stored integer whatever unit is asked for, and the text can be read but not set.
 */
using System;

/// <summary>
/// Integer value shown with an optional unit suffix.
/// </summary>
internal sealed class IndexedValue2 : ColorData
{
    private int value;
    private short unitIndex;

    public IndexedValue2(int number, short unit) : base(unit)
    {
        value = number;
        unitIndex = unit;
    }

    protected new static readonly string[] unitNames = {string.Empty, @"", @" m", @" cm", @" mm", @" in", @" ft", @" ya", @" mi", @" au", @" ly", @" pa", @" AU", @" pc", @" Wu", @" um", @" li", string.Empty, @" chain", @" rod"};

    public static IndexedValue2 Create(int number, short unit) => new IndexedValue2(number, unit);

    public override float AsFloat(short unit) => value;

    public override int AsInt(short unit) => value;

    public override string GetDisplayText()
    {
        // The unit code indexes unitNames one below its value, so unit 3 picks index 2, " m", and
        // the value 5 with unit 3 shows as 5 followed by " m".
        return value.ToString(StyleResolver.couj) + unitNames[unitIndex - 1];
    }

    public override void SetDisplayText(string text)
    {
        // Setting text is not supported and always throws StatusException with code 15.
        throw new StatusException(15);
    }

    protected override bool EqualsCore(ValueCodeBase other)
    {
        if (!(other is IndexedValue2 item))
        {
            return false;
        }

        if (this == item)
        {
            return true;
        }

        return GetCode().Equals(item.GetCode()) && value.Equals(item.value);
    }
}
