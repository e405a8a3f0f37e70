/*
 * Writes a list of image effects through the writer that context.Ga() returns. Oxa.a walks the
 * list in order and sends each effect to one writer method, chosen by its p71RIa() kind. Nested
 * effect lists recurse back into Oxa.a, and colors go through Exa.a, so output order follows list
 * order. Most writers read context.HFa1RIe() to pick strict formatting, then put their values
 * through h7.i between vJ1RIb and vJ1RIc calls that carry the same key.
 */
namespace mq0;

using System;
using System.Collections.Generic;

internal static class Oxa
{
    /// <summary>
    /// An empty list writes nothing. Each case casts the effect to the type it expects, so an
    /// effect whose p71RIa() disagrees with its runtime type throws InvalidCastException before
    /// anything is written for it.
    /// </summary>
    internal static void a(IList<p7> effects, IFa context)
    {
        foreach (p7 effect in effects)
        {
            switch (effect.p71RIa())
            {
                case D7.AlphaBiLevel:
                    Oxa.WriteAlphaBiLevel((q7)effect, context);
                    break;
                case D7.AlphaCeiling:
                    Oxa.WriteAlphaCeiling(context);
                    break;
                case D7.AlphaFloor:
                    Oxa.WriteAlphaFloor(context);
                    break;
                case D7.AlphaInverse:
                    Oxa.WriteAlphaInverse((t7)effect, context);
                    break;
                case D7.AlphaModulate:
                    Oxa.WriteAlphaModulate((u7)effect, context);
                    break;
                case D7.AlphaModulateFixed:
                    Oxa.WriteAlphaModulateFixed((v7)effect, context);
                    break;
                case D7.AlphaReplace:
                    Oxa.WriteAlphaReplace((w7)effect, context);
                    break;
                case D7.BiLevel:
                    Oxa.WriteBiLevel((x7)effect, context);
                    break;
                case D7.Blur:
                    Oxa.k((y7)effect, context);
                    break;
                case D7.ColorChange:
                    Oxa.WriteColorChange((z7)effect, context);
                    break;
                case D7.ColorReplace:
                    Oxa.WriteColorReplace((A7)effect, context);
                    break;
                case D7.Duotone:
                    Oxa.WriteDuotone((B7)effect, context);
                    break;
                case D7.FillOverlay:
                    Oxa.o((E7)effect, context);
                    break;
                case D7.Grayscale:
                    Oxa.WriteGrayscale(context);
                    break;
                case D7.Hsl:
                    Oxa.WriteHsl((G7)effect, context);
                    break;
                case D7.Luminance:
                    Oxa.WriteLuminance((H7)effect, context);
                    break;
                case D7.Tint:
                    Oxa.WriteTint((I7)effect, context);
                    break;
                // An effect kind outside the listed cases stops the loop, and effects already
                // written stay in the output.
                default:
                    throw new ArgumentException(iEb.i(-613362693));
            }
        }
    }

