/*
 * Translates compared paragraph properties into a ZenbeMex ParagraphFormat through two overridden
 * entry points, one for style-derived properties and one for a comparison pair. Both routes write
 * indents and spacing through shared private setters. Spacing on both routes goes through
 * ApplySpaceBefore/ApplySpaceAfter, which fall back to the auto flag when a value exceeds
 * MAX_SPACE. Later steps overwrite earlier ones, so the order of calls inside each entry point
 * decides which value wins.
 */
using System;
using ZenbeMex;
using GalnoRas.Comparison.Common;

namespace GalnoRas.Comparison.Product.Words
{
    internal sealed class DifferenceStyleVisitor : DifferenceStyleVisitorBase
    {
        /// <summary>
        /// Upper bound for an explicit space before/after, in the same units as the spacing values;
        /// a larger value keeps the existing number and only switches the auto flag on.
        /// </summary>
        private const double MAX_SPACE = 1584;

        internal DifferenceStyleVisitor(ZenbeMexVisitor zenbeMexVisitor) : base(zenbeMexVisitor) { }

        protected override void ApplyStyleFromStyleProperties(ParagraphFormat format, StyleProperties properties)
        {
            // Both preset branches test the same property's name, so at most one matches. Either
            // preset can still be overwritten by SetIndentsFromStyle: a style space-before of 12
            // replaces the preset 5 and clears SpaceBeforeAuto.
            SimplePropertyEx justifyProperty = properties.GetStyleProperty();
            if (justifyProperty.GetName() == ApplyStyleKeys.LW)
            {
                format.SpaceBefore = 5;
                format.SpaceBeforeAuto = true;
                format.SpaceAfter = 5;
                format.SpaceAfterAuto = true;
                format.LineSpacingRule = LineSpacingRule.Multiple;
                format.LineSpacing = 12;
            }
            if (justifyProperty.GetName() == ApplyStyleKeys.OD)
            {
                string[] values = justifyProperty.GetValues();
                // Only the first value is compared, ignoring case. An empty value array leaves the
                // format untouched, and this preset does not change line spacing.
                if (values.Length > 0
                    && string.Equals(values[0], ApplyStyleKeys.HIAppCont, StringComparison.OrdinalIgnoreCase))
                {
                    format.SpaceBefore = 5;
                    format.SpaceBeforeAuto = true;
                    format.SpaceAfter = 5;
                    format.SpaceAfterAuto = true;
                }
            }

            // Style indents are written before NodeExtension.SetIndent runs, so whatever that call
            // sets on the same fields takes precedence over the style values.
            SetIndentsFromStyle(format, properties);
            NodeExtension.SetIndent(properties.GetComparisonProperties(), format, true);
        }

        protected override void ApplyStyleFromComparisonPair(ParagraphFormat format, ComparisonProperties comparisonProperties)
        {
            // NodeExtension.SetIndent runs first here, the reverse of the style path, so the
            // setters that follow override it wherever the pair defines a value.
            NodeExtension.SetIndent(comparisonProperties, format, true);
            SetSpaceBefore(format, comparisonProperties);
            SetRightIndent(format, comparisonProperties);
            SetSpaceAfter(format, comparisonProperties);
            SetLeftIndent(format, comparisonProperties);
            SetContextualSpacing(format, comparisonProperties);
        }

