/*
 * Keeps paragraph and run formatting values under integer ids on top of PropertyCollection. Typed
 * getter/setter pairs read through GetInnerValue or GetValueCore and write through SetCore. A
 * single static default instance, built once by GetSpecialDefault, serves GetDefault and the
 * DefaultValue helpers, so every instance falls back to the same object. The IItemStore members
 * route generic id-based access to the same storage, and static id arrays pick what
 * ResetParagraphs clears and what HasAnyValue checks. Each script's font is stored as one
 * ThemeFontReference, which its name, flag and reference accessors all share.
 */
using ZenbeMex;

internal sealed class PropertyBag4 : PropertyCollection, IItemStore, IAttributeReader
{
    /// <summary>
    /// Created on first use by GetEmptyMarker and shared by every default id that uses the marker.
    /// </summary>
    private static EmptyMarker2 sEmptyMarker;

    public PropertyBag4()
    {
    }

    internal static PropertyId[] FontCodes = new PropertyId[]
    {
        PropertyId.MajorAscii,
        PropertyId.MajorHAnsi,
        PropertyId.MajorBidi,
        PropertyId.MajorEastAsia,
        PropertyId.MinorAscii,
        PropertyId.MinorHAnsi,
        PropertyId.MinorBidi,
        PropertyId.MinorEastAsia
    };

    /// <summary>
    /// The ids that HasAnyValue checks: those of Bold, Italic, Field, Roman, Ital and Underlined.
    /// </summary>
    private static readonly int[] mAsciiFontNameAttrArray = new int[]{ 700, 710, 740, 720, 730, 750 };

    private static readonly int[] mFarFontNameAttr = new int[]{ 13, 15, 14, 12 };

    internal static readonly int[] BorderKeys = new int[]{ 230, 270, 235, 240 };

    internal static readonly int[] ShadingKeys = new int[]{ 380, 340, 390 };

    internal static readonly int[] SpacingKeys = new int[]{ 30, 40, 890 };

    internal static readonly int[] ListKeys = new int[]{ 60, 250, 120, 170, 70, 260, 180, 90, 100, 110, 80, 130 };

    /// <summary>
    /// Contains every id in mFarFontNameAttr plus 230 and 240, the ids that AsciiFont and HAnsiFont
    /// use.
    /// </summary>
    private static readonly int[] mExplicitAndSizeAttrs = new int[]{ 13, 15, 14, 12, 230, 240 };

    /// <summary>
    /// Static initializers run in textual order, so the arrays above are set before this one.
    /// sEmptyMarker has no initializer, so the marker created during GetSpecialDefault is not reset
    /// afterwards.
    /// </summary>
    private static readonly PropertyBag4 sDefault = GetSpecialDefault();

    internal override void ClearAttributes()
    {
        this.ResetParagraphs(false);
    }

    /// <summary>
    /// Passes id 50 to DoClear together with mExplicitAndSizeAttrs when basedOnDocument is true,
    /// and the smaller mFarFontNameAttr when it is false.
    /// </summary>
    internal void ResetParagraphs(bool basedOnDocument)
    {
        this.DoClear(50, basedOnDocument ? mExplicitAndSizeAttrs : mFarFontNameAttr);
    }

    /// <summary>
    /// Both lookups map the level through GetRestriction; they differ only in the last flag passed
    /// to GetObject.
    /// </summary>
    internal object GetValueFlags(int id, ContentKey level)
    {
        return this.GetObject(id, GetRestriction(level), true);
    }

    internal object GetValueNoFlags(int id, ContentKey level)
    {
        return this.GetObject(id, GetRestriction(level), false);
    }

    /// <summary>
    /// Generic reads return the stored value through GetValueCore, not the GetInnerValue path that
    /// the typed getters use.
    /// </summary>
    object IItemStore.GetItem(int attrId)
    {
        return this.GetValueCore(attrId);
    }

    /// <summary>
    /// Reads with a revision view through GetRunAttrWithRevision; the other IItemStore members map
    /// onto GetParentValue, SetCore, ClearAttribute and ClearAll.
    /// </summary>
    object IItemStore.GetItem(int attrId, ZenbeMex.RevisionsView view)
    {
        return GetRunAttrWithRevision(attrId, view);
    }

    object IItemStore.GetProperty(int attrId)
    {
        return GetParentValue(attrId);
    }

