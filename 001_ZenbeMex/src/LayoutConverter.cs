/*
 * Converts the document model's nodes and formatting into layout-side property objects: run and
 * paragraph-mark properties, shape and math placement entities, and cell, row, table, section and
 * document settings. Most converters read a property collection by index through bedi/bedq/bedp,
 * skip entries whose value is null, and switch on the integer key to set the matching member of a
 * freshly created layout object, which is then returned through a static method of its type. An
 * instance holds the source Document, the LayoutContext4 handed to every created object and the
 * LayoutOptions2 that select inherited keys, printer metrics and wrap handling; its wrappers
 * forward to the static converters with those three. CreateRunProps is the shared core for run
 * results and is fed by BuildNodeProps, ApplyInlineRun, FillParagraphRun and the line-number
 * style.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Themes;
using System;
using System.Collections.Generic;
using BorderType = ZenbeMex.BorderType;
using Font = ZenbeMex.Font;
using FontStyle = System.Drawing.FontStyle;
using Math = System.Math;
using Paragraph = ZenbeMex.Paragraph;
using Section = ZenbeMex.Section;
using Style = ZenbeMex.Style;

internal sealed partial class LayoutConverter
{
    /// <summary>
    /// When true, BuildInlineProps and BuildNodeProps ask GetNodeProps for inherited as well as
    /// direct properties (GetKeyFlags adds Inherited); only SetEnabled changes it, and it starts
    /// false.
    /// </summary>
    private bool enabled;
    private readonly Document document;
    private readonly LayoutContext4 context;
    /// <summary>
    /// Lazily built map from font name to alternate name; null until GetFontAltNames first runs,
    /// then reused for the lifetime of this converter.
    /// </summary>
    private Dictionary<string, string> fontAltNames;
    /// <summary>
    /// Passed unchanged to every static converter; its asqq(), asqb() and asrb() results steer
    /// merging, printer metrics and wrap suppression.
    /// </summary>
    private readonly LayoutOptions2 options;

    /// <summary>
    /// Stores the collaborators without checks; the document is used by CreateLineNumberRunProps
    /// and GetFontAltNames, while context and options go to every converter.
    /// </summary>
    internal LayoutConverter(Document d, LayoutContext4 e, LayoutOptions2 x)
    {
        document = d;
        options = x;
        context = e;
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    internal void SetEnabled(bool d)
    {
        enabled = d;
    }

    /// <summary>
    /// A value for which azhc() is true comes back unchanged. Otherwise a value whose azgy() is
    /// zero is rebuilt with 255 in that first component and the other three copied, so (0, 10, 20,
    /// 30) becomes (255, 10, 20, 30); any other value is returned as is.
    /// </summary>
    internal static ColorValue NormalizeColor(ColorValue d)
    {
        if (d.azhc())
        {
            return d;
        }

        if (d.azgy() == 0)
        {
            return new ColorValue(255, d.azgz(), d.azha(), d.azhb());
        }

        return d;
    }

    /// <summary>
    /// Returns zoom percentage or 100% if the passed value cannot be a valid zoom percentage.
    /// </summary>
    internal static int ClampWidth(int d)
    {
        // Only values from 1 to 600 pass through; zero, negatives and anything above 600 become
        // 100, so 0 gives 100, 601 gives 100 and 250 stays 250. CreateRunProps applies it to id
        // 290.
        if (d > 0 && d <= 600)
        {
            return d;
        }

        return 100;
    }

    /// <summary>
    /// Valid character scale range is between 0.5 and 1638
    /// </summary>
    internal static double ClampPoints(double d)
    {
        // Clamps into the closed range 0.5 to 1638: 0.2 becomes 0.5, 2000 becomes 1638 and 12
        // stays 12. CreateRunProps applies it to the converted values of ids 190 and 350.
        if (d < 0.5)
        {
            return 0.5;
        }
        if (d > 1638.0)
        {
            return 1638.0;
        }

        return d;
    }

    /// <summary>
    /// Inherited keys are requested only while the converter is enabled; the second flag of
    /// GetNodeProps is always false here.
    /// </summary>
    internal PropertyBag4 BuildInlineProps(Inline d)
    {
        return GetNodeProps(d, IsEnabled(), false, options);
    }

    /// <summary>
    /// Static form for callers without an instance: never requests inherited keys and uses the
    /// options passed in.
    /// </summary>
    internal static PropertyBag4 BuildInlinePropsWithOptions(Inline d, LayoutOptions2 e)
    {
        return GetNodeProps(d, false, false, e);
    }

    /// <summary>
    /// Always starts from Direct keys and adds TextOnly when requested; the rtl flag goes straight
    /// to the list label's fglo. FillParagraphRun builds its starting bag here.
    /// </summary>
    internal static PropertyBag4 GetParagraphLabelProps(Paragraph d, bool rtl, bool textOnly)
    {
        ContentKey flags = ContentKey.Direct;
        if (textOnly)
        {
            flags |= ContentKey.TextOnly;
        }

        return d.ListLabel.fglo(rtl, flags);
    }

    /// <summary>
    /// Produces a run (text) or node (shape) with all formatting applied and direct formatting flags set.
    /// </summary>
    internal LayoutInfo3 BuildNodeProps(Node d, bool e)
    {
        // The e flag is passed on as GetNodeProps' second argument, which GetRawNodeProps hands to
        // StructuredTagAdapter for structured document tags.
        PropertyBag4 prefix = GetNodeProps(d, IsEnabled(), e, options);

        // Defaults for nodes that carry no character of their own: Ascii hint, no character and
        // both flags false.
        ScriptClass hint = ScriptClass.Ascii;
        char ch = '\0';
        bool isTab = false;
        bool shouldWrap = false;
        // Runs, special characters and footnotes that are not auto-numbered are classified by one
        // character: the first character of the node text, or for such a footnote the first
        // character of its ReferenceMark when dwlf accepts it, else '\0'.
        if (d.NodeType == NodeType.Run || d.NodeType == NodeType.SpecialChar
            || (d.NodeType == NodeType.Footnote && !((Footnote)d).IsAuto))
        {
            ch = d.NodeType != NodeType.Footnote ? d.GetText()[0] : (StringHelper.dwlf(((Footnote)d).ReferenceMark) ? ((Footnote)d).ReferenceMark[0] : '\0');
            hint = CharacterScripts.awef(ch);

            // isTab is true for a space or any lowercase letter, so 'a' and ' ' give true while
            // 'A' gives false; shouldWrap is the negation of hiu.brld for the same character. Both
            // reach CreateRunProps as its x and y flags, which pick the baseline value.
            isTab = ch == ' ' || char.IsLower(ch);
            shouldWrap = !hiu.brld(ch);
        }

        // Paragraph marks and form fields ignore the character: ComplexScript when either dhdr()
        // or dhds() of the bag reports true through bdnm, otherwise EastAsian.
        if (d.NodeType == NodeType.Paragraph || d.NodeType == NodeType.FormField)
        {
            hint = prefix.dhdr().bdnm() || prefix.dhds().bdnm() ? ScriptClass.ComplexScript : ScriptClass.EastAsian;
        }

        // Auto-numbered footnotes take their script from FootnoteNumbering rather than from a
        // character.
        if (d.NodeType == NodeType.Footnote && ((Footnote)d).IsAuto)
        {
            hint = FootnoteNumbering.GetFootnoteScript(d);
        }

        LayoutInfo3 props = CreateRunProps(prefix, hint, isTab, shouldWrap, context, d, options);
        // For a footnote where dsab() holds and eqtx rejects the name read by dryz(), that name is
        // replaced by the string form of prefix.dhdo().
        if (d.NodeType == NodeType.Footnote && props.dsab() && !CharEscaper.eqtx(props.dryz()))
        {
            props.dryz(prefix.dhdo().ToString());
        }

        // The chosen name is resolved through this instance's ResolveFontName and stored with
        // drza, which is why this method is not static.
        props.drza(this.ResolveFontName(props.dryz()));

        // Shapes that are not inline get color azgt here, overriding what CreateRunProps set from
        // the bag.
        if (d is ShapeBase && ((ShapeBase)d).WrapType != WrapType.Inline)
        {
            props.drzc(ColorValue.azgt);
        }

        // For paragraph marks dsae becomes true if it was already set or the paragraph is Bidi, so
        // this can only turn it on; dsai comes from the paragraph break font's LocaleIdBi.
        if (d.NodeType == NodeType.Paragraph)
        {
            props.dsae(props.dsad() || ((Paragraph)d).ParagraphFormat.Bidi);
            props.dsai(EditingLanguageCheck.enag(((Paragraph)d).ParagraphBreakFont.LocaleIdBi));
        }

        return props;
    }

    /// <summary>
    /// Builds run properties from a bag the caller already computed; script hint and the two flags
    /// come from descriptor x instead of the node text.
    /// </summary>
    internal LayoutInfo3 ApplyInlineRun(Inline d, PropertyBag4 e, Descriptor3 x)
    {
        LayoutInfo3 props = CreateRunProps(e, x.kind, x.isVisible, x.isEnabled, context, d, options);
        // A non-null title replaces the name CreateRunProps chose, before font resolution runs on
        // it.
        if (x.title != null)
        {
            props.dryz(x.title);
        }

        props.drza(this.ResolveFontName(props.dryz()));
        props.dsai(EditingLanguageCheck.enag(x.identifier));
        // dsac first mirrors e.dhdr(); when x.isFlagged it is replaced by the parent paragraph's
        // Bidi value, so ParentParagraph must be non-null in that case.
        props.dsac(e.dhdr().bdnm());
        props.drzb(x.name);
        props.dsag(x.isDefault);
        if (x.isFlagged)
        {
            props.dsac(d.ParentParagraph.ParagraphFormat.Bidi);
        }

        props.dsak(x.isRequired);
        return props;
    }

    /// <summary>
    /// Paragraphs always pass true as the second flag of BuildNodeProps.
    /// </summary>
    internal LayoutInfo3 BuildParagraphProps(Paragraph d)
    {
        return this.BuildNodeProps(d, true);
    }

    /// <summary>
    /// Fully converts a Word paragraph mark to LE.
    /// </summary>
    internal static LayoutInfo3 FillParagraphRun(Paragraph d, LayoutContext4 e, bool x, bool y, LayoutOptions2 @as, gmm custom, ScriptClass hint, bool storeMark, bool convertTheme, string styleName, string resultText)
    {
        // lp comes from @as.asqq(); its bnmr is applied to the bag only after the field marker
        // below has been attached.
        gdm lp = @as.asqq();
        PropertyBag4 prefix = GetParagraphLabelProps(d, x, y);
        // Calls bedi with 12, 14 and 10010 before anything else; these are three of the ids that
        // CreateRunProps turns into presence flags (drzc, drzb and drzd).
        prefix.bedi(12);
        prefix.bedi(14);
        prefix.bedi(10010);

        CloneableEntry entry;
        // custom decides the field marker: Tail attaches an End marker through aqxl, Head a Start
        // marker through aqxm, copying erfb() and erfc() from the paragraph's own entry when one
        // exists; any other value attaches nothing.
        if (custom == gmm.Tail)
        {
            entry = ((IBoundedLayout)d).Tail();
            prefix.aqxl(entry != null ? new CloneableEntry(FieldMarkerType.End, entry.erfb(), entry.erfc()) : new CloneableEntry(FieldMarkerType.End));
        }
        else if (custom == gmm.Head)
        {
            entry = ((IBoundedLayout)d).Head();
            prefix.aqxm(entry != null ? new CloneableEntry(FieldMarkerType.Start, entry.erfb(), entry.erfc()) : new CloneableEntry(FieldMarkerType.Start));
        }

        prefix = lp.bnmr(prefix);

        // Id 1560 is read under the Final view when y is set and under Original otherwise, then
        // unboxed as bool; it drives both the script adjustment and the bidi flags.
        bool insertPropChange = (bool)d.fhlk(1560, y ? RevisionsView.Final : RevisionsView.Original);
        hint = AdjustScriptHint(hint, insertPropChange, prefix);

        LayoutInfo3 rarea = CreateRunProps(prefix, hint, e, d, @as);
        ApplyBidiFlags(rarea, insertPropChange, hint, storeMark);

        // With convertTheme, drzb receives the bag's AsciiFont resolved against the document
        // theme.
        if (convertTheme)
        {
            Theme lr = d.Document.fcrz();
            rarea.drzb(ThemeFontReference.Resolve(prefix.AsciiFont(), lr));
        }

        // When styleName is given, the current dryz() name is saved in drzb() unless drzb()
        // already holds one (for example from convertTheme), and then styleName takes its place.
        if (styleName != null)
        {
            if (rarea.drzb() == null)
            {
                rarea.drzb(rarea.dryz());
            }

            rarea.dryz(styleName);
        }

        // These four flags are always cleared for the paragraph mark, whatever CreateRunProps
        // derived from ids 12, 14, 13 and 15.
        rarea.drzb(false);
        rarea.drzc(false);
        rarea.drze(false);
        rarea.drzf(false);

        // True only when resultText is non-null, the paragraph is vertical per IsVerticalText and
        // aryw accepts the name and the first character of resultText; a non-null resultText must
        // therefore be non-empty.
        bool isResultTab = resultText != null && IsVerticalText(d) && CompressionRuleTables.aryw(rarea.dryz(), resultText[0]);
        rarea.dsak(isResultTab);

        // When drzt() is false, as set by id 440, dryz receives the result of CanApplyListLabel
        // with y as its rtl argument.
        if (!rarea.drzt())
        {
            rarea.dryz(CanApplyListLabel(d, y));
        }

        return LayoutInfo3.drzb(rarea);
    }

    /// <summary>
    /// This wrapper and the next four hand the instance context and options to the matching static
    /// converter.
    /// </summary>
    internal one ConvertNodeToOne(Node d)
    {
        return CreateLayoutEntity(d, context, options);
    }

    internal BorderSet ConvertCellParagraph(Node d)
    {
        return ConvertCell(d, context, options);
    }

    internal RowFormat3 ConvertRowProps(ZenbeMex.Tables.Row d)
    {
        return ConvertRow(d, context, options);
    }

    internal FrameFormat ConvertTableProps(ZenbeMex.Tables.Table d)
    {
        return ConvertTable(d, context, options);
    }

    internal PageSetup3 ConvertSectionProps(Section d)
    {
        return ConvertSection(d, context, options);
    }

    /// <summary>
    /// After the static conversion, the run properties of the line-number style (or Normal) are
    /// attached through ThemeInfo, which needs the instance document.
    /// </summary>
    internal LayoutSettings ConvertDocumentProps(Document d)
    {
        LayoutSettings properties = ConvertDocument(d, context);
        properties.ThemeInfo(this.CreateLineNumberRunProps());
        return properties;
    }

    /// <summary>
    /// Returns azgt in every case except this one: the nearest Shape ancestor exists, its fexa() is
    /// a GroupShape2 with agnk(), agnk().eqgs().ciut() is set and a theme is given. Only then is
    /// the color computed by cajk against the theme with no path holder.
    /// </summary>
    internal static ColorValue ResolveShapeColor(Node d, ZenbeMex.Themes.Theme e)
    {
        ShapeBase shape = (ShapeBase)d.GetAncestor(NodeType.Shape);
        if (shape == null)
        {
            return ColorValue.azgt;
        }

        GroupShape2 pdfXtGroupShape = shape.fexa() as GroupShape2;
        if (pdfXtGroupShape == null || pdfXtGroupShape.agnk() == null)
        {
            return ColorValue.azgt;
        }

        if (pdfXtGroupShape.agnk().eqgs().ciut() == null)
        {
            return ColorValue.azgt;
        }

        if (e == null)
        {
            return ColorValue.azgt;
        }

        return pdfXtGroupShape.agnk().eqgs().ciut().cajk(e, (IPathHolder)null);
    }

    /// <summary>
    /// Acts only on paragraph-anchored layouts whose vertical alignment is specified. With 0x6404
    /// (passed by ConvertShape) and Top() equal to 0 the alignment becomes Top; otherwise it is
    /// cleared to None, and with 0x545B (passed by ConvertTable) Top is also set to minus dort(1).
    /// </summary>
    internal static void ApplyFrameAlignment(ShapeLayout3 d, int e)
    {
        if (d.VerticalAnchor() == RelativeVerticalPosition.Paragraph && d.IsVerticalAlignSpecified())
        {
            if (e == 0x6404 && d.Top() == 0)
            {
                d.VerticalAlign(VerticalAlignment.Top);
            }
            else
            {
                d.VerticalAlign(VerticalAlignment.None);
                if (e == 0x545B)
                {
                    d.Top(-UnitConverter4.dort(1));
                }
            }
        }
    }

    /// <summary>
    /// Overload for callers without character flags: both x and y are false, so the baseline can
    /// only become Leading or stay None.
    /// </summary>
    private static LayoutInfo3 CreateRunProps(PropertyBag4 d, ScriptClass e, LayoutContext4 x, Node y, LayoutOptions2 @as)
    {
        return CreateRunProps(d, e, false, false, x, y, @as);
    }

    /// <summary>
    /// One pass over bag d that either collects values into locals or writes them straight into a
    /// new LayoutInfo3. Entries with a null value are skipped; for the plain assignment cases a
    /// repeated id leaves the last value, while the style cases only accumulate.
    /// </summary>
    private static LayoutInfo3 CreateRunProps(PropertyBag4 d, ScriptClass e, bool x, bool y, LayoutContext4 @as, Node by, LayoutOptions2 @do)
    {
        DocumentBase doc = by.Document;
        LayoutInfo3 props = new LayoutInfo3(@as, doc.fcrx());
        BorderCollection2 shading = BorderCollection2.aeou;
        BorderFormat2 border = BorderFormat2.Default;
        FontStyle formatting = FontStyle.Regular;
        FontStyle freeformat = FontStyle.Regular;
        bool stripManualBold = false;
        bool stripManualItalic = false;
        bool wasEndOfLine = false;
        bool wasEndOfParagraph = false;
        bool comboWasDeleted = false;
        bool convertDoubleToSingleLine = false;
        bool primaryMark = false;
        bool secondaryMark = false;

        string asciiFontName = null;
        string highAnsiFontName = null;
        string eastAsiaFontName = null;
        string eastAsiaFontKey = null;
        string complexFontName = null;

        ShapeLineFormat shapeWarp = null;
        FillFormat2 shapeLayout3D = null;
        ShadowEffect shapeBackLayout3D = null;
        ExpressionSource shapeCameraLayout3D = null;
        ShadowFormat shapeLightRigLayout3D = null;

        // The theme is read once and used to resolve every font reference in the loop.
        ZenbeMex.Themes.Theme theme = doc.fcrz();

        for (int i = 0; i < d.bedi(); i++)
        {
            int id = d.bedq(i);
            object val = d.bedp(i);
            if (val == null)
            {
                continue;
            }

            switch (id)
            {
                // A shading entry replaces the shared default collection with a new one whose two
                // colors pass through NormalizeColor.
                case 370:
                    Shading shading80 = (Shading)val;
                    shading = new BorderCollection2(@as, false);
                    shading.aepa(NormalizeColor(shading80.firg()));
                    shading.aepb(NormalizeColor(shading80.firf()));
                    shading.aepa(shading80.Texture);
                    break;
                // A border entry replaces BorderFormat2.Default with a new border built field by
                // field, its color also normalized.
                case 360:
                    Border border80 = (Border)val;
                    border = new BorderFormat2(@as, false);
                    border.SetWeight((float)border80.fcqc());
                    border.SetStyle(border80.LineStyle);
                    border.SetColor(NormalizeColor(border80.fcqg()));
                    border.SetSpacing((float)border80.DistanceFromText);
                    border.SetDouble(border80.Shadow);
                    border.SetInset(border80.fcqh());
                    break;
                // Ids 70 and 260 add Italic, 60 and 250 add Bold, to formatting and freeformat
                // respectively; a value other than bdni skips the entry through continue, so these
                // ids can never clear a style.
                case 70:
                    if (val != BoolValue.bdni)
                    {
                        continue;
                    }

                    formatting |= FontStyle.Italic;
                    break;
                case 260:
                    if (val != BoolValue.bdni)
                    {
                        continue;
                    }

                    freeformat |= FontStyle.Italic;
                    break;
                case 60:
                    if (val != BoolValue.bdni)
                    {
                        continue;
                    }

                    formatting |= FontStyle.Bold;
                    break;
                case 250:
                    if (val != BoolValue.bdni)
                    {
                        continue;
                    }

                    freeformat |= FontStyle.Bold;
                    break;
                // These ids only record whether the value is bdni; the locals are combined into
                // baseline, runFlags and markFlags after the loop.
                case 120:
                    wasEndOfParagraph = val == BoolValue.bdni;
                    break;
                case 110:
                    wasEndOfLine = val == BoolValue.bdni;
                    break;
                case 210:
                    props.dryz((QyrKind)val);
                    break;
                case 170:
                    stripManualBold = val == BoolValue.bdni;
                    break;
                case 180:
                    stripManualItalic = val == BoolValue.bdni;
                    break;
                case 90:
                    comboWasDeleted = val == BoolValue.bdni;
                    break;
                case 100:
                    convertDoubleToSingleLine = val == BoolValue.bdni;
                    break;
                case 80:
                    primaryMark = val == BoolValue.bdni;
                    break;
                case 300:
                    secondaryMark = val == BoolValue.bdni;
                    break;
                // Font names go through the theme; id 235 also yields eastAsiaFontKey from the
                // four-argument Resolve, which is compared with a fixed table string after the
                // loop.
                case 230:
                    asciiFontName = ThemeFontReference.Resolve(val, theme);
                    break;
                case 270:
                    highAnsiFontName = ThemeFontReference.Resolve(val, theme);
                    break;
                case 235:
                    eastAsiaFontName = ThemeFontReference.Resolve(val, theme);
                    eastAsiaFontKey = ThemeFontReference.Resolve(val, theme, null, null);
                    break;
                case 240:
                    complexFontName = ThemeFontReference.Resolve(val, theme);
                    break;
                // The int is converted by dosg, clamped to 0.5..1638 by ClampPoints and passed to
                // dotc; a raw value converting to 0.2 ends up as dotc(0.5). Id 220 takes the same
                // path without the clamp.
                case 190:
                    props.dryz(UnitConverter4.dotc(ClampPoints(UnitConverter4.dosg((int)val))));
                    break;
                case 350:
                    props.drza(UnitConverter4.dotc(ClampPoints(UnitConverter4.dosg((int)val))));
                    break;
                case 220:
                    props.drzb(UnitConverter4.dotc(UnitConverter4.dosg((int)val)));
                    break;
                // Id 200 is stored negated after dotd.
                case 200:
                    props.drze(-UnitConverter4.dotd((int)val));
                    break;
                case 160:
                    props.dryz(NormalizeColor((ColorValue)val));
                    break;
                case 140:
                    props.dryz((ZenbeMex.Underline)val);
                    break;
                case 450:
                    props.drzb(NormalizeColor((ColorValue)val));
                    break;
                case 130:
                    props.dryz(val == BoolValue.bdni);
                    break;
                case 20:
                    props.drzc(NormalizeColor((ColorValue)val));
                    break;
                // An out-of-range value here such as 0 or 700 becomes 100 through ClampWidth.
                case 290:
                    props.drzf(ClampWidth((int)val));
                    break;
                case 150:
                    props.dsac(UnitConverter4.dort((int)val));
                    break;
                case 330:
                    props.drzk(val == BoolValue.bdni);
                    break;
                case 10:
                    props.drza(val == BoolValue.bdni);
                    break;
                case 265:
                    props.dsac(val == BoolValue.bdni);
                    break;
                case 268:
                    props.dsae(val == BoolValue.bdni);
                    break;
                case 390:
                    props.drzc((int)val);
                    break;
                case 380:
                    props.drzd((int)val);
                    break;
                // Non-null values never reach this switch, so each of these presence checks is
                // always true and the setter always receives true.
                case 14:
                    props.drzc(val != null);
                    break;
                case 12:
                    props.drzb(val != null);
                    break;
                case 10010:
                    props.drzd(val != null);
                    break;
                case 13:
                    props.drze(val != null);
                    break;
                case 15:
                    props.drzf(val != null);
                    break;
                case 45:
                    props.dryz((BorderSide2)val);
                    break;
                // The five shape effect objects pass through NullIfBtr and are only collected
                // here; they feed FilterCriteria.Create after the loop.
                case 825:
                    shapeWarp = (ShapeLineFormat)TextLayoutConverter.NullIfBtr(val);
                    break;
                case 830:
                    shapeLayout3D = (FillFormat2)TextLayoutConverter.NullIfBtr(val);
                    break;
                case 815:
                    shapeBackLayout3D = (ShadowEffect)TextLayoutConverter.NullIfBtr(val);
                    break;
                case 810:
                    shapeCameraLayout3D = (ExpressionSource)TextLayoutConverter.NullIfBtr(val);
                    break;
                case 820:
                    shapeLightRigLayout3D = (ShadowFormat)TextLayoutConverter.NullIfBtr(val);
                    break;
                // The FitTextInfo keeps cqnd() as is and converts cqnc() with dort.
                case 880:
                    FitTextInfo formattingValuePair = (FitTextInfo)val;
                    props.dryz(new vku(formattingValuePair.cqnd(), UnitConverter4.dort(formattingValuePair.cqnc())));
                    break;
                case 440:
                    props.drzt(val == BoolValue.bdni);
                    break;
                case 850:
                    props.dryz((FeatureSet)val);
                    break;
                case 860:
                    props.dryz((ZenbeMex.NumSpacing)val);
                    break;
                case 855:
                    props.dryz((FigureStyle)val);
                    break;
                case 865:
                    props.dryz((FeatureFlags2)val);
                    break;
                case 770:
                    props.dryz((ZenbeMex.EmphasisMark)val);
                    break;
            }
        }

        // Starts from the values in dsav(); only a null one falls back to the containing shape's
        // GroupShape2 agyk().czee().dhka() chain, so a value already set is never replaced.
        SeriesGroup xheightRuleRule = props.dsav().GetStyle();
        StyleSettings xheightRule = props.dsav().GetLimit();

        if (by.GetAncestor(NodeType.Shape) is ShapeBase shape)
        {
            GroupShape2 pdfXtGroupShape = shape.fexa() as GroupShape2;
            if (pdfXtGroupShape != null && pdfXtGroupShape.agyk() != null)
            {
                xheightRuleRule = xheightRuleRule ?? pdfXtGroupShape.agyk().czee().dhka().bxlq();
                xheightRule = xheightRule ?? pdfXtGroupShape.agyk().czee().dhka().bxlr();
            }
        }

        jxo baseline = jxo.None;

        // With y set only wasEndOfLine counts and gives Trailing. Otherwise wasEndOfParagraph wins
        // with Leading, and wasEndOfLine gives Inner only when x is set; for example y false, x
        // true and both flags true gives Leading.
        if (y)
        {
            if (wasEndOfLine)
            {
                baseline = jxo.Trailing;
            }
        }
        else if (wasEndOfParagraph)
        {
            baseline = jxo.Leading;
        }
        else if (wasEndOfLine && x)
        {
            baseline = jxo.Inner;
        }

        // A present shapeWarp cancels comboWasDeleted before the flags are combined.
        comboWasDeleted &= shapeWarp == null;

        // Priority chain: stripManualBold yields Flag1 alone and hides every later flag, then
        // stripManualItalic yields Flag2; only after those can the last two combine, e.g. both
        // true gives Flag4 | Flag8.
        czk runFlags = stripManualBold ? czk.Flag1
            : stripManualItalic ? czk.Flag2
            : comboWasDeleted && convertDoubleToSingleLine ? czk.Flag4 | czk.Flag8
            : comboWasDeleted ? czk.Flag4
            : convertDoubleToSingleLine ? czk.Flag8
            : czk.None;

        // primaryMark wins over secondaryMark; the two are never combined.
        uso markFlags = primaryMark ? uso.Flag1 : secondaryMark ? uso.Flag2 : uso.None;

        // awec picks a name from the script hint and the four collected names; if the result fails
        // dwlf the bag's default font name is used instead.
        props.dryz(CharacterScripts.awec(e, asciiFontName, highAnsiFontName, eastAsiaFontName, complexFontName));
        props.drzp(eastAsiaFontKey == StringTable.cgza(1247023730));
        if (!StringHelper.dwlf(props.dryz()))
        {
            props.dryz(PropertyBag4.DefaultFontName());
        }

        // Must run after the loop, because ApplyShapeColor only acts when the color already stored
        // passes drzm().azhc().
        ApplyShapeColor(by, props, theme);

        props.dryz(formatting);
        props.drza(freeformat);

        props.dryz(baseline);
        props.dryz(runFlags);
        props.dryz(markFlags);

        props.dryz(formatting);
        props.dryz(BorderCollection2.aepa(shading));
        props.dryz(BorderFormat2.duqx(border));

        // HasShapeEffects supplies the last argument of FilterCriteria.Create along with the five
        // effect objects and the two style values.
        bool isNoProof = HasShapeEffects(by);
        props.dryz(FilterCriteria.Create(@as, shapeWarp, shapeLayout3D, shapeBackLayout3D, shapeCameraLayout3D,
            shapeLightRigLayout3D, xheightRuleRule, xheightRule, isNoProof));

        ZenbeMex.Settings.CompatibilityOptions options = doc.fdfb().cwkz;

        // Printer metrics are set only when the options' asqb() is false.
        ApplyPrinterMetrics(props, options, @do);

        props.drzg(options.UseWord97LineBreakRules);
        props.drzl(IsFitTextContainer(by));

        return props;
    }

    /// <summary>
    /// The paragraph's container decides: a cell with HorizontalRotatedFarEast or VerticalFarEast
    /// orientation, or a shape whose fewo() flow is one of two ideographic values. Outside both,
    /// when fhms() holds, the section's fimt().GetHorizontalAlignment() is checked against two
    /// values; everything else is false.
    /// </summary>
    internal static bool IsVerticalText(Paragraph d)
    {
        CompositeNode container = d.fhfs();
        if (container is ZenbeMex.Tables.Cell)
        {
            TextOrientation orientation = ((ZenbeMex.Tables.Cell)container).CellFormat.Orientation;
            return orientation == TextOrientation.HorizontalRotatedFarEast
                || orientation == TextOrientation.VerticalFarEast;
        }

        if (container is Shape)
        {
            ZenbeMex.Drawing.LayoutFlow value = ((Shape)container).fewo();
            return value == ZenbeMex.Drawing.LayoutFlow.HorizontalIdeographic
                || value == ZenbeMex.Drawing.LayoutFlow.TopToBottomIdeographic;
        }

        if (d.fhms())
        {
            ShadingOptions gridType = d.ParentSection.fimt().GetHorizontalAlignment();
            return gridType == ShadingOptions.HorizontalRotatedFarEast || gridType == ShadingOptions.Vertical;
        }

        return false;
    }

    /// <summary>
    /// Uses the node itself when it is a paragraph, else its fhfs() parent as a paragraph; when
    /// that is not a paragraph the container is null and the result false. A cell needs fizu()
    /// present and aldl accepting dlwh(); a shape needs IsAutoSize through ITextBoxLayout.
    /// </summary>
    private static bool IsFitTextContainer(Node d)
    {
        Paragraph paragraph = d.NodeType == NodeType.Paragraph
            ? (Paragraph)d
            : d.fhfs() as Paragraph;
        CompositeNode container = paragraph?.fhfs();
        if (container is ZenbeMex.Tables.Cell)
        {
            CellFormatting fitText = ((ZenbeMex.Tables.Cell)container).fizu();
            return fitText != null && BorderSet.aldl(fitText.dlwh());
        }

        return container is Shape && ((ITextBoxLayout)container).IsAutoSize();
    }

    /// <summary>
    /// Gets the appropriate layout entity for the specified node type.
    /// </summary>
    private static one CreateLayoutEntity(Node d, LayoutContext4 e, LayoutOptions2 x)
    {
        NodeType t = d.NodeType;
        switch (t)
        {
            case NodeType.Shape:
            case NodeType.GroupShape:
                return ConvertShape((ShapeBase)d, e, x);
            case NodeType.OfficeMath:
                return QuavaLiofficeMath((OfficeMath)d, e);
            default:
                return new one(e);
        }
    }

    private static void ApplyPrinterMetrics(LayoutInfo3 d, ZenbeMex.Settings.CompatibilityOptions option, LayoutOptions2 nodeId)
    {
        // Leaves printer metric settings untouched when asqb() is true; otherwise both
        // compatibility flags are passed together in one call.
        if (!nodeId.asqb())
        {
            bool usePrintMetrics = option.UsePrinterMetrics;
            bool useGdiEmulation = option.TruncateFontHeightsLikeWP6;
            d.dryz(usePrintMetrics, useGdiEmulation);
        }
    }

    /// <summary>
    /// False outside a Shape, for VML shapes and when fexa() is not a GroupShape2; otherwise true
    /// when the agym().bxlo().bvxp() collection has at least one element.
    /// </summary>
    private static bool HasShapeEffects(Node d)
    {
        if (!(d.GetAncestor(NodeType.Shape) is Shape s))
        {
            return false;
        }

        if (s.MarkupLanguage == ShapeMarkupLanguage.Vml)
        {
            return false;
        }

        GroupShape2 wps = s.fexa() as GroupShape2;
        if (wps == null)
        {
            return false;
        }

        return wps.agym().bxlo().bvxp().Count > 0;
    }

    /// <summary>
    /// Only a color that passes azhc() is replaced, and then by ResolveShapeColor, which may itself
    /// return azgt.
    /// </summary>
    private static void ApplyShapeColor(Node d, LayoutInfo3 e, Theme x)
    {
        if (!e.drzm().azhc())
        {
            return;
        }

        e.drza(ResolveShapeColor(d, x));
    }

    /// <summary>
    /// Expects a paragraph inside a table cell: d is cast to Paragraph and a Row ancestor is
    /// required. The cell formatting is resolved through ResolveFormatting and, when asqq().bnmr()
    /// is false, merged with the row formatting by bnmr before any value is read.
    /// </summary>
    private static BorderSet ConvertCell(Node d, LayoutContext4 e, LayoutOptions2 x)
    {
        Paragraph d1 = (Paragraph)d;
        ZenbeMex.Tables.Cell cell = d1.fhln();
        CellFormatting pprNonTable = (CellFormatting)ResolveFormatting(cell.fizu(), x);

        BorderSet props = new BorderSet(e);
        BorderCollection3 borders = new BorderCollection3(e, false);

        ZenbeMex.Tables.Row row = (ZenbeMex.Tables.Row)d.GetAncestor(NodeType.Row);
        RowFormat rowStyle = row.fjbi();

        if (!x.asqq().bnmr())
        {
            pprNonTable = x.asqq().bnmr(pprNonTable, rowStyle);
        }

        PropertyCollection tapx = pprNonTable;
        // Six border keys, each with a fresh BorderFormat2, since ApplyCellBorder sets flags such
        // as framed on the instance it receives; missing cell borders fall back to row borders
        // inside that call.
        ApplyCellBorder(tapx, 3110, borders, cell, rowStyle, new BorderFormat2(e, false));
        ApplyCellBorder(tapx, 3120, borders, cell, rowStyle, new BorderFormat2(e, false));
        ApplyCellBorder(tapx, 3130, borders, cell, rowStyle, new BorderFormat2(e, false));
        ApplyCellBorder(tapx, 3140, borders, cell, rowStyle, new BorderFormat2(e, false));
        ApplyCellBorder(tapx, 3160, borders, cell, rowStyle, new BorderFormat2(e, false));
        ApplyCellBorder(tapx, 3150, borders, cell, rowStyle, new BorderFormat2(e, false));

        // Margins also fall back to the row, through the key mapping in GetTableBorderKey.
        ApplyCellMargin(tapx, 3080, props, rowStyle);
        ApplyCellMargin(tapx, 3070, props, rowStyle);
        ApplyCellMargin(tapx, 3090, props, rowStyle);
        ApplyCellMargin(tapx, 3100, props, rowStyle);

        for (int i = 0; i < tapx.bedi(); i++)
        {
            int id = tapx.bedq(i);
            object val = tapx.bedp(i);
            if (val == null)
            {
                continue;
            }

            switch (id)
            {
                case 3170:
                    props.aldk(ConvertShading(e, (ZenbeMex.Shading)val));
                    break;
                case 3030:
                    // Id 3030 becomes a single bool: true only when the merge value is Previous.
                    props.aldk((ZenbeMex.Tables.CellMerge)val == ZenbeMex.Tables.CellMerge.Previous);
                    break;
                case 3060:
                    props.aldk((ZenbeMex.Tables.CellVerticalAlignment)val);
                    break;
                case 3020:
                    // The width is stored first so that ApplyCellWidth can inspect it through
                    // aldr() and possibly replace it.
                    props.aldk(pprNonTable.dlwd());
                    ApplyCellWidth(d, pprNonTable, props);

                    break;
                case 3050:
                    props.aldk((TextOrientation)val);
                    break;
                case 3180:
                    props.aldl((bool)val);
                    break;
                case 3190:
                    props.aldm((bool)val);
                    break;
                case 3220:
                    props.aldn((bool)val);
                    break;
            }
        }

        // The border collection is finished with enyu only after all six borders were placed.
        props.aldk(BorderCollection3.enyu(borders));
        return BorderSet.aldk(props);
    }

    private static RowFormat3 ConvertRow(ZenbeMex.Tables.Row d, LayoutContext4 e, LayoutOptions2 x)
    {
        // The row's own formatting is resolved through ResolveFormatting with the same options as
        // cells.
        RowFormat pprNonTable = (RowFormat)ResolveFormatting(d.fjbi(), x);
        RowFormat3 props = new RowFormat3(e);

        PropertyCollection tap = pprNonTable;
        BorderCollection3 borders = new BorderCollection3(e, false);
        // Stays true unless id 4120 appears with a value; then height rule and spacing are taken
        // from the resolved formatting, otherwise they are read after the loop from node 4120
        // stored on the row.
        bool hasWidth = true;

        for (int i = 0; i < tap.bedi(); i++)
        {
            int id = tap.bedq(i);
            object val = tap.bedp(i);
            if (val == null)
            {
                continue;
            }

            switch (id)
            {
                case 4120:
                    props.SetHeightRule(pprNonTable.bjdk());
                    props.SetCellSpacing(UnitConverter4.dort(pprNonTable.bjdl()));

                    hasWidth = false;
                    break;

                case 4010:
                    props.SetAlignment((ZenbeMex.Tables.TableAlignment)val);
                    break;

                case 4040:
                    // The bool becomes Around when true and None when false.
                    props.SetWrapping((bool)val ? WrapMode2.Around : WrapMode2.None);
                    break;
                case 4360:
                    props.SetAllowAutoFit((bool)val);
                    break;
                case 4340:
                    props.SetLeftIndent(UnitConverter4.dort((int)val));
                    break;
                case 5016:
                    props.SetRightIndent(UnitConverter4.dort((int)val));
                    break;

                case 4050:
                case 4060:
                case 4070:
                case 4080:
                case 4090:
                case 4100:
                    // All six border ids share one path; GetTableBorderType picks the side,
                    // swapping left and right when bjdb() is true, and HasExplicitColor fills the
                    // last argument.
                    Border border = (Border)val;

                    bool dropLine = HasExplicitColor(border);
                    borders[GetTableBorderType(id, pprNonTable.bjdb())] = BorderFormat2.CreateFull(e, (float)border.LineWidth, border.LineStyle, border.fcqg(), (float)border.DistanceFromText, border.Shadow, border.fcqh(), border.fcqx(), dropLine);
                    break;

                case 4330:
                    props.SetBorders(ConvertShading(e, (ZenbeMex.Shading)val));
                    break;

                case 4520:
                    props.SetAllowOverlap((bool)val);
                    break;
           }
        }

        // At compatibility level 15 or higher and outside shapes, the alignment read in the loop
        // is replaced by the first row's bjda() value, so every row follows the first.
        bool isInsideShape = d.GetAncestor(NodeType.Shape) != null;

        if (IsWord2013OrLater(d) && !isInsideShape)
        {
            props.SetAlignment(d.ParentTable.FirstRow.fjbi().bjda());
        }

        props.SetWidth(BorderCollection3.enyu(borders));

        if (hasWidth)
        {
            // The row is read as an IIndexedStore2 and node 4120 cast to RowHeight; this path runs
            // only when the resolved formatting had no usable 4120 entry.
            RowHeight tc = (RowHeight)((IIndexedStore2)d).GetNode(4120);

            props.SetCellSpacing(UnitConverter4.dort(tc.GetHeightValue()));
            props.SetHeightRule(tc.GetHeightRule());
        }

        return RowFormat3.efkx(props);
    }

    /// <summary>
    /// Positioning and width come from the first row's formatting only; the other rows are not read
    /// here.
    /// </summary>
    private static FrameFormat ConvertTable(ZenbeMex.Tables.Table d, LayoutContext4 e, LayoutOptions2 x)
    {
        RowFormat prefs = d.FirstRow.fjbi();
        FrameFormat props = new FrameFormat(e);
        ShapeLayout3 posProps = props.cnan();

        props.cnaj(UnitConverter4.dosp(vmg.eohw(d.fhfs())));
        props.cnal(afm.acdh(d));
        props.cnal(TableWriter.awjv(d));
        props.cnag(d.fjcy());

        // Entry 5107 of fjdc() is optional; when present, its dvrb goes to cnac.
        CellFormat3 alternative = (CellFormat3)d.fjdc().eekw(5107);
        if (alternative != null)
        {
            props.cnac(alternative.dvrb);
        }

        // When the first row's fjbj() holds, cnag is overwritten with the converted fjbk() value,
        // replacing the fjcy() value set just above.
        if (d.FirstRow.fjbj())
        {
            props.cnag(UnitConverter4.dort(d.FirstRow.fjbk()));
        }

        PropertyCollection tpap = prefs;
        for (int i = 0; i < tpap.bedi(); i++)
        {
            int id = tpap.bedq(i);
            object val = tpap.bedp(i);
            if (val == null)
            {
                continue;
            }

            switch (id)
            {
                case 4340:
                    props.cnac(UnitConverter4.dort((int)val));
                    break;
                case 4240:
                    props.cnac((bool)val);
                    break;
                case 4230:
                    props.cnac(((ZenbeMex.Tables.PreferredWidth)val).fjar());
                    break;
                case 4210:
                    posProps.DistanceLeft(UnitConverter4.dort((int)val));
                    break;
                case 4220:
                    posProps.DistanceTop(UnitConverter4.dort((int)val));
                    break;
                case 4270:
                    posProps.DistanceRight(UnitConverter4.dort((int)val));
                    break;
                case 4280:
                    posProps.DistanceBottom(UnitConverter4.dort((int)val));
                    break;
                case 4350:
                    posProps.LockAnchor((bool)val);
                    break;
                case 4170:
                    // Left and Top go through ToPositionValue, so an unspecified -1 becomes
                    // position 0.
                    posProps.Left(ToPositionValue(val));
                    break;
                case 4190:
                    posProps.Top(ToPositionValue(val));
                    break;
                case 4180:
                    posProps.HorizontalAlign((HorizontalAlignment)val);
                    break;
                case 4150:
                    posProps.HorizontalAnchor((RelativeHorizontalPosition)val);
                    break;
                case 4200:
                    posProps.VerticalAlign((VerticalAlignment)val);
                    break;
                case 4160:
                    posProps.VerticalAnchor((RelativeVerticalPosition)val);
                    break;
                case 4380:
                    props.cnaj((bool)val);
                    break;
                case 5010:
                    props.cnac((string)val);
                    break;
                case 5000:
                    props.cnag((string)val);
                    break;
            }
        }

        // The asrb() option drops wrapping for every table, before the floating logic below reads
        // HasWrap().
        if (x.asrb())
        {
            posProps.WrapType(WrapType.None);
        }

        // Floating handling runs only when prefs.bjef() holds and the table is outside any shape.
        // The order matters: wrap type first, then legacy position, horizontal distance floor,
        // default Left alignment, anchor unlock inside cells, frame alignment with 0x545B, and
        // finally the finished layout is stored.
        if (prefs.bjef() && !HasAncestor(d, NodeType.Shape))
        {
            FootnoteNumbering.ApplyWrapType(posProps, NodeType.Table);
            if (posProps.HasWrap())
            {
                ApplyLegacyTablePosition(d, prefs, posProps);

                ClampHorizontalDistances(posProps);

                // When bjeb() is false, a missing horizontal alignment defaults to Left.
                if (!prefs.bjeb() && posProps.HorizontalAlign() == HorizontalAlignment.None)
                {
                    posProps.HorizontalAlign(HorizontalAlignment.Left);
                }

                if (HasAncestor(d, NodeType.Cell))
                {
                    posProps.LockAnchor(false);
                }

                ApplyFrameAlignment(posProps, 0x545B);

                props.cnac(ShapeLayout3.FromSource(posProps));
            }
        }

        // When cnae() holds and fjdc() has no bjeh() yet, a new empty ColumnWidths is handed to
        // bjck.
        if (props.cnae() && d.fjdc().bjeh() == null)
        {
            ColumnWidths cached = new ColumnWidths();
            d.fjdc().bjck(cached);
        }

        return FrameFormat.cnac(props);
    }

    private static PageSetup3 ConvertSection(Section d, LayoutContext4 e, LayoutOptions2 x)
    {
        // The section formatting is resolved through ResolveFormatting before any value is read.
        PageSetup2 sep = (PageSetup2)ResolveFormatting(d.fimt(), x);
        PageSetup3 props = new PageSetup3(e);

        // A count of zero is treated as one, so the arrays are never empty and the division below
        // never divides by zero.
        int columns = sep.GetSectionCount();
        if (columns == 0)
        {
            columns = 1;
        }

        int i;
        BorderCollection3 borders = new BorderCollection3(e, false);

        int[] colT = new int[columns];
        int[] colS = new int[columns];
        int minWidth;

        // When IsDefaultsApplied, every column gets the same spacing and the body width is split
        // evenly, with the remainder spread one unit at a time over the first columns: width 10
        // over 3 columns gives 4, 3, 3 and minWidth 3.
        if (sep.IsDefaultsApplied())
        {
            for (i = 0; i < columns; i++)
            {
                colS[i] = UnitConverter4.dort(sep.GetLineSpacing());
            }

            // The suppression flag changes the width that ComputeBodyHeight returns, which is then
            // divided among the columns.
            bool noBalance = IsColumnBalanceSuppressed(d, sep, x);

            int width = UnitConverter4.dort(sep.ComputeBodyHeight(noBalance));
            int vcolW = width / columns;
            int widthOther = width % columns;

            for (int n = 0; n < columns; n++)
            {
                int padOther = (n < widthOther ? 1 : 0);
                colT[n] = vcolW + padOther;
            }

            minWidth = vcolW;
        }
        else
        {
            // Otherwise every column's values come from GetSections(), which must hold at least
            // that many entries; minWidth is the smallest converted value, so 300, 200 and 250
            // give 200.
            for (i = 0; i < columns; i++)
            {
                colS[i] = UnitConverter4.dort(sep.GetSections()[i].fjdu());
            }

            minWidth = int.MaxValue;
            for (i = 0; i < columns; i++)
            {
                colT[i] = UnitConverter4.dort(sep.GetSections()[i].fjdt());
                minWidth = Math.Min(minWidth, colT[i]);
            }
        }

        props.SetSectionStart(sep.GetSectionStart());
        props.SetPageStartingNumber(UnitConverter4.dort(sep.GetPageWidth()));
        props.SetHeaderDistance(UnitConverter4.dort(sep.GetPageHeight()));
        props.SetFooterDistance(d.PageSetup.fhkq());

        props.SetTopMargin(UnitConverter4.dort(sep.GetTopMarginTwips()));
        props.SetBottomMargin(UnitConverter4.dort(sep.GetBottomMarginTwips()));
        props.SetLeftMargin(UnitConverter4.dort(sep.GetLeftMarginTwips()));
        props.SetRightMargin(UnitConverter4.dort(sep.GetRightMarginTwips()));
        props.SetLinesPerPage(UnitConverter4.dort(sep.GetHeaderTextWidth()));
        props.SetGutter(UnitConverter4.dort(sep.GetFooterTextWidth()));

        props.SetSuppressEndnotes(sep.IsDefaultsApplied());
        props.SetRestartLineNumbering(sep.GetSuppressEndnotes());
        props.SetColumnSpacings(colT, minWidth);
        props.SetColumnWidths(colS);

        props.SetEvenAndOddHeaders(sep.GetDifferentFirstPage());
        props.SetSectionColumnCount(UnitConverter4.dort(sep.GetFooterDistance()));

        props.SetPageBorderAppliesTo(sep.GetPageBorderAppliesTo());
        props.SetPageBorderDistanceFrom(sep.GetPageBorderDistanceFrom());
        props.SetDifferentFirstPage(sep.GetPageBorderSurrounds());

        props.SetLineNumberDistance(sep.GetLeftContentMargin());
        props.SetLineNumberCountBy(sep.GetRightContentMargin());
        props.SetOrientation(sep.GetOrientation());
        props.SetLineNumberRestartMode(sep.GetLineNumberRestartMode());

        props.SetHeaderColumnWidth(sep.GetStartPageNumber());
        props.SetEndnoteColumnWidth(sep.GetLineNumberStep());

        props.SetVerticalAlignment(sep.GetVerticalAlignment());

        props.SetLayoutMode(sep.GetLayoutMode());

        props.SetCharsPerLine(UnitConverter4.dort(sep.GetHeaderDistance()));
        props.SetLinesPerGrid(sep.GetFootnoteRestart());

        // The line-number start is set only when GetOddAndEvenPages() holds; otherwise it is
        // explicitly cleared.
        if (sep.GetOddAndEvenPages())
        {
            props.SetLineNumberStart(sep.GetColumns());
        }
        else
        {
            props.ClearLineNumberStart();
        }

        props.SetGutterWidth(sep.GetGutter());

        props.SetFootnotePosition(sep.GetFootnotePosition());

        props.SetFootnoteNumberingRule(sep.GetFootnoteNumberingRule());

        props.SetFootnoteNumberStyle(sep.GetFootnoteNumberStyle());

        props.SetFootnoteStartNumber(sep.GetFootnoteStartNumber());

        // Specify properties of endnote options
        ZenbeMex.Notes.EndnoteOptions opt = d.PageSetup.EndnoteOptions;
        props.SetEndnotePosition(opt.Position);
        props.SetEndnoteNumberingRule(opt.RestartRule);
        props.SetEndnoteNumberStyle(opt.NumberStyle);
        props.SetEndnoteStartNumber(opt.StartNumber);

        props.SetIsFieldLocked(d.PageSetup.SuppressEndnotes);

        // When GetNoteCount() is zero, ComputeColumnSpacing gives 18000 for one column and 9000
        // otherwise.
        props.SetFooterColumnWidth(ComputeColumnSpacing(sep.GetNoteCount(), columns));

        // Set borders that are applicable to section
        if (sep.GetTopBorder() != null)
        {
            borders[BorderType.Left] = BorderFormat2.Create(e, (float)sep.GetTopBorder().LineWidth, sep.GetTopBorder().LineStyle, sep.GetTopBorder().fcqg(), (float)sep.GetTopBorder().DistanceFromText, sep.GetTopBorder().Shadow, sep.GetTopBorder().fcqh());
        }

        if (sep.GetLeftBorder() != null)
        {
            borders[BorderType.Top] = BorderFormat2.Create(e, (float)sep.GetLeftBorder().LineWidth, sep.GetLeftBorder().LineStyle, sep.GetLeftBorder().fcqg(), (float)sep.GetLeftBorder().DistanceFromText, sep.GetLeftBorder().Shadow, sep.GetLeftBorder().fcqh());
        }

        if (sep.GetBottomBorder() != null)
        {
            borders[BorderType.Right] = BorderFormat2.Create(e, (float)sep.GetBottomBorder().LineWidth, sep.GetBottomBorder().LineStyle, sep.GetBottomBorder().fcqg(), (float)sep.GetBottomBorder().DistanceFromText, sep.GetBottomBorder().Shadow, sep.GetBottomBorder().fcqh());
        }

        if (sep.GetRightBorder() != null)
        {
            borders[BorderType.Bottom] = BorderFormat2.Create(e, (float)sep.GetRightBorder().LineWidth, sep.GetRightBorder().LineStyle, sep.GetRightBorder().fcqg(), (float)sep.GetRightBorder().DistanceFromText, sep.GetRightBorder().Shadow, sep.GetRightBorder().fcqh());
        }

        props.SetPageBorders(BorderCollection3.enyu(borders));

        props.SetBidiSection(sep.GetIsRightToLeft());
        props.SetRtlGutter(sep.GetIsFirstSectionMirror());

        props.SetShading(sep.GetHorizontalAlignment());

        return props;
    }

    /// <summary>
    /// Copies document, settings and compatibility values one at a time into a new LayoutSettings;
    /// several are negated on the way, such as NoColumnBalance into AllowTextWrap.
    /// </summary>
    private static LayoutSettings ConvertDocument(Document d, LayoutContext4 e)
    {
        LayoutSettings forget = new LayoutSettings(e);
        forget.CompatibilityLevel(UnitConverter4.dotc(d.DefaultTabStop));
        forget.AllowTextWrap(!d.CompatibilityOptions.NoColumnBalance);
        forget.TitlePage(!d.fdfb().cwid);
        forget.EvenAndOddPages(!d.fdfb().cwic);
        forget.MirrorMargins(d.fdfb().cwji);
        forget.GutterAtTop(!d.fdfb().cwie);
        forget.JustificationMode(d.fdfb().cwio);
        forget.UseSnapToGrid(d.fdfb().cwkz.SplitPgBreakAndParaMark);
        forget.UseFontSize(d.fdfb().cwkz.DoNotSuppressParagraphBorders);
        forget.UseWordWrap(d.fdfb().cwkz.SuppressSpBfAfterPgBrk);
        forget.PrintBackground(d.fdfb().cwkz.DoNotUseIndentAsNumberingTabStop);
        forget.PrintHidden(d.fdfb().cwkz.NoTabHangInd);
        forget.ShowBookmarks(d.fdfb().cwkz.DoNotUseIndentAsNumberingTabStop);
        forget.AutoHyphenate(!d.CompatibilityOptions.DoNotUseHTMLParagraphAutoSpacing);
        forget.AllowOverlap(d.CompatibilityOptions.FootnoteLayoutLikeWW8);
        forget.ShowGridLines(d.CompatibilityOptions.UlTrailSpace);
        forget.ExtendedPropertyBag(d.fdfb().cwjx);
        forget.PropertyBag(d.fdfb().cwjw);
        forget.DocumentTitle(d.fdfb().cwjv);
        forget.IsCompact(d.fdfb().cwju);
        forget.SuppressBlankPages(d.CompatibilityOptions.AdjustLineHeightInTable);
        // True for the UICompat97To2003 option or any of the four load formats accepted by
        // IsLegacyWordFormat.
        forget.KerningEnabled(d.CompatibilityOptions.UICompat97To2003 || IsLegacyWordFormat(d.OriginalLoadFormat));
        forget.AutoSpaceDe(d.CompatibilityOptions.AlignTablesRowByRow);
        forget.AutoSpaceDn(d.CompatibilityOptions.NoLeading);
        forget.UseFrameLayout(d.CompatibilityOptions.SpaceForUL);
        forget.UseOpenType(d.CompatibilityOptions.DoNotVertAlignCellWithSp);
        forget.ForceLinks(d.CompatibilityOptions.DoNotExpandShiftReturn);
        forget.UseUnicodeStyles(d.CompatibilityOptions.DoNotBreakWrappedTables);
        forget.TrackRevisions(d.CompatibilityOptions.NoSpaceRaiseLower);
        // Must be set before ReverseMargins below, which reads ForceBackCompat() back.
        forget.ForceBackCompat(UsesFarEastLayout(d));
        forget.ShowTextBoundaries(d.CompatibilityOptions.AllowSpaceOfSameStyleInTable);
        forget.UsesFontMetrics(d.CompatibilityOptions.DoNotSuppressIndentation);
        forget.IsFlushed(d.CompatibilityOptions.UseWord97LineBreakRules);

        ZenbeMex.Settings.HyphenationOptions hyphenationOptions = d.HyphenationOptions;
        forget.UseCustomTabs(hyphenationOptions.AutoHyphenation);
        forget.FootnoteStart(UnitConverter4.dort(hyphenationOptions.HyphenationZone));
        forget.EndnoteStart(hyphenationOptions.ConsecutiveHyphenLimit);
        forget.AllowSpaceOnLine(!hyphenationOptions.HyphenateCaps);
        forget.LayoutMode(d.CompatibilityOptions.fint());
        forget.UseLegacyTableLayout(d.CompatibilityOptions.SuppressTopSpacing);
        forget.ReverseMargins(d.CompatibilityOptions.BalanceSingleByteDoubleByteWidth && forget.ForceBackCompat());
        forget.BalanceColumns(d.fdfb().cwjs);
        forget.MultiplePages(d.fdfb().cwjt);
        forget.AllowTabOverflow(d.CompatibilityOptions.UseAltKinsokuLineBreakRules);
        forget.AllowSpaceAfter(d.CompatibilityOptions.NoExtraLineSpacing);
        forget.UseHangingPunctuation(d.CompatibilityOptions.SuppressBottomSpacing);
        forget.LoadFormat(d.OriginalLoadFormat);
        forget.IgnoreShapeFlags(d.CompatibilityOptions.GrowAutofit);
        forget.AdjustLineHeight(d.CompatibilityOptions.finm());
        forget.ShowPageBorders(!d.fdfb().cwmc);
        forget.ContinuousBreaks(d.CompatibilityOptions.WrapTrailSpaces);
        forget.PrintEmptyPages(d.CompatibilityOptions.UnderlineTabInNumList);
        forget.ApplyTableBorders(d.CompatibilityOptions.DoNotLeaveBackslashAlone);
        // A missing entry gives opposite results: SplitPageBreaks is true when the finn() entry is
        // absent or its dorl() equals the table string, whereas ForceGridBorders needs the entry
        // present and equal.
        qff st10 = d.CompatibilityOptions.finn().cety(StringTable.cgza(1246825236));
        forget.SplitPageBreaks(st10 == null || st10.dorl() == StringTable.cgza(1247029289));
        qff ftn = d.CompatibilityOptions.finn().cety(StringTable.cgza(1246825196));
        forget.ForceGridBorders(ftn != null && ftn.dorl() == StringTable.cgza(1247029289));
        forget.UseTableGrid(d.CompatibilityOptions.LayoutRawTableWidth);
        forget.SuppressSpaceBefore(d.CompatibilityOptions.SuppressTopSpacingWP);

        // Three values come from the Normal style, or from document defaults through
        // GetStyleProperty when it is missing: 190 via dotd, 150 via dort and 290 unconverted.
        Style normalStyle1 = d.Styles.fiwt(StyleIdentifier.Normal, false);
        forget.LineCountInterval(UnitConverter4.dotd((int)GetStyleProperty(normalStyle1, 190)));
        forget.LineCountStart(UnitConverter4.dort((int)GetStyleProperty(normalStyle1, 150)));
        forget.LineNumberDistance((int)GetStyleProperty(normalStyle1, 290));

        forget.DocumentSubject(d.fdfb().cwlq);
        return forget;
    }

    private static one ConvertShape(ShapeBase d, LayoutContext4 e, LayoutOptions2 x)
    {
        one le = new one(e);
        le.ddun(d.fevz().dkpj());

        // At compatibility level 15 or higher, relYdirection is forced false for wrap types that
        // IsWrapTextMode accepts.
        bool relYdirection = d.fevz().dkpk();
        if (IsWord2013OrLater(d) && ShapeLayout3.IsWrapTextMode(d.fevz().dkpm()))
        {
            relYdirection = false;
        }

        le.ddun(one.ddun(d.fevz().dkpm(), d.fevz().dkpl(), relYdirection));
        // VML shapes read value 0x3B4 as a bool; all other markup gets false.
        if (d.MarkupLanguage == ShapeMarkupLanguage.Vml)
        {
            le.dduq((bool)d.fevz().eeky(0x3B4));
        }
        else
        {
            le.dduq(false);
        }

        le.ddun((ShapeLayout3)null);
        // A floating shape inside a FootnoteSeparator is forced inline with wrap on both sides;
        // other shapes keep their own wrap side and type.
        if (d.fevz().dkpm() != WrapType.Inline && d.GetAncestor(typeof(FootnoteSeparator)) != null)
        {
            le.ddup().WrapSide(WrapSide.Both);
            le.ddup().WrapType(WrapType.Inline);
        }
        else
        {
            le.ddup().WrapSide(d.fevz().dkpn());
            le.ddup().WrapType(d.fevz().dkpm());
        }

        le.ddup().HorizontalAlign(d.fevz().dkpo());
        le.ddup().VerticalAlign(d.fevz().dkpp());
        le.ddup().HorizontalAnchor(d.fevz().dkpq());

        // Before compatibility level 15, an OutsideMargin vertical anchor is replaced by
        // InsideMargin.
        RelativeVerticalPosition vertAnchor = d.fevz().dkpr();
        if (!IsWord2013OrLater(d) && vertAnchor == RelativeVerticalPosition.OutsideMargin)
        {
            vertAnchor = RelativeVerticalPosition.InsideMargin;
        }

        le.ddup().VerticalAnchor(vertAnchor);
        le.ddup().Left(UnitConverter4.dotc(d.fevz().dkps()));
        le.ddup().Top(UnitConverter4.dotc(d.fevz().dkpt()));
        le.ddup().DistanceLeft(UnitConverter4.dotc(d.DistanceLeft));
        le.ddup().DistanceTop(UnitConverter4.dotc(d.DistanceTop));
        le.ddup().DistanceRight(UnitConverter4.dotc(d.DistanceRight));
        le.ddup().DistanceBottom(UnitConverter4.dotc(d.DistanceBottom));
        le.ddup().LockAnchor(d.AllowOverlap);

        // Frame alignment runs with 0x6404 before the asrb() override, so it sees the shape's own
        // wrap type.
        ApplyFrameAlignment(le.ddup(), 0x6404);

        // With asrb(), every non-inline shape loses wrapping; inline shapes keep Inline.
        if (x.asrb() && le.ddup().WrapType() != WrapType.Inline)
        {
            le.ddup().WrapType(WrapType.None);
        }

        le.ddun(ShapeLayout3.FromSource(le.ddup()));
        le.ddun(d.fewo());
        return le;
    }

    /// <summary>
    /// Math gets a fixed inline placement: character and line anchors, Inside alignment on both
    /// axes, zero offsets and distances and an unlocked anchor; the math node itself is not read.
    /// </summary>
    private static one QuavaLiofficeMath(OfficeMath d, LayoutContext4 e)
    {
        one le = new one(e);
        le.ddun((ShapeLayout3)null);
        le.ddup().WrapSide(WrapSide.Both);
        le.ddup().WrapType(WrapType.Inline);
        le.ddup().HorizontalAlign(HorizontalAlignment.Inside);
        le.ddup().VerticalAlign(VerticalAlignment.Inside);
        le.ddup().HorizontalAnchor(RelativeHorizontalPosition.Character);
        le.ddup().VerticalAnchor(RelativeVerticalPosition.Line);
        le.ddup().Left(0);
        le.ddup().Top(0);
        le.ddup().DistanceLeft(0);
        le.ddup().DistanceTop(0);
        le.ddup().DistanceRight(0);
        le.ddup().DistanceBottom(0);
        le.ddup().LockAnchor(false);
        return le;
    }

    /// <summary>
    /// Same shading mapping as id 370 in CreateRunProps, finished through the static aepa.
    /// </summary>
    private static BorderCollection2 ConvertShading(LayoutContext4 d, Shading e)
    {
        BorderCollection2 props = new BorderCollection2(d, false);
        props.aepa(NormalizeColor(e.firg()));
        props.aepb(NormalizeColor(e.firf()));
        props.aepa(e.Texture);

        return BorderCollection2.aepa(props);
    }

    /// <summary>
    /// Requires CheckListLabel first. An extra check applies only to the last paragraph of a cell
    /// whose fhlp() parent is not a cell: fhfw() is followed back to the first paragraph of the
    /// chain, that paragraph's end flag for the direction (fhmy without rtl, fhmz with rtl) gives
    /// false, and otherwise every paragraph in the cell must pass both IsStruck and AllRunsStruck.
    /// </summary>
    private static bool CanApplyListLabel(ZenbeMex.Paragraph d, bool rtl)
    {
        if (!CheckListLabel(d, rtl))
        {
            return false;
        }

        if (d.IsInCell && d.fhln().LastParagraph == d)
        {
            if (!(d.fhlp().fhfs() is ZenbeMex.Tables.Cell))
            {
                for (Paragraph prevP = d; prevP != null; prevP = prevP.fhfw() as Paragraph)
                {
                    d = prevP;
                }

                bool last = d.fhmz();

                bool first = d.fhmy();

                if ((!rtl && first) || (rtl && last))
                {
                    return false;
                }

                foreach (Paragraph p in d.fhln().GetChildNodes(NodeType.Paragraph, true))
                {
                    if (!IsStruck(p as IItemStore) || !AllRunsStruck(p))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The list level comes from fhlk(rtl), with fhlk(false) as fallback only when rtl is set; no
    /// level gives false. The direction's end flag together with the level's strike bit gives true
    /// at once. In a cell without fhgb(), false unless this row or the first row has bjer().
    /// Otherwise the paragraph's own strike bit and every run must be struck.
    /// </summary>
    private static bool CheckListLabel(Paragraph d, bool rtl)
    {
        bool end = rtl ? d.fhmz() : d.fhmy();

        ZenbeMex.Lists.ListLevel listLevel = d.fhlk(rtl) ?? (!rtl ? null : d.fhlk(false));
        if (listLevel == null)
        {
            return false;
        }

        if (end && IsStrikeSet(listLevel.fgnw().Frame(), d))
        {
            return true;
        }

        if (d.IsInCell && d.fhgb() == null)
        {
            ZenbeMex.Tables.Row row = d.fhln().ParentRow;
            if (!row.fjbi().bjer() && !row.ParentTable.FirstRow.fjbi().bjer())
            {
                return false;
            }
        }

        if (!IsStrikeSet(d.fhlv().Frame(), d))
        {
            return false;
        }

        return AllRunsStruck(d);
    }

    /// <summary>
    /// Only direct children that implement IItemStore are checked, so a paragraph with no such
    /// child returns true.
    /// </summary>
    private static bool AllRunsStruck(Paragraph d)
    {
        foreach (Node child in d.GetChildNodes(NodeType.Any, false))
        {
            if (child is IItemStore && !IsStruck((IItemStore)child))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads key 0x82 from the given value via bdnl and tests it with bdnm; IsStruck reads the same
    /// key through RunFormatChecker.
    /// </summary>
    private static bool IsStrikeSet(BoolValue d, IItemStore e)
    {
        return d.bdnl(e, 0x82).bdnm();
    }

    /// <summary>
    /// An Ascii hint is never changed; any other hint becomes ComplexScript only when e is true and
    /// enah accepts the bag's Width().
    /// </summary>
    private static ScriptClass AdjustScriptHint(ScriptClass d, bool e, PropertyBag4 x)
    {
        if (d != ScriptClass.Ascii && e && EditingLanguageCheck.enah(x.Width()))
        {
            return ScriptClass.ComplexScript;
        }

        return d;
    }

    /// <summary>
    /// dsac mirrors e; when e is false a ComplexScript hint sets dsae; when both e and y are true
    /// both flags are cleared. For example e true with y false leaves dsac true and dsae untouched.
    /// </summary>
    private static void ApplyBidiFlags(LayoutInfo3 d, bool e, ScriptClass x, bool y)
    {
        d.dsac(e);
        if (!e && x == ScriptClass.ComplexScript)
        {
            d.dsae(true);
        }

        if (e && y)
        {
            d.dsae(false);
            d.dsac(false);
        }
    }

    private static bool IsStruck(IItemStore d)
    {
        return ((BoolValue)RunFormatChecker.aejq(d, 0x82)).bdnm();
    }

    /// <summary>
    /// The cell value wins; if absent, the row value under the mapped key is used (3070 to 4300,
    /// 3080 to 4310, 3090 to 4020, 3100 to 4320); if both are absent nothing is set.
    /// </summary>
    private static void ApplyCellMargin(PropertyCollection d, int e, BorderSet x, RowFormat y)
    {
        object border = d.eekw(e);

        if (border == null)
        {
            border = y.eekw(GetTableBorderKey(e));
        }

        if (border == null)
        {
            return;
        }

        switch (e)
        {
            case 3070:
                x.aldm(UnitConverter4.dort((int)border));
                break;
            case 3080:
                x.aldp(UnitConverter4.dort((int)border));
                break;
            case 3090:
                x.aldk(UnitConverter4.dort((int)border));
                x.aldl(x.aldl());
                break;
            case 3100:
                x.aldn(UnitConverter4.dort((int)border));
                x.aldo(x.aldo());
                break;
        }
    }

    /// <summary>
    /// Maps a table border from ZenbeMex -> LE.
    /// </summary>
    private static void ApplyCellBorder(PropertyCollection d, int e, BorderCollection3 x, ZenbeMex.Tables.Cell y, RowFormat @as, BorderFormat2 by)
    {
        // A missing cell border, or one equal to Border.fcqa, marks the target framed and falls
        // back to the row: the 3110 side uses 4050 in the first row and 4090 elsewhere, the 3130
        // side 4070 in the last row and 4090 elsewhere, and the two other sides 4060 or 4080 at
        // the first or last cell and 4100 between cells. Diagonals come from the cell's own eekz.
        object borders = d.eekw(e);
        if (borders == null || Border.fcqa.Equals(borders))
        {
            by.SetFramed(true);
            switch (e)
            {
                case 3110:
                    borders = @as.eeky(y.ParentRow.IsFirstRow ? 4050 : 4090);
                    break;
                case 3120:
                    borders = @as.eeky(y.IsFirstCell ? 4060 : 4100);
                    break;
                case 3140:
                    borders = @as.eeky(y.IsLastCell ? 4080 : 4100);
                    break;
                case 3130:
                    borders = @as.eeky(y.ParentRow.IsLastRow ? 4070 : 4090);
                    break;
                case 3200:
                case 3210:
                    borders = @as.eeky(GetTableBorderKey(e));
                    break;
                case 3150:
                case 3160:
                    borders = y.fizu().eekz(e);
                    break;
                default:
                    throw new InvalidOperationException(StringTable.cgza(1246825152));
            }
        }

        Border geometry = (Border)borders;
        by.SetWeight((float)geometry.LineWidth);

        // fcqd() forces Outset; otherwise the line style is kept only when fcrb() holds, and a
        // None style also zeroes the weight.
        if (geometry.fcqd())
        {
            by.SetStyle(LineStyle.Outset);
        }
        else
        {
            by.SetStyle(geometry.fcrb() ? geometry.LineStyle : LineStyle.None);

            if (by.Style() == LineStyle.None)
            {
                by.SetWeight(0f);
            }
        }

        by.SetColor(geometry.fcqg());
        by.SetSpacing((float)geometry.DistanceFromText);
        by.SetDouble(geometry.Shadow);
        by.SetInset(geometry.fcqh());
        by.SetBoxed(geometry.fcqx());
        by.SetShadow(HasExplicitColor(geometry));
        // GetCellBorderType places the border, swapping the two side slots when the row's bjdb()
        // is true.
        x[GetCellBorderType(e, @as.bjdb())] = BorderFormat2.duqx(by);
    }

    /// <summary>
    /// True when any theme color is set or the direct color passes azhc(); ConvertRow passes it as
    /// dropLine and ApplyCellBorder as the shadow flag.
    /// </summary>
    private static bool HasExplicitColor(Border d)
    {
        return ((d.ThemeColor != ThemeColor.None) || d.fcqg().azhc());
    }

    private static void ApplyLegacyTablePosition(ZenbeMex.Tables.Table d, RowFormat e, ShapeLayout3 x)
    {
        // From compatibility level 15 on, the table keeps its own vertical placement.
        if (IsWord2013OrLater(d))
        {
            return;
        }

        // Unless the row has a specified vertical position (bjdx() with bjdy() not -1) or the
        // layout already has a vertical alignment, the anchor becomes Paragraph and, except for
        // Center or Inside horizontal alignment, top and bottom distances drop to zero.
        if (!(e.bjdx() && IsSpecified(e.bjdy())) && !x.IsVerticalAlignSpecified())
        {
            x.VerticalAnchor(RelativeVerticalPosition.Paragraph);

            if (x.HorizontalAlign() == HorizontalAlignment.Center || x.HorizontalAlign() == HorizontalAlignment.Inside)
            {
                return;
            }

            x.DistanceTop(0);
            x.DistanceBottom(0);
        }
    }

    /// <summary>
    /// Raises both horizontal distances to at least olh.ddhf and never lowers them.
    /// </summary>
    private static void ClampHorizontalDistances(ShapeLayout3 d)
    {
        d.DistanceLeft(Math.Max(d.DistanceLeft(), olh.ddhf));
        d.DistanceRight(Math.Max(d.DistanceRight(), olh.ddhf));
    }

    /// <summary>
    /// A node whose fhfu() is null counts as older; otherwise the compatibility value cast to int
    /// must be 15 or more.
    /// </summary>
    private static bool IsWord2013OrLater(Node d)
    {
        Document doc = d.fhfu();
        return doc != null && (int)doc.CompatibilityOptions.fint() >= 15;
    }

    private static bool HasAncestor(Node d, NodeType e)
    {
        return d.GetAncestor(e) != null;
    }

    /// <summary>
    /// -1 marks an unspecified value; every other number, including 0 and negatives other than -1,
    /// counts as specified.
    /// </summary>
    private static bool IsSpecified(int d)
    {
        return (d != -1);
    }

    /// <summary>
    /// An unspecified -1 becomes 0 before dort, so -1 yields dort(0) and 120 yields dort(120).
    /// </summary>
    private static int ToPositionValue(object d)
    {
        int value = (int)d;
        if (!IsSpecified(value))
        {
            value = 0;
        }

        return UnitConverter4.dort(value);
    }

    /// <summary>
    /// The first section reuses the formatting already resolved by the caller; any other section
    /// resolves the first section's formatting to get its orientation.
    /// </summary>
    private static bool IsColumnBalanceSuppressed(Section d, PageSetup2 e, LayoutOptions2 x)
    {
        Document doc = d.fhfu();
        PageSetup2 firstSep = d == doc.FirstSection
            ? e
            : (PageSetup2)ResolveFormatting(doc.FirstSection.fimt(), x);
        return ghd.bnpy(e, d.Document.fdfb(), firstSep.GetOrientation());
    }

    /// <summary>
    /// Zero falls back by column count: 18000 for exactly one column, 9000 for any other count;
    /// nonzero values go through dort.
    /// </summary>
    private static int ComputeColumnSpacing(int d, int e)
    {
        int width;
        if (d == 0)
        {
            width = (e == 1 ? 18000 : 9000);
        }
        else
        {
            width = UnitConverter4.dort(d);
        }

        return width;
    }

    /// <summary>
    /// Returns a specified property of the paragraph style, or extracts a value from document defaults if there is no style.
    /// </summary>
    private static object GetStyleProperty(Style d, int e)
    {
        if (d == null)
        {
            return PropertyBag4.dhbv(e);
        }
        return d.fiug(e, true);
    }

    private static bool IsLegacyWordFormat(LoadFormat d)
    {
        // Only these four load formats count; every other format returns false.
        if (d == LoadFormat.Doc || d == LoadFormat.Dot || d == LoadFormat.DocPreWord60 || d == LoadFormat.WordML)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Falls back to Normal when the LineNumber style is missing or SemiHidden; Normal must then
    /// exist, since its fiuf is called. The run is built from direct properties only, with Ascii
    /// hint and the document as node.
    /// </summary>
    private LayoutInfo3 CreateLineNumberRunProps()
    {
        Style style = document.Styles.fiwt(StyleIdentifier.LineNumber, false);
        if (style == null || style.SemiHidden)
        {
            style = document.Styles.fiwt(StyleIdentifier.Normal, false);
        }

        return CreateRunProps(style.fiuf(ContentKey.Direct), ScriptClass.Ascii, context, document, options);
    }

    private static PropertyBag4 GetNodeProps(Node d, bool e, bool x, LayoutOptions2 y)
    {
        // Math reads from its content node as chosen by GetMathContentNode, then gets underline
        // None and border value bdnh on the bag.
        bool isMath = d.NodeType == NodeType.OfficeMath;
        Node source = isMath ? GetMathContentNode(d) : d;
        ContentKey keys = GetKeyFlags(e, y);
        PropertyBag4 props = GetRawNodeProps(source, x, keys);
        // A node type without properties yields an empty bag, so callers never receive null.
        if (props == null)
        {
            props = new PropertyBag4();
        }

        if (isMath)
        {
            props.dhbq(Underline.None);
            props.SetBorderLeft(BoolValue.bdnh);
        }

        // When asqq().bnmr() is false the bag passes through bnmr(props), the same gate
        // ConvertCell uses.
        if (!y.asqq().bnmr())
        {
            props = y.asqq().bnmr(props);
        }

        return props;
    }

    /// <summary>
    /// Direct is always present; e adds Inherited and a false bnmt() adds TextOnly, so e true with
    /// bnmt false gives Direct | Inherited | TextOnly.
    /// </summary>
    private static ContentKey GetKeyFlags(bool d, LayoutOptions2 e)
    {
        ContentKey keys = ContentKey.Direct;
        if (d)
        {
            keys |= ContentKey.Inherited;
        }

        if (!e.asqq().bnmt())
        {
            keys |= ContentKey.TextOnly;
        }

        return keys;
    }

    /// <summary>
    /// A row reads from its last cell's last paragraph; a structured document tag is wrapped in
    /// StructuredTagAdapter with flag e; footnotes are tested before other inlines; any other node
    /// yields null.
    /// </summary>
    private static PropertyBag4 GetRawNodeProps(Node d, bool e, ContentKey x)
    {
        switch (d.NodeType)
        {
            case NodeType.Paragraph:
                return ((Paragraph)d).fhli(x);
            case NodeType.Row:
                return ((ZenbeMex.Tables.Row)d).LastCell.LastParagraph.fhli(x);
            case NodeType.GroupShape:
            case NodeType.Shape:
                return RunFormatChecker.aejq((IParagraphHost)(ShapeBase)d, x);
            case NodeType.OfficeMath:
                return RunFormatChecker.aejq((IParagraphHost)(OfficeMath)d, x);
            case NodeType.StructuredDocumentTag:
                return RunFormatChecker.aejq(new StructuredTagAdapter((StructuredDocumentTag)d, e), x);
            default:
                if (d is Footnote)
                {
                    return RunFormatChecker.aejq((IParagraphHost)(Footnote)d, x);
                }

                if (d is Inline)
                {
                    return RunFormatChecker.aejq((IParagraphHost)(Inline)d, x);
                }

                return null;
        }
    }

    /// <summary>
    /// OMath gives its first child, or itself when childless; OMathPara gives the first child of
    /// its first child when that child is OfficeMath and not empty; anything else returns the node
    /// unchanged.
    /// </summary>
    private static Node GetMathContentNode(Node d)
    {
        OfficeMath math = d as OfficeMath;
        if (math == null)
        {
            return d;
        }

        if (math.MathObjectType == MathObjectType.OMath)
        {
            return math.FirstChild ?? d;
        }

        if (math.MathObjectType == MathObjectType.OMathPara)
        {
            OfficeMath inner = math.FirstChild as OfficeMath;
            if (inner != null && inner.FirstChild != null)
            {
                return inner.FirstChild;
            }
        }

        return d;
    }

    /// <summary>
    /// Built once from the document's font infos; an entry needs both Name and AltName accepted by
    /// dwlf, and a repeated Name keeps the last AltName seen.
    /// </summary>
    private IDictionary<string, string> GetFontAltNames()
    {
        if (fontAltNames == null)
        {
            fontAltNames = new Dictionary<string, string>();
            foreach (ZenbeMex.Fonts.FontInfo fontInfo in document.FontInfos)
            {
                if (StringHelper.dwlf(fontInfo.Name) && StringHelper.dwlf(fontInfo.AltName))
                {
                    fontAltNames[fontInfo.Name] = fontInfo.AltName;
                }
            }
        }

        return fontAltNames;
    }

    /// <summary>
    /// Does nothing unless aldr().fjax() holds. A row node reaches its row through fhfs().fcuz(), a
    /// paragraph three fhfs() levels up then fcuz(). When the row's bjcz() is false and dlwc() is
    /// positive, the width is replaced by fjar(dlwc()).
    /// </summary>
    private static void ApplyCellWidth(Node d, CellFormatting e, BorderSet x)
    {
        if (!x.aldr().fjax())
        {
            return;
        }

        ZenbeMex.Tables.Row row = null;
        switch (d.NodeType)
        {
            case NodeType.Row:
                row = (ZenbeMex.Tables.Row)d.fhfs().fcuz();
                break;
            case NodeType.Paragraph:
                row = (ZenbeMex.Tables.Row)d.fhfs().fhfs().fhfs().fcuz();
                break;
        }

        if (!row.fjbi().bjcz() && 0 < e.dlwc())
        {
            x.aldk(ZenbeMex.Tables.PreferredWidth.fjar(e.dlwc()));
        }
    }

    /// <summary>
    /// Maps cell keys to row keys for both margins and borders; any other key throws with a table
    /// message.
    /// </summary>
    private static int GetTableBorderKey(int d)
    {
        switch (d)
        {
            case 3070:
                return 4300;
            case 3080:
                return 4310;
            case 3090:
                return 4020;
            case 3100:
                return 4320;
            case 3110:
                return 4050;
            case 3120:
                return 4060;
            case 3130:
                return 4070;
            case 3140:
                return 4080;
            case 3200:
                return 4090;
            case 3210:
                return 4100;
            default:
                throw new InvalidOperationException(StringTable.cgza(1246825152));
        }
    }

    /// <summary>
    /// When e is true, 3120 maps to Right and 3140 to Left, mirroring the sides; the other keys
    /// ignore e, and unknown keys throw.
    /// </summary>
    private static BorderType GetCellBorderType(int d, bool e)
    {
        switch (d)
        {
            case 3110:
                return BorderType.Top;
            case 3120:
                return e ? BorderType.Right : BorderType.Left;
            case 3140:
                return e ? BorderType.Left : BorderType.Right;
            case 3130:
                return BorderType.Bottom;
            case 3200:
                return BorderType.Horizontal;
            case 3210:
                return BorderType.Vertical;
            case 3160:
                return BorderType.DiagonalUp;
            case 3150:
                return BorderType.DiagonalDown;
            default:
                throw new InvalidOperationException(StringTable.cgza(1246825152));
        }
    }

    /// <summary>
    /// Same mirroring for the row keys 4060 and 4080; unknown keys throw with a different table
    /// message.
    /// </summary>
    private static BorderType GetTableBorderType(int d, bool e)
    {
        switch (d)
        {
            case 4060:
                return e ? BorderType.Right : BorderType.Left;
            case 4050:
                return BorderType.Top;
            case 4080:
                return e ? BorderType.Left : BorderType.Right;
            case 4070:
                return BorderType.Bottom;
            case 4090:
                return BorderType.Horizontal;
            case 4100:
                return BorderType.Vertical;
            default:
                throw new InvalidOperationException(StringTable.cgza(1246825127));
        }
    }

    /// <summary>
    /// True when any of four checks holds, tested in order and short-circuited: UseFELayout, the
    /// compatibility name test, a theme font match for the style default at 235, or plain text as
    /// load format.
    /// </summary>
    private static bool UsesFarEastLayout(Document d)
    {
        return d.CompatibilityOptions.UseFELayout
            || IsFarEastCompatName(d.fdfb().cwjy)
            || ThemeFontReference.MatchesFont((IFontResolver)d.fcrx(), (ThemeFontReference)d.Styles.fiwv()[235])
            || d.OriginalLoadFormat == LoadFormat.Text;
    }

    /// <summary>
    /// Compares the name exactly with one table string; null or any other value gives false.
    /// </summary>
    private static bool IsFarEastCompatName(string d)
    {
        if (d == StringTable.cgza(1247145895))
        {
            return true;
        }

        return false;
    }
}
