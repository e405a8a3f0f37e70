/*
 * Stateless helpers for four tasks: reading a non-public IsDefault member through reflection,
 * stripping dot-and-digit parts from names with fallbacks for empty names, comparing doubles
 * within a fixed absolute tolerance, and testing for a single whitespace character.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// Small helpers for values and names.
/// </summary>
internal static class ValueHelpers2
{
    public static bool GetDefaultFlag(object value)
    {
        // Only non-public instance members are searched, so a public IsDefault is not found and
        // leads to the exception below. Only the first match is read, and its value must be a bool
        // for the cast to succeed.
        var members = value.GetType().GetMember("IsDefault", BindingFlags.Instance | BindingFlags.NonPublic);
        if (members.Length != 0)
        {
            switch (members[0].MemberType)
            {
                case MemberTypes.Field:
                    return (bool)((FieldInfo)members[0]).GetValue(value);
                case MemberTypes.Property:
                    return (bool)((PropertyInfo)members[0]).GetValue(value, new object[0]);
                default:
                    throw new InvalidOperationException();
            }
        }

        throw new InvalidOperationException("Value can't be read");
    }

    public static string ReplaceOrDefaultName(string name, object owner, string fallback)
    {
        // The pattern removes a dot and one digit that follow a word character. For example,
        // "Row.7" becomes "Row", and because the lazy group stops after one digit, "Row.12"
        // becomes "Row2".
        var regex = new Regex("\\b\\.(\\d+?)");
        var result = string.IsNullOrEmpty(name) ? name : regex.Replace(name, "");
        // If the fallback is empty and an owner is given, the original null or empty name is
        // returned unchanged.
        if (string.IsNullOrEmpty(name))
        {
            if (!string.IsNullOrEmpty(fallback))
            {
                result = fallback;
            }
            else if (owner == null)
            {
                result = "TextBlock";
            }
        }

        return result;
    }

    public static bool AreNearlyEqual(double first, double second)
    {
        // The tolerance is absolute; for example, 0.1 + 0.2 and 0.3 differ by about 5.6e-17 and
        // count as equal.
        return 1e-14 > Math.Abs(first - second);
    }

    public static bool IsSingleWhitespace(string value)
    {
        var result = false;
        // A null string, or any string whose length is not exactly one, gives false.
        if (value != null)
        {
            var chars = value.ToCharArray();
            if (chars.Length == 1)
            {
                result = char.IsWhiteSpace(chars[0]);
            }
        }

        return result;
    }
}