    void IItemStore.SetItem(int attrId, object value)
    {
        this.SetCore(attrId, value);
    }

    void IItemStore.RemoveItem(int attrId)
    {
        ClearAttribute(attrId);
    }

    void IItemStore.ClearItems()
    {
        ClearAll();
    }

    /// <summary>
    /// Both helpers read the shared default instance: this one through GetInnerValue,
    /// DefaultValueNoBibStyle through GetValueCore.
    /// </summary>
    internal static object DefaultValue(int attrId)
    {
        return sDefault.GetInnerValue(attrId);
    }

    internal static object DefaultValueNoBibStyle(int attrId)
    {
        return sDefault.GetValueCore(attrId);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so id 500 is cleared from diff when this bag lacks 500 but
    /// has 160, or whenever diff reports a difference on 500. If this bag lacks 500 the method
    /// stops there. Otherwise, ids 510 and 520 that are set on diff but not here are overwritten on
    /// diff with string.Empty, the value GetSpecialDefault gives them.
    /// </summary>
    internal void AdjustFontSizes(BorderStyleTarget diff)
    {
        bool attributeSet = this.HasAttributeSet(500);
        if (!attributeSet && this.HasAttributeSet(160) || diff.HasAnyDifference(500))
        {
            diff.ClearAttribute(500);
        }

        if (!attributeSet)
        {
            return;
        }

        if (diff.HasAttributeSet(510) && !this.HasAttributeSet(510))
        {
            diff.SetCore(510, string.Empty);
        }

        if (diff.HasAttributeSet(520) && !this.HasAttributeSet(520))
        {
            diff.SetCore(520, string.Empty);
        }
    }

    /// <summary>
    /// Salt is tested first, so a level with both Salt and Document bits maps to Salt; a level with
    /// neither maps to MainStyle.
    /// </summary>
    private static PropertyCollection.RestrictionLevels GetRestriction(ContentKey level)
    {
        if ((level & ContentKey.Salt) != 0)
        {
            return PropertyCollection.RestrictionLevels.Salt;
        }

        if ((level & ContentKey.Document) != 0)
        {
            return PropertyCollection.RestrictionLevels.Document;
        }

        return PropertyCollection.RestrictionLevels.MainStyle;
    }

    /// <summary>
    /// Every instance returns the same shared object, so a change made to it would show in the
    /// defaults of all instances.
    /// </summary>
    protected override BorderStyleTarget GetDefault()
    {
        return sDefault;
    }

    /// <summary>
    /// Returns false whatever the bag holds.
    /// </summary>
    public bool IsSet()
    {
        return false;
    }

    int IAttributeReader.Value()
    {
        return GetIdentifier();
    }

    /// <summary>
    /// Each typed getter casts the value from GetInnerValue for its id. A stored value of another
    /// type throws InvalidCastException, and a null value cast to a value type throws
    /// NullReferenceException.
    /// </summary>
    internal ColorValue ListTemplate()
    {
        return (ColorValue)this.GetInnerValue(20);
    }

    internal void SetListTemplate(ColorValue value)
    {
        this.SetCore(20, value);
    }

    internal int LeftIndent()
    {
        return (int)this.GetInnerValue(30);
    }

    internal void SetLeftIndent(int value)
    {
        this.SetCore(30, value);
    }

    internal int RightIndent()
    {
        return (int)this.GetInnerValue(40);
    }

    internal void SetRightIndent(int value)
    {
        this.SetCore(40, value);
    }

    internal BorderSide2 LineSpacingRule()
    {
        return (BorderSide2)this.GetInnerValue(45);
    }

    internal void SetLineSpacingRule(BorderSide2 value)
    {
        this.SetCore(45, value);
    }

    internal int FirstLineIndent()
    {
        return (int)this.GetInnerValue(50);
    }

    internal void SetFirstLineIndent(int value)
    {
        this.SetCore(50, value);
    }

    internal BoolValue TabStops()
    {
        return (BoolValue)this.GetInnerValue(60);
    }

    internal void SetTabStops(BoolValue value)
    {
        this.SetCore(60, value);
    }

    internal BoolValue BorderTop()
    {
        return (BoolValue)this.GetInnerValue(70);
    }

    internal void SetBorderTop(BoolValue value)
    {
        this.SetCore(70, value);
    }

    internal BoolValue BorderLeft()
    {
        return (BoolValue)this.GetInnerValue(80);
    }

