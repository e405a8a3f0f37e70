/*
 * Turns textual option values into shape settings through ShapeBase.feri. The text is applied
 * directly, or wrapped in ItemToken2 and applied only when the token's matching check passes.
 * Comma-separated lists are split into tokens first, and boolean settings accept a fixed set of
 * true and false words.
 */
using System;
using ZenbeMex.Drawing;

internal class ShapeOptionApplier
{
    internal static void ApplyOption(ShapeBase shape, int key, string value)
    {
        ShapeOptionApplier.ApplyOption(shape, key, new ItemToken2(value));
    }

    internal static void ApplyOption(ShapeBase shape, int key, ItemToken2 token)
    {
        if (token.bmpv())
        {
            shape.feri(key, token.bmqg());
        }
    }

    internal static void ApplyFlagOption(ShapeBase shape, int key, ItemToken2 token)
    {
        if (token.bmpt())
        {
            shape.feri(key, token.bmqe());
        }
    }

    internal static void ApplyFlagOption(ShapeBase shape, int key, string value)
    {
        ItemToken2 token = new ItemToken2(value);
        if (token.bmpw())
        {
            shape.feri(key, token.bmqf());
        }
    }

    internal static void ApplyOptionPair(ShapeBase shape, int firstKey, int secondKey, string value)
    {
        // Split always yields at least one part, so the first token is always offered. For
        // example, "a,b,c" sends a to firstKey and b to secondKey, and c is ignored.
        ItemToken2[] tokens = ShapeOptionApplier.ParseOptions(value);
        ShapeOptionApplier.ApplyOption(shape, firstKey, tokens[0]);
        if (tokens.Length > 1)
        {
            ShapeOptionApplier.ApplyOption(shape, secondKey, tokens[1]);
        }
    }

    internal static void ApplyBooleanSetting(ShapeBase shape, int key, string value)
    {
        // Any value outside the three accepted true strings and three accepted false strings
        // throws, and ApplyBooleanSettingOrDefault relies on that exception.
        if (value == StringTable.cgza(1247024145) || value == StringTable.cgza(1247031850) || value == StringTable.cgza(1247029289))
        {
            shape.feri(key, true);
            return;
        }
        if (value == StringTable.cgza(1247024241) || value == StringTable.cgza(1247031870) || value == StringTable.cgza(1247081335))
        {
            shape.feri(key, false);
            return;
        }
        throw new InvalidOperationException(StringTable.cgza(1247384857));
    }

    internal static void ApplyDefaultedSetting(ShapeBase shape, int key, string value)
    {
        // That string is itself one of the accepted false values, so whenever the catch path runs
        // the default passed is true.
        ShapeOptionApplier.ApplyBooleanSettingOrDefault(shape, key, value, value != StringTable.cgza(1247081335));
    }

    internal static void ApplyBooleanSettingOrDefault(ShapeBase shape, int key, string value, bool defaultValue)
    {
        try
        {
            ShapeOptionApplier.ApplyBooleanSetting(shape, key, value);
        }
        catch (InvalidOperationException)
        {
            shape.feri(key, defaultValue);
        }
    }

    /// <summary>
    /// A value that matches neither string leaves the shape unchanged, unlike ApplyBooleanSetting,
    /// which throws.
    /// </summary>
    internal static void ApplyChoiceSetting(ShapeBase shape, int key, string trueValue, string falseValue, string value)
    {
        if (value == trueValue)
        {
            shape.feri(key, true);
            return;
        }
        if (value == falseValue)
        {
            shape.feri(key, false);
        }
    }

    internal static void ApplyBooleanSetting2(ShapeBase shape, int key, string value)
    {
        ShapeOptionApplier.ApplyBooleanSetting(shape, key, new ItemToken2(value));
    }

    internal static void ApplyBooleanSetting(ShapeBase shape, int key, ItemToken2 token)
    {
        if (token.bmpu())
        {
            shape.feri(key, token.bmpy());
        }
    }

    internal static void ApplyConditionalOption(ShapeBase shape, int key, string value)
    {
        // The integer is parsed and set only when dwlf accepts the text; otherwise nothing is set.
        if (StringHelper.dwlf(value))
        {
            shape.feri(key, FormatHelper.ParseIntInvariant(value));
        }
    }

    internal static ItemToken2[] ParseOptions(string value)
    {
        return ShapeOptionApplier.ParseOptions(value, string.Empty);
    }

    internal static ItemToken2[] ParseOptions(string value, string defaultValue)
    {
        // A null value throws here, and an empty one gives a single empty part; every part gets
        // the same defaultValue.
        string[] parts = value.Split(new char[]
        {
            ','
        });
        ItemToken2[] tokens = new ItemToken2[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            tokens[i] = new ItemToken2(parts[i], defaultValue);
        }
        return tokens;
    }
}
