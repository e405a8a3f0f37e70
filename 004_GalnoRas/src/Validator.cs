/// <summary>
/// Static argument checks: null tests, whether an array holds only equal values, and whether
/// strings parse as e-mail addresses or absolute http or https URLs.
/// </summary>
internal static class Validator
{
    internal static bool IsNull(object argument)
    {
        return argument == null;
    }

    internal static bool AllEqual<T>(T[] array)
        where T : System.IEquatable<T>
    {
        // Null, empty and one-element arrays throw; otherwise adjacent pairs are compared, e.g.
        // [2,2,3] fails at 2 versus 3.
        if (SequenceUtilities.IsNullOrEmpty<T>(array))
        {
            throw new System.ArgumentException("Input collection cannot be null or empty", "input");
        }

        if (array.Length == 1)
        {
            throw new System.ArgumentException("Input collection cannot contain only one element", "input");
        }

        if (array.Length == 2)
        {
            return array[0].Equals(array[1]);
        }

        for (var i = 0; i < array.Length - 1; i++)
        {
            var cur = array[i];
            var next = array[i + 1];

            if (!cur.Equals(next))
            {
                return false;
            }
        }

        return true;
    }

    internal static bool IsValidEmail(string value)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        var email = value.Trim();

        try
        {
            var res = new System.Net.Mail.MailAddress(email).Address.Equals(email, System.StringComparison.OrdinalIgnoreCase);
            return res;
        }
        catch (System.FormatException)
        {
            return false;
        }
    }

    internal static bool IsValidUrl(string startupPath)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(startupPath))
        {
            return false;
        }

        var trimmedStartupPath = startupPath.Trim();
        // IndexOf accepts the scheme anywhere in the string, not only at its start; TryCreate then
        // decides.
        var hasStartupPath = trimmedStartupPath.IndexOf("http://", 0, System.StringComparison.OrdinalIgnoreCase) != -1 ||
            trimmedStartupPath.IndexOf("https://", 0, System.StringComparison.OrdinalIgnoreCase) != -1;

        if (!hasStartupPath)
        {
            return false;
        }

        System.Uri uriResult;
        var isValidUri = System.Uri.TryCreate(trimmedStartupPath, System.UriKind.Absolute, out uriResult);
        return isValidUri;
    }

    internal static string DescribeString(string url)
    {
        if (url is null)
        {
            return "null";
        }

        if (url == string.Empty)
        {
            return "empty";
        }

        // Returns null when the string has non-whitespace content.
        return TextDirectionAlt.IsNullOrWhiteSpace(url) ? "whitespaced" : null;
    }
}
