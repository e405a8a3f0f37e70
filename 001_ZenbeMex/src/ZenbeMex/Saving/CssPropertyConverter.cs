/*
 * Translates paragraph and run formatting property bags into entries on an MC3 style object. It
 * walks each bag by index and switches on the numeric property id. Most ids are written straight
 * away or kept in locals. A phase after the loop then combines kept values whose output depends on
 * several ids: indents with list membership, bold from four hints, and font size with
 * sub/superscript. writeDefaults and isExporting both relax the rule that default-looking values
 * are left out. The private helpers map border ids to sides, turn raw toggle values into
 * three-state hints and write line height.
 */
using System;
using ZenbeMex;
using ZenbeMex.Settings;
using ZenbeMex.Themes;


namespace ZenbeMex.Saving;


internal static class CssPropertyConverter
{
    /// <summary>
    /// Returns a new MC3 built only from properties. Margins collect in a PC4 during the loop and
    /// are resolved once at the end, because the indent flags and the bidi flag must be known
    /// first.
    /// </summary>
    internal static MC3 ConvertParagraphProperties(SUb properties, bool writeDefaults, bool isExporting)
    {
        MC3 style = new MC3();
        PC4 margins = new PC4();

        bool hasLeftIndent = false;
        bool hasRightIndent = false;
        bool hasFirstLineIndent = false;
        // A nonzero listId marks a list paragraph. After the loop, that makes any nonzero indent
        // count as set even if its id never came up in the loop.
        int listId = 0;

        // The bidi flag is read up front through B(1560) because both alignment and the final
        // margin resolution depend on it, wherever that id sits in the bag.
        bool isBidi = (bool)((Hw)properties).B(1560);

        for (int i = 0; i < properties.EgiFI(); i++)
        {
            int id = properties.EgiFa(i);
            object value = properties[id];
            switch (id)
            {
                case 1020:
                {
                    ParagraphAlignment alignment = (ParagraphAlignment)value;
                    // Left becomes Right for bidi paragraphs before the default check, so a bidi
                    // Left alignment is always written, even when writeDefaults is false.
                    if (alignment == ParagraphAlignment.Left && isBidi)
                        alignment = ParagraphAlignment.Right;

                    if (alignment != ParagraphAlignment.Left || writeDefaults)
                        style.v(YFP.O(-746425248), ZCe.K(alignment));
                    break;
                }
                case 1040:
                {
                    bool flag = (bool)value;
                    // A true value is always written; a false one is written only when
                    // writeDefaults is set. The next two cases follow the same rule.
                    if (flag || writeDefaults)
                        style.v(YFP.O(-746423091), flag ? YFP.O(-746486154) : YFP.O(-745969139));
                    break;
                }
                case 1050:
                {
                    bool flag = (bool)value;
                    if (flag || writeDefaults)
                        style.v(YFP.O(-745916153), flag ? YFP.O(-746486154) : YFP.O(-745969139));
                    break;
                }
                case 1060:
                {
                    bool flag = (bool)value;
                    if (flag || writeDefaults)
                        style.v(YFP.O(-746423083), flag ? YFP.O(-745914626) : YFP.O(-745969139));
                    break;
                }
                case 1120:
                {
                    listId = (int)value;
                    break;
                }
                case 1150:
                {
                    // Only the flag is recorded here; the indent amount is read after the loop
                    // through B(1150).
                    hasRightIndent = true;
                    break;
                }
                case 1160:
                {
                    hasLeftIndent = true;
                    break;
                }
                case 1170:
                {
                    hasFirstLineIndent = true;
                    break;
                }
                case 1650:
                {
                    AUa lineSpacing = (AUa)value;
                    switch (lineSpacing.m())
                    {
                        case LineSpacingRule.Multiple:
                        {
                            // A multiple of exactly 1 is skipped unless writeDefaults is set.
                            // SetLineHeight gets 0 points, so it writes no font size.
                            double multiple = Ru.l3(lineSpacing.B());
                            if (multiple != 1 || writeDefaults)
                                SetLineHeight(style, multiple, 0);
                            break;
                        }
                        case LineSpacingRule.AtLeast:
                        {
                            double atLeastPoint = Ru.a3(lineSpacing.B());
                            // AtLeast with 0 points is dropped, whereas Exactly below writes even
                            // a 0 value.
                            if (atLeastPoint != 0)
                                style.m(YFP.O(-745914604), atLeastPoint, (wC3)4);
                            break;
                        }
                        case LineSpacingRule.Exactly:
                        {
                            style.m(YFP.O(-745914604), Ru.a3(lineSpacing.B()), (wC3)4);
                            break;
                        }
                        default:
                            // Any other rule value throws, so every spacing rule that can occur
                            // must have a case here.
                            throw new InvalidOperationException(YFP.O(-746548142));
                    }
                    break;
                }
                case 1200:
                {
                    // These two margin values go into the PC4 through V and X and are written
                    // together with the indents when the margins are resolved.
                    margins.V(Ru.a3((int)value));
                    break;
                }
                case 1220:
                {
                    margins.X(Ru.a3((int)value));
                    break;
                }
                case 1350:
                case 1360:
                case 1370:
                case 1380:
                {
                    ZenbeMex.Border border = (ZenbeMex.Border)value;
                    // continue moves to the next property id, which here has the same effect as
                    // break: a border for which y() is true is not written.
                    if (border.y())
                        continue;

                    // GetBorderType maps the id to a side; only the four ids of this case reach it
                    // from here.
                    GCu.u(style, border, GetBorderType(id), true, false, isExporting, false);
                    break;
                }
                case 1460:
                {
                    ZenbeMex.Shading shading = (ZenbeMex.Shading)value;
                    // Shading for which M() is true is left out.
                    if (shading.M())
                        continue;

                    nCE.d(shading, style);
                    break;
                }
                case 1470:
                {
                    bool flag = (bool)value;
                    // Writes when the flag is false, or when writeDefaults is set. False gives 0
                    // and true gives 2 for both keys, so a true flag without writeDefaults writes
                    // nothing.
                    if (!flag || writeDefaults)
                    {
                        int amount = flag ? 2 : 0;
                        style.B(YFP.O(-746423245), amount);
                        style.B(YFP.O(-746422504), amount);
                    }
                    break;
                }
                case 1480:
                {
                    // When s3() is false the orientation is ignored entirely, even with
                    // writeDefaults.
                    if (!properties.s3())
                        continue;

                    string direction = SC3.X((TextOrientation)value);
                    if (direction != YFP.O(-746487311) || writeDefaults)
                        style.v(YFP.O(-746425263), direction);
                    break;
                }
                case 1280:
                {
                    OutlineLevel outlineLevel = (OutlineLevel)value;
                    // Written only when exporting and never for BodyText; the value is the enum's
                    // integer plus one.
                    if (isExporting && outlineLevel != OutlineLevel.BodyText)
                        style.B(YFP.O(-746429758), (int)outlineLevel + 1);
                    break;
                }
            }
        }

        // Indent amounts are read from B with the same ids as the cases above, so they are
        // available whether or not the flags were set; the flags only decide whether each one is
        // written.
        double leftIndent = Ru.a3((int)((Hw)properties).B(1160));
        double rightIndent = Ru.a3((int)((Hw)properties).B(1150));
        double firstLineIndent = Ru.a3((int)((Hw)properties).B(1170));

        // For a list paragraph, any nonzero indent counts as set. Example: with listId 3 and a
        // left indent that converts to 36, hasLeftIndent becomes true even if id 1160 was not
        // iterated.
        if (listId != 0)
        {
            if (leftIndent != 0)
                hasLeftIndent = true;
            if (rightIndent != 0)
                hasRightIndent = true;
            if (firstLineIndent != 0)
                hasFirstLineIndent = true;
        }

        // The first-line indent is its own entry, written only if it is set and either nonzero or
        // writeDefaults is true.
        if (hasFirstLineIndent && (firstLineIndent != 0 || writeDefaults))
            style.m(YFP.O(-746423231), firstLineIndent, (wC3)4);

        margins.F(leftIndent);
        margins.f(hasLeftIndent);
        margins.U(rightIndent);
        margins.L(hasRightIndent);

        // d resolves the collected margins and indents using the bidi flag. When A() is true the
        // four resulting values go to style.M in one call; otherwise N writes them into the style.
        PC4 resolvedMargins = margins.d(default(SC4), isBidi);
        if (resolvedMargins.A())
            style.M(resolvedMargins.M(), resolvedMargins.T(), resolvedMargins.K(), resolvedMargins.I());
        else
            resolvedMargins.N(style);

        return style;
    }