    internal void SetBorderLeft(BoolValue value)
    {
        this.SetCore(80, value);
    }

    internal BoolValue BorderBottom()
    {
        return (BoolValue)this.GetInnerValue(90);
    }

    internal void SetBorderBottom(BoolValue value)
    {
        this.SetCore(90, value);
    }

    internal BoolValue BorderRight()
    {
        return (BoolValue)this.GetInnerValue(100);
    }

    internal void SetBorderRight(BoolValue value)
    {
        this.SetCore(100, value);
    }

    internal BoolValue Shadow()
    {
        return (BoolValue)this.GetInnerValue(110);
    }

    internal void SetShadow(BoolValue value)
    {
        this.SetCore(110, value);
    }

    internal BoolValue Outline()
    {
        return (BoolValue)this.GetInnerValue(120);
    }

    internal void SetOutline(BoolValue value)
    {
        this.SetCore(120, value);
    }

    internal BoolValue Frame()
    {
        return (BoolValue)this.GetInnerValue(130);
    }

    internal void SetFrame(BoolValue value)
    {
        this.SetCore(130, value);
    }

    internal BoolValue Frame2()
    {
        return (BoolValue)this.GetInnerValue(132);
    }

    internal void SetFrame2(BoolValue value)
    {
        this.SetCore(132, value);
    }

    internal ZenbeMex.Underline FontUnderline()
    {
        return (ZenbeMex.Underline)this.GetInnerValue(140);
    }

    internal void SetFontUnderline(ZenbeMex.Underline value)
    {
        this.SetCore(140, value);
    }

    internal int FontSize()
    {
        return (int)this.GetInnerValue(150);
    }

    internal void SetFontSize(int value)
    {
        this.SetCore(150, value);
    }

    internal ColorValue Language()
    {
        return (ColorValue)this.GetInnerValue(160);
    }

    internal void SetLanguage(ColorValue value)
    {
        this.SetCore(160, value);
    }

    internal BoolValue Hidden()
    {
        return (BoolValue)this.GetInnerValue(170);
    }

    internal void SetHidden(BoolValue value)
    {
        this.SetCore(170, value);
    }

    internal BoolValue Strike()
    {
        return (BoolValue)this.GetInnerValue(180);
    }

    internal void SetStrike(BoolValue value)
    {
        this.SetCore(180, value);
    }

    internal int OutlineLevel()
    {
        return (int)this.GetInnerValue(190);
    }

    internal void SetOutlineLevel(int value)
    {
        this.SetCore(190, value);
    }

    internal int Spacing()
    {
        return (int)this.GetInnerValue(200);
    }

    internal void SetSpacing(int value)
    {
        this.SetCore(200, value);
    }

    internal QyrKind TextBaseline()
    {
        return (QyrKind)this.GetInnerValue(210);
    }

    internal void SetTextBaseline(QyrKind value)
    {
        this.SetCore(210, value);
    }

    internal int VerticalOffset()
    {
        return (int)this.GetInnerValue(220);
    }

    internal void SetVerticalOffset(int value)
    {
        this.SetCore(220, value);
    }

    /// <summary>
    /// Reads only the ASCII script's name, even though SetFontName writes all four scripts.
    /// </summary>
    internal string FontName()
    {
        return AsciiFontName();
    }

    /// <summary>
    /// Writes the same name to the ASCII, complex, far-east and HAnsi ids, in that order.
    /// </summary>
    internal void SetFontName(string value)
    {
        SetAsciiFontName(value);
        SetComplexFontName(value);
        SetFarEastFontName(value);
        SetHAnsiFontName(value);
    }

    internal string AsciiFontName()
    {
        return ((ThemeFontReference)this.GetInnerValue(230)).GetName();
    }

    /// <summary>
    /// Name and flag setters for a script each store a newly built ThemeFontReference under the
    /// same id, so whichever runs last decides the stored reference.
    /// </summary>
    internal void SetAsciiFontName(string value)
    {
        this.SetCore(230, ThemeFontReference.FromName(value));
    }

    internal string FarEastFontName()
    {
        return ((ThemeFontReference)this.GetInnerValue(235)).GetName();
    }

    internal void SetFarEastFontName(string value)
    {
        this.SetCore(235, ThemeFontReference.FromName(value));
    }

