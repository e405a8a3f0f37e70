/*
 * Models a CSS @font-face rule as an abstract base that fixes the at-rule name and rule kind,
 * keeps the family name and descriptor values behind paired get/set methods, and leaves
 * serialization and validity checks to subclasses. The family name is checked and escaped on the
 * way in, so reading it back gives the escaped form. Rules compare by identity, while the nested
 * UnicodeRange2 compares its list of bounds pair by pair.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class FontFace : ListNodeBase, IFontResource, ComparisonBase2, CssRule2, ITextSerializer, IEquatable<ComparisonBase2>
{
    /// <summary>
    /// Holds whatever CssWriter.Escape returned, not the caller's raw string.
    /// </summary>
    private string familyName;
    private FontStretch2 style;
    private FontStyle2 source;
    private FontVariant weight;
    private FontWeight3 stretch;
    private UnicodeRange2 unicodeRange;

    public abstract string Serialize(FormatOptions options);

    public abstract void Serialize(FormatOptions options, TextWriter writer);

    public abstract bool IsValid();

    public string AtRuleName
    {
        get { return "@font-face"; }
    }

    public CssRuleKind2 RuleKind
    {
        get { return CssRuleKind2.FontFace; }
    }

    public string FamilyName()
    {
        return familyName;
    }

    public void FamilyName(string value)
    {
        // Null, empty or whitespace-only names are refused before escaping, so no escaped form of
        // a blank name is ever stored.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Font family name"), "value");
        }
        familyName = CssWriter.Escape(value);
    }

    public FontVariant Weight()
    {
        return weight;
    }

    public void Weight(FontVariant value)
    {
        // Values for which IsStable() reports true are refused with ArgumentOutOfRangeException;
        // the field keeps its previous value.
        if (value.IsStable())
        {
            throw new ArgumentOutOfRangeException("value");
        }
        weight = value;
    }

    public FontStretch2 Style()
    {
        return style;
    }

    public void Style(FontStretch2 value)
    {
        if (value.IsStable())
        {
            throw new ArgumentOutOfRangeException("value");
        }
        style = value;
    }

    public FontWeight3 Stretch()
    {
        return stretch;
    }

    public void Stretch(FontWeight3 value)
    {
        stretch = value;
    }

    public FontStyle2 Source()
    {
        return source;
    }

    public void Source(FontStyle2 value)
    {
        source = value;
    }

    public UnicodeRange2 UnicodeRange()
    {
        return unicodeRange;
    }

    public void UnicodeRange(UnicodeRange2 value)
    {
        unicodeRange = value;
    }

    /// <summary>
    /// Identity comparison: two separate rules with identical descriptors are still unequal.
    /// </summary>
    public bool Equals(ComparisonBase2 other)
    {
        return ReferenceEquals(this, other);
    }

    internal sealed class UnicodeRange2 : ITextSerializer, IEquatable<UnicodeRange2>
    {
        /// <summary>
        /// Each pair is a (lower, higher) bound kept in insertion order; the parameterless
        /// constructor leaves the list empty.
        /// </summary>
        private readonly List<KeyValuePair<int, int>> ranges = new List<KeyValuePair<int, int>>();

        internal UnicodeRange2()
        {
        }

        internal UnicodeRange2(int lowerBound, int higherBound)
        {
            // Equal bounds are accepted, so (65, 65) is a one-value range, while (10, 5) throws.
            if (lowerBound > higherBound)
            {
                throw new ArgumentOutOfRangeException("lowerBound", "Lower bound cannot be greater then higher bound");
            }
            ranges.Add(new KeyValuePair<int, int>(lowerBound, higherBound));
        }

        public bool Equals(UnicodeRange2 other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other == null)
            {
                return false;
            }
            if (ranges.Count != other.ranges.Count)
            {
                return false;
            }
            // Order matters: [(1,2),(3,4)] and [(3,4),(1,2)] have the same count but fail at index
            // 0.
            for (int i = 0; i < ranges.Count; i++)
            {
                KeyValuePair<int, int> range = ranges[i];
                KeyValuePair<int, int> otherRange = other.ranges[i];
                if (range.Key != otherRange.Key || range.Value != otherRange.Value)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
