/*
 * Turns one drawing-document node into a CaptionRule by picking, from the node's name, a single
 * Apply method that copies or converts selected attributes into rule properties. Translate is the
 * only dispatcher. Each Apply step first checks that its attribute exists and is non-empty, so
 * absent or blank attributes leave the rule untouched. Two mode fields are instance state shared
 * across calls: Translate sets compositeMode before ApplyCompositeProperties and prefixedMode
 * before ApplyPrefixedValue, yet ApplyCompositeProperties reads both, so its output depends on the
 * prefixed node this builder translated most recently. Several values are normalised through one
 * lazily built regex, and numeric positions are mapped to names by ToPositionName.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

internal sealed partial class CaptionRuleBuilder
{
    /// <summary>
    /// Handed to every CaptionRule created by Translate; the builder itself never reads it.
    /// </summary>
    private StyleResolver styleResolver;
    /// <summary>
    /// Shared by all instances and built on first use by GetPattern, not at type initialisation.
    /// </summary>
    private static Regex pattern;
    /// <summary>
    /// Set only in the prefixed branch of Translate but read by ApplyCompositeProperties, so it
    /// carries over between calls; before any such call it holds the enum's default value.
    /// </summary>
    private ValueMode prefixedMode;
    /// <summary>
    /// Assigned just before ApplyCompositeProperties runs, from which of trailer and footer the
    /// node has.
    /// </summary>
    private ValueMode compositeMode;
    /// <summary>
    /// Five accepted kinds for ApplyBlockProperties; a kind outside this list adds nothing there.
    /// ApplyCompositeProperties tests kinds separately and gives specific values to four of these
    /// five.
    /// </summary>
    private List<string> knownValues = new List<string> { ResourceStrings2.GetString(-923523906), ResourceStrings2.GetString(-923326288), ResourceStrings2.GetString(-923506153), ResourceStrings2.GetString(-923517769), ResourceStrings2.GetString(-923506148) };

    public CaptionRuleBuilder(StyleResolver resolver)
    {
        styleResolver = resolver;
    }

    /// <summary>
    /// Returns the cached regex, compiling it on the first call; every caller uses it the same way,
    /// replacing a value with a fixed prefix plus the matched text when it matches.
    /// </summary>
    private static Regex GetPattern()
    {
        if (pattern == null)
        {
            pattern = new Regex(ResourceStrings2.GetString(-923505681), RegexOptions.Compiled);
        }
        return pattern;
    }

    /// <summary>
    /// Creates a fresh rule per call and fills it through exactly one Apply method chosen by the
    /// node's name; names matching no branch fall to ApplyGenericProperty. The rule is returned
    /// even when nothing was set on it.
    /// </summary>
    public CaptionRule Translate(IDrawingDocument node)
    {
        CaptionRule rule = new CaptionRule(styleResolver);
        string name = node.GetName();
        if (name == ResourceStrings2.GetString(-923306869))
        {
            ApplyOutlineStyle(node, rule);
        }
        else if (name == ResourceStrings2.GetString(-923458834) || name == ResourceStrings2.GetString(-923505753))
        {
            ApplyTextProperties(node, rule);
        }
        else if (name == ResourceStrings2.GetString(-923509283))
        {
            ApplyIdentifier(node, rule);
        }
        else if (name == ResourceStrings2.GetString(-923294373))
        {
            ApplyBlockProperties(node, rule);
        }
        else if (name == ResourceStrings2.GetString(-923505752) || name == ResourceStrings2.GetString(-923505729))
        {
            // Encodes which of the two optional parts the node has: trailer without footer,
            // neither, footer without trailer, else both. The four tests cover every combination,
            // so exactly one mode is chosen.
            if (node.GetTrailer() != null && node.GetFooter() == null)
            {
                compositeMode = ValueMode.TrailerOnly;
            }
            else if (node.GetTrailer() == null && node.GetFooter() == null)
            {
                compositeMode = ValueMode.None;
            }
            else if (node.GetTrailer() == null && node.GetFooter() != null)
            {
                compositeMode = ValueMode.FooterOnly;
            }
            else
            {
                compositeMode = ValueMode.TrailerAndFooter;
            }

            // Must run after compositeMode is assigned, because it reads that field.
            ApplyCompositeProperties(node, rule);
        }
        else if (name == ResourceStrings2.GetString(-923505786))
        {
            // Same four-way mapping as the composite branch, stored in prefixedMode so that a
            // later composite translation can use it.
            if (node.GetTrailer() != null && node.GetFooter() == null)
            {
                prefixedMode = ValueMode.TrailerOnly;
            }
            else if (node.GetTrailer() == null && node.GetFooter() == null)
            {
                prefixedMode = ValueMode.None;
            }
            else if (node.GetTrailer() == null && node.GetFooter() != null)
            {
                prefixedMode = ValueMode.FooterOnly;
            }
            else
            {
                prefixedMode = ValueMode.TrailerAndFooter;
            }

            // Runs after prefixedMode is assigned, although this method does not read the mode
            // itself.
            ApplyPrefixedValue(node, rule);
        }
        else if (name == ResourceStrings2.GetString(-923398659) || name == ResourceStrings2.GetString(-923505779) || name == ResourceStrings2.GetString(-923505773))
        {
            ApplyNameValue(node, rule);
        }
        else
        {
            ApplyGenericProperty(node, rule);
        }

        return rule;
    }

    /// <summary>
    /// Fallback for unlisted node names: copies one attribute, whatever its non-empty value, to a
    /// single property.
    /// </summary>
    internal void ApplyGenericProperty(IDrawingDocument node, CaptionRule rule)
    {
        if (node.Contains(ResourceStrings2.GetString(-923301050)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923301050));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923513992), value, null);
            }
        }
    }

    /// <summary>
    /// Only the attribute's presence matters; its value is never read, and two fixed property
    /// values are written.
    /// </summary>
    internal void ApplyOutlineStyle(IDrawingDocument node, CaptionRule rule)
    {
        if (node.Contains(ResourceStrings2.GetString(-923391816)))
        {
            rule.SetProperty(ResourceStrings2.GetString(-923302736), ResourceStrings2.GetString(-923320759), null);
            rule.SetProperty(ResourceStrings2.GetString(-923513009), ResourceStrings2.GetString(-923519961), null);
        }
    }

    /// <summary>
    /// Handles up to three independent attributes; each is skipped when missing or empty, so any
    /// subset may end up written.
    /// </summary>
    internal void ApplyTextProperties(IDrawingDocument node, CaptionRule rule)
    {
        if (node.Contains(ResourceStrings2.GetString(-923302736)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923302736));
            if (!string.IsNullOrEmpty(value))
            {
                // On a match only the matched part is kept behind the prefix and the rest of the
                // value is dropped; without a match the raw value is written.
                Match match = GetPattern().Match(value);
                if (match.Success)
                {
                    value = ResourceStrings2.GetString(-923331296) + match.Value;
                }
                rule.SetProperty(ResourceStrings2.GetString(-923302736), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923391932)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923391932));
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    // Parses the text and uses component 1 as a position; value is known non-empty
                    // here, so value[0] cannot go out of range.
                    EldeTixLoader3 loader = new EldeTixLoader3();
                    KeyedPropertyBase property = (KeyedPropertyBase)loader.Load(value);
                    // A leading sign shifts the position by 3: a component of -2 gives 1, and a
                    // component of 5 gives 8, which ToPositionName treats like 7.
                    if (value[0] == '-' || value[0] == '+')
                    {
                        value = ToPositionName(3 + (int)property.GetComponent(1));
                    }
                    else
                    {
                        value = ToPositionName((int)property.GetComponent(1));
                    }
                }
                catch (Observer)
                {
                }
                // If loading throws Observer, value is still the original text and is written
                // unchanged.
                rule.SetProperty(ResourceStrings2.GetString(-923519617), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923330650)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923330650));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923514100), value, null);
            }
        }
    }

    /// <summary>
    /// Copies block-level attributes, several with conversion, and also inspects the parent
    /// element; each step is independent and writes only when its own attribute is present and
    /// non-empty.
    /// </summary>
    internal void ApplyBlockProperties(IDrawingDocument node, CaptionRule rule)
    {
        string value;
        if (node.Contains(ResourceStrings2.GetString(-923301025)))
        {
            value = node.GetValue(ResourceStrings2.GetString(-923301025));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923301025), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923514464)))
        {
            value = node.GetValue(ResourceStrings2.GetString(-923514464));
            if (!string.IsNullOrEmpty(value))
            {
                // Unparsable or overflowing text counts as 1, so "abc" yields "1" followed by the
                // suffix, while "3" yields "3" followed by it.
                if (!int.TryParse(value, out int number))
                {
                    number = 1;
                }
                value = number.ToString() + ResourceStrings2.GetString(-923524052);
                rule.SetProperty(ResourceStrings2.GetString(-923513870), value, null);
                rule.SetProperty(ResourceStrings2.GetString(-923514507), ResourceStrings2.GetString(-923524234), null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505766)))
        {
            string kind = node.GetValue(ResourceStrings2.GetString(-923505766));
            if (!string.IsNullOrEmpty(kind))
            {
                // Only membership in knownValues counts; the kind itself is not copied, a fixed
                // value is written instead.
                if (knownValues.Contains(kind))
                {
                    rule.SetProperty(ResourceStrings2.GetString(-923514445), ResourceStrings2.GetString(-923524185), null);
                }
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505810)))
        {
            value = node.GetValue(ResourceStrings2.GetString(-923505810));
            if (!string.IsNullOrEmpty(value))
            {
                Match match = GetPattern().Match(value);
                if (match.Success)
                {
                    value = ResourceStrings2.GetString(-923331296) + match.Value;
                }
                rule.SetProperty(ResourceStrings2.GetString(-923514880), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505808)))
        {
            value = node.GetValue(ResourceStrings2.GetString(-923505808));
            if (!string.IsNullOrEmpty(value))
            {
                Match match = GetPattern().Match(value);
                if (match.Success)
                {
                    value = ResourceStrings2.GetString(-923331296) + match.Value;
                }
                // Sets the same companion property as the numeric step above, with a different
                // value; when both attributes exist, this write runs second.
                rule.SetProperty(ResourceStrings2.GetString(-923514483), value, null);
                rule.SetProperty(ResourceStrings2.GetString(-923514507), ResourceStrings2.GetString(-923434615), null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505842)))
        {
            value = node.GetValue(ResourceStrings2.GetString(-923505842));
            if (!string.IsNullOrEmpty(value))
            {
                // Lower-cased before the comparison, so the attribute's letter case does not
                // affect the match.
                value = value.ToLower();
                if (value == ResourceStrings2.GetString(-923304159))
                {
                    rule.SetProperty(ResourceStrings2.GetString(-923513797), ResourceStrings2.GetString(-923505838), null);
                }
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505885)))
        {
            value = node.GetValue(ResourceStrings2.GetString(-923505885));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923514470), value, null);
            }
        }

        // Confirms the parent exists and is an element before the cast; a parent with one of two
        // names and the matching attribute, compared case-insensitively, adds two properties
        // sharing one value.
        if (node.GetParent() != null && node.GetParent().GetStyle() == NodeKind.Element)
        {
            IDrawingDocument parent = (IDrawingDocument)node.GetParent();
            if (parent.GetName() == ResourceStrings2.GetString(-923505779) || parent.GetName() == ResourceStrings2.GetString(-923505752))
            {
                if (parent.Contains(ResourceStrings2.GetString(-923505842)))
                {
                    value = parent.GetValue(ResourceStrings2.GetString(-923505842));
                    if (!string.IsNullOrEmpty(value) && ResourceStrings2.GetString(-923304159) == value.ToLower())
                    {
                        rule.SetProperty(ResourceStrings2.GetString(-923513402), ResourceStrings2.GetString(-923524676), null);
                        rule.SetProperty(ResourceStrings2.GetString(-923513827), ResourceStrings2.GetString(-923524676), null);
                    }
                }
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923301050)))
        {
            string generic = node.GetValue(ResourceStrings2.GetString(-923301050));
            if (!string.IsNullOrEmpty(generic))
            {
                // Unlike ApplyGenericProperty, copies the value only when it equals one of two
                // specific strings.
                if (ResourceStrings2.GetString(-923523387) == generic || ResourceStrings2.GetString(-923523329) == generic)
                {
                    rule.SetProperty(ResourceStrings2.GetString(-923513992), generic, null);
                }
            }
        }
    }

    /// <summary>
    /// Looks for a block ancestor at most three levels up and, if one is found, derives properties
    /// from its attributes; the node's own attributes are copied afterwards whether or not the
    /// ancestor exists.
    /// </summary>
    internal void ApplyCompositeProperties(IDrawingDocument node, CaptionRule rule)
    {
        IDrawingDocument ancestor = FindAncestor(node, ResourceStrings2.GetString(-923294373), 3);
        if (ancestor != null)
        {
            string value;
            if (ancestor.Contains(ResourceStrings2.GetString(-923514464)))
            {
                value = ancestor.GetValue(ResourceStrings2.GetString(-923514464));
                if (!string.IsNullOrEmpty(value))
                {
                    if (!int.TryParse(value, out int number))
                    {
                        number = 1;
                    }
                    // Zero selects one fixed pair; any other number, including the 1 substituted
                    // for unparsable text, selects the other pair.
                    if (number == 0)
                    {
                        rule.SetProperty(ResourceStrings2.GetString(-923513870), ResourceStrings2.GetString(-923332216), null);
                        rule.SetProperty(ResourceStrings2.GetString(-923514507), ResourceStrings2.GetString(-923326288), null);
                    }
                    else
                    {
                        rule.SetProperty(ResourceStrings2.GetString(-923513870), ResourceStrings2.GetString(-923505871), null);
                        rule.SetProperty(ResourceStrings2.GetString(-923514507), ResourceStrings2.GetString(-923524254), null);
                    }
                }
            }

            if (ancestor.Contains(ResourceStrings2.GetString(-923505766)))
            {
                string kind = ancestor.GetValue(ResourceStrings2.GetString(-923505766));
                // Defaults kept when kind matches none of the four branches below; one of those
                // branches sets these same defaults explicitly.
                value = ResourceStrings2.GetString(-923332216);
                string innerValue = ResourceStrings2.GetString(-923332216);
                string style = ResourceStrings2.GetString(-923326288);
                string innerStyle = ResourceStrings2.GetString(-923326288);
                if (!string.IsNullOrEmpty(kind))
                {
                    // The four recognised kinds set the outer pair, the inner pair, neither, or
                    // both; value and style feed the prefixedMode outputs, innerValue and
                    // innerStyle the compositeMode outputs.
                    if (kind == ResourceStrings2.GetString(-923517769))
                    {
                        value = ResourceStrings2.GetString(-923326934);
                        style = ResourceStrings2.GetString(-923524254);
                        innerValue = ResourceStrings2.GetString(-923332216);
                        innerStyle = ResourceStrings2.GetString(-923326288);
                    }
                    else if (kind == ResourceStrings2.GetString(-923506153))
                    {
                        innerValue = ResourceStrings2.GetString(-923326934);
                        innerStyle = ResourceStrings2.GetString(-923524254);
                        value = ResourceStrings2.GetString(-923332216);
                        style = ResourceStrings2.GetString(-923326288);
                    }
                    else if (kind == ResourceStrings2.GetString(-923326288))
                    {
                        value = innerValue = ResourceStrings2.GetString(-923332216);
                        style = innerStyle = ResourceStrings2.GetString(-923326288);
                    }
                    else if (kind == ResourceStrings2.GetString(-923523906))
                    {
                        value = innerValue = ResourceStrings2.GetString(-923326934);
                        style = innerStyle = ResourceStrings2.GetString(-923524254);
                    }
                    // Inner values go to one property pair, the other pair, or both;
                    // ValueMode.None matches no case and writes nothing.
                    switch (compositeMode)
                    {
                        case ValueMode.TrailerOnly:
                            rule.SetProperty(ResourceStrings2.GetString(-923514323), innerValue, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514225), innerStyle, null);
                            break;

                        case ValueMode.FooterOnly:
                            rule.SetProperty(ResourceStrings2.GetString(-923514342), innerValue, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514244), innerStyle, null);
                            break;

                        case ValueMode.TrailerAndFooter:
                            rule.SetProperty(ResourceStrings2.GetString(-923514342), innerValue, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514244), innerStyle, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514323), innerValue, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514225), innerStyle, null);
                            break;
                    }
                    // Uses the prefixedMode left by an earlier Translate of a prefixed node, not
                    // anything taken from this node, so the translation order decides what is
                    // written here.
                    switch (prefixedMode)
                    {
                        case ValueMode.TrailerOnly:
                            rule.SetProperty(ResourceStrings2.GetString(-923514364), value, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514266), style, null);
                            break;

                        case ValueMode.FooterOnly:
                            rule.SetProperty(ResourceStrings2.GetString(-923514284), value, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514186), style, null);
                            break;

                        case ValueMode.TrailerAndFooter:
                            rule.SetProperty(ResourceStrings2.GetString(-923514364), value, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514266), style, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514284), value, null);
                            rule.SetProperty(ResourceStrings2.GetString(-923514186), style, null);
                            break;
                    }
                }
            }

            // Same regex conversion and companion property as the matching step in
            // ApplyBlockProperties, but read from the ancestor.
            if (ancestor.Contains(ResourceStrings2.GetString(-923505808)))
            {
                string text = ancestor.GetValue(ResourceStrings2.GetString(-923505808));
                if (!string.IsNullOrEmpty(text))
                {
                    Match match = GetPattern().Match(text);
                    if (match.Success)
                    {
                        text = ResourceStrings2.GetString(-923331296) + match.Value;
                    }
                    rule.SetProperty(ResourceStrings2.GetString(-923514483), text, null);
                    rule.SetProperty(ResourceStrings2.GetString(-923514507), ResourceStrings2.GetString(-923434615), null);
                }
            }

            // Copied unchanged from the ancestor when non-empty.
            if (ancestor.Contains(ResourceStrings2.GetString(-923505913)))
            {
                value = ancestor.GetValue(ResourceStrings2.GetString(-923505913));
                if (!string.IsNullOrEmpty(value))
                {
                    rule.SetProperty(ResourceStrings2.GetString(-923513588), value, null);
                }
            }
        }

        // The node-level attributes from here on are applied even when no ancestor was found.
        if (node.Contains(ResourceStrings2.GetString(-923505842)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923505842));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923512976), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505899)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923505899));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923516691), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923301025)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923301025));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923301025), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923301044)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923301044));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923301044), value, null);
            }
        }

        if (node.Contains(ResourceStrings2.GetString(-923505810)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923505810));
            if (!string.IsNullOrEmpty(value))
            {
                Match match = GetPattern().Match(value);
                if (match.Success)
                {
                    value = ResourceStrings2.GetString(-923331296) + match.Value;
                }
                rule.SetProperty(ResourceStrings2.GetString(-923514880), value, null);
            }
        }
    }

    /// <summary>
    /// Handles only the regex-converted attribute; Translate has already stored prefixedMode for
    /// later composite nodes.
    /// </summary>
    internal void ApplyPrefixedValue(IDrawingDocument node, CaptionRule rule)
    {
        if (node.Contains(ResourceStrings2.GetString(-923505810)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923505810));
            if (!string.IsNullOrEmpty(value))
            {
                Match match = GetPattern().Match(value);
                if (match.Success)
                {
                    value = ResourceStrings2.GetString(-923331296) + match.Value;
                }
                rule.SetProperty(ResourceStrings2.GetString(-923514880), value, null);
            }
        }
    }

    /// <summary>
    /// Reads the same source attribute as ApplyIdentifier but writes it to a different property
    /// key.
    /// </summary>
    internal void ApplyNameValue(IDrawingDocument node, CaptionRule rule)
    {
        if (node.Contains(ResourceStrings2.GetString(-923505842)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923505842));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923512976), value, null);
            }
        }
    }

    internal void ApplyIdentifier(IDrawingDocument node, CaptionRule rule)
    {
        if (node.Contains(ResourceStrings2.GetString(-923505842)))
        {
            string value = node.GetValue(ResourceStrings2.GetString(-923505842));
            if (!string.IsNullOrEmpty(value))
            {
                rule.SetProperty(ResourceStrings2.GetString(-923514056), value, null);
            }
        }
    }

    /// <summary>
    /// Starts from node's parent, so node itself is never matched, and stops at a missing or
    /// non-element parent. With depth 3 it checks parent, grandparent and great-grandparent; a
    /// depth of 0 or less returns null at once.
    /// </summary>
    internal static IDrawingDocument FindAncestor(IDrawingDocument node, string name, int depth)
    {
        IDrawingDocument current = node;
        while (depth > 0)
        {
            if (current.GetParent() == null || current.GetParent().GetStyle() != NodeKind.Element)
            {
                break;
            }
            current = (IDrawingDocument)current.GetParent();
            // Ordinal, case-sensitive comparison; a null name equals only a null target.
            if (string.Equals(current.GetName(), name))
            {
                return current;
            }
            depth--;
        }
        return null;
    }

    /// <summary>
    /// Maps 1 to 7 to seven resource strings; anything below 1 returns the string for 2, and
    /// anything above 7 returns the string for 7.
    /// </summary>
    internal static string ToPositionName(int position)
    {
        switch (position)
        {
            case 1:
                return ResourceStrings2.GetString(-923524967);

            case 2:
                return ResourceStrings2.GetString(-923524996);

            case 3:
                return ResourceStrings2.GetString(-923525056);

            case 4:
                return ResourceStrings2.GetString(-923525037);

            case 5:
                return ResourceStrings2.GetString(-923525081);

            case 6:
                return ResourceStrings2.GetString(-923525079);

            case 7:
                return ResourceStrings2.GetString(-923525062);

            default:
                if (position < 1)
                {
                    return ResourceStrings2.GetString(-923524996);
                }
                return ResourceStrings2.GetString(-923525062);
        }
    }
}