    internal string HAnsiFontName()
    {
        return ((ThemeFontReference)this.GetInnerValue(240)).GetName();
    }

    internal void SetHAnsiFontName(string value)
    {
        this.SetCore(240, ThemeFontReference.FromName(value));
    }

    internal string ComplexFontName()
    {
        return ((ThemeFontReference)this.GetInnerValue(270)).GetName();
    }

    internal void SetComplexFontName(string value)
    {
        this.SetCore(270, ThemeFontReference.FromName(value));
    }

    internal PropertyId AsciiFontFlags()
    {
        return ((ThemeFontReference)this.GetInnerValue(230)).GetFlags();
    }

    internal void SetAsciiFontFlags(PropertyId value)
    {
        this.SetCore(230, ThemeFontReference.FromFlags(value));
    }

    internal PropertyId FarEastFontFlags()
    {
        return ((ThemeFontReference)this.GetInnerValue(235)).GetFlags();
    }

    internal void SetFarEastFontFlags(PropertyId value)
    {
        this.SetCore(235, ThemeFontReference.FromFlags(value));
    }

    internal PropertyId HAnsiFontFlags()
    {
        return ((ThemeFontReference)this.GetInnerValue(240)).GetFlags();
    }

    internal void SetHAnsiFontFlags(PropertyId value)
    {
        this.SetCore(240, ThemeFontReference.FromFlags(value));
    }

    internal PropertyId ComplexFontFlags()
    {
        return ((ThemeFontReference)this.GetInnerValue(270)).GetFlags();
    }

    internal void SetComplexFontFlags(PropertyId value)
    {
        this.SetCore(270, ThemeFontReference.FromFlags(value));
    }

    internal ThemeFontReference AsciiFont()
    {
        return (ThemeFontReference)this.GetInnerValue(230);
    }

    internal void SetAsciiFont(ThemeFontReference value)
    {
        this.SetCore(230, value);
    }

    internal ThemeFontReference FarEastFont()
    {
        return (ThemeFontReference)this.GetInnerValue(235);
    }

    internal void SetFarEastFont(ThemeFontReference value)
    {
        this.SetCore(235, value);
    }

    internal ThemeFontReference HAnsiFont()
    {
        return (ThemeFontReference)this.GetInnerValue(240);
    }

    internal void SetHAnsiFont(ThemeFontReference value)
    {
        this.SetCore(240, value);
    }

    internal ThemeFontReference ComplexFont()
    {
        return (ThemeFontReference)this.GetInnerValue(270);
    }

    internal void SetComplexFont(ThemeFontReference value)
    {
        this.SetCore(270, value);
    }

    internal BoolValue Kerning()
    {
        return (BoolValue)this.GetInnerValue(250);
    }

    internal void SetKerning(BoolValue value)
    {
        this.SetCore(250, value);
    }

    internal BoolValue Position()
    {
        return (BoolValue)this.GetInnerValue(260);
    }

    internal void SetPosition(BoolValue value)
    {
        this.SetCore(260, value);
    }

    internal BoolValue ThemeFlag()
    {
        return (BoolValue)this.GetInnerValue(265);
    }

    internal void SetThemeFlag(BoolValue value)
    {
        this.SetCore(265, value);
    }

    internal BoolValue SecondaryFlag()
    {
        return (BoolValue)this.GetInnerValue(268);
    }

    internal void SetSecondaryFlag(BoolValue value)
    {
        this.SetCore(268, value);
    }

    internal int Scaling()
    {
        return (int)this.GetInnerValue(290);
    }

    internal void SetScaling(int value)
    {
        this.SetCore(290, value);
    }

    internal BoolValue Color()
    {
        return (BoolValue)this.GetInnerValue(300);
    }

    internal void SetColor(BoolValue value)
    {
        this.SetCore(300, value);
    }

    internal ZenbeMex.TextEffect TextEffect()
    {
        return (ZenbeMex.TextEffect)this.GetInnerValue(310);
    }

    internal void SetTextEffect(ZenbeMex.TextEffect value)
    {
        this.SetCore(310, value);
    }

    internal BoolValue FitFlag()
    {
        return (BoolValue)this.GetInnerValue(330);
    }

    internal void SetFitFlag(BoolValue value)
    {
        this.SetCore(330, value);
    }

    internal int Width()
    {
        return (int)this.GetInnerValue(340);
    }

    internal void SetWidth(int value)
    {
        this.SetCore(340, value);
    }

