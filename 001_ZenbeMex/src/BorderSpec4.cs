/*
 * Reads one border side from a PropertyBag5 and turns it into a Border object or a drawing stroke.
 * The static factories get the side's property keys from GetKeys. Non-strict reads keep the frame
 * keys; strict reads keep the border keys and resolve inherited variants of them. CreateFromKeys
 * then picks style, width and color, with border keys winning over frame keys and frame keys over
 * plain keys. Initialize sorts the style into nil, omitted, suppressed, none or a drawable style
 * measured in points. A shared empty instance stands for nothing read and is handed out by
 * reference, so it must never be modified.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.Collections.Generic;

internal sealed class BorderSpec4
{
    /// <summary>
    /// Set only when the style value is cjhm; a nil spec ranks highest in CompareTo and switches a
    /// stroke off.
    /// </summary>
    private bool isNil;
    /// <summary>
    /// Set together with isSuppressed for cjcw; ToBorder returns null for an omitted spec that came
    /// from a frame-style attribute.
    /// </summary>
    private bool isOmitted;
    private bool isSuppressed;
    /// <summary>
    /// True in every new instance and cleared by Initialize once any style state is recorded, so
    /// true means no usable border was read; the shared empty instance keeps it true.
    /// </summary>
    private bool isResolved;
    /// <summary>
    /// True when a frame-style attribute was present, even if a border-style attribute supplied the
    /// actual style value.
    /// </summary>
    private bool isFromDocument;
    /// <summary>
    /// Maps style values to integers that SetStyle casts to LineStyle; cjhm and cjcu are listed,
    /// but Initialize intercepts both before SetStyle runs.
    /// </summary>
    private static readonly SeriesIndexMap<ValueKind3> styleMap;
    /// <summary>
    /// The spec returned whenever no style attribute exists or a whole side is rejected; callers
    /// compare against it by reference via IsResolved rather than by content.
    /// </summary>
    private static readonly BorderSpec4 empty;
    private LineStyle lineStyle;
    private string styleName;
    /// <summary>
    /// Drawn width, which AdjustCompoundWidth may divide for compound styles; weight keeps the
    /// undivided value.
    /// </summary>
    private double width;
    /// <summary>
    /// Undivided line thickness in points, used for CompareTo and for the stroke weight.
    /// </summary>
    private double weight;
    /// <summary>
    /// Left at 0 by the constructor and set only on the drawable-style path of Initialize.
    /// </summary>
    private double spacing;
    private ColorValue2 color;
    /// <summary>
    /// Both theme strings stay null unless ApplyThemeAttributes finds the matching property, and
    /// ApplyThemeTo skips nulls.
    /// </summary>
    private string themeColor;
    private string themeShade;
    /// <summary>
    /// Starts every spec as not nil, not omitted, not suppressed, LineStyle.None, empty style name,
    /// zero width and Auto color, with isResolved true until Initialize records something.
    /// </summary>
    private BorderSpec4(bool fromDocument)
    {
        SetNil(false);
        SetOmitted(false);
        SetSuppressed(false);
        lineStyle = LineStyle.None;
        styleName = String.Empty;
        width = 0.0d;
        weight = 0.0d;
        color = ColorValue2.Auto;
        SetResolved(true);
        SetFromDocument(fromDocument);
    }
    static BorderSpec4()
    {
        // Built before styleMap exists, which works only because the instance constructor never
        // reads styleMap.
        empty = new BorderSpec4(false);
        styleMap = new SeriesIndexMap<ValueKind3>();
        styleMap.dufo(ValueKind3.cjcu, 0);
        styleMap.dufo(ValueKind3.cjhm, 0);
        styleMap.dufo(ValueKind3.cjhn, 6);
        styleMap.dufo(ValueKind3.cjho, 22);
        styleMap.dufo(ValueKind3.cjhq, 3);
        styleMap.dufo(ValueKind3.cjhr, 24);
        styleMap.dufo(ValueKind3.cjhs, 25);
        styleMap.dufo(ValueKind3.cjhp, 1);
        styleMap.dufo(ValueKind3.cjht, 27);
        styleMap.dufo(ValueKind3.cjhu, 26);
        styleMap.dufo(ValueKind3.cjhv, 1);
        styleMap.dufo(ValueKind3.cjhl, 2);
        styleMap.dufo(ValueKind3.cjhw, 5);
        styleMap.dufo(ValueKind3.cjhx, 6);
        styleMap.dufo(ValueKind3.cjhy, 7);
        styleMap.dufo(ValueKind3.cjhz, 8);
        styleMap.dufo(ValueKind3.cjia, 9);
        styleMap.dufo(ValueKind3.cjib, 10);
        styleMap.dufo(ValueKind3.cjic, 11);
        styleMap.dufo(ValueKind3.cjid, 12);
        styleMap.dufo(ValueKind3.cjie, 13);
        styleMap.dufo(ValueKind3.cjif, 14);
        styleMap.dufo(ValueKind3.cjig, 15);
        styleMap.dufo(ValueKind3.cjih, 16);
        styleMap.dufo(ValueKind3.cjii, 17);
        styleMap.dufo(ValueKind3.cjij, 18);
        styleMap.dufo(ValueKind3.cjik, 19);
        styleMap.dufo(ValueKind3.cjil, 20);
        styleMap.dufo(ValueKind3.cjim, 21);
        styleMap.dufo(ValueKind3.cjin, 22);
        styleMap.dufo(ValueKind3.cjio, 23);
        styleMap.dufo(ValueKind3.cjip, 24);
        styleMap.dufo(ValueKind3.cjiq, 25);
    }
    /// <summary>
    /// Non-strict read with force false: frame keys and plain keys only, and a zero width rejects
    /// the style.
    /// </summary>
    internal static BorderSpec4 Create(PropertyBag5 props, BorderType borderType, bool invert)
    {
        return Create(props, borderType, false, invert);
    }
    /// <summary>
    /// Strict read with force true and no inversion, so border keys are used and a zero-width style
    /// is still kept.
    /// </summary>
    internal static BorderSpec4 Create(PropertyBag5 props, BorderType borderType)
    {
        return CreateCore(props, borderType, true, false, true);
    }
    /// <summary>
    /// Returns the top side only when all four sides carry something (none is resolved) and all
    /// four have the same LineStyle; any disagreement or missing side yields the shared empty spec.
    /// </summary>
    internal static BorderSpec4 FromDocumentBorders(PropertyBag5 props)
    {
        BorderSpec4 left = Create(props, BorderType.Left, false);
        BorderSpec4 right = Create(props, BorderType.Right, false);
        BorderSpec4 top = Create(props, BorderType.Top, false);
        BorderSpec4 bottom = Create(props, BorderType.Bottom, false);
        if (!left.IsResolved() && !right.IsResolved() && !top.IsResolved() && !bottom.IsResolved())
        {
            if ((left.GetLineStyle() == top.GetLineStyle()) && (right.GetLineStyle() == top.GetLineStyle()) && (bottom.GetLineStyle() == top.GetLineStyle()))
            {
                return top;
            }
        }
        return GetEmpty();
    }
    /// <summary>
    /// Strict top-side read without force; a top side that read nothing collapses to the shared
    /// empty spec.
    /// </summary>
    private static BorderSpec4 GetTopBorderCore(PropertyBag5 props)
    {
        BorderSpec4 top = CreateStrict(props, BorderType.Top, false, false);
        if (!top.IsResolved())
            return top;
        return GetEmpty();
    }
    internal static BorderSpec4 GetEmpty()
    {
        return empty;
    }
    /// <summary>
    /// Orders specs as nil above non-nil, then drawable above None, then by weight, then by
    /// style-name priority. For example, with equal weights of 1.5 and different line styles,
    /// priorities 10 and 9 give 1. When both are None, the result is 0 whatever the weights.
    /// </summary>
    internal int CompareTo(BorderSpec4 other)
    {
        if (IsNil() && !other.IsNil())
            return 1;
        else if (IsNil() && other.IsNil())
            return 0;
        else if (!IsNil() && other.IsNil())
            return -1;
        if (!IsNone() && other.IsNone())
            return 1;
        else if (IsNone() && other.IsNone())
            return 0;
        else if (IsNone() && !other.IsNone())
            return -1;
        if (weight > other.GetWeight())
            return 1;
        else if (weight < other.GetWeight())
            return -1;
        // Equal line styles count as equal here even when the style names differ.
        if (lineStyle != other.GetLineStyle())
        {
            int left = GetStylePriority(styleName);
            int right = GetStylePriority(other.GetStyleName());
            if (left != right)
            {
                return left.CompareTo(right);
            }
        }
        return 0;
    }
    /// <summary>
    /// Copies style, width and color without the visibility and suppression checks that ToBorder
    /// applies.
    /// </summary>
    internal void ApplyTo(Border border)
    {
        border.fcjg(lineStyle);
        border.fcjg(width);
        border.fcjg(color);
        ApplyThemeTo(border);
    }
    /// <summary>
    /// Returns null when the spec is neither drawable nor from a frame-style attribute. Omitted is
    /// tested before suppressed because cjcw sets both flags: omitted plus suppressed gives null,
    /// while suppressed alone gives a Border marked through fcjp(true). A frame-sourced spec with
    /// no style becomes an explicit LineStyle.None border rather than null.
    /// </summary>
    internal Border ToBorder()
    {
        if (!HasVisibleBorder())
            return null;
        if (IsFromDocument() && IsOmitted())
            return null;
        Border border = new Border();
        if (IsFromDocument())
        {
            if (IsSuppressed())
            {
                border.fcjp(true);
                return border;
            }
            else if (IsNone())
            {
                border.LineStyle = LineStyle.None;
                return border;
            }
        }
        border.fcjg(lineStyle);
        border.fcjg(width);
        border.fcjg(color);
        ApplyThemeTo(border);
        return border;
    }
    /// <summary>
    /// Keeps the map in step with ToBorder: a visible border is stored under key, anything else
    /// removes key, so stale entries do not survive.
    /// </summary>
    internal void ApplyBorder(PropertyMap map, int key)
    {
        Border x = ToBorder();
        if (x != null)
        {
            map.SetValue(key, x);
        }
        else
        {
            map.Remove(key);
        }
    }
    /// <summary>
    /// Chooses the stroke shape by exact match of styleName against the same names that
    /// GetStylePriority ranks 9, 6, 3, 4, 5, 10, 7 and 8. Any other name, including the empty name
    /// of a new spec, turns the stroke off. SetStyle stores lowercased names, so the exact match
    /// works for names that come from SetStyle.
    /// </summary>
    internal void ApplyStroke(ZenbeMex.Drawing.Stroke stroke)
    {
        if (IsNil())
        {
            stroke.On = false;
            return;
        }
        if (styleName == StringTable2.Lookup(-2076799836) || styleName == StringTable2.Lookup(-2076439183) || styleName == StringTable2.Lookup(-2076996653) || styleName == StringTable2.Lookup(-2076439187) || styleName == StringTable2.Lookup(-2076996704))
        {
            stroke.LineStyle = ShapeLineStyle.Single;
            stroke.DashStyle = DashStyle.Solid;
        }
        else if (styleName == StringTable2.Lookup(-2076907319))
        {
            stroke.LineStyle = ShapeLineStyle.Double;
            stroke.DashStyle = DashStyle.Solid;
        }
        else if (styleName == StringTable2.Lookup(-2076799406))
        {
            stroke.LineStyle = ShapeLineStyle.Single;
            stroke.DashStyle = DashStyle.ShortDot;
        }
        else if (styleName == StringTable2.Lookup(-2076997520))
        {
            stroke.LineStyle = ShapeLineStyle.Single;
            stroke.DashStyle = DashStyle.ShortDash;
        }
        else
        {
            stroke.On = false;
            return;
        }
        stroke.On = true;
        // Uses weight rather than width, so a compound style keeps its full thickness on the
        // stroke.
        stroke.Weight = weight;
        stroke.fesk(color);
        stroke.JoinStyle = JoinStyle.Miter;
    }
    internal static BorderSpec4 Create(PropertyBag5 props, BorderType borderType, bool force, bool invert)
    {
        return CreateCore(props, borderType, force, invert, false);
    }
    /// <summary>
    /// Same as Create with four arguments, except that strict reading switches from frame keys to
    /// border keys with inherited-key resolution.
    /// </summary>
    internal static BorderSpec4 CreateStrict(PropertyBag5 props, BorderType borderType, bool force, bool invert)
    {
        return CreateCore(props, borderType, force, invert, true);
    }
    /// <summary>
    /// Exactly one of the two attribute families survives besides the plain keys: strict keeps the
    /// border keys and drops the frame keys, and non-strict does the reverse.
    /// </summary>
    private static BorderSpec4 CreateCore(PropertyBag5 props, BorderType borderType, bool force, bool invert, bool strict)
    {
        string keyXXStyle;
        string keyXXSpace;
        string keyXXColor;
        string keyXXFrameStyle;
        string keyXXFrameWidth;
        string keyXXFrameColor;
        string keyXXBorderStyle;
        string keyXXBorderWidth;
        string keyXXBorderColor;
        GetKeys(borderType, out keyXXStyle, out keyXXSpace, out keyXXColor, out keyXXFrameStyle, out keyXXFrameWidth, out keyXXFrameColor, out keyXXBorderStyle, out keyXXBorderWidth, out keyXXBorderColor);
        if (strict)
        {
            // For a horizontal strict read, when the regular border-style key is absent but the
            // alternative one exists, all three border keys switch to the alternative set;
            // ApplyThemeAttributes later recognises this by the style key it receives.
            if ((borderType == BorderType.Horizontal) && (props[keyXXBorderStyle] == null) && (props[StringTable2.Lookup(-2076439144)] != null))
            {
                keyXXBorderStyle = StringTable2.Lookup(-2076439144);
                keyXXBorderWidth = StringTable2.Lookup(-2076439111);
                keyXXBorderColor = StringTable2.Lookup(-2076439078);
            }
            ResolveInheritedKeys(borderType, props, ref keyXXBorderStyle, ref keyXXBorderWidth, ref keyXXBorderColor);
            keyXXFrameStyle = null;
            keyXXFrameWidth = null;
            keyXXFrameColor = null;
        }
        else
        {
            keyXXBorderStyle = null;
            keyXXBorderWidth = null;
            keyXXBorderColor = null;
        }
        BorderSpec4 border = CreateFromKeys(props, keyXXStyle, keyXXSpace, keyXXColor, keyXXFrameStyle, keyXXFrameWidth, keyXXFrameColor, keyXXBorderStyle, keyXXBorderWidth, keyXXBorderColor, force, invert);
        // The IsResolved guard ensures the theme data is written only to a freshly built spec and
        // never to the shared empty instance.
        if (strict && (!border.IsResolved()))
        {
            ApplyThemeAttributes(props, borderType, keyXXBorderStyle, border);
        }
        return border;
    }
    /// <summary>
    /// Picks a line-color key and a thickness key per side from the style key chosen in CreateCore;
    /// diagonal sides and any other type leave the spec unchanged.
    /// </summary>
    private static void ApplyThemeAttributes(PropertyBag5 props, BorderType borderType, string xmlBorderStyleSuffix, BorderSpec4 returnBorder)
    {
        string xmlPathXXBorder;
        string xmlPathSigleThickness;
        switch (borderType)
        {
            case BorderType.Top:
                xmlPathXXBorder = StringTable2.Lookup(-2076439045);
                xmlPathSigleThickness = StringTable2.Lookup(-2076439525);
                break;
            case BorderType.Right:
                xmlPathXXBorder = StringTable2.Lookup(-2076439493);
                xmlPathSigleThickness = StringTable2.Lookup(-2076439463);
                break;
            case BorderType.Bottom:
                xmlPathXXBorder = StringTable2.Lookup(-2076439425);
                xmlPathSigleThickness = StringTable2.Lookup(-2076439396);
                break;
            case BorderType.Left:
                xmlPathXXBorder = StringTable2.Lookup(-2076439375);
                xmlPathSigleThickness = StringTable2.Lookup(-2076439344);
                break;
            case BorderType.Horizontal:
                if (xmlBorderStyleSuffix == StringTable2.Lookup(-2076439144))
                {
                    xmlPathXXBorder = StringTable2.Lookup(-2076439305);
                    xmlPathSigleThickness = StringTable2.Lookup(-2076438773);
                }
                else
                {
                    xmlPathXXBorder = StringTable2.Lookup(-2076438737);
                    xmlPathSigleThickness = StringTable2.Lookup(-2076438717);
                }
                break;
            case BorderType.Vertical:
                xmlPathXXBorder = StringTable2.Lookup(-2076438681);
                xmlPathSigleThickness = StringTable2.Lookup(-2076438597);
                break;
            default:
                {
                    return;
                }
        }
        PropertyItem2 lineValue = props[xmlPathXXBorder];
        if (lineValue != null)
        {
            // The color value is parsed and reformatted through ThemeColorConverter before it is
            // stored as text.
            returnBorder.themeColor = ThemeColorConverter.FormatThemeColor(ThemeColorConverter.ParseThemeColor(lineValue.dosx().abbo().cjkk().ToString()));
        }
        PropertyItem2 widthValue = props[xmlPathSigleThickness];
        if (widthValue != null)
        {
            // The value is cast to int before NumberFormatter3.dxgt formats it into themeShade.
            int lineThickness = (int)widthValue.dosx().abbo().ayve();
            returnBorder.themeShade = NumberFormatter3.dxgt(lineThickness);
        }
    }
    /// <summary>
    /// The four outer sides get all nine keys. The diagonals get only the border keys. Horizontal
    /// and Vertical get frame and border keys but no plain keys. Any other type gets nulls, which
    /// CreateFromKeys then reads as no attributes, giving the shared empty spec.
    /// </summary>
    private static void GetKeys(BorderType borderType, out string keyXXStyle, out string keyXXSpace, out string keyXXColor, out string keyXXFrameStyle, out string keyXXFrameWidth, out string keyXXFrameColor, out string keyXXBorderStyle, out string keyXXBorderWidth, out string keyXXBorderColor)
    {
        switch (borderType)
        {
            case BorderType.Top:
                {
                    keyXXStyle = StringTable2.Lookup(-2076438561);
                    keyXXSpace = StringTable2.Lookup(-2076438592);
                    keyXXColor = StringTable2.Lookup(-2076438551);
                    keyXXFrameStyle = StringTable2.Lookup(-2076439696);
                    keyXXFrameWidth = StringTable2.Lookup(-2076439624);
                    keyXXFrameColor = StringTable2.Lookup(-2076440133);
                    keyXXBorderStyle = StringTable2.Lookup(-2076439022);
                    keyXXBorderWidth = StringTable2.Lookup(-2076438989);
                    keyXXBorderColor = StringTable2.Lookup(-2076438948);
                    break;
                }
            case BorderType.Right:
                {
                    keyXXStyle = StringTable2.Lookup(-2076438915);
                    keyXXSpace = StringTable2.Lookup(-2076438940);
                    keyXXColor = StringTable2.Lookup(-2076438909);
                    keyXXFrameStyle = StringTable2.Lookup(-2076439651);
                    keyXXFrameWidth = StringTable2.Lookup(-2076439643);
                    keyXXFrameColor = StringTable2.Lookup(-2076440160);
                    keyXXBorderStyle = StringTable2.Lookup(-2076438870);
                    keyXXBorderWidth = StringTable2.Lookup(-2076438839);
                    keyXXBorderColor = StringTable2.Lookup(-2076438808);
                    break;
                }
            case BorderType.Bottom:
                {
                    keyXXStyle = StringTable2.Lookup(-2076442353);
                    keyXXSpace = StringTable2.Lookup(-2076442315);
                    keyXXColor = StringTable2.Lookup(-2076442285);
                    keyXXFrameStyle = StringTable2.Lookup(-2076440208);
                    keyXXFrameWidth = StringTable2.Lookup(-2076440234);
                    keyXXFrameColor = StringTable2.Lookup(-2076440308);
                    keyXXBorderStyle = StringTable2.Lookup(-2076442247);
                    keyXXBorderWidth = StringTable2.Lookup(-2076442209);
                    keyXXBorderColor = StringTable2.Lookup(-2076442179);
                    break;
                }
            case BorderType.Left:
                {
                    keyXXStyle = StringTable2.Lookup(-2076442157);
                    keyXXSpace = StringTable2.Lookup(-2076442117);
                    keyXXColor = StringTable2.Lookup(-2076442141);
                    keyXXFrameStyle = StringTable2.Lookup(-2076439799);
                    keyXXFrameWidth = StringTable2.Lookup(-2076440339);
                    keyXXFrameColor = StringTable2.Lookup(-2076440125);
                    keyXXBorderStyle = StringTable2.Lookup(-2076442613);
                    keyXXBorderWidth = StringTable2.Lookup(-2076442581);
                    keyXXBorderColor = StringTable2.Lookup(-2076442549);
                    break;
                }
            case BorderType.DiagonalDown:
                {
                    keyXXStyle = null;
                    keyXXSpace = null;
                    keyXXColor = null;
                    keyXXFrameStyle = null;
                    keyXXFrameWidth = null;
                    keyXXFrameColor = null;
                    keyXXBorderStyle = StringTable2.Lookup(-2076442517);
                    keyXXBorderWidth = StringTable2.Lookup(-2076442475);
                    keyXXBorderColor = StringTable2.Lookup(-2076442441);
                    break;
                }
            case BorderType.DiagonalUp:
                {
                    keyXXStyle = null;
                    keyXXSpace = null;
                    keyXXColor = null;
                    keyXXFrameStyle = null;
                    keyXXFrameWidth = null;
                    keyXXFrameColor = null;
                    keyXXBorderStyle = StringTable2.Lookup(-2076442415);
                    keyXXBorderWidth = StringTable2.Lookup(-2076442371);
                    keyXXBorderColor = StringTable2.Lookup(-2076441831);
                    break;
                }
            case BorderType.Horizontal:
                {
                    keyXXStyle = null;
                    keyXXSpace = null;
                    keyXXColor = null;
                    keyXXFrameStyle = StringTable2.Lookup(-2076440496);
                    keyXXFrameWidth = StringTable2.Lookup(-2076440521);
                    keyXXFrameColor = StringTable2.Lookup(-2076440081);
                    keyXXBorderStyle = StringTable2.Lookup(-2076441851);
                    keyXXBorderWidth = StringTable2.Lookup(-2076441818);
                    keyXXBorderColor = StringTable2.Lookup(-2076441785);
                    break;
                }
            case BorderType.Vertical:
                {
                    keyXXStyle = null;
                    keyXXSpace = null;
                    keyXXColor = null;
                    keyXXFrameStyle = StringTable2.Lookup(-2076440358);
                    keyXXFrameWidth = StringTable2.Lookup(-2076440391);
                    keyXXFrameColor = StringTable2.Lookup(-2076440463);
                    keyXXBorderStyle = StringTable2.Lookup(-2076441760);
                    keyXXBorderWidth = StringTable2.Lookup(-2076441727);
                    keyXXBorderColor = StringTable2.Lookup(-2076441694);
                    break;
                }
            default:
                {
                    keyXXStyle = keyXXSpace = keyXXColor = keyXXFrameStyle = keyXXFrameWidth = keyXXFrameColor = keyXXBorderStyle = keyXXBorderWidth = keyXXBorderColor = null;
                    break;
                }
        }
    }
    /// <summary>
    /// Horizontal and Vertical keys pass through unchanged. A diagonal keeps its unsuffixed keys
    /// only if at least one suffixed key exists in props; otherwise all three become null. An outer
    /// side swaps each key whose suffixed form exists. For example, with a suffixed style present
    /// and a suffixed color absent, the style is read from the suffixed key and the color from the
    /// plain border key.
    /// </summary>
    private static void ResolveInheritedKeys(BorderType borderType, PropertyBag5 props, ref string borderStyleSuffix, ref string borderWidthSuffix, ref string borderColorSuffix)
    {
        bool isInherited = ((borderType == BorderType.Top) || (borderType == BorderType.Right) || (borderType == BorderType.Bottom) || (borderType == BorderType.Left));
        if ((borderType == BorderType.DiagonalDown) || (borderType == BorderType.DiagonalUp))
        {
            if ((borderStyleSuffix == null || props[borderStyleSuffix + StringTable2.Lookup(-2076441661)] == null) && (borderColorSuffix == null || props[borderColorSuffix + StringTable2.Lookup(-2076441661)] == null) && (borderWidthSuffix == null || props[borderWidthSuffix + StringTable2.Lookup(-2076441661)] == null))
            {
                borderStyleSuffix = null;
                borderColorSuffix = null;
                borderWidthSuffix = null;
            }
        }
        else if (isInherited)
        {
            string inheritedBorderStyleSuffix = (borderStyleSuffix != null ? (borderStyleSuffix + StringTable2.Lookup(-2076441661)) : null);
            string inheritedBorderColorSuffix = (borderColorSuffix != null ? (borderColorSuffix + StringTable2.Lookup(-2076441661)) : null);
            string inheritedBorderWidthSuffix = (borderWidthSuffix != null ? (borderWidthSuffix + StringTable2.Lookup(-2076441661)) : null);
            bool hasStyle = inheritedBorderStyleSuffix != null && props[inheritedBorderStyleSuffix] != null;
            bool hasColor = inheritedBorderColorSuffix != null && props[inheritedBorderColorSuffix] != null;
            bool hasWidth = inheritedBorderWidthSuffix != null && props[inheritedBorderWidthSuffix] != null;
            if (hasStyle)
            {
                borderStyleSuffix = inheritedBorderStyleSuffix;
            }
            if (hasColor)
            {
                borderColorSuffix = inheritedBorderColorSuffix;
            }
            if (hasWidth)
            {
                borderWidthSuffix = inheritedBorderWidthSuffix;
            }
            // When no suffixed key exists, every non-null key still becomes suffixed, so the plain
            // border keys of that side are not read at all.
            if (!(hasStyle || hasColor || hasWidth))
            {
                if (inheritedBorderStyleSuffix != null)
                {
                    borderStyleSuffix = inheritedBorderStyleSuffix;
                }
                if (inheritedBorderColorSuffix != null)
                {
                    borderColorSuffix = inheritedBorderColorSuffix;
                }
                if (inheritedBorderWidthSuffix != null)
                {
                    borderWidthSuffix = inheritedBorderWidthSuffix;
                }
            }
        }
    }
    internal static BorderSpec4 FromPageBorders(PropertyBag5 props)
    {
        return FromDocumentBorders(props);
    }
    internal static BorderSpec4 FromTopBorder(PropertyBag5 props)
    {
        return GetTopBorderCore(props);
    }
    /// <summary>
    /// Ranks lowercased style names for CompareTo; an unknown name ranks 0, below every listed
    /// name.
    /// </summary>
    private static int GetStylePriority(string style)
    {
        string lower = style.ToLowerInvariant();
        if (lower == StringTable2.Lookup(-2076799836))
            return 9;
        if (lower == StringTable2.Lookup(-2076439183))
            return 6;
        if (lower == StringTable2.Lookup(-2076996653))
            return 3;
        if (lower == StringTable2.Lookup(-2076439187))
            return 4;
        if (lower == StringTable2.Lookup(-2076996704))
            return 5;
        if (lower == StringTable2.Lookup(-2076907319))
            return 10;
        if (lower == StringTable2.Lookup(-2076799406))
            return 7;
        if (lower == StringTable2.Lookup(-2076997520))
            return 8;
        return 0;
    }
    /// <summary>
    /// Returns the shared empty spec when no style attribute of any family exists. Otherwise each
    /// of style, width and color is taken from the border key, then the frame key, then the plain
    /// key, and a new spec marked from-document whenever a frame-style attribute was found is
    /// initialised. Keys that fail StringHelper.IsValid are not looked up.
    /// </summary>
    private static BorderSpec4 CreateFromKeys(PropertyBag5 props, string xmlPathXXStyle, string xmlPathXXSpace, string xmlPathXXColor, string xmlPathXXFrameStyle, string xmlPathXXFrameWidth, string xmlPathXXFrameColor, string xmlPathXXBorderStyle, string xmlPathXXBorderWidth, string xmlPathXXBorderColor, bool force, bool invert)
    {
        PropertyItem2 attrXXStyle = StringHelper.IsValid(xmlPathXXStyle) ? props[xmlPathXXStyle] : null;
        PropertyItem2 attrXXFrameStyle = StringHelper.IsValid(xmlPathXXFrameStyle) ? props[xmlPathXXFrameStyle] : null;
        PropertyItem2 attrXXBorderStyle = StringHelper.IsValid(xmlPathXXBorderStyle) ? props[xmlPathXXBorderStyle] : null;
        if ((attrXXStyle == null) && (attrXXFrameStyle == null) && (attrXXBorderStyle == null))
        {
            return GetEmpty();
        }
        PropertyItem2 attrXXSpace = StringHelper.IsValid(xmlPathXXSpace) ? props[xmlPathXXSpace] : null;
        PropertyItem2 attrXXFrameWidth = StringHelper.IsValid(xmlPathXXFrameWidth) ? props[xmlPathXXFrameWidth] : null;
        PropertyItem2 attrXXBorderWidth = StringHelper.IsValid(xmlPathXXBorderWidth) ? props[xmlPathXXBorderWidth] : null;
        PropertyItem2 attrXXColor = StringHelper.IsValid(xmlPathXXColor) ? props[xmlPathXXColor] : null;
        PropertyItem2 attrXXFrameColor = StringHelper.IsValid(xmlPathXXFrameColor) ? props[xmlPathXXFrameColor] : null;
        PropertyItem2 attrXXBorderColor = StringHelper.IsValid(xmlPathXXBorderColor) ? props[xmlPathXXBorderColor] : null;
        EvalResult styleValue = ((attrXXBorderStyle != null) ? attrXXBorderStyle.dosx() : ((attrXXFrameStyle != null) ? attrXXFrameStyle.dosx() : attrXXStyle.dosx()));
        EvalResult spaceValue;
        // A style that comes only from a frame attribute gets a cjda space value. A plain or
        // border style without a space attribute gets cjhj, which ToPoints turns into 3.0 points.
        if ((attrXXStyle == null) && (attrXXBorderStyle == null))
        {
            spaceValue = new EvalResult((ValueKind3)ValueKind3.cjda);
        }
        else if (attrXXSpace == null)
        {
            spaceValue = new EvalResult((ValueKind3)ValueKind3.cjhj);
        }
        else
        {
            spaceValue = attrXXSpace.dosx();
        }
        // Without an explicit frame or border width, the space value doubles as the width, so a
        // plain style with no space attribute ends up 3.0 points wide.
        EvalResult widthValue = ((attrXXBorderWidth != null) ? attrXXBorderWidth.dosx() : ((attrXXFrameWidth != null) ? attrXXFrameWidth.dosx() : spaceValue));
        ColorValue2 lineColor;
        if ((attrXXColor == null) && (attrXXFrameColor == null) && (attrXXBorderColor == null))
        {
            lineColor = ColorValue2.Auto;
        }
        else
        {
            EvalResult colorValue = (attrXXBorderColor != null ? attrXXBorderColor.dosx() : ((attrXXFrameColor != null) ? attrXXFrameColor.dosx() : attrXXColor.dosx()));
            // cjct maps to ColorValue2.dibz, and cjjm takes the color of another property, falling
            // back to Auto when that property is absent.
            if (colorValue.abbg((ValueKind3)ValueKind3.cjct))
            {
                lineColor = ColorValue2.dibz;
            }
            else if (colorValue.abbg((ValueKind3)ValueKind3.cjjm))
            {
                PropertyItem2 controlAttr = props[StringTable2.Lookup(-2076904382)];
                lineColor = ((controlAttr != null) ? controlAttr.dosx().abbk() : ColorValue2.Auto);
            }
            else
            {
                lineColor = colorValue.abbk();
            }
        }
        BorderSpec4 border = new BorderSpec4(attrXXFrameStyle != null);
        // Compound-width adjustment applies only when the width came from the space value, not
        // from an explicit frame or border width.
        bool bNoExplicitWidth = (attrXXFrameWidth == null && attrXXBorderWidth == null);
        // Inset and Outset are swapped only for specs that did not come from a frame-style
        // attribute.
        border.Initialize(styleValue, widthValue, lineColor, spaceValue, bNoExplicitWidth, force, (invert && !border.IsFromDocument()));
        return border;
    }
    /// <summary>
    /// Does nothing, leaving the spec resolved, unless both abbg() calls return 1 and a color is
    /// present. Special style values set their flags and keep LineStyle.None. Any other value is
    /// measured, and it is kept only if it maps to a drawable style and either the width passes the
    /// MathUtil.efpr test or force is set.
    /// </summary>
    private void Initialize(EvalResult borderStyleAttr, EvalResult widthAttr, ColorValue2 lineColor, EvalResult spaceAttr, bool adjustWidth, bool force, bool bInvertStyle)
    {
        if (borderStyleAttr.abbg() == 1 && widthAttr.abbg() == 1 && lineColor != null)
        {
            // The special values are tested in this order before SetStyle, so their styleMap
            // entries are never used.
            if (borderStyleAttr.abbo().cjki((ValueKind3)ValueKind3.cjhm))
            {
                SetNil(true);
                SetResolved(false);
            }
            else if (borderStyleAttr.abbo().cjki((ValueKind3)ValueKind3.cjcw))
            {
                // cjcw sets both omitted and suppressed; cjcv sets suppressed only, and cjcu
                // clears both; all three are unresolved with LineStyle.None.
                SetOmitted(true);
                SetSuppressed(true);
                lineStyle = LineStyle.None;
                SetResolved(false);
            }
            else if (borderStyleAttr.abbo().cjki((ValueKind3)ValueKind3.cjcv))
            {
                SetOmitted(false);
                SetSuppressed(true);
                lineStyle = LineStyle.None;
                SetResolved(false);
            }
            else if (borderStyleAttr.abbo().cjki((ValueKind3)ValueKind3.cjcu))
            {
                SetOmitted(false);
                SetSuppressed(false);
                lineStyle = LineStyle.None;
                SetResolved(false);
            }
            else
            {
                // Measures style, width and spacing before the acceptance test, so a rejected
                // style still leaves styleName, weight and spacing set.
                SetStyle(borderStyleAttr.abbo(), bInvertStyle);
                SetWidth(widthAttr.abbo());
                SetSpacing(spaceAttr.abbo());
                // The line color is stored only on this accepted path; every other path keeps the
                // Auto color from the constructor.
                if ((lineStyle != LineStyle.None) && (!MathUtil.efpr(width) || force))
                {
                    if (adjustWidth)
                    {
                        AdjustCompoundWidth();
                    }
                    SetResolved(false);
                    color = lineColor;
                    return;
                }
                // A rejected style becomes LineStyle.None with zero width while isResolved stays
                // true, so the spec reads as nothing was set.
                lineStyle = LineStyle.None;
                width = 0.0d;
            }
        }
    }
    /// <summary>
    /// Width and weight start equal; only width is later divided by AdjustCompoundWidth.
    /// </summary>
    private void SetWidth(ValueKind3 value)
    {
        double left = ToPoints(value);
        weight = left;
        width = left;
    }
    private void SetSpacing(ValueKind3 value)
    {
        spacing = ToPoints(value);
    }
    /// <summary>
    /// Divides width by the factor that Border.fcjh reports for the style at a base of 1.0 when
    /// that factor exceeds 1. For example, a factor of 3 turns a 4.5 point width into 1.5 while
    /// weight stays 4.5.
    /// </summary>
    private void AdjustCompoundWidth()
    {
        float state = Border.fcjh(lineStyle, 1.0f);
        if (state > 1.0f)
        {
            width /= state;
        }
    }
    /// <summary>
    /// When SeriesIndexMap.duge flags the looked-up index, the style falls back to 0 before the
    /// cast to LineStyle.
    /// </summary>
    private void SetStyle(ValueKind3 value, bool invert)
    {
        int state = styleMap[value];
        if (SeriesIndexMap<ValueKind3>.duge(state))
        {
            state = 0;
        }
        lineStyle = (LineStyle)state;
        if (invert)
        {
            switch (lineStyle)
            {
                case LineStyle.Outset:
                    lineStyle = LineStyle.Inset;
                    break;
                case LineStyle.Inset:
                    lineStyle = LineStyle.Outset;
                    break;
            }
        }
        // Stores the lowercased text of the style value for drawable styles and a fixed looked-up
        // name for None; ApplyStroke and GetStylePriority match on this text.
        styleName = (lineStyle != LineStyle.None ? ((StringArgument)(object)value).eocf().ToLowerInvariant() : StringTable2.Lookup(-2076936680));
    }
    internal LineStyle GetLineStyle()
    {
        return lineStyle;
    }
    internal string GetStyleName()
    {
        return styleName;
    }
    internal double GetWidth()
    {
        return width;
    }
    internal double GetWeight()
    {
        return weight;
    }
    internal double GetSpacing()
    {
        return spacing;
    }
    internal ColorValue2 GetColor()
    {
        return color;
    }
    internal bool IsNil()
    {
        return isNil;
    }
    private void SetNil(bool value)
    {
        isNil = value;
    }
    internal bool IsOmitted()
    {
        return isOmitted;
    }
    private void SetOmitted(bool value)
    {
        isOmitted = value;
    }
    internal bool IsSuppressed()
    {
        return isSuppressed;
    }
    private void SetSuppressed(bool value)
    {
        isSuppressed = value;
    }
    internal bool IsNone()
    {
        return (lineStyle == LineStyle.None);
    }
    internal bool IsResolved()
    {
        return isResolved;
    }
    private void SetResolved(bool value)
    {
        isResolved = value;
    }
    /// <summary>
    /// True only for an unresolved spec with a drawable style; nil, omitted, suppressed and None
    /// all count as no content.
    /// </summary>
    internal bool HasContent()
    {
        return !(IsResolved() || IsNil() || IsOmitted() || IsSuppressed() || IsNone());
    }
    internal bool IsFromDocument()
    {
        return isFromDocument;
    }
    private void SetFromDocument(bool value)
    {
        isFromDocument = value;
    }
    /// <summary>
    /// Frame-sourced specs count as visible even without content, so ToBorder can emit explicit
    /// none or suppressed borders for them.
    /// </summary>
    internal bool HasVisibleBorder()
    {
        return (HasContent() || IsFromDocument());
    }
    /// <summary>
    /// Three keywords map straight to 1.5, 3.0 and 4.5 points; anything else is converted by
    /// FontSizeCalculator.bkhp, and a result that passes MathUtil.efpt becomes 0.
    /// </summary>
    private static double ToPoints(ValueKind3 value)
    {
        double returnValue;
        if (value.cjki((ValueKind3)ValueKind3.cjhk))
        {
            returnValue = 1.5d;
        }
        else if (value.cjki((ValueKind3)ValueKind3.cjhj))
        {
            returnValue = 3.0d;
        }
        else if (value.cjki((ValueKind3)ValueKind3.cjhl))
        {
            returnValue = 4.5d;
        }
        else
        {
            double result = FontSizeCalculator.bkhp(value);
            returnValue = !MathUtil.efpt(result) ? result : 0.0d;
        }
        return returnValue;
    }
    /// <summary>
    /// Writes the theme color and shade only when ApplyThemeAttributes set them.
    /// </summary>
    private void ApplyThemeTo(Border border)
    {
        if (themeColor != null)
        {
            border.fcjg(themeColor);
        }
        if (themeShade != null)
        {
            border.fcjp(themeShade);
        }
    }
}
