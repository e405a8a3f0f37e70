/*
 * Calls shape.za().g(true) when either of two groups of values from a gJa lookup passes its test,
 * and otherwise leaves the shape unchanged.
 */
namespace ZenbeMex
{
    internal static class CommentApplyHelper
    {
        internal static void Apply(gJa values, ZenbeMex.Drawing.Shape shape)
        {
            UIa first = values[iEb.i(-612903456)];
            UIa second = values[iEb.i(-612478586)];
            UIa third = values[iEb.i(-612478671)];
            UIa fourth = values[iEb.i(-612478612)];
            UIa fifth = values[iEb.i(-612478810)];
            // First test: all five entries must be present, and the first entry's f() must satisfy
            // e against each of the other four.
            if (first != null && second != null && third != null && fourth != null && fifth != null
                && first.f().e(second.f()) && first.f().e(third.f()) && first.f().e(fourth.f()) && first.f().e(fifth.f()))
            {
                shape.za().g(true);
            }
            UIa sixth = values[iEb.i(-612478552)];
            UIa seventh = values[iEb.i(-612478481)];
            UIa eighth = values[iEb.i(-612478696)];
            UIa ninth = values[iEb.i(-612478634)];
            // Second test, checked on its own: all four entries must be present and each
            // f().h(MIa.d) must be true. Passing both tests makes the same call twice.
            if (sixth != null && sixth.f().h(MIa.d) && seventh != null && seventh.f().h(MIa.d)
                && eighth != null && eighth.f().h(MIa.d) && ninth != null && ninth.f().h(MIa.d))
            {
                shape.za().g(true);
            }
        }
    }
}