    internal int Height()
    {
        return (int)this.GetInnerValue(350);
    }

    internal void SetHeight(int value)
    {
        this.SetCore(350, value);
    }

    internal ZenbeMex.Border Border()
    {
        return (ZenbeMex.Border)this.GetInnerValue(360);
    }

    internal void SetBorder(ZenbeMex.Border value)
    {
        this.SetCore(360, value);
    }

    internal ZenbeMex.Shading Shading()
    {
        return (ZenbeMex.Shading)this.GetInnerValue(370);
    }

    internal void SetShading(ZenbeMex.Shading value)
    {
        this.SetCore(370, value);
    }

    internal int Indent1()
    {
        return (int)this.GetInnerValue(380);
    }

    internal void SetIndent1(int value)
    {
        this.SetCore(380, value);
    }

    internal int Indent2()
    {
        return (int)this.GetInnerValue(390);
    }

    internal void SetIndent2(int value)
    {
        this.SetCore(390, value);
    }

    internal ScriptClass Tabs()
    {
        return (ScriptClass)this.GetInnerValue(400);
    }

    internal void SetTabs(ScriptClass value)
    {
        this.SetCore(400, value);
    }

    internal BoolValue Emphasis()
    {
        return (BoolValue)this.GetInnerValue(440);
    }

    internal void SetEmphasis(BoolValue value)
    {
        this.SetCore(440, value);
    }

    internal ColorValue Style()
    {
        return (ColorValue)this.GetInnerValue(450);
    }

    internal void SetStyle(ColorValue value)
    {
        this.SetCore(450, value);
    }

    internal RevisionKind Alignment()
    {
        return (RevisionKind)this.GetInnerValue(460);
    }

    internal void SetAlignment(RevisionKind value)
    {
        this.SetCore(460, value);
    }

    internal int Leading()
    {
        return (int)this.GetInnerValue(470);
    }

    internal void SetLeading(int value)
    {
        this.SetCore(470, value);
    }

    internal bool Bold()
    {
        return (bool)this.GetInnerValue(700);
    }

    /// <summary>
    /// The third SetCore argument is true only when the value differs from the one
    /// GetSpecialDefault stores for that id. For example, Bold passes true only for true, while
    /// Roman and Ital pass true for anything other than ExtentUnit.Roman and FontSlant.Italic.
    /// </summary>
    internal void SetBold(bool value)
    {
        this.SetCore(700, value, value);
    }

    internal bool Italic()
    {
        return (bool)this.GetInnerValue(710);
    }

    internal void SetItalic(bool value)
    {
        this.SetCore(710, value, value);
    }

    internal ExtentUnit Roman()
    {
        return (ExtentUnit)this.GetInnerValue(720);
    }

    internal void SetRoman(ExtentUnit value)
    {
        this.SetCore(720, value, value != ExtentUnit.Roman);
    }

    internal FontSlant Ital()
    {
        return (FontSlant)this.GetInnerValue(730);
    }

    internal void SetItal(FontSlant value)
    {
        this.SetCore(730, value, value != FontSlant.Italic);
    }

    /// <summary>
    /// Uses GetValueCore, like Lang, Frame3 and Numbering, so it can return null; SetField passes
    /// true as the third argument only for a non-null value.
    /// </summary>
    internal IFormatNode Field()
    {
        return (IFormatNode)this.GetValueCore(740);
    }

    internal void SetField(IFormatNode value)
    {
        this.SetCore(740, value, value != null);
    }

    internal bool Underlined()
    {
        return (bool)this.GetInnerValue(750);
    }

    internal void SetUnderlined(bool value)
    {
        this.SetCore(750, value, value);
    }

    /// <summary>
    /// Returns true as soon as any of the six ids in mAsciiFontNameAttrArray holds a non-null raw
    /// value, and false when none does.
    /// </summary>
    internal bool HasAnyValue()
    {
        for (int i = 0; i < mAsciiFontNameAttrArray.Length; i++)
        {
            if (this.GetValueCore(mAsciiFontNameAttrArray[i]) != null) return true;
        }
        return false;
    }

    internal bool Caps()
    {
        return (bool)this.GetInnerValue(760);
    }

    internal void SetCaps(bool value)
    {
        this.SetCore(760, value, value);
    }

    internal TimestampedName Lang()
    {
        return (TimestampedName)this.GetValueCore(1125);
    }

