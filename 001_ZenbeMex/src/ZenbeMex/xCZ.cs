/*
 * Reads the current element's attributes from an OCZ reader into a new qCF property set and
 * applies that set to an hCY style. v goes through the attributes one at a time.
 * TryReadCommonAttribute gets the first chance at each one. Names it declines go to a switch,
 * which either writes a numbered key, keeps the raw text in a local, or reports a warning through
 * the reader. The kept locals are only combined after the loop ends, so their attributes may
 * arrive in any order. A single wUy layout is created on first need by the rotation and
 * modern-mode helpers and stored under key 780. d applies the result only when EgiFI returns more
 * than zero.
 */
using System;
namespace ZenbeMex
{
    internal static class xCZ
    {
        /// <summary>
        /// Builds the properties with v, hands them to j on style.b() when b() is not null, and
        /// then to style.m. Nothing is applied when EgiFI is zero or less.
        /// </summary>
        internal static void d(OCZ reader, hCY style)
        {
            qCF properties = xCZ.v(reader, style);
            if (properties.EgiFI() > 0)
            {
                if (style.b() != null)
                {
                    style.b().j(properties);
                }
                style.m(properties);
            }
        }

        /// <summary>
        /// Looks up the no-ps2-start-bold attribute by name before the loop, with a fallback, so
        /// the unit is already known when no-kerning-graph is reached, wherever that attribute
        /// stands.
        /// </summary>
        internal static qCF v(OCZ reader, hCY style)
        {
            string name, value;
            qCF properties;
            bCZ attributes = reader.YK();
            properties = new qCF();
            wUy layout;
            string unitName = attributes.O("no-ps2-start-bold", "\u0002");
            // A name ending in this marker character is treated like a missing attribute and gets
            // the same fallback.
            if (unitName.EndsWith("\u31cd", StringComparison.Ordinal))
            {
                unitName = "\u0002";
            }

            string primaryName, primarySuffix, secondaryName, secondarySuffix, tertiaryName, tertiarySuffix, placement, compositeValue, compositeAuthor, compositeExtra;
            int unit = HCk.t(unitName);
            primaryName = string.Empty;
            primarySuffix = string.Empty;
            secondaryName = string.Empty;
            secondarySuffix = string.Empty;
            tertiaryName = string.Empty;
            tertiarySuffix = string.Empty;
            placement = string.Empty;
            compositeValue = string.Empty;
            compositeAuthor = string.Empty;
            compositeExtra = string.Empty;
            layout = null;
            attributes.K();
            // Each pass reads the current value with r. The name is read with s only when the
            // common handler declines the attribute.
            while (attributes.I())
            {
                value = attributes.r();
                // Attributes claimed here never reach the switch below, even if the switch also
                // lists their names.
                if (!TryReadCommonAttribute(reader, style, properties, value))
                {
                    name = attributes.s();
                    switch (name)
                    {
                        case "\u377b":
                            ApplyHyphenation(reader.eK().O3(), style, value);
                            break;
                        case "header-margin":
                            ApplyPosition(reader, value, properties, style);
                            break;
                        case "noNs":
                            properties.m(160, CCk.T3(value));
                            break;
                        case "autoupdate-tc":
                            if (value == "on")
                            {
                                properties.m(90, aw.c);
                            }
                            break;
                        case "align-paragraphs-legacy":
                            ApplyLayoutMode(value, properties);
                            break;
                        case "text-effect-sparkle-text":
                            ApplyEndValue(reader, value, properties);
                            break;
                        case "no-kerning-graph":
                            ApplyNumberValue(value, properties, unit);
                            break;
                        case "adjustUi":
                            // These six cases only store text. SetCombinedValue pairs them after
                            // the loop, so a suffix may appear before its name.
                            primaryName = value;
                            break;
                        case "caps-all":
                            primarySuffix = value;
                            break;
                        case "space-footnote":
                            secondaryName = value;
                            break;
                        case "name-for-search":
                            secondarySuffix = value;
                            break;
                        case "layout-raw-table":
                            tertiaryName = value;
                            break;
                        case "allow-hyphenation":
                            tertiarySuffix = value;
                            break;
                        case "backward-compact":
                            // The current value at key 370 is cast to Shading and passed to CCk.B3
                            // together with the new text.
                            properties.m(370, CCk.B3(value, (ZenbeMex.Shading)properties[370]));
                            break;
                        case "protect-spacing":
                            // off gives level 0. Any other text is parsed by HCk.d.
                            int level = value == "off" ? 0 : HCk.d(value);
                            properties.m(150, (object)level);
                            break;
                        case "default":
                            if (value == "on0")
                            {
                                properties.m(130, aw.c);
                            }
                            else if (value == "on")
                            {
                                properties.m(130, aw.v);
                            }
                            break;
                        case "name-in-balloon":
                            if (value == "on")
                            {
                                properties.m(310, (object)ZenbeMex.TextEffect.BlinkingBackground);
                            }
                            break;
                        case "twips-picts":
                            // The marker character is removed before bu.q converts the text.
                            properties.m(290, (object)bu.q(value.Replace("\u31cd", string.Empty)));
                            break;
                        case "table-frame":
                            if (value != "on0")
                            {
                                properties.m(100, aw.c);
                            }
                            break;
                        case "balloons-comic-rotate":
                            // An unexpected placement is warned about but still kept, because
                            // SetCompositeValue uses it after the loop.
                            placement = CheckPlacement(reader, value);
                            break;
                        case "single-paused-notes":
                            compositeValue = value;
                            break;
                        case "l-paper-window-size26":
                            compositeExtra = value;
                            break;
                        case "layout-wp-inc-author":
                            compositeAuthor = value;
                            break;
                        case "text-effect-balloons":
                            if (value != "on0")
                            {
                                properties.m(450, CCk.T3(value));
                            }
                            break;
                        case "autoupdate-fields-c":
                            // Both layout helpers take and return the same local, so one wUy
                            // instance collects the modern and rotation flags.
                            layout = ApplyModernMode(reader, layout);
                            break;
                        case "l-paper-sdoc-rotation":
                            layout = ApplyRotation(reader, style, value, layout);
                            break;
                        case "suppress-spbf-before-hr":
                            style.T(value == "on");
                            break;
                        case "break-column":
                            if (value == "on")
                            {
                                properties.m(220, (object)3);
                            }
                            break;
                        // These recognised names are not converted. Each one only raises a
                        // MajorFormattingLoss warning.
                        case "\u377d":
                        case "header-column":
                        case "page-spacing":
                        case "x-footnote-sep":
                        case "break-table":
                        case "autohyphenate":
                        case "dialog-line-spacing-hint":
                        case "align-paragraphs-justify":
                        case "align-paragraphs-center":
                        case "decimal-symbol-hmm-colon":
                        case "text-effect-animated-red":
                        case "available-char-wid-compat":
                        case "available-space-width-zero":
                        case "text-column-end":
                        case "footnote-sep-hack":
                        case "rule-bold-margins":
                        case "text-effect-neon":
                        case "reset-font-format":
                        case "floating-ff":
                        case "space-table":
                        case "text-effect-marching":
                        case "align-paragraphs-left":
                        case "dialog-line-num-alon":
                        case "layout-comic-rotate":
                        case "text-effect-ants-blue":
                        case "trailing-longdash-rm":
                        case "dialog-kerning-cond-r":
                        case "rsid-active-compat-w2k3":
                        case "modern-codepage-conversion":
                        case "trim-table-trail-space":
                        case "headers-footers-allow-master-doc":
                        case "footnote-sep-allow-footer-secti":
                        case "line-wrap-like-word-97":
                        case "line-wrap-like-word-2003":
                        case "line-wrap-like-word-200":
                        case "footnote-keep-separator":
                        case "footnote-sep-at-beginning-of-page":
                        case "dosUrl":
                        case "patternClearWhite":
                        case "otherBlackCellPercent":
                        case "ignoreVmlTextBoundsEx":
                        case "backwardCompatFootnoteSeparator":
                            reader.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, "\u0015");
                            break;
                        default:
                            // Names no case knows are passed to Y3 along with the attribute name.
                            reader.Y3("\u0015", attributes.s());
                            break;
                    }
                }
            }

