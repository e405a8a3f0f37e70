/*
 * Computes one more than the largest value of an enum and checks that it matches a length the
 * caller has hard-coded. It also compares enum and int values by their integer value.
 */
using System;
[MetadataAttribute("EffectiveArrayLength is checked on .Net. Just default value is used on Java.")]
internal static class EnumHelper2
{
    public static int GetEffectiveArrayLength(Type enumType, int defaultValue)
    {
        int num = EnumHelper2.CalculateEffectiveArrayLength(enumType);
        if (defaultValue != num)
        {
            throw new ArgumentException(string.Concat(new string[]
            {
                "Please update defaultValue of effective array length: it should be greater then max value of the enum.\r\nEnum Type: ",
                enumType.FullName,
                "\r\ndefaultValue: ",
                defaultValue.ToString(),
                "\r\ncalculated EffectiveArrayLength: ",
                num.ToString()
            }));
        }
        return defaultValue;
    }
    /// <summary>
    /// For an enum {A = 0, B = 3, C = 1} the result is 4. The (int) unboxing requires an int-based
    /// enum; other underlying types throw InvalidCastException. An enum with no values returns
    /// int.MinValue + 1.
    /// </summary>
    public static int CalculateEffectiveArrayLength(Type enumType)
    {
        int num = 2147483647;
        int num2 = -2147483648;
        Array values = Enum.GetValues(enumType);
        for (int i = 0; i < values.Length; i++)
        {
            int num3 = (int)values.GetValue(i);
            if (num3 > num2)
            {
                num2 = num3;
            }
            if (num3 < num)
            {
                num = num3;
            }
        }
        return num2 + 1;
    }
    /// <summary>
    /// A boxed enum with int underlying type unboxes to int, so an enum member equal to 2 and the
    /// int 2 compare equal. All other pairs use first.Equals, which throws when first is null.
    /// </summary>
    public static bool AreEnumValuesEqual(object first, object second)
    {
        if ((first is Enum || first is int) && (second is Enum || second is int))
        {
            return (int)first == (int)second;
        }
        return first.Equals(second);
    }
}
