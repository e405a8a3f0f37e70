/*
 * Parses a style value into one or two dimension values or an auto flag. The constructor picks a
 * shape from the inherited IsNumeric check. A non-numeric value is either the auad keyword, which
 * sets isAuto and leaves both dimensions null, or a single primary value. Otherwise the value is
 * read as a list whose first two items become primary and secondary. DimensionValue is a small
 * tagged value built only through its factories.
 */
using System.Text;

internal sealed class DimensionSpec : StyleValueBase
{
    private DimensionSpec.DimensionValue primary;
    private DimensionSpec.DimensionValue secondary;
    private bool isAuto;

    private DimensionSpec(ValueCodeBase a) : base(a)
    {
        if (!IsNumeric())
        {
            if (CssValues.CssValueSet.auad == a)
            {
                isAuto = true;
                return;
            }
            primary = ParseValue(a);
            return;
        }
        // Here a must be a ValueList; any other type makes the as-cast give null and the indexing
        // throw.
        ValueList list = a as ValueList;
        primary = ParseValue(list[0]);
        secondary = ParseValue(list[1]);
    }

    internal static DimensionSpec Create(ValueCodeBase a)
    {
        return new DimensionSpec(a);
    }

    /// <summary>
    /// Builds the result from this instance's inherited IsAutoValue, GetStringValue and GetLength.
    /// The first case gives a string value; otherwise the float length is truncated toward zero, so
    /// 12.7 becomes 12 and -0.5 becomes 0.
    /// </summary>
    internal DimensionSpec.DimensionValue ParseValue(TypedRecord a)
    {
        if (IsAutoValue())
        {
            return DimensionSpec.DimensionValue.FromValue(GetStringValue());
        }
        return DimensionSpec.DimensionValue.FromValue((int)GetLength().GetFloat(1));
    }

    public bool IsAuto()
    {
        return isAuto;
    }
    public DimensionSpec.DimensionValue GetPrimary()
    {
        return primary;
    }
    public DimensionSpec.DimensionValue GetSecondary()
    {
        return secondary;
    }

    /// <summary>
    /// Each factory sets exactly one of the four flags, and the unused payload keeps its default of
    /// null or 0.
    /// </summary>
    public sealed class DimensionValue
    {
        private string stringValue;
        private int intValue;
        private bool isAuto;
        private bool isNone;
        private bool isString;
        private bool isInt;

        private DimensionValue()
        {
        }
        private DimensionValue(string a)
        {
            stringValue = a;
            isString = true;
        }
        private DimensionValue(int a)
        {
            intValue = a;
            isInt = true;
        }

        internal static DimensionSpec.DimensionValue FromValue(string a)
        {
            return new DimensionSpec.DimensionValue(a);
        }
        internal static DimensionSpec.DimensionValue FromValue(int a)
        {
            return new DimensionSpec.DimensionValue(a);
        }
        internal static DimensionSpec.DimensionValue Auto()
        {
            return new DimensionSpec.DimensionValue {isAuto = true};
        }
        internal static DimensionSpec.DimensionValue None()
        {
            return new DimensionSpec.DimensionValue {isNone = true};
        }

        public bool IsIntValue()
        {
            return isInt;
        }
        public bool IsStringValue()
        {
            return isString;
        }
        public bool IsNoneValue()
        {
            return isNone;
        }
        public bool IsAutoValue()
        {
            return isAuto;
        }
        public int GetIntValue()
        {
            return intValue;
        }
        public string GetStringValue()
        {
            return stringValue;
        }

        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            // Flags are tested in a fixed order, and every factory sets one flag, so the last
            // branch is reached only by None(). FromValue(5) prints 5, and FromValue with a null
            // string prints an empty string.
            if (IsIntValue())
            {
                stringBuilder.Append(GetIntValue());
            }
            else if (IsStringValue())
            {
                stringBuilder.Append(GetStringValue());
            }
            else if (IsAutoValue())
            {
                stringBuilder.Append(StringTable.GetString(1522940283));
            }
            else
            {
                stringBuilder.Append(StringTable.GetString(1522940271));
            }
            return stringBuilder.ToString();
        }
    }
}