            // Key 780 is set only if a rotation or modern-mode attribute created the layout.
            if (layout != null)
            {
                properties.m(780, layout);
            }

            // Each pair is written only if its first part passes MN.t.
            SetCombinedValue(properties, 380, primaryName, primarySuffix);
            SetCombinedValue(properties, 390, secondaryName, secondarySuffix);
            SetCombinedValue(properties, 340, tertiaryName, tertiarySuffix);
            SetCompositeValue(properties, compositeValue, placement, compositeAuthor, compositeExtra);
            return properties;
        }

        private static string CheckPlacement(OCZ reader, string value)
        {
            // Only page and paragraph pass without a warning. The value is returned unchanged
            // either way.
            if (value != "page" && value != "paragraph")
            {
                reader.u3(ZenbeMex.WarningType.MajorFormattingLoss, "\u0015", "balloons-comic-rotate", value);
            }
            return value;
        }

        private static void SetCombinedValue(qCF properties, int key, string first, string second)
        {
            // Nothing is written unless first passes MN.t. If second also passes, the two are
            // joined with a dot before lCk.vK converts them; for example, first 3 and second 1
            // give "3.1". Otherwise first is used alone.
            if (!MN.t(first))
            {
                return;
            }
            int combined = lCk.vK(MN.t(second) ? string.Format("{0}.{1}", (object)first, (object)second) : first);
            properties.m(key, (object)combined);
        }

