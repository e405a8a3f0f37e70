using System;
using System.Net.Mail;

internal static class ValueValidator
{
    /// <summary>
    /// Checks reference for being null and returns corresponding bool value.
    /// </summary>
    /// <param name="obj">Object to check.</param>
    /// <returns>Returns true if specified object is null otherwise returns false.</returns>
    internal static bool IsNull(Object obj)
    {
        return obj == null;
    }

    /// <summary>
    /// Determines whether collection only contains equal items. 
    /// </summary>
    /// <typeparam name="T">Collection items' type.</typeparam>
    /// <param name="input">Input collection.</param>
    /// <returns>
    /// true if collection contains equal items; otherwise, false.
    /// </returns>
    /// <exception cref="System.ArgumentException">
    /// Input collection cannot be null or empty;input
    /// or
    /// Input collection cannot contain only one element;input
    /// </exception>
    internal static bool AllEqual<T>(T[] input) where T : System.IEquatable<T>
    {
        // Null, empty and single-item arrays throw instead of returning a result.
        if (CollectionExtensions.IsNullOrEmpty<T>(input))
        {
            throw new System.ArgumentException("Input collection cannot be null or empty", "input");
        }
        if (input.Length == 1)
        {
            throw new System.ArgumentException("Input collection cannot contain only one element", "input");
        }

        if (input.Length == 2)
        {
            return input[0].Equals(input[1]);
        }

        // Each item is compared only with the next, so the result assumes Equals is transitive.
        for (int i = 0; i < input.Length - 1; i++)
        {
            T first = input[i];
            T second = input[i + 1];

            if (!first.Equals(second))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Determines whether the specified string is an e-mail address.
    /// </summary>
    internal static bool IsValidEmail(string email)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(email))
        {
            return false;
        }
        string e = email.Trim();
        try
        {
            MailAddress m = new MailAddress(e);
            // MailAddress also parses display-name forms. Comparing its Address with the trimmed
            // input rejects them, because Address carries no name.
            bool b = m.Address.Equals(e, System.StringComparison.OrdinalIgnoreCase);

            return b;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    /// <summary>
    /// Determines whether this instance is url the specified URL. Uses uri.TryCreate which with the given url string creates a URI instance
    /// and checks the scheme.
    /// True if only HTTP and HTTPS schemes are used, otherwise returns false.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <returns>
    ///   <c>true</c> if the specified URL is URL; otherwise, <c>false</c>.
    /// </returns>
    internal static bool IsAbsoluteUrl(string url)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(url))
            return false;

        string value = url.Trim();

        // The scheme text may appear anywhere in the value, ignoring case. Only after that is the
        // value parsed as an absolute URI.
        if (value.IndexOf("http://", 0, System.StringComparison.OrdinalIgnoreCase) == -1)
            if (value.IndexOf("https://", 0, System.StringComparison.OrdinalIgnoreCase) == -1)
                return false;
        Uri _out;
        return Uri.TryCreate(value, UriKind.Absolute, out _out)
            && (_out.Scheme == Uri.UriSchemeHttp || _out.Scheme == Uri.UriSchemeHttps);
    }

    internal static string DescribeString(string val)
    {
        if (val == null)
        {
            return "null";
        }
        if (val == "")
        {
            return "empty";
        }
        if (TextDirectionHelper.IsWhiteSpaceOnly(val))
        {
            return "whitespaced";
        }

        // Null means the string has non-whitespace content.
        return null;
    }    
}
