/*
 * Translates character formatting held in a BorderSet6 to and from a PropertyBag4 keyed by integer
 * property codes, resolving theme colors and fonts along the way. ReadFormatting walks MappedKeys
 * and stores each non-null result of GetMappedValue. BuildFormatting walks the same keys and
 * passes each non-null bag entry to ApplyMappedValue, so both directions only ever touch the keys
 * listed in that array. HasFormatting and ApplyFlag translate a key into the FontAttribute flag
 * that marks it as explicitly set. Several codes alias one attribute (190/350, 60/250, 70/260,
 * 340/380/390), and all members are static with no shared state.
 */
using System;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Themes;

internal sealed class FormattingMapper
{
    /// <summary>
    /// Keys visited by ReadFormatting and BuildFormatting, in this order; on write the order
    /// matters because later keys can overwrite earlier ones. For example, a bag with both 300 and
    /// 80 true first gets Double through key 300; key 80 then sees Double rather than Single and
    /// sets Single, so Single wins. Key 730 is listed here but GetMappedValue has no case for it,
    /// so ReadFormatting never emits it, while BuildFormatting does apply it.
    /// </summary>
    private static readonly int[] MappedKeys = new int[]
    {
        190, 220, 150,
        230, 270, 235,
        240, 60, 70,
        140, 300, 80,
        120, 110, 210,
        160, 830, 20,
        825, 810, 815,
        820, 340, 390,
        380, 730,
    };

    public FormattingMapper()
    {
    }

    /// <summary>
    /// Builds a fresh bag; keys whose value comes back null, such as a missing fill or highlight,
    /// are left out of the bag instead of being stored as null.
    /// </summary>
    internal static PropertyBag4 ReadFormatting(BorderSet6 formatting, Theme theme)
    {
        PropertyBag4 bag = new PropertyBag4();
        foreach (int key in MappedKeys)
        {
            // raw is false here, so the 830 fill comes back through CloneOutline and only the
            // language key matching the stored language returns a value.
            object value = GetMappedValue(formatting, key, theme, false);
            if (value != null)
                bag.eekw(key, value);
        }

        return bag;
    }

    /// <summary>
    /// Inverse of ReadFormatting, starting from a new BorderSet6; bag entries outside MappedKeys
    /// are ignored, and so are the effect and outline keys, which ApplyMappedValue accepts without
    /// writing anything.
    /// </summary>
    internal static BorderSet6 BuildFormatting(PropertyBag4 bag, Theme theme)
    {
        BorderSet6 formatting = new BorderSet6();
        foreach (int key in MappedKeys)
        {
            object value = bag[key];
            if (value != null)
                ApplyMappedValue(formatting, key, value, theme);
        }

        return formatting;
    }

    /// <summary>
    /// Reports whether the attribute behind key is flagged as set, using ebav with a FontAttribute.
    /// The strike and caps variants share one flag, so key 80 answers true when the strike is
    /// double too. Effect keys instead check that ebbv() exists and holds an entry of that effect
    /// kind. Unknown keys give false.
    /// </summary>
    internal static bool HasFormatting(BorderSet6 formatting, int key)
    {
        switch (key)
        {
            case 190:
            case 350:
                return formatting.ebav(FontAttribute.Size);
            case 220:
                return formatting.ebav(FontAttribute.SizeBidi);
            case 150:
                return formatting.ebav(FontAttribute.Spacing);
            case 230:
                return formatting.ebav(FontAttribute.NameAscii);
            case 270:
                return formatting.ebav(FontAttribute.NameBidi);
            case 235:
                return formatting.ebav(FontAttribute.NameFarEast);
            case 240:
                return formatting.ebav(FontAttribute.NameOther);
            case 60:
            case 250:
                return formatting.ebav(FontAttribute.Bold);
            case 70:
            case 260:
                return formatting.ebav(FontAttribute.Italic);
            case 140:
                return formatting.ebav(FontAttribute.Underline);
            case 80:
            case 300:
                return formatting.ebav(FontAttribute.StrikeThrough);
            case 110:
            case 120:
                return formatting.ebav(FontAttribute.Caps);
            case 210:
                return formatting.ebav(FontAttribute.Position);
            case 160:
                return formatting.ebav(FontAttribute.Fill);
            case 830:
                return formatting.ebav(FontAttribute.Fill);
            case 20:
                return formatting.ebav(FontAttribute.Highlight);
            case 825:
                return formatting.ebav(FontAttribute.Outline);
            case 810:
                return (formatting.ebbv() != null && formatting.ebbv()[EffectKindEnum.Glow] != null);
            case 815:
                return (formatting.ebbv() != null && formatting.ebbv()[EffectKindEnum.Shadow] != null);
            case 820:
                return (formatting.ebbv() != null && formatting.ebbv()[EffectKindEnum.Reflection] != null);
            case 340:
            case 380:
            case 390:
                return formatting.ebav(FontAttribute.LocaleId);
            default:
                return false;
        }
    }

