/*
 * Builds a property set for a shape from its style attributes and, when the set is non-empty,
 * hands it to the shape. d starts from a fresh mUy and replaces it with the zw.d<mUy> result for a
 * referenced shape type when one is found. It then loops while reader.I() returns true, offering
 * each attribute to the OCZ box readers and to five TryRead helpers, and dispatching the rest by
 * name. Several values are only kept in locals during the loop and combined by the Apply steps
 * after it, so the outcome does not depend on attribute order.
 */
using  System;
using  ZenbeMex;
using  sY;

internal static class AC7
{
    /// <summary>
    /// Order matters: ParseStyle writes into whatever set InheritShapeType returned, so attribute
    /// values are written after any inherited ones, and child elements are read only after the
    /// attribute loop.
    /// </summary>
    internal static void d(OCZ context, WCY shape)
    {
        mUy properties = new mUy();
        // The reassignment is required: when a shape type is found, InheritShapeType returns a
        // different object, and the fresh one created above is dropped.
        properties = AC7.InheritShapeType(context, shape, properties);
        AC7.ParseStyle(context, shape, properties);
        AC7.ReadChildElements(context);
        // The set is passed to shape.b only when EgiFI on it returns a positive number; otherwise
        // the shape keeps its prior state.
        if (properties.EgiFI() > 0)
            shape.b(properties);
    }

    private static mUy InheritShapeType(OCZ context, WCY shape, mUy properties)
    {
        // The set comes back unchanged unless MN.t accepts shape.b(); that same value is then the
        // key looked up in the context's table.
        if (!MN.t(shape.b()))
            return properties;
        WCY shapeType = context.TK().g(shape.b(), YFP.O(-746344655)) as WCY;
        // A found shape type whose B() is null contributes nothing; otherwise the zw.d<mUy> result
        // replaces the caller's set and the shape type is passed to shape.Y.
        if (shapeType != null && shapeType.B() != null)
        {
            properties = zw.d<mUy>(shapeType.B());
            shape.Y(shapeType);
        }
        return properties;
    }

