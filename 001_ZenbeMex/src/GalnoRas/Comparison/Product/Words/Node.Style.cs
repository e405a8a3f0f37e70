/*
 * Maps the compared Jc value onto ParagraphFormat alignment and reports whether that value counts
 * as left-aligned, with both methods taking the paragraph's bidi flag into account. Start/End and
 * Left/Right are mirrored for bidi paragraphs, so the two methods agree on which values produce
 * ParagraphAlignment.Left.
 */
#region Usings

using ZenbeMex;
using GalnoRas.Comparison.Common;

#endregion

namespace GalnoRas.Comparison.Product.Words
{
    internal static class NodeJustification
    {
        internal static void SetJustify(ComparisonProperties properties, bool isBidi, ParagraphFormat destPFormat)
        {
            ComparedPropertyValue jcPropertyValue = properties[ComparedProperty.Jc];
            if (jcPropertyValue == null)
            {
                return;
            }

            ValueGroup jcValue = jcPropertyValue.GetValue();
            // The tests run in a fixed order and the first hit returns, so Contextual outranks
            // every other value in the group and Start/Left outranks End/Right. A missing or
            // contextual value, or one that matches no test, leaves Alignment unchanged.
            if (jcValue.Contains(FormattingValue.Contextual))
            {
                return;
            }
            if (jcValue.Contains(FormattingValue.Start) || jcValue.Contains(FormattingValue.Left))
            {
                destPFormat.Alignment = isBidi ? ParagraphAlignment.Right : ParagraphAlignment.Left;
                return;
            }
            if (jcValue.Contains(FormattingValue.End) || jcValue.Contains(FormattingValue.Right))
            {
                destPFormat.Alignment = isBidi ? ParagraphAlignment.Left : ParagraphAlignment.Right;
                return;
            }
            if (jcValue.Contains(FormattingValue.Center) || jcValue.Contains(FormattingValue.Centered))
            {
                destPFormat.Alignment = ParagraphAlignment.Center;
                return;
            }
            if (jcValue.Contains(FormattingValue.Both))
            {
                destPFormat.Alignment = ParagraphAlignment.Justify;
            }
        }

        internal static bool GetIsLeftAlignment(ComparisonProperties properties, bool isBidi)
        {
            ComparedPropertyValue jcPropertyValue = properties[ComparedProperty.Jc];
            if (jcPropertyValue == null)
            {
                return true;
            }

            ValueGroup jcValue = jcPropertyValue.GetValue();
            if (jcValue.Contains(FormattingValue.Contextual))
            {
                return true;
            }
            // An absent or contextual value is reported as left. Otherwise true is returned for
            // the values that SetJustify turns into ParagraphAlignment.Left, such as End in a bidi
            // paragraph.
            if (isBidi)
            {
                return jcValue.Contains(FormattingValue.End) || jcValue.Contains(FormattingValue.Right);
            }
            return jcValue.Contains(FormattingValue.Start) || jcValue.Contains(FormattingValue.Left);
        }
    }
}