        private static void SetCompositeValue(qCF properties, string value, string placement, string author, string extra)
        {
            // Key 140 is written when the value passes MN.t, when the author is on0, or when the
            // placement is paragraph. All four strings go to lCk.E3 even if some are empty.
            if (MN.t(value) || author == "on0" || placement == "paragraph")
            {
                properties.m(140, (object)lCk.E3(value, placement, author, extra));
            }
        }

        private static wUy ApplyRotation(OCZ reader, hCY style, string value, wUy layout)
        {
            // The C# remainder keeps the sign of bu.W's result, so IsRotatedAngle also covers
            // negative angles. For example, 450 gives 90, which counts as rotated, so the layout
            // is created if needed and flagged.
            if (IsRotatedAngle(bu.W(value) % 360))
            {
                if (layout == null)
                {
                    layout = CreateLayout(reader);
                }
                layout.u(true);
            }
            // When no layout exists at this point, the current value is reread from reader.YK()
            // and sent to style.Y through lCk.K3.
            if (layout == null)
            {
                style.Y(lCk.K3(reader.YK().r()));
            }
            return layout;
        }

        /// <summary>
        /// Accepts 45 up to but not including 180, and -315 up to but not including -180. So 90 and
        /// -270 count as rotated, while 0, 180 and -90 do not.
        /// </summary>
        private static bool IsRotatedAngle(int angle)
        {
            if (angle >= 45 && angle < 180)
            {
                return true;
            }
            if (angle >= -315 && angle < -180)
            {
                return true;
            }
            return false;
        }

        private static wUy ApplyModernMode(OCZ reader, wUy layout)
        {
            // The value is reread from reader.YK() rather than passed in. Only the exact text
            // modern creates or flags the layout.
            if (reader.YK().r() == "modern")
            {
                if (layout == null)
                {
                    layout = CreateLayout(reader);
                }
                layout.e(true);
            }
            return layout;
        }