    /// <summary>
    /// Adds run formatting to an existing style, unlike the paragraph method, which creates one.
    /// Italic and ids 110, 120 and 130 are written during the loop. Bold, underline, size,
    /// position, font and colors wait until after it because each combines several ids.
    /// </summary>
    internal static void ConvertRunProperties(qCF properties, MC3 style, bool isExporting, hC4 knownCss,
        UUY externalStyles, Theme theme, bool disableIgnoringReversedTextDirection)
    {
        string fontName = null;

        bool hasSubSuperType = false;
        // subSuperType holds the bag's own value. hasSubSuperType records whether id 210 was
        // iterated, so the fallback lookup below is used only when it was not.
        hCF subSuperType = hCF.Baseline;

        // Every hint starts as qQ.t, which IsSpecified treats as unspecified, so an id absent from
        // the bag writes nothing.
        qQ boldHint = qQ.t;
        qQ italicHint = qQ.t;
        qQ alternateBoldHint = qQ.t;
        qQ alternateBoldHint2 = qQ.t;
        qQ alternateBoldHint3 = qQ.t;
        qQ underlineHint = qQ.t;
        qQ alternateUnderlineHint = qQ.t;

        Underline underline = Underline.None;

        bool hasUnderline = false;

        double fontSizePoint = 0;
        bool hasFontSize = false;

        double positionPoint = 0;
        bool hasPosition = false;

        ue foreColor = null;

        ue backColor = null;
        ZenbeMex.Shading shading = null;

        for (int i = 0; i < properties.EgiFI(); i++)
        {
            int id = properties.EgiFa(i);
            // Values here come from EgiFf by position, not from the indexer used in the paragraph
            // method.
            object value = properties.EgiFf(i);
            switch (id)
            {
                case 20:
                {
                    backColor = (ue)value;
                    break;
                }
                case 60:
                {
                    boldHint = GetHint(value, properties, id, isExporting);
                    break;
                }
                case 70:
                {
                    italicHint = GetHint(value, properties, id, isExporting);
                    if (IsSpecified(italicHint))
                        style.v(YFP.O(-745914376), IsOn(italicHint) ? YFP.O(-745837728) : YFP.O(-745914855));
                    break;
                }
                case 80:
                {
                    underlineHint = GetHint(value, properties, id, isExporting);
                    break;
                }
                case 90:
                {
                    alternateBoldHint = GetHint(value, properties, id, isExporting);
                    break;
                }
                case 110:
                {
                    qQ hint = GetHint(value, properties, id, isExporting);
                    if (IsSpecified(hint))
                        style.v(YFP.O(-746424732), IsOn(hint) ? YFP.O(-746486198) : YFP.O(-745914855));
                    break;
                }
                case 120:
                {
                    qQ hint = GetHint(value, properties, id, isExporting);
                    if (IsSpecified(hint))
                        style.v(YFP.O(-746423266), IsOn(hint) ? YFP.O(-746039762) : YFP.O(-745916025));
                    break;
                }
                case 130:
                {
                    // Only an on hint writes; an off or unspecified one adds nothing.
                    if (IsOn(GetHint(value, properties, id, isExporting)))
                        style.v(YFP.O(-746426638), YFP.O(-745916025));
                    break;
                }
                case 140:
                {
                    underline = (Underline) value;
                    hasUnderline = true;
                    break;
                }
                case 150:
                {
                    double pointValue = Ru.a3((int)value);
                    // A zero value is dropped unless exporting.
                    if (pointValue != 0 || isExporting)
                        style.m(YFP.O(-745915226), pointValue, (wC3)4);
                    break;
                }
                case 160:
                {
                    foreColor = (ue)value;
                    break;
                }
                case 170:
                {
                    alternateBoldHint2 = GetHint(value, properties, id, isExporting);
                    break;
                }
                case 180:
                {
                    alternateBoldHint3 = GetHint(value, properties, id, isExporting);
                    break;
                }
                case 190:
                {
                    fontSizePoint = Ru.i3((int)value);
                    hasFontSize = true;
                    break;
                }
                case 200:
                {
                    positionPoint = Ru.i3((int)value);
                    hasPosition = true;
                    break;
                }
                case 210:
                {
                    subSuperType = (hCF) value;
                    hasSubSuperType = true;
                    break;
                }
                case 230:
                {
                    fontName = NX.b(value, theme);
                    break;
                }
                case 300:
                {
                    alternateUnderlineHint = GetHint(value, properties, id, isExporting);
                    break;
                }
                case 360:
                {
                    ZenbeMex.Border border = (ZenbeMex.Border)value;
                    if (border.y())
                        continue;

                    GCu.e(style, border, disableIgnoringReversedTextDirection);
                    break;
                }
                case 370:
                {
                    shading = (ZenbeMex.Shading)value;
                    break;
                }
            }
        }

        bool isSuperOrSub = false;
        if (hasFontSize)
        {
            // The sub/superscript state comes from id 210 if it was iterated, otherwise from
            // B(210) on the bag.
            isSuperOrSub = hasSubSuperType
                ? subSuperType != hCF.Baseline
                : (hCF)((Hw)properties).B(210) != hCF.Baseline;

            if (isSuperOrSub)
            {
                // Scaled to two thirds; for example, 12 points becomes 8.
                fontSizePoint *= 0.6666666666666666;
            }

            style.m(YFP.O(-745915983), fontSizePoint, (wC3)4);
        }

        // The four bold-related hints combine. If any one is on, the weight is bold and boldHint
        // is set to qQ.c so the font lookup below sees bold. If some are specified but none is on,
        // the other weight value is written.
        if (IsSpecified(boldHint) || IsSpecified(alternateBoldHint) || IsSpecified(alternateBoldHint2) || IsSpecified(alternateBoldHint3))
        {
            string fontWeight = YFP.O(-745914855);
            if (IsOn(boldHint) || IsOn(alternateBoldHint) || IsOn(alternateBoldHint2) || IsOn(alternateBoldHint3))
            {
                boldHint = qQ.c;

                fontWeight = YFP.O(-745837651);
            }

            style.v(YFP.O(-745914391), fontWeight);
        }

        if (fontName != null)
        {
            // Must run after the bold merge, because knownCss.b takes the effective bold and
            // italic state along with the font name.
            style.e(knownCss.b(fontName, IsOn(boldHint), IsOn(italicHint)));
        }

        // An underline entry is considered when either hint is specified or id 140 appeared. If
        // nothing was added, VU9.t is added only when exporting, and an empty list writes nothing.
        // For example, Underline.None with an off hint and no export writes no entry.
        bool isUnderline = IsSpecified(underlineHint) || IsSpecified(alternateUnderlineHint);
        if (hasUnderline || isUnderline)
        {
            PC3 valueList = new PC3();

            if (isUnderline)
            {
                if (IsOn(underlineHint) || IsOn(alternateUnderlineHint))
                    valueList.u(VU9.j);
            }

            if (underline != Underline.None)
                valueList.u(VU9.X);

            if (valueList.n() == 0 && isExporting)
                valueList.u(VU9.t);

            if (valueList.n() != 0)
                style.X(valueList);
        }

        // An explicit position takes precedence over the sub/superscript values; a zero position
        // is written only when exporting.
        if (hasPosition)
        {
            if (positionPoint != 0 || isExporting)
                style.m(YFP.O(-746423285), positionPoint, (wC3)4);
        }
        else if (hasSubSuperType)
        {
            if (subSuperType == hCF.Subscript)
                style.v(YFP.O(-746423285), YFP.O(-746382115));
            else if (subSuperType == hCF.Superscript)
                style.v(YFP.O(-746423285), YFP.O(-746382103));
            else if (isExporting)
                style.v(YFP.O(-746423285), YFP.O(-745723293));
        }

        if (foreColor != null)
        {
            // The color goes through externalStyles.n first; SetForeColor then drops ue.m unless
            // exporting.
            SetForeColor(style, externalStyles.n(foreColor), isExporting);
        }

        // A back color takes precedence over shading: shading applies only when backColor is null
        // or its vr() is true. A back color equal to ue.aK, when not exporting, writes nothing and
        // also blocks the shading.
        if (backColor != null && !backColor.vr())
        {
            if (backColor != ue.aK || isExporting)
                style.O(YFP.O(-745915286), backColor);
        }
        else if (shading != null && !shading.M())
            nCE.d(shading, style);
    }

