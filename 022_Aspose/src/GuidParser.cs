using System;
using System.Text.RegularExpressions;
internal static class GuidParser
{
    /// <summary>
    /// Tries to parse the value as a GUID.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="uid">The UID.</param>
    /// <returns>true if it succeeds, false if it fails.</returns>
    public static bool TryParseGuid(string value, out Guid uid)
    {
        uid = Guid.Empty;
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }            

        var uidExpression =
            new Regex(@"^((\{)?([0-9a-fA-F]){8}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){12}(?(2)\}))$");
        var result = uidExpression.Match(value);
        if (result.Success)
        {
            uid = new Guid(value);
            return true;
        }
        return false;
    }
}
