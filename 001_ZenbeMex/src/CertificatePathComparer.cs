/// <summary>
/// Compares list-format nodes in two ways. AreEquivalent checks that two nodes have the same kind
/// and acql value, then compares content for three node types: prefix and suffix text, dcar text,
/// or images. AreLinked decides whether two numbering rules sit one start value apart at the same
/// acql value. It tries each rule and its FindConversion result, in both orders.
/// </summary>
internal static class CertificatePathComparer
{
    /// <summary>
    /// Returns true if left and right are equal.
    /// </summary>
    public static bool AreEquivalent(CertNode left, CertNode right)
    {
        // Two nulls count as equal. Exactly one null does not.
        if (left == null && right == null)
            return true;

        if (left == null || right == null)
            return false;

        if (left.Kind() != right.Kind() || left.acql() != right.acql())
            return false;

        if (left is NumberFormatRule compareFormat)
        {
            var rightFormat = (NumberFormatRule)right;
            // Ordinal comparison, so any difference in case or culture makes the rules unequal.
            return string.Equals(compareFormat.GetPrefix(), rightFormat.GetPrefix(), System.StringComparison.Ordinal) && string.Equals(compareFormat.GetSuffix(), rightFormat.GetSuffix(), System.StringComparison.Ordinal);
        }

        if (left is BulletListFormat localFormat)
        {
            var serverFormat = (BulletListFormat)right;
            return string.Equals(localFormat.dcar(), serverFormat.dcar(), System.StringComparison.Ordinal);
        }

        if (left is IdentifierNode fontFormat)
        {
            var comparer = new ImageEqualityComparer();
            var secondFont = (IdentifierNode)right;
            return comparer.Equals(fontFormat.ckvp(), secondFont.ckvp());
        }

        // A node of any other type is equal once kind and acql match.
        return true;
    }

    /// <summary>
    /// Returns true if one rule, or the rule found by its conversion, directly follows the other,
    /// regardless of which of the two comes first.
    /// </summary>
    public static bool AreLinked(NumberFormatRule compareLevel, NumberFormatRule revisedLevel)
    {
        NumberFormatRule originalLevel1 = compareLevel.FindConversion();
        NumberFormatRule originalLevel2 = revisedLevel.FindConversion();

        // FindConversion may return null. IsFollowedBy returns false for a null side, so those
        // pairings simply drop out of the eight checks.
        return IsFollowedBy(compareLevel, revisedLevel) ||
            IsFollowedBy(compareLevel, originalLevel2) ||
            IsFollowedBy(originalLevel1, revisedLevel) ||
            IsFollowedBy(originalLevel1, originalLevel2) ||
            IsFollowedBy(revisedLevel, compareLevel) ||
            IsFollowedBy(originalLevel2, compareLevel) ||
            IsFollowedBy(revisedLevel, originalLevel1) ||
            IsFollowedBy(originalLevel2, originalLevel1);
    }

    private static bool IsFollowedBy(NumberFormatRule baseLevel, NumberFormatRule checkedLevel)
    {
        if (baseLevel == null || checkedLevel == null)
            return false;

        // Example: a base at start value 3 and a checked rule at 4 with the same acql gives true.
        // Values 3 and 5, or 4 followed by 3, give false.
        return checkedLevel.acql() == baseLevel.acql() &&
            checkedLevel.GetStartValue() == baseLevel.GetStartValue() + 1;
    }
}
