using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using System;
using System.Drawing;
using System.Linq;

/// <summary>
/// Provides text, point and rectangle matching.
/// </summary>
static class SignatureMatching
{
    /// <summary>
    /// Matches a text against a pattern using the specified match type.
    /// </summary>
    /// <param name="pattern">The pattern to look for.</param>
    /// <param name="text">The text to search in.</param>
    /// <param name="matchType">The kind of match.</param>
    /// <returns>True if the text matches the pattern, false otherwise.</returns>
    internal static bool MatchText(string pattern, string text, TextMatchType matchType)
    {
        bool result = false;
        // Null or empty text matches only a null or empty pattern, whatever the match type;
        // non-empty text goes through the match type.
        if (!string.IsNullOrEmpty(text))
        {
            switch (matchType)
            {
                case TextMatchType.Exact:
                    // Equals and Contains compare ordinally, while StartsWith and EndsWith use the
                    // current culture.
                    result = text.Equals(pattern);
                    break;
                case TextMatchType.StartsWith:
                    result = text.StartsWith(pattern);
                    break;
                case TextMatchType.EndsWith:
                    result = text.EndsWith(pattern);
                    break;
                case TextMatchType.Contains:
                    result = text.Contains(pattern);
                    break;
                // A match type not listed here never matches.
                default:
                    result = false;
                    break;
            }
        }
        else if (string.IsNullOrEmpty(pattern))
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Matches rectangle to specified signature inside the page.
    /// </summary>
    /// <param name="signature">The signature to match.</param>
    /// <param name="rectangle">The signature candidate to match with.</param>
    /// <param name="sensivity">The sensitivity to match within.</param>
    /// <returns>True if signature match the rectangle, false otherwise.</returns>
    internal static bool MatchSignatureBounds(BaseSignature signature, Rectangle rectangle, int sensivity)
    {
        // All four of top, left, height and width must be within tolerance. A single dimension
        // outside it rejects the rectangle.
        return IsWithinTolerance(rectangle.Top, signature.GetOriginalTop(), sensivity)
               && IsWithinTolerance(rectangle.Left, signature.GetOriginalLeft(), sensivity)
               && IsWithinTolerance(rectangle.Height, signature.GetOriginalHeight(), sensivity)
               && IsWithinTolerance(rectangle.Width, signature.GetOriginalWidth(), sensivity);
    }

    /// <summary>
    /// Matches rectangle to specified signature inside the page.
    /// Relaxed comparison, 3 from 4 coordinates is enough.
    /// </summary>
    /// <param name="signature">The signature to match.</param>
    /// <param name="rectangle">The signature candidate to match with.</param>
    /// <param name="sensivity">The sensitivity to match within.</param>
    /// <returns>True if 3 of 4 signature coordinates match the rectangle, false otherwise.</returns>
    internal static bool IsMostlyMatching(BaseSignature signature, Rectangle rectangle, int sensivity)
    {
        // Each of the four dimensions is tested on its own, so the count below can tolerate one
        // miss.
        var matchedX = IsWithinTolerance(rectangle.Top, signature.GetOriginalTop(), sensivity);
        var matchedY = IsWithinTolerance(rectangle.Left, signature.GetOriginalLeft(), sensivity);
        var matchedHeight = IsWithinTolerance(rectangle.Height, signature.GetOriginalHeight(), sensivity);
        var matchedWidth = IsWithinTolerance(rectangle.Width, signature.GetOriginalWidth(), sensivity);
        // Convert.ToInt32 turns true into 1 and false into 0. For example, top, left and height
        // within tolerance with width off gives 3, which still matches.
        return Convert.ToInt32(matchedX) + Convert.ToInt32(matchedY) + Convert.ToInt32(matchedHeight) +
               Convert.ToInt32(matchedWidth) >= 3;
    }

    /// <summary>
    /// Matches rectangle to specified metadata inside the page.
    /// </summary>
    /// <param name="signatureMetaInfo">The signature metadata to match.</param>
    /// <param name="rectangle">The metadata candidate rectangle to match with.</param>
    /// <param name="sensivity">The sensitivity to match within.</param>
    /// <returns>True if signature metadata match the rectangle, false otherwise.</returns>
    internal static bool MatchMetaInfoBounds(SignatureMetaInfo signatureMetaInfo, Rectangle rectangle, int sensivity)
    {
        return IsWithinTolerance(rectangle.Top, signatureMetaInfo.Top, sensivity)
               && IsWithinTolerance(rectangle.Left, signatureMetaInfo.Left, sensivity)
               && IsWithinTolerance(rectangle.Height, signatureMetaInfo.Height, sensivity)
               && IsWithinTolerance(rectangle.Width, signatureMetaInfo.Width, sensivity);
    }

    /// <summary>
    /// True if distance between values is smaller or equal to a sensitivity.
    /// </summary>
    /// <param name="val1">The first value to match.</param>
    /// <param name="val2">The second value to match.</param>
    /// <param name="sensitivity">The sensitivity.</param>
    /// <returns>True if distance between values is smaller or equal to a sensitivity, false otherwise.</returns>
    internal static bool IsWithinTolerance(int val1, int val2, int sensitivity)
    {
        // The bound is inclusive. With 100 and 105, a sensitivity of 5 matches and 4 does not, and
        // a negative sensitivity never matches.
        return Math.Abs(val1 - val2) <= sensitivity;
    }
}