    private static void ParseStyle(OCZ context, WCY shape, mUy properties)
    {
        bCZ reader = context.YK();
        // These locals carry attribute values out of the loop so the steps after it can combine
        // values that may arrive in any order.
        string strokedValue = null;
        string strokeReference = null;
        string startArrow = string.Empty;
        string endArrow = string.Empty;
        string fillReference = null;
        string fillType = null;
        ZenbeMex.Drawing.VerticalAlignment verticalAlignment = ZenbeMex.Drawing.VerticalAlignment.None;
        while (reader.I())
        {
            // Both flags are computed for every attribute, so the three OCZ readers run even for
            // names a TryRead helper claims. Because || short-circuits, the TryRead chain stops at
            // the first helper returning true, so the order Shadow, Position, Stroke, Fill, Line
            // decides which helper owns a name.
            bool isBoxProperty = OCZ.T3(reader, shape.l()) || OCZ.f3(reader, shape.z()) || OCZ.K3(reader, shape.x());
            bool isKnownProperty = AC7.TryReadShadowProperty(context, properties) || AC7.TryReadPositionProperty(context, properties, ref verticalAlignment) || AC7.TryReadStrokeProperty(context, properties, ref strokedValue, ref strokeReference) || AC7.TryReadFillProperty(context, properties, ref fillReference, ref fillType) || AC7.TryReadLineProperty(context, properties, ref startArrow, ref endArrow);
            // Only attributes claimed by neither the box readers nor any helper reach the name
            // dispatch below.
            if (!isBoxProperty && !isKnownProperty)
            {
                string value = reader.r();
                string name = reader.s();
                if (name == YFP.O(-746554888))
                {
                    // Only one exact value gives TextBoxWrapMode.None; every other value,
                    // including an unrecognised one, gives Square.
                    properties.m(133, value == YFP.O(-746092869) ? ZenbeMex.Drawing.TextBoxWrapMode.None : ZenbeMex.Drawing.TextBoxWrapMode.Square);
                }
                else if (name == YFP.O(-746339603))
                {
                    // The same attribute value is converted twice by different lCk methods and
                    // written under two keys, 4097 and 4098.
                    properties.m(4097, lCk.O3(value));
                    properties.m(4098, lCk.g3(value));
                }
                else if (name == YFP.O(-746554996) || name == YFP.O(-746553610))
                {
                    // Two attribute names share key 190; the value is true only for one exact
                    // string, and anything else writes false.
                    properties.m(190, value == YFP.O(-745846010));
                }
                else if (name == YFP.O(-745914948))
                {
                    AC7.ApplyClip(shape, value);
                }
                else if (name == YFP.O(-746575114))
                {
                    properties.m(954, value == YFP.O(-746380452));
                }
                else if (name == YFP.O(-745915286))
                {
                    // A value already present under key 385, from the inherited shape type or from
                    // the fill attribute handled by TryReadFillProperty, stops this attribute from
                    // writing it.
                    if (properties.n(385) == null)
                    {
                        properties.m(385, CCk.T3(value));
                        // True is also written under 443, which ApplyFill writes again after the
                        // loop whenever a fill type was read, so that later value is written last.
                        properties.m(443, true);
                    }
                }
                else if (name == YFP.O(-746553752))
                {
                    // This attribute and the next both write key 386 through different CCk
                    // conversions; whichever appears later in the input is written last.
                    properties.m(386, CCk.x(value));
                }
                else if (name == YFP.O(-746422486))
                {
                    properties.m(386, CCk.l(value));
                }
                else if (name == YFP.O(-746553448))
                {
                    properties.m(265, CCk.H(value));
                }
                else if (name == YFP.O(-746341885))
                {
                    properties.m(264, CCk.a(value));
                }
                else if (name == YFP.O(-746553537))
                {
                    AC7.ApplyToggleValue(context, properties, value);
                }
                else if (name == YFP.O(-746425263))
                {
                    // Only the three listed values set LayoutFlow.TopToBottom; any other value
                    // writes nothing for key 136.
                    if (value == YFP.O(-746487323) || value == YFP.O(-746487319) || value == YFP.O(-746092887))
                        properties.m(136, ZenbeMex.Drawing.LayoutFlow.TopToBottom);
                }
                else if (name == YFP.O(-746553778))
                {
                    ZenbeMex.Drawing.TextBoxAnchor anchor = lCk.e3(value);
                    properties.m(135, anchor);
                }
                else if (AC7.IsUnsupportedProperty(name))
                {
                    context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746092910));
                }
                else
                {
                    context.Y3(YFP.O(-746092910), reader.s());
                }
            }
        }
        // Each step below needs values that may arrive in any order. Vertical alignment depends on
        // key 914, the dash style on both stroke locals, and the distances on whether the stroked
        // value equals the string ApplyStrokedValue maps to false.
        AC7.ApplyVerticalAlignment(properties, verticalAlignment);
        AC7.ApplyStrokeDashAndCap(context, properties, strokeReference, strokedValue);
        AC7.ApplyDistances(properties, shape, strokedValue != YFP.O(-745916025));
        // When context.t3() is true, the inset keys 129 to 132 are written again after
        // ApplyDistances has written them.
        if (context.t3())
            AC7.ApplyTextBoxInsets(shape, properties);
        AC7.ApplyArrowSize(startArrow, properties, true);
        AC7.ApplyArrowSize(endArrow, properties, false);
        AC7.ApplyFill(context, properties, fillType, fillReference);
        // This runs last so it follows every earlier write of key 448 by a stroke attribute.
        AC7.ClearStrokeColorIfNotStroked(properties);
    }

    /// <summary>
    /// Matching names are ones ParseStyle reports as a formatting loss instead of converting; a
    /// name added here stops reaching context.Y3.
    /// </summary>
    private static bool IsUnsupportedProperty(string name)
    {
        return name == "x" || name == "y"
            || name == YFP.O(-745838628) || name == YFP.O(-746094327) || name == YFP.O(-746092843)
            || name == YFP.O(-746554902) || name == YFP.O(-746554940) || name == YFP.O(-746554954)
            || name == YFP.O(-746554976) || name == YFP.O(-746554990) || name == YFP.O(-746564347)
            || name == YFP.O(-745842273) || name == YFP.O(-746349244)
            || name == YFP.O(-746555013) || name == YFP.O(-746555054) || name == YFP.O(-746555063)
            || name == YFP.O(-746555104) || name == YFP.O(-746555105)
            || name == YFP.O(-746553620) || name == YFP.O(-746553638) || name == YFP.O(-746553680)
            || name == YFP.O(-746553682) || name == YFP.O(-745953757)
            || name == YFP.O(-746553724) || name == YFP.O(-746553742)
            || name == YFP.O(-746553812) || name == YFP.O(-746553854) || name == YFP.O(-746553376)
            || name == YFP.O(-746553402)
            || name == YFP.O(-746553436) || name == YFP.O(-746553430)
            || name == YFP.O(-746557640) || name == YFP.O(-745953424)
            || name == YFP.O(-746553464) || name == YFP.O(-746553480) || name == YFP.O(-746553496)
            || name == YFP.O(-746424956) || name == YFP.O(-746425001) || name == YFP.O(-746555279)
            || name == YFP.O(-746553512)
            || name == YFP.O(-745792709) || name == YFP.O(-746553528)
            || name == YFP.O(-746553560) || name == YFP.O(-746424917)
            || name == YFP.O(-746553575) || name == YFP.O(-746424986) || name == YFP.O(-746555264)
            || name == YFP.O(-746553590)
            || name == YFP.O(-746554139) || name == YFP.O(-746554160)
            || name == YFP.O(-746554173) || name == YFP.O(-746554178) || name == YFP.O(-746554199)
            || name == YFP.O(-746554236)
            || name == YFP.O(-746554249) || name == YFP.O(-746554257) || name == YFP.O(-746554297)
            || name == YFP.O(-746554305) || name == YFP.O(-746554345) || name == YFP.O(-746554353)
            || name == YFP.O(-746553881) || name == YFP.O(-746553889) || name == YFP.O(-746553929)
            || name == YFP.O(-746553937) || name == YFP.O(-746553983) || name == YFP.O(-746553989)
            || name == YFP.O(-746554019) || name == YFP.O(-746554057) || name == YFP.O(-746554071)
            || name == YFP.O(-746566397) || name == YFP.O(-746554109) || name == YFP.O(-746093825)
            || name == YFP.O(-746564865) || name == YFP.O(-746093845)
            || name == YFP.O(-746093881) || name == YFP.O(-746093901) || name == YFP.O(-746093905)
            || name == YFP.O(-746093925) || name == YFP.O(-746093961)
            || name == YFP.O(-745970125) || name == YFP.O(-745711412) || name == YFP.O(-745841262)
            || name == YFP.O(-745882745)
            || name == YFP.O(-746093981) || name == YFP.O(-746094012) || name == YFP.O(-746094019)
            || name == YFP.O(-746094058) || name == YFP.O(-746562915)
            || name == YFP.O(-746094065) || name == YFP.O(-746093596) || name == YFP.O(-746093615)
            || name == YFP.O(-746093618) || name == YFP.O(-746558983)
            || name == YFP.O(-746093637) || name == YFP.O(-745953725)
            || name == YFP.O(-746093680) || name == YFP.O(-746093683) || name == YFP.O(-746093702)
            || name == YFP.O(-746093737) || name == YFP.O(-746093769) || name == YFP.O(-746093801)
            || name == YFP.O(-746094345) || name == YFP.O(-746094377)
            || name == YFP.O(-746094409) || name == YFP.O(-746094442)
            || name == YFP.O(-746094475) || name == YFP.O(-746094505)
            || name == YFP.O(-746094543) || name == YFP.O(-746094572)
            || name == YFP.O(-746094577) || name == YFP.O(-746094100) || name == YFP.O(-746094143)
            || name == YFP.O(-746094170) || name == YFP.O(-746094181) || name == YFP.O(-746094216)
            || name == YFP.O(-746094243) || name == YFP.O(-746094287) || name == YFP.O(-746094315)
            || name == YFP.O(-746092874) || name == YFP.O(-745954456) || name == YFP.O(-745882753);
    }

    private static void ClearStrokeColorIfNotStroked(mUy properties)
    {
        object stroked = properties.n(508);
        // EgiFM(448) is called only when key 508 holds false; a missing 508 or a true value leaves
        // 448 alone.
        if (stroked != null && !(bool)stroked)
            properties.EgiFM(448);
    }

    /// <summary>
    /// Four names are claimed. The two arrow names are only stored, because their size is applied
    /// by ApplyArrowSize after the loop.
    /// </summary>
    private static bool TryReadLineProperty(OCZ context, mUy properties, ref string startArrow, ref string endArrow)
    {
        bCZ reader = context.YK();
        string value = reader.r();
        string name = reader.s();
        if (name == YFP.O(-746480467))
            lCk.E(context, value, properties, true);
        else if (name == YFP.O(-746480445))
            lCk.E(context, value, properties, false);
        else if (name == YFP.O(-746092943))
            startArrow = value;
        else if (name == YFP.O(-746092950))
            endArrow = value;
        else
            return false;
        return true;
    }

    private static bool TryReadFillProperty(OCZ context, mUy properties, ref string fillReference, ref string fillType)
    {
        bCZ reader = context.YK();
        string value = reader.r();
        string name = reader.s();
        if (name == YFP.O(-746092991))
        {
            // Unlike the later branch in ParseStyle, this writes key 385 without checking for an
            // existing value.
            properties.m(385, CCk.T3(value));
        }
        else if (name == YFP.O(-746093006))
        {
            properties.m(647, CCk.T3(value));
        }
        else if (name == YFP.O(-746093035))
        {
            fillReference = value;
        }
        else if (name == YFP.O(-745955640))
        {
            fillType = value;
            // The warning does not stop processing: the value stays in fillType, and ApplyFill
            // still uses it.
            if (value == YFP.O(-745952635))
                context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746092910), YFP.O(-746093042), value);
        }
        else
        {
            return false;
        }
        return true;
    }

    private static bool TryReadShadowProperty(OCZ context, mUy properties)
    {
        bCZ reader = context.YK();
        string value = reader.r();
        string name = reader.s();
        if (name == YFP.O(-746092546))
            properties.m(513, CCk.T3(value));
        else if (name == YFP.O(-745723789))
            AC7.ApplyShadowSetting(context, properties, reader.y(), value);
        else if (name == YFP.O(-746092567))
            properties.m(516, CCk.l(value));
        else if (name == YFP.O(-746092602))
            properties.m(517, HCk.v(value));
        else if (name == YFP.O(-746092612))
            properties.m(518, HCk.v(value));
        else
            return false;
        return true;
    }

    private static bool TryReadStrokeProperty(OCZ context, mUy properties, ref string strokedValue, ref string strokeReference)
    {
        bCZ reader = context.YK();
        string value = reader.r();
        string name = reader.s();
        if (name == YFP.O(-745953712))
            properties.m(459, HCk.v(value));
        else if (name == YFP.O(-746092630))
            properties.m(448, CCk.T3(value));
        else if (name == YFP.O(-745953307))
            properties.m(449, CCk.l(value));
        else if (name == YFP.O(-745955341))
            strokedValue = AC7.ApplyStrokedValue(properties, value);
        else if (name == YFP.O(-746092667))
            strokeReference = CCk.C(value);
        else
            return false;
        return true;
    }

    private static bool TryReadPositionProperty(OCZ context, mUy properties, ref ZenbeMex.Drawing.VerticalAlignment verticalAlignment)
    {
        bCZ reader = context.YK();
        string value = reader.r();
        string name = reader.s();
        if (name == YFP.O(-746092681))
        {
            AC7.ApplyHorizontalPosition(context, value, properties);
        }
        else if (name == YFP.O(-746092692))
        {
            AC7.ApplyHorizontalRelative(context, value, properties);
        }
        else if (name == YFP.O(-746092711))
        {
            // The alignment is only kept in the caller's local and EgiFM is called with 913 here;
            // ApplyVerticalAlignment decides after the loop, once key 914 may also be known.
            verticalAlignment = lCk.X3(value);
            properties.EgiFM(913);
        }
        else if (name == YFP.O(-746092748))
        {
            properties.m(914, lCk.V3(value));
        }
        else
        {
            return false;
        }
        return true;
    }

    private static void ApplyVerticalAlignment(mUy properties, ZenbeMex.Drawing.VerticalAlignment verticalAlignment)
    {
        object relativePosition = properties.n(914);
        // Key 913 is written unless 914 holds RelativeVerticalPosition.Line. With no alignment
        // attribute the local is still None, so None is written.
        if (relativePosition == null || (ZenbeMex.Drawing.RelativeVerticalPosition)relativePosition != ZenbeMex.Drawing.RelativeVerticalPosition.Line)
            properties.m(913, verticalAlignment);
    }

    private static void ApplyStrokeDashAndCap(OCZ context, mUy properties, string strokeReference, string strokedValue)
    {
        // The lookup runs with whatever strokeReference holds, including null, and a result that
        // is not a qCk leaves stroke null.
        qCk stroke = context.TK()[strokeReference, null, false, false] as qCk;
        ZenbeMex.Drawing.DashStyle dashStyle = lCk.P(strokedValue, stroke);
        // DashStyle.Solid is never written, so only a non-solid result from lCk.P reaches key 462.
        if (dashStyle != ZenbeMex.Drawing.DashStyle.Solid)
            properties.m(462, dashStyle);
        if (stroke != null)
        {
            // One exact value of stroke.b() gives EndCap.Round and returns early; any other value
            // MN.t accepts gives Flat, and otherwise key 471 is not written.
            if (stroke.b() == YFP.O(-745953994))
            {
                properties.m(471, ZenbeMex.Drawing.EndCap.Round);
                return;
            }
            if (MN.t(stroke.b()))
                properties.m(471, ZenbeMex.Drawing.EndCap.Flat);
        }
    }

    private static void ApplyTextBoxInsets(WCY shape, mUy properties)
    {
        ZC7 insets = shape.x();
        // Keys 129 to 132 receive Ru.S of the four shape.x() values, pairing b, n, m and B with
        // 129, 130, 131 and 132.
        properties.m(129, Ru.S(insets.b()));
        properties.m(131, Ru.S(insets.m()));
        properties.m(130, Ru.S(insets.n()));
        properties.m(132, Ru.S(insets.B()));
    }

    private static void ApplyToggleValue(OCZ context, mUy properties, string value)
    {
        // Each recognised value writes true under its own key, 317 or 318; any other value only
        // produces a formatting-loss warning naming it.
        if (value == YFP.O(-746092761))
            properties.m(317, true);
        else if (value == YFP.O(-746092777))
            properties.m(318, true);
        else
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746092910), YFP.O(-746092774), value);
    }

    private static string ApplyStrokedValue(mUy properties, string value)
    {
        // Two values map to false and true under key 508; any other value writes nothing but is
        // still returned to the caller.
        if (value == YFP.O(-745916025))
            properties.m(508, false);
        else if (value == YFP.O(-746003855))
            properties.m(508, true);
        return value;
    }

    private static void ApplyShadowSetting(OCZ context, mUy properties, string scope, string value)
    {
        // For the first scope, key 574 is written only for two exact values; two other scopes
        // warn, and any other scope is ignored.
        if (scope == YFP.O(-746555490))
        {
            if (value == YFP.O(-746486755))
                properties.m(574, true);
            else if (value == YFP.O(-745916085))
                properties.m(574, false);
            return;
        }
        if (scope == YFP.O(-745915622) || scope == YFP.O(-746093328))
            context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746092910));
    }

    private static void ReadChildElements(OCZ context)
    {
        bCZ reader = context.YK();
        // Iterates while reader.t returns true. Two groups of element names produce warnings of
        // different severity with the flag true, and every other element is passed to
        // reader.TUbiFb.
        while (reader.t(YFP.O(-746093317)))
        {
            string name = reader.s();
            if (name == YFP.O(-746429481))
                context.e3(ZenbeMex.WarningType.DataLoss, true, YFP.O(-746092910));
            else if (name == YFP.O(-746563756) || name == YFP.O(-746424884))
                context.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, YFP.O(-746092910));
            else
                reader.TUbiFb();
        }
    }

    private static void ApplyHorizontalRelative(OCZ context, string value, mUy properties)
    {
        // Any value other than the two listed warns, yet lCk.y3 still converts it and key 912 is
        // written anyway.
        if (value != YFP.O(-745938230) && value != YFP.O(-746005450))
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746092910), YFP.O(-746093348), value);
        properties.m(912, lCk.y3(value));
    }

    private static void ApplyHorizontalPosition(OCZ context, string value, mUy properties)
    {
        // The two listed values warn but, as in ApplyHorizontalRelative, are still converted and
        // written under key 911.
        if (value == YFP.O(-746575202) || value == YFP.O(-746093385))
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746092910), YFP.O(-746093407), value);
        properties.m(911, lCk.A3(value));
    }

    private static void ApplyClip(WCY shape, string value)
    {
        // The clip text is reduced to four space-separated numbers. Fewer than four parts (an
        // automatic or empty clip) leaves the clip unset.
        string[] parts = value.Replace(YFP.O(-745954898), string.Empty).Replace(YFP.O(-745831281), string.Empty).Replace(YFP.O(-745831305), string.Empty).Replace(',', ' ').Replace(YFP.O(-745917426), YFP.O(-745843992)).Trim(' ').Split(' ');
        // Parts beyond the fourth are ignored.
        if (parts.Length < 4)
            return;
        // The four parts are parsed by HCk.B and passed in order to shape.N, shape.e, shape.M and
        // shape.Y.
        shape.N(HCk.B(parts[0]));
        shape.e(HCk.B(parts[1]));
        shape.M(HCk.B(parts[2]));
        shape.Y(HCk.B(parts[3]));
    }

    private static void ApplyFill(OCZ context, Hw properties, string fillType, string fillReference)
    {
        // The lookup runs before fillType is checked, so it happens even when the method then
        // returns at once.
        kCk fill = context.TK()[fillReference, null, false, false] as kCk;
        if (fillType == null)
            return;
        // The same string that ApplyStrokedValue maps to false here sets key 443 to false and
        // stops.
        if (fillType == YFP.O(-745916025))
        {
            properties.m(443, false);
            return;
        }
        properties.m(443, true);
        properties.m(384, lCk.D(fillType, fill));
        // The detailed fill keys are written only for one specific fill type, and only when the
        // referenced kCk was found.
        if (fillType != YFP.O(-745952608) || fill == null)
            return;
        // Each optional fill value is written only when MN.t accepts it, so unset values leave
        // earlier writes such as the style's key 385 standing.
        if (MN.t(fill.M()))
            properties.m(385, CCk.T3(fill.M()));
        if (MN.t(fill.T()))
            properties.m(387, CCk.T3(fill.T()));
        if (MN.t(fill.K()))
            properties.m(386, CCk.l(fill.K()));
        if (MN.t(fill.I()))
            properties.m(388, CCk.l(fill.I()));
        if (MN.t(fill.g()))
            properties.m(397, CCk.w(fill.g()));
        if (MN.t(fill.e()))
            properties.m(398, CCk.w(fill.e()));
        // The CCk.Q result is divided by 10 before being written under key 395.
        if (MN.t(fill.N()))
            properties.m(395, CCk.Q(fill.N()) / 10);
        // Key 396 gets -1 or 100 for two specific values of fill.u(); any other value leaves it
        // unwritten.
        if (fill.u() == YFP.O(-746576608))
            properties.m(396, -1);
        if (fill.u() == YFP.O(-746351297))
            properties.m(396, 100);
    }

    private static void ApplyArrowSize(string value, Hw properties, bool isStart)
    {
        if (!MN.t(value))
            return;
        // The start and end arrows use separate key pairs, 464 and 466 or 465 and 468, so both can
        // be set from one shape.
        int size = HCk.d(value);
        int widthKey = isStart ? 466 : 468;
        int typeKey = isStart ? 464 : 465;
        // Only six sizes are mapped; any other number from HCk.d writes nothing. For example, 245
        // at the start arrow writes ArrowType.Open under 464 and ArrowWidth.Narrow under 466.
        switch (size)
        {
            case 140:
                properties.m(widthKey, ZenbeMex.Drawing.ArrowWidth.Narrow);
                break;
            case 210:
                properties.m(widthKey, ZenbeMex.Drawing.ArrowWidth.Medium);
                break;
            case 245:
                properties.m(typeKey, ZenbeMex.Drawing.ArrowType.Open);
                properties.m(widthKey, ZenbeMex.Drawing.ArrowWidth.Narrow);
                break;
            case 315:
                properties.m(typeKey, ZenbeMex.Drawing.ArrowType.Open);
                properties.m(widthKey, ZenbeMex.Drawing.ArrowWidth.Medium);
                break;
            case 350:
                properties.m(widthKey, ZenbeMex.Drawing.ArrowWidth.Wide);
                break;
            case 420:
                properties.m(typeKey, ZenbeMex.Drawing.ArrowType.Open);
                properties.m(widthKey, ZenbeMex.Drawing.ArrowWidth.Wide);
                break;
        }
    }

    private static void ApplyDistances(Hw properties, CCY shape, bool always)
    {
        xCY units = shape.l();
        ZC7 values = shape.x();
        EC7 distances = shape.z();
        // Each call pairs one side's unit, value and distance with three keys. For example,
        // units.n(), values.n() and distances.t().c() go to keys 4106, 901 and 130.
        AC7.ApplyDistance(units.n(), values.n(), distances.t().c(), properties, 4106, 901, 130, always);
        AC7.ApplyDistance(units.B(), values.B(), distances.t().t(), properties, 4108, 903, 132, always);
        AC7.ApplyDistance(units.b(), values.b(), distances.c().c(), properties, 4107, 900, 129, always);
        AC7.ApplyDistance(units.m(), values.m(), distances.c().t(), properties, 4109, 902, 131, always);
    }

    private static void ApplyDistance(lCY unit, double value, double distance, Hw properties, int unitKey, int distanceKey, int valueKey, bool always)
    {
        // The value and distance keys are always written; only the unit key depends on
        // HasExplicitValue.
        properties.m(valueKey, Ru.S(value));
        if (AC7.HasExplicitValue(unit, value, always))
            properties.m(unitKey, lCY.n(unit, value, true));
        properties.m(distanceKey, Ru.S(distance));
    }

    private static bool HasExplicitValue(lCY unit, double value, bool always)
    {
        // True when the unit is non-null with a nonzero O(), or when always is set; with always
        // false and no such unit, the result rests only on YJ.Y(value).
        if (unit != null && unit.O() != 0)
            return true;
        if (always)
            return true;
        if (!YJ.Y(value))
            return true;
        return false;
    }
}
