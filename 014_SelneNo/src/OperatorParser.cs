/*
 * Turns a space-separated string into a ColorEntry. The string is split three ways: positive
 * integers from tokens starting with "J", tokens that parse as floats, and tokens that do not. The
 * FormatRegistry singleton then creates an entry keyed by the whole string, and that entry
 * receives all three lists. For example, "name J2 0.5 red" gives indices [2], numbers [0.5] and
 * strings ["J2", "red"].
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[Tag]
internal abstract class OperatorParser
{
    protected static ColorEntry CreateOperator(string str)
    {
        var text = OperatorParser.ParseIndices(str);
        var result = OperatorParser.CreateOperator(str, text, OperatorParser.ParseNumbers(str), OperatorParser.ParseStrings(str));
        return result;
    }

    protected static ColorEntry CreateOperator(string jsonResource,
        System.Collections.Generic.List<int> jsonData,
        System.Collections.Generic.List<float> valuesData,
        System.Collections.Generic.List<string> textsData)
    {
        // If the registry returns null, null goes back to the caller and the lists are never
        // passed on.
        var result = FormatRegistry.GetInstance().Create(jsonResource, null);
        if (result != null)
        {
            result.__nc1631c0bbf2beef213199b80(jsonResource, jsonData, valuesData, textsData);
        }

        return result;
    }

    protected static System.Collections.Generic.List<int> ParseIndices(string str)
    {
        var array = str.Split(' ');
        var list = new System.Collections.Generic.List<int>();
        var num = 0;
        while (true)
        {
            if (num >= array.Length)
            {
                break;
            }

            // "J5" adds 5, while "J0" and "J-2" are dropped. A bare "J" or "Jx" makes int.Parse
            // throw FormatException.
            if (array[num].StartsWith("J"))
            {
                array[num] = array[num].Remove(0, 1);
                var num2 = int.Parse(array[num]);
                if (num2 > 0)
                {
                    list.Add(num2);
                }
            }

            num++;
        }

        return list;
    }

    protected static System.Collections.Generic.List<float> ParseNumbers(string str)
    {
        var array = str.Split(' ');
        var list = new System.Collections.Generic.List<float>();
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
                                   { NumberDecimalSeparator = "." };
        // Starts at index 1, so the first token is never treated as a number. ParseStrings does
        // the same.
        var num = 1;
        while (true)
        {
            if (num >= array.Length)
            {
                break;
            }

            // The fixed "." separator makes "1.5" parse under any current culture. "1,5" fails,
            // because NumberStyles.Float does not allow thousands separators.
            if (float.TryParse(array[num], NumberStyles.Float, numberFormatInfo, out var item) &&
                ((!(item.ToString() == "T") && !(item.ToString() == "F")) ||
                 (!array[num - 1].StartsWith("J") ||
                  ((num + 1) != array.Length && !array[num + 1].StartsWith("J")))))
            {
                list.Add(item);
            }

            num++;
        }

        return list;
    }

    protected static System.Collections.Generic.List<string> ParseStrings(string str)
    {
        var array = str.Split(' ');
        var list = new System.Collections.Generic.List<string>();
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
                                   { NumberDecimalSeparator = "." };
        var num = 1;
        while (true)
        {
            if (num >= array.Length)
            {
                break;
            }

            var input = array[num];
            // "J"-prefixed tokens fail the float parse, so they are also added here. Empty tokens
            // from doubled spaces are added as empty strings.
            if (!float.TryParse(input, NumberStyles.Float, numberFormatInfo, out var num2))
            {
                list.Add(input);
            }

            num++;
        }

        return list;
    }
}