    internal void SetLang(TimestampedName value)
    {
        this.SetCore(1125, value);
    }

    /// <summary>
    /// Depends on Lang reading through GetValueCore, which returns null when no value is stored.
    /// </summary>
    internal bool HasLang()
    {
        return Lang() != null;
    }

    internal ZenbeMex.EmphasisMark EmphasisMark()
    {
        return (ZenbeMex.EmphasisMark)this.GetInnerValue(770);
    }

    internal void SetEmphasisMark(ZenbeMex.EmphasisMark value)
    {
        this.SetCore(770, value);
    }

    internal BorderSettings Frame3()
    {
        return (BorderSettings)this.GetValueCore(780);
    }

    internal void SetFrame3(BorderSettings value)
    {
        this.SetCore(780, value);
    }

    internal ParagraphMarker Numbering()
    {
        return (ParagraphMarker)this.GetValueCore(790);
    }

    internal void SetNumbering(ParagraphMarker value)
    {
        this.SetCore(790, value);
    }

    /// <summary>
    /// True if at least one of the four script fonts is a theme reference; HasAllBorders below
    /// needs all four.
    /// </summary>
    internal bool HasAnyBorder()
    {
        return AsciiFont().IsThemeReference() || ComplexFont().IsThemeReference()
               || FarEastFont().IsThemeReference() || HAnsiFont().IsThemeReference();
    }

    internal bool HasAllBorders()
    {
        return AsciiFont().IsThemeReference() && ComplexFont().IsThemeReference()
               && FarEastFont().IsThemeReference() && HAnsiFont().IsThemeReference();
    }

    /// <summary>
    /// Tests whether id 50, the id that FirstLineIndent reads, is set.
    /// </summary>
    internal bool IsHidden()
    {
        return IsAttributeSet(50);
    }

    /// <summary>
    /// A null or empty name changes nothing. Otherwise the HAnsi and ASCII names are set here and
    /// also on the parent format's target, which is cast to PropertyBag4.
    /// </summary>
    internal void ApplyFrameText(string name)
    {
        if (StringHelper.IsNotEmpty(name))
        {
            SetHAnsiFontName(name);
            SetAsciiFontName(name);
            if (GetParentFormat() != null)
            {
                PropertyBag4 other = (PropertyBag4)GetParentFormat().GetTarget();
                other.SetHAnsiFontName(name);
                other.SetAsciiFontName(name);
            }
        }
    }

    /// <summary>
    /// Overrides the base count with a fixed 4.
    /// </summary>
    protected override int Attr2FormatCount
    {
        get { return 4; }
    }

    /// <summary>
    /// The key set comes from f2 alone: the themed run keys when f2's ThemeFlag is on, the plain
    /// run keys otherwise. The result is the negation of the difference test.
    /// </summary>
    internal static bool Equal(PropertyBag4 f1, PropertyBag4 f2)
    {
        int[] xAttrIds = f2.ThemeFlag().IsOn()
            ? ZenbeMex.Run.ThemedRunKeys
            : ZenbeMex.Run.RunKeys;
        return !CompareWithKeys(f1, f2, xAttrIds);
    }

    /// <summary>
    /// Returns true when f2 differs from f1 on the given ids; Equal negates this result.
    /// </summary>
    internal static bool CompareWithKeys(PropertyBag4 f1, PropertyBag4 f2, int[] xAttrIds)
    {
        return f2.DiffersFrom(f1, xAttrIds);
    }