    private static BorderType GetBorderType(int propId)
    {
        switch (propId)
        {
            case 1350:
                return BorderType.Top;
            case 1380:
                return BorderType.Right;
            case 1370:
                return BorderType.Bottom;
            case 1360:
                return BorderType.Left;
            default:
                // Only the four border ids have a side.
                throw new InvalidOperationException(YFP.O(-745976510));
        }
    }

    private static void SetForeColor(MC3 style, ue color, bool isExporting)
    {
        if (color != ue.m || isExporting)
            style.O(YFP.O(-745882741), color);
    }

    /// <summary>
    /// Turns a raw value into one of three hints: qQ.t is unspecified, qQ.c is on, and qQ.n is
    /// specified but not on. Values are compared by reference with aw.c, aw.n and aw.v. aw.c gives
    /// qQ.c. Any other value gives qQ.t, or qQ.n when exporting. aw.n gives qQ.c when properties is
    /// null, or when its PViFv lookup for id returns null or aw.v; otherwise it gives qQ.n.
    /// </summary>
    private static qQ GetHint(object value, PV properties, int id, bool isExporting)
    {
        bool isTrue = value == (object)aw.c;
        bool isFalse = value == (object)aw.n;

        if (!(isTrue || isFalse || isExporting))
            return qQ.t;

        bool isValid = isTrue;
        if (isFalse)
        {
            if (properties == null)
            {
                isValid = true;
            }
            else
            {
                object hintValue = properties.PViFv(id);
                isValid = hintValue == null || (object) hintValue == (object) aw.v;
            }
        }

        if (!isValid)
            return qQ.n;

        return qQ.c;
    }


    private static bool IsSpecified(qQ hint)
    {
        return hint != qQ.t;
    }

    private static bool IsOn(qQ hint)
    {
        return hint == qQ.c;
    }

    /// <summary>
    /// Rounds the multiple to a whole percent. 1.15 gives 115 and is written as a number through
    /// style.b, while anything that rounds to 100, such as 1.004, is written as a fixed string
    /// instead. A nonzero lineSpacingPoint also writes the same key that ConvertRunProperties uses
    /// for font size.
    /// </summary>
    private static void SetLineHeight(MC3 style, double lineSpacingMultiple, double lineSpacingPoint)
    {
        double newLineHeightPercent = Math.Round(lineSpacingMultiple * 100);

        if (newLineHeightPercent == 100)
        {
            style.v(YFP.O(-745914604), YFP.O(-745914855));
        }
        else
        {
            style.b(YFP.O(-745914604), newLineHeightPercent);
        }

        if (lineSpacingPoint != 0)
        {
            style.m(YFP.O(-745915983), lineSpacingPoint, (wC3)4);
        }
    }
}
