/*
 * Writes one element for a set of line properties, and does nothing when the set is null or its
 * @e() count is zero. Each property is looked up by a YUu key and written only when present, in a
 * fixed order inside a single open/close pair on the context's writer. These are, in order: width,
 * end cap, line style, a boolean switch, paint, dash, join, the two arrows and an item list. One
 * element name selects an alternate set of attribute and child names, and that flag is passed to
 * every helper.
 */
using System;

namespace ZenbeMex.Drawing;

internal static class WUN
{
    internal static void @d(string elementName, eUu properties, bUV context)
    {
        if (properties != null && properties.@e() > 0)
        {
            WriteElement(elementName, properties, context);
        }
    }

    private static void WriteElement(string elementName, eUu properties, bUV context)
    {
        kUR writer = context.cURiFt();
        // The flag is true for exactly one element name and picks the alternate name in every
        // later ternary.
        bool useAltNames = elementName == YFP.O(-746333012);
        writer.jpiFv(elementName);
        // Only this element name gets an extra fixed attribute, written right after the element
        // opens so that it precedes all property output.
        if (elementName == YFP.O(-746333030))
        {
            writer.O(YFP.O(-746336452), YFP.O(-746336468));
        }

        object width = properties.N(YUu.d);
        if (width != null)
        {
            writer.a((!useAltNames) ? YFP.O(-745835794) : YFP.O(-746333065), (double)width);
        }

        object endCap = properties.N(YUu.t);
        if (endCap != null)
        {
            writer.L((!useAltNames) ? YFP.O(-746340418) : YFP.O(-746333061), fU4.b3((EndCap)endCap), YFP.O(-746005375));
        }

        object lineStyle = properties.N(YUu.c);
        if (lineStyle != null)
        {
            writer.L((!useAltNames) ? YFP.O(-746340448) : YFP.O(-746333079), fU4.c3((ShapeLineStyle)lineStyle), YFP.O(-746005323));
        }

        object switchValue = properties.N(YUu.n);
        if (switchValue != null)
        {
            // A true value writes one fixed string and false writes another; the third argument is
            // the same string as the false value.
            writer.L((!useAltNames) ? YFP.O(-745998266) : YFP.O(-746333096), ((bool)switchValue) ? YFP.O(-745883429) : YFP.O(-745970071), YFP.O(-745970071));
        }

        object paint = properties.N(YUu.u);
        if (paint != null)
        {
            // Paint is written by SUN.d straight to the context, so its output lands inside this
            // element and before the dash and join children.
            SUN.d((pUm)paint, context, useAltNames);
        }

        // Dash and join receive the context's format so that numeric values can be written
        // differently for cCb.h.
        WriteDash(properties, writer, useAltNames, context.cURiFB());
        WriteJoin(properties, writer, useAltNames, context.cURiFB());
        object startArrow = properties.N(YUu.m);
        if (startArrow != null)
        {
            WriteArrow((OUu)startArrow, writer, true, useAltNames);
        }

        object endArrow = properties.N(YUu.O);
        if (endArrow != null)
        {
            WriteArrow((OUu)endArrow, writer, false, useAltNames);
        }

        object items = properties.N(YUu.g);
        if (items != null)
        {
            kUN.d((og<QU4>)items, context);
        }

        // Closing with the same elementName pairs this call with the jpiFv above; any child helper
        // that throws leaves the element open.
        writer.jpiFc(elementName);
    }