    /// <summary>
    /// Fills the shared default through SetAttr. All four script fonts get the same name, and ids
    /// 810 through 840 all receive the single shared marker instance.
    /// </summary>
    private static PropertyBag4 GetSpecialDefault()
    {
        PropertyBag4 sp = new PropertyBag4();
        sp.SetAttr(230, ThemeFontReference.FromName(StringTable.Get(1247023730)));
        sp.SetAttr(270, ThemeFontReference.FromName(StringTable.Get(1247023730)));
        sp.SetAttr(235, ThemeFontReference.FromName(StringTable.Get(1247023730)));
        sp.SetAttr(240, ThemeFontReference.FromName(StringTable.Get(1247023730)));
        sp.SetAttr(45, BorderSide2.None);
        sp.SetAttr(190, 20);
        sp.SetAttr(350, 20);
        sp.SetAttr(60, BoolValue.NotSet);
        sp.SetAttr(250, BoolValue.NotSet);
        sp.SetAttr(70, BoolValue.NotSet);
        sp.SetAttr(260, BoolValue.NotSet);
        sp.SetAttr(160, ColorValue.Empty);
        sp.SetAttr(50, 10);
        sp.SetAttr(360, new ZenbeMex.Border());
        sp.SetAttr(370, new ZenbeMex.Shading());
        sp.SetAttr(80, BoolValue.NotSet);
        sp.SetAttr(300, BoolValue.NotSet);
        sp.SetAttr(100, BoolValue.NotSet);
        sp.SetAttr(90, BoolValue.NotSet);
        sp.SetAttr(170, BoolValue.NotSet);
        sp.SetAttr(180, BoolValue.NotSet);
        sp.SetAttr(210, QyrKind.Baseline);
        sp.SetAttr(110, BoolValue.NotSet);
        sp.SetAttr(120, BoolValue.NotSet);
        sp.SetAttr(130, BoolValue.NotSet);
        sp.SetAttr(132, BoolValue.NotSet);
        sp.SetAttr(10, BoolValue.NotSet);
        sp.SetAttr(140, ZenbeMex.Underline.None);
        sp.SetAttr(450, ColorValue.Empty);
        sp.SetAttr(290, 100);
        sp.SetAttr(150, 0);
        sp.SetAttr(200, 0);
        sp.SetAttr(220, 0);
        sp.SetAttr(20, ColorValue.Empty);
        sp.SetAttr(310, ZenbeMex.TextEffect.None);
        sp.SetAttr(440, BoolValue.NotSet);
        sp.SetAttr(265, BoolValue.NotSet);
        sp.SetAttr(268, BoolValue.NotSet);
        sp.SetAttr(330, BoolValue.Other);
        sp.SetAttr(380, 1024);
        sp.SetAttr(340, 1024);
        sp.SetAttr(390, 1024);
        sp.SetAttr(400, ScriptClass.Other);
        sp.SetAttr(460, RevisionKind.Normal);
        sp.SetAttr(470, 0);
        sp.SetAttr(500, string.Empty);
        sp.SetAttr(510, string.Empty);
        sp.SetAttr(520, string.Empty);
        sp.SetAttr(521, string.Empty);
        sp.SetAttr(522, string.Empty);
        sp.SetAttr(523, string.Empty);
        sp.SetAttr(700, false);
        sp.SetAttr(710, false);
        sp.SetAttr(720, ExtentUnit.Roman);
        sp.SetAttr(730, FontSlant.Italic);
        sp.SetAttr(750, false);
        sp.SetAttr(760, false);
        sp.SetAttr(770, ZenbeMex.EmphasisMark.None);
        sp.SetAttr(810, GetEmptyMarker());
        sp.SetAttr(815, GetEmptyMarker());
        sp.SetAttr(820, GetEmptyMarker());
        sp.SetAttr(825, GetEmptyMarker());
        sp.SetAttr(830, GetEmptyMarker());
        sp.SetAttr(835, GetEmptyMarker());
        sp.SetAttr(840, GetEmptyMarker());
        sp.SetAttr(850, FeatureSet.None);
        sp.SetAttr(855, FigureStyle.Default);
        sp.SetAttr(860, ZenbeMex.NumSpacing.Default);
        sp.SetAttr(865, FeatureFlags2.Default);
        sp.SetAttr(870, false);
        sp.SetAttr(780, new BorderSettings());
        sp.SetAttr(880, new FitTextInfo(0, 0));
        sp.SetAttr(30, 0);
        sp.SetAttr(40, 0);
        return sp;
    }

    /// <summary>
    /// The ASCII and complex defaults come from the same string entry in GetSpecialDefault, so
    /// these two helpers return the same name.
    /// </summary>
    internal static string DefaultFontName()
    {
        return ((ThemeFontReference)DefaultValue(230)).GetName();
    }

    internal static string DefaultFontNameAlt()
    {
        return ((ThemeFontReference)DefaultValue(270)).GetName();
    }

    /// <summary>
    /// Creates the marker on the first call; later calls return that same instance.
    /// </summary>
    private static EmptyMarker2 GetEmptyMarker()
    {
        if (sEmptyMarker == null)
            sEmptyMarker = new EmptyMarker2();

        return sEmptyMarker;
    }
}
