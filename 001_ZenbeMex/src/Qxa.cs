/*
 * Writes a fill object as markup through the context's writer, with the element chosen by the
 * fill's kind. WriteFill sends each kind to its own writer. Each writer opens an element, writes
 * attributes and children in a fixed order, and closes the element with the same name. The
 * alternatePrefix flag switches prefixes and some element names for gradient, solid and no-fill
 * output. Blip fills are always passed the default prefix.
 */
using System;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Settings;

internal static class Qxa
{
    internal static void WriteFill(M7 fill, IFa context, bool alternatePrefix)
    {
        // A null fill writes nothing.
        if (fill == null)
            return;
        switch (fill.M71RIk())
        {
        case S7.a:
            WriteBlipFill(iEb.i(-612983666), (N7)fill, context);
            break;
        case S7.b:
            WriteGradientFill((T7)fill, context, alternatePrefix);
            break;
        case S7.c:
            WriteGroupFill(context);
            break;
        case S7.d:
            WriteNoFill(context, alternatePrefix);
            break;
        case S7.e:
            WritePatternFill((c8)fill, context);
            break;
        case S7.f:
            WriteSolidFill((g8)fill, context, alternatePrefix);
            break;
        // This kind writes no element, while kinds not listed here throw below.
        case S7.g:
            break;
        default:
            throw new ArgumentException(iEb.i(-613363654));
        }
    }

    internal static void WriteBlipFill(string prefix, N7 blipFill, IFa context)
    {
        rYa writer = context.Ga();
        string elementName = string.Format(iEb.i(-613363686), prefix);
        writer.vJ1RIb(elementName);
        // The r attribute is left out when it is zero or negative.
        if (blipFill.r() > 0)
            writer.E(iEb.i(-612976085), blipFill.r());
        // The L71RIs flag is written when it is false, and also whenever the v part is a Q7, even
        // if the flag is true.
        if (blipFill.v() is Q7 || blipFill.L71RIs() == false)
            writer.rGa1RIu(iEb.i(-613355340), blipFill.L71RIs());
        WriteBlip(blipFill.p(), context, iEb.i(-613363697));
        writer.w(blipFill.t(), iEb.i(-612983666), iEb.i(-613355390), false);
        // The v part writes its own markup after the blip and the t value, so the child order
        // follows these calls.
        blipFill.v().O71RIe(writer);
        writer.vJ1RIc(elementName);
    }

    internal static void WriteBlip(J7 blip, IFa context, string elementName)
    {
        rYa writer = context.Ga();
        // Strict conformance changes the namespace value that Iva.m returns for the relationship
        // attribute written below.
        bool isStrict = context.HFa1RIe() == pbb.Strict;
        writer.vJ1RIb(elementName);
        WriteBlipReference(blip, context);
        if (blip.p() != Qq.None)
            writer.i(iEb.i(-613355283), W6.ob(blip.p()));
        writer.i(iEb.i(-613358899), Iva.m(Hva.Relationships, isStrict));
        Oxa.a(blip.r(), context);
        Pxa.a(blip.n01RIa(), context);
        writer.vJ1RIc(elementName);
    }

    internal static void WriteBlipReference(J7 blip, IFa context)
    {
        rYa writer = context.Ga();
        // The embedded and linked ids are independent, so a blip may carry both, one or neither;
        // each id comes from the context, built from k() or n().
        if (blip.l())
        {
            string embedId = context.GFa1RIb(blip.k());
            writer.i(iEb.i(-613363590), embedId);
        }
        if (VO.d(blip.n()))
        {
            string linkId = context.GFa1RIc(blip.n());
            writer.i(iEb.i(-613363608), linkId);
        }
    }

