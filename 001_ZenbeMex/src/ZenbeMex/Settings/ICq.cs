/*
 * Applies one parsed border property to every border in the list returned by b().U3(). Both
 * overrides return false when that list is empty; KCqiFt also returns false for an unmatched
 * property name, while KCqiFn returns whether any border was changed.
 */
using System.Collections.Generic;

namespace ZenbeMex.Settings
{
    internal sealed class ICq : KCq
    {
        internal ICq(MCQ parser) : base(parser)
        {
        }

        protected override bool KCqiFt(QCQ property)
        {
            IList<Border> borders = b().U3();
            if (borders.Count == 0)
                return false;

            bool keepBorders = true;
            string name = property.p();
            // The name is the same on every pass, so an unmatched name returns false at the first
            // border, before any border has changed.
            foreach (Border border in borders)
            {
                if (name == YFP.O(-746118874))
                {
                    // Borders for which s() is true keep their width; F() decides whether JCQ.M or
                    // Ru.a3 converts the raw value.
                    if (border.s())
                        continue;
                    int value = property.K();
                    double width = border.F() ? JCQ.M(value) : Ru.a3(value);
                    border.U(width);
                }
                else if (name == YFP.O(-746118869))
                    border.Q(b().c3()[property.K()]);
                else if (name == YFP.O(-746118887))
                    border.X(Ru.a3(property.K()));
                else if (name == YFP.O(-746118899))
                    border.a(true);
                else if (name == YFP.O(-746117378))
                    border.Shadow = true;
                else if (name == YFP.O(-746117396))
                {
                    int style = property.K();
                    // Styles above 164 clear each border instead, and keepBorders then empties the
                    // whole list after the loop, so the list is not changed while it is being
                    // enumerated.
                    if (style > 164)
                    {
                        border.ClearFormatting();
                        keepBorders = false;
                    }
                    else
                        border.I(JCQ.j(style));
                }
                else
                    return false;
            }

            if (!keepBorders)
                borders.Clear();
            return true;
        }

        protected override bool KCqiFn(QCQ property)
        {
            if (b().U3().Count == 0)
                return false;

            string value = property.p();
            bool applied = false;
            foreach (Border border in b().U3())
            {
                if (value == YFP.O(-746117421))
                {
                    border.H(true);
                    applied = true;
                }
                else
                {
                    int lineStyle = ECQ.c(value);
                    if (lineStyle != int.MinValue)
                    {
                        // A style value of 2 is stored as 1, so the two give the same LineStyle.
                        if (lineStyle == 2)
                            lineStyle = 1;
                        border.I((LineStyle)lineStyle);
                        applied = true;
                    }
                }
            }
            return applied;
        }
    }
}