    /// <summary>
    /// Accepts the same codes HasFormatting understands, including the aliases 250, 260 and 350
    /// that are absent from MappedKeys; 730 is not accepted here even though MappedKeys lists it.
    /// </summary>
    internal static bool IsMappedKey(int key)
    {
        switch (key)
        {
            case 20:
            case 60:
            case 70:
            case 80:
            case 110:
            case 120:
            case 140:
            case 150:
            case 160:
            case 190:
            case 210:
            case 220:
            case 230:
            case 235:
            case 240:
            case 250:
            case 260:
            case 270:
            case 300:
            case 340:
            case 350:
            case 380:
            case 390:
            case 810:
            case 815:
            case 820:
            case 825:
            case 830:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Reads one property as the boxed value that goes into the bag, or null when it has none. raw
    /// matters only for key 830, where false returns the result of ShapeLayout2.CloneOutline
    /// instead of the stored fill, and for the language keys, where true returns the language for
    /// any of 340, 380 and 390.
    /// </summary>
    internal static object GetMappedValue(BorderSet6 formatting, int key, Theme theme, bool raw)
    {
        switch (key)
        {
            case 190:
            case 350:
                // Size is doubled and truncated to int: 10.5 becomes 21, and 11.25 becomes 22.
                return (int) (formatting.ebbq().enbm() * 2.0);
            case 220:
                return (int) (formatting.ebbe().enbm() * 2.0);
            case 150:
                return UnitConverter4.dosp(formatting.ebbo().enbm());
            case 230:
                return ResolveFontReference(formatting.ebav(), PropertyId.MinorLatin, theme);
            case 270:
                return ResolveFontReference(formatting.ebbl(), PropertyId.MinorBidi, theme);
            case 235:
                return ResolveFontReference(formatting.ebbg(), PropertyId.MinorEastAsian, theme);
            case 240:
                // Key 240 falls back to the ebav() font when ebbj() is null.
                return ResolveFontReference(formatting.ebbj() != null ? formatting.ebbj() : formatting.ebav(), PropertyId.MinorLatin, theme);
            case 60:
            case 250:
                return BoolValue.bdnl(formatting.ebax());
            case 70:
            case 260:
                return BoolValue.bdnl(formatting.ebbd());
            case 140:
                return formatting.ebbr();
            case 300:
                // Keys 300 and 80 both test the single ebbp() value, so at most one of them is
                // true; the same holds for 120 and 110 with ebba().
                return BoolValue.bdnl(formatting.ebbp() == ShapeSoftEdge.Double);
            case 80:
                return BoolValue.bdnl(formatting.ebbp() == ShapeSoftEdge.Single);
            case 120:
                return BoolValue.bdnl(formatting.ebba() == PhaseKind.Second);
            case 110:
                return BoolValue.bdnl(formatting.ebba() == PhaseKind.First);
            case 210:
                return GetVerticalPosition(formatting);
            case 160:
                return GetFillColor(formatting, theme);
            case 830:
                if (formatting.ebbs() == null)
                    return null;
                if (!raw)
                    return ShapeLayout2.CloneOutline(formatting.ebbs());
                return formatting.ebbs();
            case 20:
                if (formatting.ebbu() == null)
                    return null;
                // The highlight is resolved against the theme through cajk, so the bag holds the
                // ColorValue that cajk returns for this theme.
                return formatting.ebbu().cajk((ColorContext) theme, null);
            case 825:
                return GetLineFormat(formatting);
            case 810:
                return GetGlowEffect(formatting);
            case 815:
                return GetShadowEffect(formatting);
            case 820:
                return GetReflectionEffect(formatting);
            case 340:
            case 380:
            case 390:
                // Outside raw mode only the key matching GetLanguageKey's classification returns
                // the language, so ReadFormatting stores exactly one of 340, 380 and 390; for
                // example, a language classified by enad is stored only under 390.
                if (raw || GetLanguageKey(formatting.ebbh()) == key)
                    return (int) formatting.ebbh();
                else return null;
            case 90:
            case 100:
            case 130:
            case 170:
            case 180:
            case 290:
            case 310:
                return null;
            case 200:
            case 265:
            case 268:
            case 440:
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Maps ebay() to a QyrKind: when MathUtil.adye holds against 0.0 the result is Baseline;
    /// otherwise a negative value is Subscript and a positive one Superscript. ApplyMappedValue
    /// writes 0.3 and -0.25 back, so those round-trip to Superscript and Subscript.
    /// </summary>
    private static object GetVerticalPosition(BorderSet6 formatting)
    {
        if (MathUtil.adye(formatting.ebay(), 0.0))
            return QyrKind.Baseline;
        if (formatting.ebay() < 0.0)
            return QyrKind.Subscript;
        return QyrKind.Superscript;
    }

    /// <summary>
    /// Only a solid fill yields a color; any other fill kind, or no fill at all, gives null, so the
    /// bag gets no 160 entry.
    /// </summary>
    private static object GetFillColor(BorderSet6 formatting, Theme theme)
    {
        if (formatting.ebbs() == null || formatting.ebbs().FillKind() != TextRunKind.Solid)
            return null;
        FormulaNode fill = (FormulaNode) formatting.ebbs();
        ColorValue color = fill.eryl().cajk((ColorContext) theme, null);
        // When azgy() of the resolved color is 0 and the fill's source has no cajl(), the color is
        // rebuilt with 255 as the first ColorValue argument.
        if (color.azgy() == 0 && fill.eryl().cajl() == null)
            color = new ColorValue(255, color);
        return color;
    }

    private static object GetLineFormat(BorderSet6 formatting)
    {
        ShapeLineFormat line = ShapeLayout2.CloneStyle(formatting.ebbt(), false);
        // When MathUtil.adyp holds for the width of the line returned by CloneStyle, the width is
        // set to 9525.0 before the line is returned.
        if (MathUtil.adyp(line.RawWidth()))
            line.RawWidth(9525.0);
        return line;
    }

    /// <summary>
    /// Returns null unless an effect collection exists and holds a glow entry. The entry's Clone()
    /// is returned with its cached layout replaced by ShapeLayout2.CloneParagraphs of that layout;
    /// the shadow method below does the same with its color format.
    /// </summary>
    private static object GetGlowEffect(BorderSet6 formatting)
    {
        if (formatting.ebbv() == null)
            return null;
        ItemBase2 source = formatting.ebbv()[EffectKindEnum.Glow];
        if (source == null)
            return null;
        ExpressionSource effect = (ExpressionSource) source.Clone();
        effect.SetCachedLayout(ShapeLayout2.CloneParagraphs(effect.GetCachedLayout()));
        return effect;
    }

    private static object GetShadowEffect(BorderSet6 formatting)
    {
        if (formatting.ebbv() == null)
            return null;
        ItemBase2 source = formatting.ebbv()[EffectKindEnum.Shadow];
        if (source == null)
            return null;
        ShadowEffect shadow = (ShadowEffect) source.Clone();
        shadow.ColorFormat(ShapeLayout2.CloneParagraphs(shadow.ColorFormat()));
        return shadow;
    }

    private static ItemBase2 GetReflectionEffect(BorderSet6 formatting)
    {
        if (formatting.ebbv() == null)
            return null;
        ItemBase2 source = formatting.ebbv()[EffectKindEnum.Reflection];
        if (source == null)
            return null;
        return source.Clone();
    }

    /// <summary>
    /// Writes one bag value into formatting. The value must already have the type GetMappedValue
    /// produces for that key, or the cast throws InvalidCastException. Keys without a case, and the
    /// listed no-op keys, leave formatting unchanged.
    /// </summary>
    internal static void ApplyMappedValue(BorderSet6 formatting, int key, object value, Theme theme)
    {
        switch (key)
        {
            case 190:
            case 350:
                // The integer from the bag is scaled by 100 and then halved for vfr: 24 becomes
                // 1200, and 21 becomes 1050.
                formatting.ebat(new vfr((int) value * 100 / 2));
                break;
            case 220:
                formatting.ebas(new vfr((int) value * 100 / 2));
                break;
            case 150:
                // Spacing is converted through UnitConverter4.dosq, multiplied by 100 and
                // truncated for vfr.
                formatting.ebar(new vfr((int) (UnitConverter4.dosq((int) value) * 100.0)));
                break;
            case 230:
                formatting.ebas(new RangeMarkers());
                formatting.ebav().eour(ThemeFontReference.Resolve(value, theme));
                break;
            case 270:
                formatting.ebav(new RangeMarkers());
                formatting.ebbl().eour(ThemeFontReference.Resolve(value, theme));
                break;
            case 235:
                formatting.ebar(new RangeMarkers());
                formatting.ebbg().eour(ThemeFontReference.Resolve(value, theme));
                break;
            case 240:
                formatting.ebat(new RangeMarkers());
                formatting.ebbj().eour(ThemeFontReference.Resolve(value, theme));
                break;
            case 60:
            case 250:
                formatting.ebas(((BoolValue) value).bdnm());
                break;
            case 70:
            case 260:
                formatting.ebav(((BoolValue) value).bdnm());
                break;
            case 140:
                formatting.ebas((ZenbeMex.Underline) value);
                break;
            case 300:
                Boolean isDouble = ((BoolValue) value).bdnm();
                // The strike changes only when the requested state differs from the current one. A
                // false 300 clears the strike only if it is currently Double, so a Single strike
                // survives it.
                if (isDouble != (formatting.ebbp() == ShapeSoftEdge.Double))
                    formatting.ebas(isDouble ? ShapeSoftEdge.Double : ShapeSoftEdge.None);
                break;
            case 80:
                Boolean isSingle = ((BoolValue) value).bdnm();
                if (isSingle != (formatting.ebbp() == ShapeSoftEdge.Single))
                    formatting.ebas(isSingle ? ShapeSoftEdge.Single : ShapeSoftEdge.None);
                break;
            case 120:
                // The caps keys follow the same rule: a false 120 leaves a First caps setting
                // untouched.
                Boolean isSecond = ((BoolValue) value).bdnm();
                if (isSecond != (formatting.ebba() == PhaseKind.Second))
                    formatting.ebas(isSecond ? PhaseKind.Second : PhaseKind.None);
                break;
            case 110:
                Boolean isFirst = ((BoolValue) value).bdnm();
                if (isFirst != (formatting.ebba() == PhaseKind.First))
                    formatting.ebas(isFirst ? PhaseKind.First : PhaseKind.None);
                break;
            case 160:
                formatting.ebas(new FormulaNode(HexColorBrush.FromColor((ColorValue) value)));
                break;
            // All three language keys write through the same setter, so when several are present
            // the one visited last in MappedKeys, 380, wins.
            case 340:
            case 380:
            case 390:
                formatting.ebar((ColorValue3) value);
                break;
            case 210:
                // Baseline, and any other QyrKind, resets the position to 0.0.
                switch ((QyrKind) value)
                {
                    case QyrKind.Superscript:
                        formatting.ebas(0.3);
                        break;
                    case QyrKind.Subscript:
                        formatting.ebas(-0.25);
                        break;
                    default:
                        formatting.ebas(0.0);
                        break;
                }

                break;
            case 20:
                formatting.ebas(ColorSource.cajk((ColorValue) value));
                break;
            case 830:
                formatting.ebas((FillFormat2) value);
                break;
            case 90:
            case 100:
            case 130:
            case 170:
            case 180:
            case 290:
            case 310:
            case 200:
            case 265:
            case 268:
            case 440:
            case 810:
            case 815:
            case 820:
            case 825:
                break;
            // FontSlant sets bold and italic together through the same setters as keys 60 and 70;
            // for example, BoldItalic sets both true. Because 730 comes last in MappedKeys, it
            // overrides what 60 and 70 wrote. A FontSlant outside the four listed cases changes
            // nothing.
            case 730:
                switch ((FontSlant) value)
                {
                    case FontSlant.Plain:
                        formatting.ebas(false);
                        formatting.ebav(false);
                        break;
                    case FontSlant.Bold:
                        formatting.ebas(true);
                        formatting.ebav(false);
                        break;
                    case FontSlant.Italic:
                        formatting.ebas(false);
                        formatting.ebav(true);
                        break;
                    case FontSlant.BoldItalic:
                        formatting.ebas(true);
                        formatting.ebav(true);
                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Marks the attribute behind key as explicitly set through ebat. The strike and caps keys are
    /// flagged only when the current state matches their variant; for example, key 80 flags
    /// StrikeThrough only if ebbp() is Single, so the value must be applied before this runs.
    /// Effect, outline and unknown keys flag nothing.
    /// </summary>
    internal static void ApplyFlag(BorderSet6 formatting, int key)
    {
        FontAttribute attribute;
        switch (key)
        {
            case 190:
            case 350:
                attribute = FontAttribute.Size;
                break;
            case 220:
                attribute = FontAttribute.SizeBidi;
                break;
            case 150:
                attribute = FontAttribute.Spacing;
                break;
            case 230:
                attribute = FontAttribute.NameAscii;
                break;
            case 270:
                attribute = FontAttribute.NameBidi;
                break;
            case 235:
                attribute = FontAttribute.NameFarEast;
                break;
            case 240:
                attribute = FontAttribute.NameOther;
                break;
            case 60:
            case 250:
                attribute = FontAttribute.Bold;
                break;
            case 70:
            case 260:
                attribute = FontAttribute.Italic;
                break;
            case 140:
                attribute = FontAttribute.Underline;
                break;
            case 300:
                if (formatting.ebbp() != ShapeSoftEdge.Double)
                    return;
                attribute = FontAttribute.StrikeThrough;
                break;
            case 80:
                if (formatting.ebbp() != ShapeSoftEdge.Single)
                    return;
                attribute = FontAttribute.StrikeThrough;
                break;
            case 120:
                if (formatting.ebba() != PhaseKind.Second)
                    return;
                attribute = FontAttribute.Caps;
                break;
            case 110:
                if (formatting.ebba() != PhaseKind.First)
                    return;
                attribute = FontAttribute.Caps;
                break;
            case 160:
                attribute = FontAttribute.Fill;
                break;
            case 20:
                attribute = FontAttribute.Highlight;
                break;
            case 340:
            case 380:
            case 390:
                attribute = FontAttribute.LocaleId;
                break;
            case 90:
            case 100:
            case 130:
            case 170:
            case 180:
            case 290:
            case 310:
            case 200:
            case 265:
            case 268:
            case 440:
            case 810:
            case 815:
            case 820:
            case 825:
                return;
            default:
                return;
        }

        formatting.ebat(attribute);
    }

    /// <summary>
    /// Sorts a language id into one of the three language keys. enag is tested first, so an id
    /// satisfying both enag and enad maps to 340, and an id matching neither maps to 380.
    /// </summary>
    private static int GetLanguageKey(ColorValue3 language)
    {
        int languageId = (int) language;
        if (EditingLanguageCheck.enag(languageId))
            return 340;
        if (EditingLanguageCheck.enad(languageId))
            return 390;
        return 380;
    }

    /// <summary>
    /// Builds the font reference from the name that DocumentDataSource.ecle derives from the font
    /// text and the theme; a null font is passed on as string.Empty. When HasContent rejects the
    /// name, the theme slot given by fallback is used instead; for example, an unnamed East Asian
    /// font becomes PropertyId.MinorEastAsian.
    /// </summary>
    private static ThemeFontReference ResolveFontReference(RangeMarkers font, PropertyId fallback, Theme theme)
    {
        string name = font != null ? DocumentDataSource.ecle(font.GetText(), theme) : string.Empty;
        if (!StringHelper.HasContent(name))
            return ThemeFontReference.FromFlags(fallback);
        return ThemeFontReference.FromName(name);
    }
}