        /// <summary>
        /// Copies only the defined values into a ParagraphIndents and resolves them against the
        /// paragraph's Bidi flag, so undefined properties leave the format's current values in
        /// place.
        /// </summary>
        private static void SetIndentsFromStyle(ParagraphFormat format, StyleProperties properties)
        {
            double leftIndent = properties.GetComparisonProperties().GetDouble(ComparedProperty.LeftIndent);
            double rightIndent = properties.GetComparisonProperties().GetDouble(ComparedProperty.RightIndent);
            double spaceBefore = properties.GetComparisonProperties().GetDouble(ComparedProperty.SpaceBefore);
            double spaceAfter = properties.GetComparisonProperties().GetDouble(ComparedProperty.SpaceAfter);

            ParagraphIndents styleIndents = new ParagraphIndents();
            if (!DoubleUtil.IsUndefined(leftIndent))
            {
                styleIndents.SetLeftIndent(leftIndent);
            }
            if (!DoubleUtil.IsUndefined(rightIndent))
            {
                styleIndents.SetRightIndent(rightIndent);
            }
            if (!DoubleUtil.IsUndefined(spaceBefore))
            {
                styleIndents.SetSpaceBefore(spaceBefore);
            }
            if (!DoubleUtil.IsUndefined(spaceAfter))
            {
                styleIndents.SetSpaceAfter(spaceAfter);
            }

            ParagraphIndents indents = styleIndents.Resolve(IndentKind.Default, format.Bidi);
            if (indents.HasLeftIndent())
            {
                // List items keep their existing left indent and add the style's: 36 already set
                // plus a style indent of 18 gives 54. Other paragraphs take the style value
                // outright.
                if (format.IsListItem)
                {
                    format.LeftIndent += indents.GetLeftIndent();
                }
                else
                {
                    format.LeftIndent = indents.GetLeftIndent();
                }
            }
            if (indents.HasRightIndent())
            {
                format.RightIndent = indents.GetRightIndent();
            }
            if (indents.HasSpaceBefore())
            {
                // Negative style spacing is clamped to zero, so -6 becomes an explicit 0 with auto
                // off. The comparison-pair path does not clamp.
                ApplySpaceBefore(format, Math.Max(indents.GetSpaceBefore(), 0d));
            }
            if (indents.HasSpaceAfter())
            {
                ApplySpaceAfter(format, Math.Max(indents.GetSpaceAfter(), 0d));
            }
        }

        private static void SetSpaceBefore(ParagraphFormat format, ComparisonProperties comparisonProperties)
        {
            double spaceBefore = comparisonProperties.GetDouble(ComparedProperty.SpaceBefore);
            if (!DoubleUtil.IsUndefined(spaceBefore))
            {
                ApplySpaceBefore(format, spaceBefore);
            }
        }

        private static void SetRightIndent(ParagraphFormat format, ComparisonProperties comparisonProperties)
        {
            double rightIndent = comparisonProperties.GetDouble(ComparedProperty.RightIndent);
            if (!DoubleUtil.IsUndefined(rightIndent))
            {
                format.RightIndent = rightIndent;
            }
        }

        private static void SetSpaceAfter(ParagraphFormat format, ComparisonProperties comparisonProperties)
        {
            double spaceAfter = comparisonProperties.GetDouble(ComparedProperty.SpaceAfter);
            if (!DoubleUtil.IsUndefined(spaceAfter))
            {
                ApplySpaceAfter(format, spaceAfter);
            }
        }

        private static void SetLeftIndent(ParagraphFormat format, ComparisonProperties comparisonProperties)
        {
            double leftIndent = comparisonProperties.GetDouble(ComparedProperty.LeftIndent);
            if (!DoubleUtil.IsUndefined(leftIndent))
            {
                // Unlike the style path, this replaces the left indent even for list items.
                format.LeftIndent = leftIndent;
            }
        }

        private static void ApplySpaceBefore(ParagraphFormat format, double value)
        {
            // A value of 12 sets SpaceBefore to 12 and clears the auto flag. A value of 2000
            // exceeds MAX_SPACE, so SpaceBefore keeps its prior value and only SpaceBeforeAuto
            // becomes true.
            if (value <= MAX_SPACE)
            {
                format.SpaceBefore = value;
                format.SpaceBeforeAuto = false;
                return;
            }
            format.SpaceBeforeAuto = true;
        }

        private static void ApplySpaceAfter(ParagraphFormat format, double value)
        {
            if (value <= MAX_SPACE)
            {
                format.SpaceAfter = value;
                format.SpaceAfterAuto = false;
                return;
            }
            format.SpaceAfterAuto = true;
        }

        private static void SetContextualSpacing(ParagraphFormat format, ComparisonProperties comparisonProperties)
        {
            // Only ever switches the setting on; a pair without the on value leaves whatever the
            // format already had.
            if (comparisonProperties.HasValue(ComparedProperty.ContextualSpacing, ComparedProperty.ContextualSpacingOn))
            {
                format.NoSpaceBetweenParagraphsOfSameStyle = true;
            }
        }
    }
}
