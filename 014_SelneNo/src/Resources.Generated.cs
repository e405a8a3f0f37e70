using System;
using System.Text.RegularExpressions;

/// <summary>
/// Succeeds when the stored pattern does not match the stored value
/// </summary>
internal sealed class RegexMismatchRule : MimeTypeCheckBase
{
    /// <summary>
    /// Checks if the rule is satisfied or not.
    /// </summary>
    /// <param name="store">Store holding the pattern and the value</param>
    /// <param name="value">Value</param>
    /// <returns>Check result</returns>
    public override bool Check(IDocumentStore store, string value)
    {
        // The rule applies only to a store whose name matches, ignoring case. Any other store
        // fails.
        if (!StringDecoder.DecodeString(312677130).Equals(store.GetName(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!store.ContainsKey(StringDecoder.DecodeString(312676971)))
        {
            return false;
        }

        string pattern = store.GetValue(StringDecoder.DecodeString(312676971));
        // A missing or empty pattern, or a missing or empty value, fails rather than counting as a
        // mismatch.
        if (string.IsNullOrEmpty(pattern))
        {
            return false;
        }

        if (!store.ContainsKey(StringDecoder.DecodeString(312690325)))
        {
            return false;
        }

        string content = store.GetValue(StringDecoder.DecodeString(312690325));
        if (string.IsNullOrEmpty(content))
        {
            return false;
        }

        // An invalid pattern makes the Regex constructor throw. That is reported as failure, not
        // as a mismatch.
        try
        {
            return !new Regex(pattern).Match(content).Success;
        }
        catch
        {
            return false;
        }
    }
}