        /// <summary>
        /// Returns true for every name it lists, even when a mapped value fails MN.t and nothing is
        /// set. Those names therefore never fall through to v's switch. It returns false for all
        /// other names.
        /// </summary>
        private static bool TryReadCommonAttribute(OCZ reader, hCY style, qCF properties, string value)
        {
            string name = reader.YK().s();
            switch (name)
            {
                case "align-tab-stops":
                    // The value is looked up in the reader's Nr map through HE.d. Only a result
                    // that passes MN.t is applied.
                    string mappedName = HE.d<string, string>(reader.Nr(), value);
                    if (MN.t(mappedName))
                    {
                        properties.YK(mappedName);
                        // TK is given what OK returns right after YK sets the name. use-fe-layout
                        // repeats this same pair of calls.
                        properties.TK(properties.OK());
                    }
                    return true;
                case "align-borders-and-edges":
                    string mappedBorder = HE.d<string, string>(reader.Nr(), value);
                    if (MN.t(mappedBorder))
                    {
                        properties.KK(mappedBorder);
                    }
                    return true;
                case "use-old-font-info":
                    string mappedFont = HE.d<string, string>(reader.Nr(), value);
                    if (MN.t(mappedFont))
                    {
                        properties.MK(mappedFont);
                    }
                    return true;
                case "use-fe-layout":
                    // Single quotes are trimmed from both ends, and the text is then used directly
                    // without the Nr lookup.
                    value = value.Trim(new char[]
                    {
                        '\''
                    });

                    if (MN.t(value))
                    {
                        properties.YK(value);
                        properties.TK(properties.OK());
                    }
                    return true;
                case "no-ps2-start-bold":
                    // HCk.O receives the style as well as the properties, and writes to key 190
                    // here and key 350 below.
                    HCk.O(value, style, properties, 190);
                    return true;
                case "show-insertion-in-use":
                    HCk.O(value, style, properties, 350);
                    return true;
                case "reverse-hpw-f":
                    properties.m(60, CCk.g3(reader, value));
                    return true;
                case "swap-borders-facing-pgs":
                    reader.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, "\u0015");
                    return true;
                case "font-other-author-mac":
                    properties.m(250, CCk.g3(reader, value));
                    return true;
                case "reservelfb":
                    // all is warned about, but it is still converted by CCk.u3 and stored.
                    if (value == "all")
                    {
                        reader.u3(ZenbeMex.WarningType.MajorFormattingLoss, "\u0015", "baseline-alignment-value-all", value);
                    }

                    properties.m(70, CCk.u3(value));
                    return true;
                case "squiggle-not-special":
                    reader.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, "\u0015");
                    return true;
                case "allow-user-preference":
                    properties.m(260, CCk.u3(value));
                    return true;
                case "upr-y-creator":
                    // API and UI set different keys. Any other value sets neither.
                    if (value == "API")
                    {
                        properties.m(180, aw.c);
                    }
                    else if (value == "UI")
                    {
                        properties.m(170, aw.c);
                    }
                    return true;
                case "no-leadingcap":
                    if (value == "off")
                    {
                        properties.m(110, aw.c);
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Key 210 is set only when CCk.J gives a result that passes MN.t. Key 200 is always set,
        /// using the unit chosen at the start of v.
        /// </summary>
        private static void ApplyNumberValue(string value, qCF properties, int unit)
        {
            if (MN.t(CCk.J(value)))
            {
                properties.m(210, (object)lCk.o3(value));
            }
            properties.m(200, (object)CCk.N3(value, unit));
        }

        private static void ApplyEndValue(OCZ reader, string value, qCF properties)
        {
            // end sets key 80 only when EgiFL for keys 80 and 300 returns false. on0 writes aw.v
            // to both keys. Any other value is reported along with the current value.
            if (value == "end")
            {
                if (!properties.EgiFL(new int[] { 80, 300 }))
                {
                    properties.m(80, aw.c);
                }
            }
            else if (value == "on0")
            {
                properties.m(80, aw.v);
                properties.m(300, aw.v);
            }
            else
            {
                reader.u3(ZenbeMex.WarningType.MajorFormattingLoss, "\u0015", "mailmerge-display-value", reader.YK().r());
            }
        }

        /// <summary>
        /// custom and line write opposite aw values to keys 80 and 300. Other values change
        /// nothing. Because ApplyEndValue writes the same keys, a later on0 for
        /// text-effect-sparkle-text overwrites these.
        /// </summary>
        private static void ApplyLayoutMode(string value, qCF properties)
        {
            if (value == "custom")
            {
                properties.m(80, aw.v);
                properties.m(300, aw.c);
                return;
            }
            else
            {
                if (!(value == "line"))
                {
                    return;
                }
            }
            properties.m(80, aw.c);
            properties.m(300, aw.v);
        }

        private static void ApplyPosition(OCZ reader, string value, qCF properties, hCY style)
        {
            // above sets key 120. both and below are reported as formatting loss. on0 writes aw.v
            // only when HasInheritedFlag finds a parent holding key 120. Other values do nothing.
            if (value == "above")
            {
                properties.m(120, aw.c);
            }
            else if (value == "both" || value == "below")
            {
                reader.u3(ZenbeMex.WarningType.MajorFormattingLoss, "\u0015", "hyphenate-after-line-remains", reader.YK().r());
            }
            else if (value == "on0")
            {
                if (HasInheritedFlag(reader, style))
                {
                    properties.m(120, aw.v);
                }
            }
        }

        private static bool HasInheritedFlag(OCZ reader, hCY style)
        {
            // Each step looks up the style named by the current DCk's b() through reader.TK().g,
            // using the current n(). It returns false on an empty name or a failed lookup, and
            // true as soon as a parent's b() answers EgiFA(120).
            hCY current = style;
            hCY parent;
            for (; current != null; current = parent)
            {
                if (string.IsNullOrEmpty(((DCk)current).b()))
                {
                    return false;
                }

                parent = reader.TK().g(((DCk)current).b(), current.n()) as hCY;
                if (parent == null)
                {
                    return false;
                }
                if (parent.b() != null && parent.b().EgiFA(120))
                {
                    return true;
                }
            }
            return false;
        }

        private static void ApplyHyphenation(ACb settings, hCY style, string value)
        {
            // The AutoHyphenation setting on the settings object is changed only for a style named
            // hyphenation-zone whose c() is null. Key 1410 on style.O() is set to the opposite of
            // enabled, but only when it holds no value yet.
            bool enabled = value == "on";
            if (style.n() == "hyphenation-zone" && style.c() == null)
            {
                settings.l.AutoHyphenation = enabled;
            }
            if (style.O().n(1410) == null)
            {
                style.O().m(1410, (object)!enabled);
            }
        }

        /// <summary>
        /// The new layout takes the reader's current RK value, and then nextId + 1 is stored
        /// through hK. For example, with RK at 7 the layout gets 7 and the next layout will see 8.
        /// </summary>
        private static wUy CreateLayout(OCZ reader)
        {
            wUy layout = new wUy();
            layout.T(reader.RK());

            OCZ owner = reader;
            int nextId = owner.RK();
            owner.hK(nextId + 1);

            return layout;
        }
    }
}