    private static void WritePatternFill(c8 patternFill, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613363609));
        writer.i(iEb.i(-613063286), W6.kb(patternFill.h()));
        // Each color child is written only when E11RIu reports false for it, so with neither color
        // the element holds only the pattern attribute.
        if (patternFill.k().E11RIu() == false)
        {
            writer.vJ1RIb(iEb.i(-613363626));
            Exa.a(patternFill.k(), context);
            writer.vJ1RIc(iEb.i(-613363626));
        }
        if (patternFill.j().E11RIu() == false)
        {
            writer.vJ1RIb(iEb.i(-613363644));
            Exa.a(patternFill.j(), context);
            writer.vJ1RIc(iEb.i(-613363644));
        }
        writer.vJ1RIc(iEb.i(-613363609));
    }

    private static void WriteGradientFill(T7 gradientFill, IFa context, bool alternatePrefix)
    {
        rYa writer = context.Ga();
        string prefix = alternatePrefix ? iEb.i(-613057342) : iEb.i(-612983666);
        string elementName = string.Format(iEb.i(-613359694), prefix);
        writer.vJ1RIb(elementName);
        writer.C(iEb.i(-613057048), W6.Ka(gradientFill.s()), iEb.i(-612898600));
        writer.rGa1RIu(iEb.i(-613355340), gradientFill.L71RIs());
        WriteGradientStops(gradientFill, context, alternatePrefix);
        // The w part writes itself using the same prefix choice, so the output order is the stop
        // list, then the w part, then the y value.
        gradientFill.w().W71RIc(writer, alternatePrefix);
        writer.w(gradientFill.y(), prefix, iEb.i(-613355371), false);
        writer.vJ1RIc(elementName);
    }

    private static void WriteGradientStops(T7 gradientFill, IFa context, bool alternatePrefix)
    {
        rYa writer = context.Ga();
        string elementName = alternatePrefix ? iEb.i(-613359723) : iEb.i(-613359705);
        writer.vJ1RIb(elementName);
        // Stops are written in the order u returns them; an empty list still gives an empty
        // container element.
        foreach (U7 stop in gradientFill.u())
            WriteGradientStop(stop, context, alternatePrefix);
        writer.vJ1RIc(elementName);
    }

    private static void WriteGradientStop(U7 stop, IFa context, bool alternatePrefix)
    {
        bool isStrict = context.HFa1RIe() == pbb.Strict;
        rYa writer = context.Ga();
        string prefix = alternatePrefix ? iEb.i(-613057342) : iEb.i(-612983666);
        string elementName = string.Format(iEb.i(-613359739), prefix);
        writer.vJ1RIb(elementName);
        // In Strict mode the stop's k value is replaced through h7.m before it is written, so
        // writing changes the fill object itself.
        if (isStrict)
            stop.l(h7.m(stop.k()));
        // The attribute name depends on alternatePrefix, and the formatting of the value by h7.i
        // depends on isStrict.
        writer.i(alternatePrefix ? iEb.i(-613359632) : iEb.i(-613089869), h7.i(stop.k(), isStrict));
        Exa.b(prefix, stop.i(), context);
        writer.vJ1RIc(elementName);
    }

    private static void WriteSolidFill(g8 solidFill, IFa context, bool alternatePrefix)
    {
        rYa writer = context.Ga();
        string prefix = alternatePrefix ? iEb.i(-613057342) : iEb.i(-612983666);
        string elementName = string.Format(iEb.i(-613359634), prefix);
        E1 color;
        // When d is set and the color is not a scheme color, a new E1 built from Uh.Mb takes only
        // the original's s value, so no other settings of that color are written; scheme colors
        // are written unchanged.
        if (solidFill.d() && solidFill.c().E11RIv() != s4.Scheme)
        {
            color = E1.d(Uh.Mb);
            color.t(solidFill.c().s());
        }
        else
        {
            color = solidFill.c();
        }
        writer.vJ1RIb(elementName);
        Exa.b(prefix, color, context);
        writer.vJ1RIc(elementName);
    }

    /// <summary>
    /// No-fill and group fill each write a single element with no content.
    /// </summary>
    private static void WriteNoFill(IFa context, bool alternatePrefix)
    {
        rYa writer = context.Ga();
        writer.vJ1RIf(alternatePrefix ? iEb.i(-613359677) : iEb.i(-613359662));
    }

    private static void WriteGroupFill(IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIf(iEb.i(-613359822));
    }
}