    /// <summary>
    /// The value from effect.b() is written under the same key that WriteBiLevel uses, but inside
    /// this effect's own wrapper key.
    /// </summary>
    private static void WriteAlphaBiLevel(q7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362723));
        writer.i(iEb.i(-613354685), h7.i(effect.b(), isStrict));
        writer.vJ1RIc(iEb.i(-613362723));
    }

    /// <summary>
    /// Takes no effect because it writes only a single vJ1RIf call with no values. WriteAlphaFloor
    /// and WriteGrayscale have the same form.
    /// </summary>
    private static void WriteAlphaCeiling(IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIf(iEb.i(-613362752));
        return;
    }

    private static void WriteAlphaFloor(IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIf(iEb.i(-613362889));
        return;
    }

    private static void WriteAlphaInverse(t7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362920));
        Exa.a(effect.b(), context);
        writer.vJ1RIc(iEb.i(-613362920));
    }

    /// <summary>
    /// Recurses into Oxa.a for the nested list from effect.b(), inside two wrappers. The closing
    /// calls run in reverse order of the opening ones so the nesting stays balanced. A nested
    /// AlphaModulate recurses again, to whatever depth the data holds.
    /// </summary>
    private static void WriteAlphaModulate(u7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362933));
        writer.vJ1RIb(iEb.i(-613362822));
        Oxa.a(effect.b(), context);
        writer.vJ1RIc(iEb.i(-613362822));
        writer.vJ1RIc(iEb.i(-613362933));
    }

    private static void WriteAlphaModulateFixed(v7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        double amount = effect.b();
        // Only strict mode rounds, to two decimals with midpoints away from zero: 0.456 becomes
        // 0.46 and 0.125 becomes 0.13. Otherwise h7.i gets the full value.
        if (isStrict)
        {
            amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        }
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362839));
        writer.i(iEb.i(-613354656), h7.i(amount, isStrict));
        writer.vJ1RIc(iEb.i(-613362839));
    }

    private static void WriteAlphaReplace(w7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362851));
        writer.i(iEb.i(-612983666), h7.i(effect.b(), isStrict));
        writer.vJ1RIc(iEb.i(-613362851));
    }

    private static void WriteBiLevel(x7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362865));
        writer.i(iEb.i(-613354685), h7.i(effect.b(), isStrict));
        writer.vJ1RIc(iEb.i(-613362865));
    }


    /// <summary>
    /// Writes effect.i() through writer.G and effect.e() through rGa1RIu. Unlike most writers here,
    /// it reads no strict flag.
    /// </summary>
    internal static void k(y7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613363009));
        writer.G(iEb.i(-612944455), effect.i());
        writer.rGa1RIu(iEb.i(-613354818), effect.e());
        writer.vJ1RIc(iEb.i(-613363009));
    }

    private static void WriteColorChange(z7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613363030));
        // Only a false h() is written, so a true value leaves the output without this key.
        if (!effect.h())
            writer.rGa1RIu(iEb.i(-613354837), effect.h());

        // The two colors go into separate inner blocks in a fixed order, d() first and e() second.
        // Swapping the calls changes which color lands in which block.
        writer.vJ1RIb(iEb.i(-613363044));
        Exa.a(effect.d(), context);
        writer.vJ1RIc(iEb.i(-613363044));
        writer.vJ1RIb(iEb.i(-613363060));
        Exa.a(effect.e(), context);
        writer.vJ1RIc(iEb.i(-613363060));
        writer.vJ1RIc(iEb.i(-613363030));
    }

    private static void WriteColorReplace(A7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362950));
        Exa.a(effect.b(), context);
        writer.vJ1RIc(iEb.i(-613362950));
    }

    private static void WriteDuotone(B7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362966));
        // Both colors share one wrapper with no inner blocks, so only their order tells them
        // apart: c() first, then d().
        Exa.a(effect.c(), context);
        Exa.a(effect.d(), context);
        writer.vJ1RIc(iEb.i(-613362966));
    }

    /// <summary>
    /// Writes effect.e() converted by W6.qb, then passes effect.c() to Qxa.a with false as its
    /// third argument, all inside one wrapper.
    /// </summary>
    internal static void o(E7 effect, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613362982));
        writer.i(iEb.i(-613354662), W6.qb(effect.e()));
        Qxa.a(effect.c(), context, false);
        writer.vJ1RIc(iEb.i(-613362982));
    }

    private static void WriteGrayscale(IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIf(iEb.i(-613362994));
        return;
    }


    private static void WriteHsl(G7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613363138));
        // effect.d().i() goes through writer.G without the strict flag, while f() and g() go
        // through h7.i with it.
        writer.G(iEb.i(-613413344), effect.d().i());
        writer.i(iEb.i(-613115140), h7.i(effect.f(), isStrict));
        writer.i(iEb.i(-613115334), h7.i(effect.g(), isStrict));
        writer.vJ1RIc(iEb.i(-613363138));
    }

    private static void WriteLuminance(H7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613363158));
        // Maps the stored value by v*2-1: c() of 0.75 gives 0.5, 0.5 gives 0 and 0 gives -1. The
        // pair is written only when Fs.p(h7.k(brightness)) is non-zero.
        double brightness = (effect.c() * 2d) - 1d;
        if (Fs.p(h7.k(brightness)) != 0)
            writer.i(iEb.i(-613354753), h7.i(brightness, isStrict));

        // Contrast uses the same mapping and test on its own, so either pair can be left out while
        // the other is written.
        double contrast = (effect.d() * 2d) - 1d;
        if (Fs.p(h7.k(contrast)) != 0)
            writer.i(iEb.i(-613354866), h7.i(contrast, isStrict));

        writer.vJ1RIc(iEb.i(-613363158));
    }

    private static void WriteTint(I7 effect, IFa context)
    {
        bool isStrict = ((context.HFa1RIe() == pbb.Strict) ? true : false);
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613363162));
        // Uses the same key as WriteAlphaModulateFixed, and the next pair uses the key that
        // WriteHsl passes to writer.G.
        writer.i(iEb.i(-613354656), h7.i(effect.c(), isStrict));
        writer.i(iEb.i(-613413344), h7.i(effect.d(), isStrict));
        writer.vJ1RIc(iEb.i(-613363162));
    }

}
