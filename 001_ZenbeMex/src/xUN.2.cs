/*
 * Serializes a list of field atoms through the context's writer, dispatching each atom on its kind
 * to a routine that writes that kind's entry. Most routines bracket their output between paired
 * jpiFv and jpiFc calls that use the same key. Scalar values are formatted through DU4.O, whose
 * format flag is true when the context's cURiFB() equals cCb.HR. Nested content goes to rUN.d or
 * SUN.d, or back to d itself for set atoms, so children are written recursively inside the
 * parent's bracket.
 */
using System;
using System.Collections.Generic;

internal static class xUN
{
    /// <summary>
    /// Atoms are written in list order. An atom whose kind has no case throws ArgumentException,
    /// and any atoms before it have already been written.
    /// </summary>
    internal static void d(IList<dUm> atoms, bUV context)
    {
        foreach (dUm atom in atoms)
        {
            switch (atom.dUmiFd())
            {
                case MUm.MailMerge:
                    WriteMailMerge((vUm)atom, context);
                    break;
                case MUm.FieldChar:
                    WriteFieldChar(context);
                    break;
                case MUm.FieldStart:
                    WriteFieldStart(context);
                    break;
                case MUm.FieldSequence:
                    WriteFieldSequence((nUm)atom, context);
                    break;
                case MUm.FieldSet:
                    WriteFieldSet((BUm)atom, context);
                    break;
                case MUm.FieldRef:
                    WriteFieldRef((bUm)atom, context);
                    break;
                case MUm.FieldSymbol:
                    WriteFieldSymbol((mUm)atom, context);
                    break;
                case MUm.FieldMergeRec:
                    WriteFieldMergeRec((OUm)atom, context);
                    break;
                case MUm.FieldIf:
                    g((uUm)atom, context);
                    break;
                case MUm.FieldComment:
                    WriteFieldComment((gUm)atom, context);
                    break;
                case MUm.FieldFormula:
                    WriteFieldFormula((eUm)atom, context);
                    break;
                case MUm.FieldInclude:
                    WriteFieldInclude((NUm)atom, context);
                    break;
                case MUm.FieldInfo:
                    M((TUm)atom, context);
                    break;
                case MUm.FieldNext:
                    WriteFieldNext(context);
                    break;
                case MUm.FieldQuote:
                    WriteFieldQuote((IUm)atom, context);
                    break;
                case MUm.FieldShape:
                    WriteFieldShape((VUm)atom, context);
                    break;
                case MUm.FieldSkipIf:
                    WriteFieldSkipIf((UUm)atom, context);
                    break;
                default:
                    throw new ArgumentException(YFP.O(-746334968));
            }
        }
    }