    private static void WriteArrow(OUu arrow, kUR writer, bool isStart, bool useAltNames)
    {
        if (arrow == null)
        {
            return;
        }

        // The prefix fills the placeholder in the start or end template, so the two arrows get
        // distinct element names from one prefix.
        string prefix = useAltNames ? YFP.O(-745998043) : YFP.O(-745837186);
        string arrowElement = string.Format(isStart ? YFP.O(-746333127) : YFP.O(-746333105), prefix);
        writer.jpiFv(arrowElement);
        // Three attributes follow, taken from the arrow's T, Y and @e values, each converted by
        // its own fU4 method.
        writer.L(useAltNames ? YFP.O(-746333141) : YFP.O(-745881819), fU4.w3(arrow.T()), YFP.O(-745916025));
        writer.L((!useAltNames) ? YFP.O(-745835794) : YFP.O(-746333065), fU4.f3(arrow.Y()), YFP.O(-746003957));
        writer.L(useAltNames ? YFP.O(-746333158) : YFP.O(-746340413), fU4.a3(arrow.@e()), YFP.O(-746003957));
        writer.jpiFc(arrowElement);
    }

    private static void WriteDash(eUu properties, kUR writer, bool useAltNames, cCb format)
    {
        object value = properties.N(YUu.B);
        if (value == null)
        {
            return;
        }

        nUu dash = (nUu)value;
        // Only two dash kinds are supported, and each is cast to its concrete type; any other kind
        // throws instead of being skipped.
        switch (dash.nUuiFc())
        {
            case mUu.h:
                WriteCustomDash((BUu)(object)dash, writer, useAltNames, format);
                break;
            case mUu.X:
                {
                    MUu presetDash = (MUu)(object)dash;
                    WritePresetDash(presetDash, writer, useAltNames);
                    break;
                }

            default:
                throw new ArgumentException(YFP.O(-746333176));
        }
    }

    private static void WritePresetDash(MUu dash, kUR writer, bool useAltNames)
    {
        string elementName = (useAltNames ? YFP.O(-746332711) : YFP.O(-746332696));
        string attributeName = (useAltNames ? YFP.O(-746332748) : YFP.O(-746004502));
        // A preset dash is a single element carrying one attribute, which is the preset converted
        // by fU4.L3.
        writer.p(elementName, (object)attributeName, (object)fU4.L3(dash.m()));
    }

    private static void WriteCustomDash(BUu dash, kUR writer, bool useAltNames, cCb format)
    {
        // isAltFormat is true only for cCb.h and is passed to DU4.O for every stop value.
        bool isAltFormat = format == cCb.h;
        string elementName = (useAltNames ? YFP.O(-746332757) : YFP.O(-746332742));
        writer.jpiFv(elementName);
        // One child element is written per stop, in the order dash.v() yields them; with no stops
        // the wrapper element is written empty.
        foreach (bUu stop in dash.v())
        {
            writer.p((useAltNames ? YFP.O(-746332791) : YFP.O(-746332794)), (object)(useAltNames ? YFP.O(-746332802) : YFP.O(-745837210)), (object)DU4.O(stop.c(), isAltFormat), (object)(useAltNames ? YFP.O(-746332830) : YFP.O(-745971328)), (object)DU4.O(stop.t(), isAltFormat));
        }

        writer.jpiFc(elementName);
    }

    private static void WriteJoin(eUu properties, kUR writer, bool useAltNames, cCb format)
    {
        bool isAltFormat = format == cCb.h;
        object value = properties.N(YUu.b);
        if (value != null)
        {
            // Join values other than Bevel, Round and Miter fall through and write nothing.
            switch ((JoinStyle)value)
            {
                case JoinStyle.Bevel:
                    writer.jpiFB((useAltNames ? YFP.O(-746332859) : YFP.O(-746332841)));
                    break;
                case JoinStyle.Round:
                    writer.jpiFB((useAltNames ? YFP.O(-746332869) : YFP.O(-746332875)));
                    break;
                case JoinStyle.Miter:
                    if (useAltNames)
                    {
                        // Under alternate names the Miter value is formatted by DU4.g and ignores
                        // isAltFormat; the other branch uses DU4.O with it.
                        writer.p(YFP.O(-746332885), (object)YFP.O(-746332901), (object)DU4.g(properties.Q()));
                    }
                    else
                    {
                        writer.p(YFP.O(-746332919), (object)YFP.O(-746340391), (object)DU4.O(properties.Q(), isAltFormat));
                    }

                    break;
            }
        }
    }
}
