/*
 * Writes a keyed property object as an HTML div through the writer taken from the context, and
 * writes nothing when the object is null or reports zero entries. d opens the div, writes a
 * fragment taken from F() or else j(), and calls WriteProperties. WriteProperties collects each
 * key/value entry into a local and then emits the locals as attributes in a fixed order. When U()
 * is non-null, d first writes the properties of the object returned by zw.d, then passes U() to
 * kURiFo, and then writes the original's properties, inside an extra div when cURiFn() is true.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ZenbeMex.Rendering.Html;

internal static class UCk
{
    internal static void d(VCx layoutColumn, vUR context)
    {
        // A null object and one with no entries both produce no output, not even an empty div.
        if (layoutColumn == null || layoutColumn.EgiFI() == 0)
        {
            return;
        }

        kUb layoutColumn2 = layoutColumn;
        kUR writer = context.cURiFt();
        writer.jpiFv("<div>");

        if (layoutColumn2.U() != null)
        {
            // kUbiFv is called on the object returned by zw.d, not on layoutColumn2, and that
            // object's properties are written before the fragment.
            kUb clone = zw.d<kUb>(layoutColumn2);
            clone.kUbiFv();
            UCk.WriteProperties(clone, context);

            // F() is preferred and j() is used only when F() returns null; when both are null no
            // fragment is written. In this branch the same fragment is written twice, once after
            // each property set.
            sCF fragment = layoutColumn2.F() ?? layoutColumn2.j();
            if (fragment != null)
            {
                writer.kURiFZ(fragment, context.cURiFv());
            }

            writer.kURiFo(layoutColumn2.U(), "<div><div>", context.cURiFv());

            // The extra div depends on the same cURiFn() flag that WriteProperties uses to pick
            // OOXML-style names, and the closing call below tests it again, so the opening and
            // closing stay balanced.
            if (context.cURiFn())
            {
                writer.jpiFv("<div>");
            }
            UCk.WriteProperties(layoutColumn2, context);

            if (fragment != null)
            {
                writer.kURiFZ(fragment, context.cURiFv());
            }

            if (context.cURiFn())
            {
                writer.jpiFO();
            }
            writer.kURiFb3();
        }
        else
        {
            // Here the fragment is written before the properties, the reverse of the order used
            // for the copy above.
            sCF sourceFragment = layoutColumn2.F() ?? layoutColumn2.j();
            if (sourceFragment != null)
            {
                writer.kURiFZ(sourceFragment, context.cURiFv());
            }
            UCk.WriteProperties(layoutColumn2, context);
        }

        // Closes the div opened at the start, whichever branch ran.
        writer.jpiFO();
    }

    /// <summary>
    /// Reads every entry first and writes afterwards, so attributes come out in the fixed order
    /// below whatever order the entries are stored in.
    /// </summary>
    private static void WriteProperties(Hw properties, vUR context)
    {
        bool useOoxmlNames = context.cURiFn();
        // Logical side names apply only when OOXML names are used and the direction is
        // RightToLeft. With any other combination the border sides are written as left and right.
        bool useLogicalSides = useOoxmlNames && context.cURiFB() == cCb.RightToLeft;
        kUR writer = context.cURiFt();
        ZenbeMex.Tables.PreferredWidth preferredWidth = null;
        string left = null;
        string right = null;
        ZenbeMex.Border top = null;
        ZenbeMex.Border bottom = null;
        ZenbeMex.Border right2 = null;
        ZenbeMex.Border left2 = null;
        ZenbeMex.Border tl2tr = null;
        ZenbeMex.Border tr2bl = null;
        ZenbeMex.Border diagonalUp = null;
        ZenbeMex.Border diagonalDown = null;
        ZenbeMex.Shading backgroundShading = null;
        bool? noWrap = null;
        ZenbeMex.Tables.PreferredWidth top2 = null;
        ZenbeMex.Tables.PreferredWidth bottom2 = null;
        ZenbeMex.Tables.PreferredWidth right3 = null;
        ZenbeMex.Tables.PreferredWidth left3 = null;
        string style = null;
        bool? fitText = null;
        string verticalAlign = null;
        object columnSpan = null;
        object hideMark = null;
        object value;
        // A key that appears twice keeps its last value, and keys with no case, such as 10010, are
        // skipped. Each cast throws InvalidCastException if the value's runtime type differs from
        // the type the case expects.
        for (int i = 0; i < properties.EgiFI(); i++)
        {
            int key = properties.EgiFa(i);
            value = properties.EgiFf(i);
            switch (key)
            {
                case 3900:
                    columnSpan = (int)value;
                    break;
                case 3020:
                    preferredWidth = (ZenbeMex.Tables.PreferredWidth)value;
                    break;
                case 3040:
                    left = qCW.B((ZenbeMex.Tables.CellMerge)value);
                    break;
                case 3030:
                    right = qCW.B((ZenbeMex.Tables.CellMerge)value);
                    break;
                case 3110:
                    top = (ZenbeMex.Border)value;
                    break;
                case 3120:
                    left2 = (ZenbeMex.Border)value;
                    break;
                case 3130:
                    bottom = (ZenbeMex.Border)value;
                    break;
                case 3140:
                    right2 = (ZenbeMex.Border)value;
                    break;
                case 3150:
                    tl2tr = (ZenbeMex.Border)value;
                    break;
                case 3160:
                    tr2bl = (ZenbeMex.Border)value;
                    break;
                case 3200:
                    diagonalUp = (ZenbeMex.Border)value;
                    break;
                case 3210:
                    diagonalDown = (ZenbeMex.Border)value;
                    break;
                case 3170:
                    backgroundShading = (ZenbeMex.Shading)value;
                    break;
                case 3180:
                    // The stored flag is the inverse of the entry, so an entry of true gives
                    // noWrap false.
                    noWrap = !(bool)value;
                    break;
                case 3070:
                    top2 = ZenbeMex.Tables.PreferredWidth.B((int)value);
                    break;
                case 3090:
                    bottom2 = ZenbeMex.Tables.PreferredWidth.B((int)value);
                    break;
                case 3080:
                    right3 = ZenbeMex.Tables.PreferredWidth.B((int)value);
                    break;
                case 3100:
                    left3 = ZenbeMex.Tables.PreferredWidth.B((int)value);
                    break;
                case 3050:
                    style = JCb.q((ZenbeMex.TextOrientation)value, useOoxmlNames, context.cURiFB());
                    break;
                case 3190:
                    fitText = (bool?)value;
                    break;
                case 3060:
                    verticalAlign = qCW.m((ZenbeMex.Tables.CellVerticalAlignment)value);
                    break;
                case 3220:
                    // Only true is recorded; a false entry leaves hideMark null, the same as a
                    // missing key.
                    if ((bool)value)
                    {
                        hideMark = true;
                    }
                    break;
                case 10010:
                    break;
            }
        }

        writer.D("w", preferredWidth, useLogicalSides);
        // For example, columnSpan 3 with left null or any value other than "off" writes colspan 3,
        // while columnSpan 1 or a missing entry writes nothing.
        if (left != "off" && columnSpan != null && (int)columnSpan > 1)
        {
            writer.c("colspan", columnSpan);
        }

        string name = (useOoxmlNames ? "gridSpan" : "start");
        // The value "unmerged" goes to jpiFB with only the name. Any other value, null included,
        // goes to B together with the name.
        if (left == "unmerged")
        {
            writer.jpiFB(name);
        }
        else
        {
            writer.B(name, left);
        }

        string name2 = (useOoxmlNames ? "verticalMerge" : "rowSpan");
        if (right == "unmerged")
        {
            writer.jpiFB(name2);
        }
        else
        {
            writer.B(name2, right);
        }

        // The side names passed here come from useLogicalSides, so only the left and right borders
        // change name under right-to-left OOXML output.
        writer.y("border", "top", top, useLogicalSides ? "start" : "left", left2, "bottom", bottom, useLogicalSides ? "end" : "right", right2, "diagonal-down", diagonalUp, "diagonal-up", diagonalDown, "tl2br", tl2tr, "tr2bl", tr2bl);
        writer.kURiFP(backgroundShading);
        writer.c("no-wrap", noWrap);
        // The margins from keys 3070, 3090, 3080 and 3100 are passed in the order top, bottom,
        // right, left.
        writer.h("tcMar", top2, bottom2, right3, left3, useLogicalSides);
        writer.B((!useOoxmlNames) ? "class" : "style", style);
        writer.c("fit-text", fitText);
        writer.B("v-align", verticalAlign);
        // hideMark is written under its own "hide-mark" attribute name.
        writer.c("hide-mark", hideMark);
    }
}
