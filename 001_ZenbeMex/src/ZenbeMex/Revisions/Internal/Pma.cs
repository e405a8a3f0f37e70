/*
 * Abstract walk that starts from an element and decides, level by level, whether its parent row or
 * line is affected. b is the entry point: it rejects early cases, records the start in mStart,
 * adjusts cond through Pma1RIj and dispatches on the parent kind. Rows go through Pma1RIc to
 * Pma1RIe, which calls Pma1RIf for each fragment. Pma1RIf recurses into nested rows or hands other
 * parents to the abstract Pma1RIo. Lines go to the abstract Pma1RId.
 */
namespace ZenbeMex.Revisions.Internal
{
    using System;
    using ZenbeMex.Tables.Internal;
    using ZenbeMex;
    using ZenbeMex.Tables;
    using ZenbeMex.Internal;

    internal abstract class Pma
    {
        /// <summary>
        /// Only b assigns this; Pma1RIj, k and i dereference it, so they must run after b has set
        /// it.
        /// </summary>
        protected ila mStart;

        internal abstract bool Pma1RIn(ila end);

        internal abstract bool Pma1RId(Nla obj, bool cond);

        internal abstract bool Pma1RIo(jla cell, Nla obj, bool cond);

        protected Pma() {}

        internal bool b(ila end, bool cond)
        {
            if (end.l() || end.F())
                return false;

            // Early returns happen before mStart is assigned, so it keeps the value from any
            // earlier call.
            if (!Pma1RIn(end))
                return false;

            Nla parent = Upa.k(end);

            if (parent == null)
                return false;

            mStart = end;

            // mStart must be set before this call because Pma1RIj and k read it.
            cond = Pma1RIj(cond);

            switch (parent.gla1RIj())
            {
                case foa.Row:
                    return Pma1RIc(parent, cond);
                case foa.Line:
                    return Pma1RId(parent, cond);
                default:
                    // Any parent kind other than Row or Line throws InvalidOperationException.
                    throw new InvalidOperationException("Error");
            }
        }

        internal virtual bool Pma1RIc(Nla obj, bool cond)
        {
            if (!((Vka)obj.gla1RIk()).m().Pa())
                return false;

            var row = (qoa)obj;
            return Pma1RIe(row, cond && obj.C());
        }

        internal virtual bool Pma1RIe(qoa row, bool cond)
        {
            // The base Pma1RIm returns false, so here a row with a non-null e() is skipped unless
            // a subclass overrides it.
            if (row.e() != null && !Pma1RIm())
                return false;

            var removeRow = false;
            bool changed = false;
            for (var fragment = row.y(); fragment != null; fragment = (jla)fragment.gla1RIu())
            {
                if (!((hla)fragment).l() && !fragment.i())
                {
                    // changed is combined with |=, so one true result keeps the whole method true.
                    changed |= Pma1RIf(fragment, cond);

                    // When row.B() turns false the walk stops at once and returns the changes so
                    // far, without the final Vka1RIc/G marking.
                    if (!((gla)row).B())
                        return changed;
                    // If processing made this fragment satisfy l(), the row itself is handled and
                    // the loop ends, which also skips the marking below.
                    if (((hla)fragment).l())
                    {
                        row.q(row.gla1RIk().I());

                        if (row.e() != null && !row.L())
                        {
                            var revision = row.e() as qma;
                            revision.ea(row.Vka1RIq().B().D());
                        }

                        removeRow = true;
                        break;
                    }
                    else
                    {
                        fragment.Vka1RIc(true);
                    }
                }
            }

            if (!removeRow && !row.Vka1RIb())
            {
                row.Vka1RIc(true);
                row.G();
            }

            return changed;
        }

        internal virtual bool Pma1RIf(jla cell, bool cond)
        {
            // Cells with any merge other than CellMerge.None are left untouched and report no
            // change.
            if (cell.Vka1RIr().Z() != CellMerge.None)
                return false;

            Nla parent = Upa.k(cell);

            if (parent == null)
                return false;

            switch (parent.gla1RIj())
            {
                case foa.Row:
                    {
                        var row = (qoa) parent;
                        return Pma1RIe(row, cond && ((gla)row).C());
                    }
                default:
                    return Pma1RIo(cell, parent, cond);
            }
        }

        internal bool g(Nla fragment)
        {
            var startCell = (Bla)fragment.gla1RIG(foa.Column);
            if (startCell.o())
                return false;

            fragment.q(startCell.C(false));

            // Marks startCell and every following F() sibling that shares its E() value.
            for (var f = startCell; f != null && f.E() == startCell.E(); f = f.F())
                f.h(true);
            return true;
        }

        internal bool i(Nla obj, Nla fragment, bool cond)
        {
            // The non-short-circuit & evaluates Pma1RIh(obj) even when cond is false. The result
            // is true only if mStart is a column, Pa() holds and g succeeds.
            if (Pma1RIh(obj) & cond)
            {
                var result = false;
                if (mStart.gla1RIj() == foa.Column && ((Vka)obj).m().Pa())
                    result = this.g(fragment);
                return result;
            }

            var cell = (Bla)obj.gla1RIG(foa.Column);
            cell.h(true);
            obj.q(obj.gla1RIk().I());
            return true;
        }

        internal virtual bool Pma1RIh(Nla obj)
        {
            return obj.C();
        }

        internal virtual bool Pma1RIj(bool merge)
        {
            if (mStart.gla1RIj() == foa.Column && !((Vka)mStart).m().Pa())
            {
                // For a column start whose Pa() is false, the flag becomes true once u() holds,
                // whatever merge was.
                return merge || ((Bla)mStart).u();
            }

            return k(merge);
        }

        protected bool k(bool merge)
        {
            // A Note start with C() false always yields false; any other non-column start returns
            // merge unchanged.
            if (mStart.gla1RIj() == foa.Note && !mStart.C())
                return false;
            if (mStart.gla1RIj() != foa.Column)
                return merge;
            if (mStart.d().gla1RIj() == foa.Row && ((Vka)mStart).m().Pa())
            {
                var startRow = (qoa)mStart.d();
                if (merge && startRow.O() && !((gla)startRow).F())
                    return false;

                return merge;
            }

            var startCell = (Bla)mStart;
            // A column start with ga() above 1 and u(), l() and E().l() all true forces the flag
            // to true even when merge is false.
            if (startCell.L().v().ga() > 1 && startCell.u() && startCell.l() && ((hla)startCell.E()).l())
            {
                return true;
            }

            return merge;
        }

        internal static bool l(kna curFieldStart)
        {
            Qoa markStart = curFieldStart.ra();

            if (!Bpa.o(markStart.c) && Bpa.q(curFieldStart.qa().c))
                markStart = tla.B(markStart.Ia(), curFieldStart.na());

            // True for a non-null mark whose c passes Bpa.o or equals 10528. The tla.B replacement
            // is tried only when the first mark fails Bpa.o and qa().c passes Bpa.q.
            return markStart != null && (Bpa.o(markStart.c) || 10528 == markStart.c);
        }

        internal virtual bool Pma1RIm()
        {
            return false;
        }
    }
}