    private static void WriteMailMerge(vUm atom, bUV context)
    {
        // The flag is read from the context afresh in each routine that formats numbers, so it
        // reflects the context at the moment that atom is written.
        bool useShortFormat = context.cURiFB() == cCb.HR;
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333462));
        writer.O(YFP.O(-746341810), DU4.O(atom.v(), useShortFormat));
        writer.jpiFc(YFP.O(-746333462));
    }

    /// <summary>
    /// Writes a single jpiFB entry with no atom data. The start and next kinds follow the same
    /// shape with their own keys.
    /// </summary>
    private static void WriteFieldChar(bUV context)
    {
        context.cURiFt().jpiFB(YFP.O(-746333497));
    }

    private static void WriteFieldStart(bUV context)
    {
        context.cURiFt().jpiFB(YFP.O(-746333508));
    }

    private static void WriteFieldSequence(nUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333521));
        rUN.d(atom.v(), context);
        writer.jpiFc(YFP.O(-746333521));
    }

    private static void WriteFieldSet(BUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333544));
        writer.jpiFv(YFP.O(-746333559));
        // Children go back through this class's dispatcher inside two nested brackets, closed in
        // reverse order, so a set atom may contain any kind handled above.
        xUN.d(atom.v(), context);
        writer.jpiFc(YFP.O(-746333559));
        writer.jpiFc(YFP.O(-746333544));
    }

    private static void WriteFieldRef(bUm atom, bUV context)
    {
        bool useShortFormat = context.cURiFB() == cCb.HR;
        double value = atom.v();
        // Rounding happens only in the short format, before formatting. Midpoints move away from
        // zero, so 1.125 becomes 1.13 and -1.125 becomes -1.13.
        if (useShortFormat)
        {
            value = System.Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333570));
        writer.O(YFP.O(-746341779), DU4.O(value, useShortFormat));
        writer.jpiFc(YFP.O(-746333570));
    }

    private static void WriteFieldSymbol(mUm atom, bUV context)
    {
        bool useShortFormat = context.cURiFB() == cCb.HR;
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333590));
        writer.O(YFP.O(-745837186), DU4.O(atom.v(), useShortFormat));
        writer.jpiFc(YFP.O(-746333590));
    }

    private static void WriteFieldMergeRec(OUm atom, bUV context)
    {
        bool useShortFormat = context.cURiFB() == cCb.HR;
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333628));
        writer.O(YFP.O(-746341810), DU4.O(atom.v(), useShortFormat));
        writer.jpiFc(YFP.O(-746333628));
    }

    internal static void g(uUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333644));
        // Writes atom.O() as a string value and atom.n() as a flag value, with no nested content.
        writer.a(YFP.O(-745882040), atom.O());
        writer.kURiFX(YFP.O(-746341837), atom.n());
        writer.jpiFc(YFP.O(-746333644));
    }

    private static void WriteFieldComment(gUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333639));
        // The flag is written only when it is false; a true value produces no entry for it.
        if (!atom.m())
        {
            writer.kURiFX(YFP.O(-746341850), atom.m());
        }

        // The two nested parts are written in a fixed order, t then n, each in its own bracket
        // inside the outer one.
        writer.jpiFv(YFP.O(-746333653));
        rUN.d(atom.t(), context);
        writer.jpiFc(YFP.O(-746333653));

        writer.jpiFv(YFP.O(-746333669));
        rUN.d(atom.n(), context);
        writer.jpiFc(YFP.O(-746333669));

        writer.jpiFc(YFP.O(-746333639));
    }

    private static void WriteFieldFormula(eUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333687));
        rUN.d(atom.v(), context);
        writer.jpiFc(YFP.O(-746333687));
    }

    private static void WriteFieldInclude(NUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333191));
        // Both parts share one bracket with no wrapper of their own, and c is always written
        // before t.
        rUN.d(atom.c(), context);
        rUN.d(atom.t(), context);
        writer.jpiFc(YFP.O(-746333191));
    }

    internal static void M(TUm atom, bUV context)
    {
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333207));
        // The n value is converted by fU4.KK before it is written. The children of c then follow
        // through SUN.d, with false as its third argument.
        writer.O(YFP.O(-746341801), fU4.KK(atom.n()));
        SUN.d(atom.c(), context, false);
        writer.jpiFc(YFP.O(-746333207));
    }

    private static void WriteFieldNext(bUV context)
    {
        context.cURiFt().jpiFB(YFP.O(-746333243));
    }

    private static void WriteFieldQuote(IUm atom, bUV context)
    {
        bool useShortFormat = context.cURiFB() == cCb.HR;
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333259));
        writer.a(YFP.O(-746344558), atom.t().O());
        // The string from atom.t().O() is written first, then B and b as formatted numbers, in
        // that order.
        writer.O(YFP.O(-746004589), DU4.O(atom.B(), useShortFormat));
        writer.O(YFP.O(-746004655), DU4.O(atom.b(), useShortFormat));
        writer.jpiFc(YFP.O(-746333259));
    }

    private static void WriteFieldShape(VUm atom, bUV context)
    {
        bool useShortFormat = context.cURiFB() == cCb.HR;
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333255));

        // Each input is mapped by x * 2 - 1, so 0 gives -1, 0.5 gives 0 and 1 gives 1. The value
        // is written only when YJ.F applied to DU4.g of it is non-zero; otherwise its entry is
        // omitted.
        double first = atom.c() * 2.0 - 1.0;
        if (YJ.F(DU4.g(first)) != 0)
        {
            writer.O(YFP.O(-746341390), DU4.O(first, useShortFormat));
        }

        // The second value goes through the same mapping and test on its own, so either value can
        // be written without the other.
        double second = atom.t() * 2.0 - 1.0;
        if (YJ.F(DU4.g(second)) != 0)
        {
            writer.O(YFP.O(-746341885), DU4.O(second, useShortFormat));
        }

        writer.jpiFc(YFP.O(-746333255));
    }

    private static void WriteFieldSkipIf(UUm atom, bUV context)
    {
        bool useShortFormat = context.cURiFB() == cCb.HR;
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746333267));
        // Both values are formatted as they are. Unlike the ref routine, no rounding is applied
        // here, even in the short format.
        writer.O(YFP.O(-746341779), DU4.O(atom.c(), useShortFormat));
        writer.O(YFP.O(-746344558), DU4.O(atom.t(), useShortFormat));
        writer.jpiFc(YFP.O(-746333267));
    }
}
