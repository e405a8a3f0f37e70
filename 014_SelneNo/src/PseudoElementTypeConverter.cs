/*
 * Converts PseudoElementType values to and from their CSS keyword text for sixteen members, from
 * first-line to marker. ToString throws for any value outside that list. TryParse returns false
 * with Undefined for null, unknown or differently cased text. Parsing switches first on the text
 * length and then on one chosen character, so each input reaches at most one full string
 * comparison.
 */
using System;
using Aspose.Css.Model;

internal sealed class PseudoElementTypeConverter : EnumConverterBase<PseudoElementType>
{
    public PseudoElementTypeConverter()
    {
    }

    /// <summary>
    /// Each of the sixteen named members maps to a lowercase keyword. Undefined and any other value
    /// reach the default branch and throw.
    /// </summary>
    public override string ToString(PseudoElementType value) 
    {
        switch (value)
        {
            case (PseudoElementType.FirstLine):
                return "first-line";

            case (PseudoElementType.FirstLetter):
                return "first-letter";

            case (PseudoElementType.After):
                return "after";

            case (PseudoElementType.Before):
                return "before";

            case (PseudoElementType.First):
                return "first";

            case (PseudoElementType.Left):
                return "left";

            case (PseudoElementType.Right):
                return "right";

            case (PseudoElementType.Link):
                return "link";

            case (PseudoElementType.Visited):
                return "visited";

            case (PseudoElementType.Focus):
                return "focus";

            case (PseudoElementType.Active):
                return "active";

            case (PseudoElementType.Hover):
                return "hover";

            case (PseudoElementType.Target):
                return "target";

            case (PseudoElementType.Default):
                return "default";

            case (PseudoElementType.Selection):
                return "selection";

            case (PseudoElementType.Marker):
                return "marker";

            default:
                throw new ArgumentException("Unknow type.");
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive: every branch ends in an ordinal == comparison, so
    /// "Hover" or " hover" returns false.
    /// </summary>
    public override bool TryParse(string text, out PseudoElementType result)
    {
        // Null text skips all matching and reaches the false return at the end instead of
        // throwing.
        if (text != null)
        {
            // The length selects a group of candidates. Length 6 holds active, before, marker and
            // target; 5 holds focus, right, first, after and hover; 4 holds left and link; 7 holds
            // default and visited. Lengths 9, 10 and 12 each hold a single keyword.
            switch (text.Length)
            {
                case 6:
                {
                    // Among the six-letter keywords each first letter is different, so the first
                    // character picks the single candidate to compare.
                    switch(text[0])
                    {
                        case 'a':
                        {
                            if (text == "active")
                            {
                                result = PseudoElementType.Active;
                                // Each match returns at once, so the break statements after the
                                // comparisons run only when the comparison fails.
                                return true;
                            }

                            break;
                        }

                        case 'b':
                        {
                            if (text == "before")
                            {
                                result = PseudoElementType.Before;
                                return true;
                            }

                            break;
                        }

                        case 'm':
                        {
                            if (text ==  "marker")
                            {
                                    result = PseudoElementType.Marker;
                                    return true;
                            }
                            break;
                        }
                        case 't':
                        {
                            if (text == "target")
                            {
                                    result = PseudoElementType.Target;
                                    return true;
                            }

                            break;
                        }
                    }

                    // Leaving an inner switch without a match also ends the length switch, so
                    // control reaches the false return.
                    break;
                }

                case 5: 
                {
                    // Five-letter keywords share first letters, as first and focus do, so the
                    // third character decides instead: c in focus, g in right, r in first, t in
                    // after and v in hover.
                    switch (text[2])
                    {
                        case 'c':
                        {
                            if (text == "focus")
                            {
                                result = PseudoElementType.Focus;
                                return true;
                            }

                            break;
                        }

                        case 'g':
                        {
                            if (text == "right")
                            {
                                result = PseudoElementType.Right;
                                return true;
                            }

                            break;
                        }

                        // Trace: "first" has length 5, its third character 'r' selects this
                        // branch, and the comparison returns First.
                        case 'r':
                        {
                            if (text == "first")
                            {
                                result = PseudoElementType.First;
                                return true;
                            }

                            break;
                        }

                        case 't':
                        {
                            if (text == "after")
                            {
                                result = PseudoElementType.After;
                                return true;
                            }

                            break;
                        }

                        case 'v':
                        {
                            if (text == "hover")
                            {
                                result = PseudoElementType.Hover;
                                return true;
                            }

                            break;
                        }
                    }

                    break;
                }

                case 4:
                {
                    // left and link share their first letter, so the second character, e or i,
                    // tells them apart.
                    switch (text[1])
                    {
                        case 'e':
                        {
                            if (text == "left")
                            {
                                result = PseudoElementType.Left;
                                return true;
                            }

                            break;
                        }

                        case 'i':
                        {
                            if (text == "link")
                            {
                                    result = PseudoElementType.Link;
                                    return true;
                            }

                            break;
                        }
                    }

                    break;
                }

                case 7:
                {
                    // The first letters d and v are enough to separate default from visited.
                    switch (text[0])
                    {
                        case 'd':
                        {
                            if (text == "default")
                            {
                                result = PseudoElementType.Default;
                                return true;
                            }
                            break;
                        }

                        case 'v':
                        {
                            if (text == "visited")
                            {
                                    result = PseudoElementType.Visited;
                                    return true;
                            }
                            break;
                        }
                    }

                    break;
                }

                // Lengths 10, 12 and 9 each have one keyword, so the full comparison runs
                // directly, without a character switch.
                case 10:
                {
                    if (text == "first-line")
                    {
                        result = PseudoElementType.FirstLine;
                        return true;
                    }

                    break;
                }

                case 12:
                {
                    if (text == "first-letter")
                    {
                        result = PseudoElementType.FirstLetter;
                        return true;
                    }

                    break;
                }

                case 9:
                {
                    if (text == "selection")
                    {
                        result = PseudoElementType.Selection;
                        return true;
                    }

                    break;
                }
            }
        }

        // Reached for null, for lengths with no keyword such as 3, and for text that passes the
        // length and character tests but differs elsewhere, such as "fxrst".
        result = PseudoElementType.Undefined;
        return false;
    }
}
