/// <summary>
/// Holds one paragraph's formatting as plain fields plus a single bit-flag integer. The static
/// constructor reads the defaults once from ParagraphFormatData2, most fields start from them, and
/// each setter method calls dlho() before it writes. Equals, ComputeHash and Clone read the same
/// values through the getters, so a new property has to be added to all three together. The file
/// also holds a factory that picks a layout provider and a style applier from the runtime type of a
/// bitmap source, a method attribute that hands a state-machine type to its base, big-endian
/// integer helpers, and tables that map name strings to enum codes in both directions.
/// </summary>
internal sealed class ParagraphFormat3 : StyleRef2 {
    /// <summary>
    /// Has no initializer, so a new instance starts at the type's default value. Equals compares it
    /// with == and ComputeHash adds it after a cast to int.
    /// </summary>
    private StyleReference containerStyle;
    /// <summary>
    /// Only the static constructor sets these defaults, and it runs before any instance field
    /// initializer below reads them. Most of the integer measures are stored after conversion by
    /// UnitConverter.dpqw.
    /// </summary>
    private static readonly int defaultLeftIndent;
    private static readonly int defaultRightIndent;
    private static readonly int defaultFirstLineIndent;
    private static readonly int defaultSpaceBefore;
    private static readonly int defaultSpaceAfter;
    private static readonly int defaultLineSpacing;
    private static readonly ZenbeMex.LineSpacingRule defaultLineSpacingRule;
    private static readonly int defaultLeftIndentChars;
    private static readonly int defaultRightIndentChars;
    private static readonly int defaultFirstLineIndentChars;
    private static readonly int defaultSpaceBeforeLines;
    private static readonly bool defaultHyphenate;
    private static readonly bool defaultKeepLinesTogether;
    private static readonly bool defaultPageBreakBefore;
    private static readonly bool defaultSuppressLineNumbers;
    private static readonly bool defaultSuppressAutoHyphens;
    private static readonly bool defaultBidi;
    private static readonly bool defaultWordWrap;
    private static readonly bool defaultAutoSpaceDE;
    private static readonly bool defaultAutoSpaceDN;
    private static readonly bool defaultSnapToGrid;
    private static readonly bool defaultMirror;
    private static readonly bool defaultSuppressOverlap;
    private static readonly bool defaultKeepTogether;
    private static readonly bool defaultContextualSpacing;
    private static readonly int defaultListLevel;
    private static readonly ZenbeMex.ParagraphAlignment defaultAlignment;
    private static readonly ZenbeMex.BaselineAlignment defaultTextAlignment;
    private static readonly ZenbeMex.OutlineLevel defaultOutlineLevel;
    /// <summary>
    /// These default child objects are single shared instances. Every new ParagraphFormat3 starts
    /// with its field pointing at them, so an instance that has not replaced one shares it with all
    /// the others.
    /// </summary>
    private static readonly BorderCollection2 defaultBorders;
    private static readonly BorderCollection3 defaultShading;
    private static readonly TabStopList2 defaultTextBoxOptions;
    private static readonly ListLevelProperties defaultTabs;
    /// <summary>
    /// Unlike the other defaults, this one is internal and is built with false rather than true.
    /// The static constructor then sets it property by property, and GetFrame copies those
    /// properties into a new frame.
    /// </summary>
    internal static readonly FrameFormat2 defaultFrame;
    private int leftIndent = defaultLeftIndent;
    private int rightIndent = defaultRightIndent;
    private int firstLineIndent = defaultFirstLineIndent;
    private int spaceBefore = defaultSpaceBefore;
    private int spaceAfter = defaultSpaceAfter;
    private int lineSpacing = defaultLineSpacing;
    private ZenbeMex.LineSpacingRule lineSpacingRule = defaultLineSpacingRule;
    private int leftIndentChars = defaultLeftIndentChars;
    private int rightIndentChars = defaultRightIndentChars;
    private int firstLineIndentChars = defaultFirstLineIndentChars;
    private int spaceBeforeLines = defaultSpaceBeforeLines;
    private int listLevel = defaultListLevel;
    /// <summary>
    /// -1 means there is no override. ListLevelOverride() then reports ListLevel(), so the value
    /// follows later changes to the level.
    /// </summary>
    private int listLevelOverride = -1;
    /// <summary>
    /// -1 marks an unset drop-cap value, and HasDropCapLines and HasDropCapPosition test for it.
    /// Both fields start unset in every instance.
    /// </summary>
    private int dropCapLines = -1;
    private int dropCapPosition = -1;
    private ZenbeMex.ParagraphAlignment alignment = defaultAlignment;
    private ZenbeMex.BaselineAlignment textAlignment = defaultTextAlignment;
    private ZenbeMex.OutlineLevel outlineLevel = defaultOutlineLevel;
    /// <summary>
    /// Each field tagged like this starts at a shared default and is rebuilt by its getter only
    /// after it has been set to null. For frame the rebuild happens in GetFrame(true).
    /// </summary>
    [ZenbeMex.XAttr.xxb]
    private BorderCollection2 borders = defaultBorders;
    [ZenbeMex.XAttr.xxb]
    private BorderCollection3 shading = defaultShading;
    [ZenbeMex.XAttr.xxb]
    private FrameFormat2 frame = defaultFrame;
    [ZenbeMex.XAttr.xxb]
    private TabStopList2 textBoxOptions = defaultTextBoxOptions;
    [ZenbeMex.XAttr.xxb]
    private ListLevelProperties tabs = defaultTabs;
    /// <summary>
    /// This instance initializer runs after the static constructor, so ComputeDefaultFlags sees the
    /// loaded defaults. Each boolean property is one bit of this integer, read with a mask and
    /// written through SetFlag.
    /// </summary>
    private int flags = ComputeDefaultFlags();
    /// <summary>
    /// Only passes d to the base constructor. All other state comes from the field initializers
    /// above.
    /// </summary>
    internal ParagraphFormat3(MappingCaches d) : base(d) {
    }
    /// <summary>
    /// Reads each default once, by numeric key, and casts it to the expected type. If a key holds a
    /// value of another type, the cast throws and type initialization fails with
    /// TypeInitializationException, which leaves the class unusable.
    /// </summary>
    static ParagraphFormat3() {
        defaultLeftIndent = (int)ParagraphFormatData2.GetDefaultValue(1175);
        // A non-zero value under the first key is kept unconverted and also turns on the
        // KeepTogether default. Only when that value is zero is the left indent read from the
        // second key and converted by dpqw.
        if (defaultLeftIndent != 0) {
            defaultKeepTogether = true;
        } else {
            defaultLeftIndent = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1170));
        }
        defaultRightIndent = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1160));
        defaultFirstLineIndent = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1150));
        defaultSpaceBefore = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1592));
        defaultSpaceAfter = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1593));
        // The spacing and the rule both come from the same LineSpacing2 default, but only the
        // spacing goes through dpqw.
        defaultLineSpacing = UnitConverter.dpqw(((LineSpacing2)ParagraphFormatData2.GetDefaultValue(1650)).GetSpacing());
        defaultLineSpacingRule = ((LineSpacing2)ParagraphFormatData2.GetDefaultValue(1650)).GetRule();
        defaultLeftIndentChars = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1200));
        defaultRightIndentChars = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1205));
        defaultFirstLineIndentChars = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1220));
        defaultSpaceBeforeLines = UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1225));
        defaultKeepLinesTogether = (bool)ParagraphFormatData2.GetDefaultValue(1040);
        defaultPageBreakBefore = (bool)ParagraphFormatData2.GetDefaultValue(1050);
        defaultSuppressLineNumbers = (bool)ParagraphFormatData2.GetDefaultValue(1060);
        defaultSuppressAutoHyphens = (bool)ParagraphFormatData2.GetDefaultValue(1470);
        defaultBidi = (bool)ParagraphFormatData2.GetDefaultValue(1022);
        defaultWordWrap = (bool)ParagraphFormatData2.GetDefaultValue(1070);
        defaultAutoSpaceDE = (bool)ParagraphFormatData2.GetDefaultValue(1090);
        defaultAutoSpaceDN = (bool)ParagraphFormatData2.GetDefaultValue(1080);
        defaultSnapToGrid = (bool)ParagraphFormatData2.GetDefaultValue(1240);
        defaultMirror = (bool)ParagraphFormatData2.GetDefaultValue(1250);
        defaultTextAlignment = (ZenbeMex.BaselineAlignment)ParagraphFormatData2.GetDefaultValue(1510);
        defaultSuppressOverlap = (bool)ParagraphFormatData2.GetDefaultValue(1560);
        defaultContextualSpacing = (bool)ParagraphFormatData2.GetDefaultValue(1270);
        defaultListLevel = (int)ParagraphFormatData2.GetDefaultValue(1000);
        defaultAlignment = (ZenbeMex.ParagraphAlignment)ParagraphFormatData2.GetDefaultValue(1020);
        defaultHyphenate = (bool)ParagraphFormatData2.GetDefaultValue(1130);
        defaultOutlineLevel = (ZenbeMex.OutlineLevel)ParagraphFormatData2.GetDefaultValue(1280);
        // The default child objects are built with a null first argument and true. The lazy
        // getters build their replacements from dlhn() with false.
        defaultBorders = new BorderCollection2(null, true);
        defaultShading = new BorderCollection3(null, true);
        defaultTextBoxOptions = new TabStopList2(null, true);
        defaultTabs = new ListLevelProperties(null, true);
        defaultFrame = new FrameFormat2(null, false);
        // The frame setters are overloaded by argument type, so each ewnv call sets a different
        // frame property depending on the enum or value type passed in.
        defaultFrame.ewnv((ZenbeMex.TextOrientation)ParagraphFormatData2.GetDefaultValue(1480));
        defaultFrame.ewnx(UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1310)));
        // FrameFormat2.ewnv combines the two parts of this HeightSpec into one value before ewny
        // stores it.
        HeightSpec d = (HeightSpec)ParagraphFormatData2.GetDefaultValue(1430);
        defaultFrame.ewny(FrameFormat2.ewnv(d.dgvs(), d.dgvr()));
        defaultFrame.ewnv((ZenbeMex.Drawing.WrapType)ParagraphFormatData2.GetDefaultValue(1340));
        defaultFrame.ewnv(UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1292)));
        defaultFrame.ewnw(UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1302)));
        defaultFrame.ewnv((ZenbeMex.Drawing.RelativeHorizontalPosition)ParagraphFormatData2.GetDefaultValue(1320));
        defaultFrame.ewnv((ZenbeMex.Drawing.HorizontalAlignment)ParagraphFormatData2.GetDefaultValue(1290));
        defaultFrame.ewnv((ZenbeMex.Drawing.RelativeVerticalPosition)ParagraphFormatData2.GetDefaultValue(1330));
        defaultFrame.ewnv((ZenbeMex.Drawing.VerticalAlignment)ParagraphFormatData2.GetDefaultValue(1300));
        defaultFrame.ewnz(UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1500)));
        defaultFrame.ewoa(UnitConverter.dpqw((int)ParagraphFormatData2.GetDefaultValue(1490)));
        // These two lines copy values already set on the frame into further properties, so they
        // must stay after the ewnz and ewoa calls.
        defaultFrame.ewob(defaultFrame.ewnz());
        defaultFrame.ewoc(defaultFrame.ewoa());
        // The stored value is the negation of the data default.
        defaultFrame.ewnv(!(bool)ParagraphFormatData2.GetDefaultValue(1660));
        defaultFrame.dlhj();
    }
    /// <summary>
    /// After the reference shortcut, all values are compared through the getters. As a result,
    /// ListLevelOverride compares the resolved level, the child objects are compared with
    /// object.Equals, and calling Equals can create missing child objects on both instances. The
    /// flags integer is compared whole, which covers every boolean property at once.
    /// </summary>
    public override bool Equals(object d) {
        if (d == this) {
            return true;
        }
        // The cast below is reached only when the base check dlhj(d) returns true.
        if (!this.dlhj(d)) {
            return false;
        }
        ParagraphFormat3 e = (ParagraphFormat3)d;
        return this.LeftIndent() == e.LeftIndent() && this.RightIndent() == e.RightIndent() && FirstLineIndent() == e.FirstLineIndent() && LeftIndentChars() == e.LeftIndentChars() && RightIndentChars() == e.RightIndentChars() && FirstLineIndentChars() == e.FirstLineIndentChars() && SpaceBeforeLines() == e.SpaceBeforeLines() && SpaceBefore() == e.SpaceBefore() && SpaceAfter() == e.SpaceAfter() && LineSpacing() == e.LineSpacing() && Alignment() == e.Alignment() && LineSpacingRule() == e.LineSpacingRule() && ListLevel() == e.ListLevel() && ListLevelOverride() == e.ListLevelOverride() && DropCapLines() == e.DropCapLines() && DropCapPosition() == e.DropCapPosition() && OutlineLevel() == e.OutlineLevel() && TextAlignment() == e.TextAlignment() && object.Equals(Borders(), e.Borders()) && object.Equals(Shading(), e.Shading()) && object.Equals(Frame(), e.Frame()) && object.Equals(TextBoxOptions(), e.TextBoxOptions()) && object.Equals(Tabs(), e.Tabs()) && ContainerStyle() == e.ContainerStyle() && flags == e.flags;
    }
    /// <summary>
    /// Feeds the same values that Equals compares into the base dlhj overloads, so equal instances
    /// hash alike. Enums go in as ints and child objects through the generic overload. Any field
    /// added to Equals must be added here too.
    /// </summary>
    protected override void ComputeHash() {
        this.dlhj(this.LeftIndent());
        this.dlhj(this.RightIndent());
        this.dlhj(FirstLineIndent());
        this.dlhj(LeftIndentChars());
        this.dlhj(RightIndentChars());
        this.dlhj(FirstLineIndentChars());
        this.dlhj(SpaceBeforeLines());
        this.dlhj(SpaceBefore());
        this.dlhj(SpaceAfter());
        this.dlhj(LineSpacing());
        this.dlhj((int)Alignment());
        this.dlhj((int)LineSpacingRule());
        this.dlhj(ListLevel());
        this.dlhj(ListLevelOverride());
        this.dlhj(DropCapPosition());
        this.dlhj(DropCapLines());
        this.dlhj((int)OutlineLevel());
        this.dlhj((int)TextAlignment());
        this.dlhj<BorderCollection2>(Borders());
        this.dlhj<BorderCollection3>(Shading());
        this.dlhj<FrameFormat2>(Frame());
        this.dlhj<TabStopList2>(TextBoxOptions());
        this.dlhj<ListLevelProperties>(Tabs());
        this.dlhj(flags);
        this.dlhj((int)ContainerStyle());
    }
    internal int LeftIndent() {
        return leftIndent;
    }
    /// <summary>
    /// Every setter in this class has this shape: it calls dlho() first and then writes the field.
    /// </summary>
    internal void LeftIndent(int d) {
        dlho();
        leftIndent = d;
    }
    /// <summary>
    /// Uses bit 65536. It starts on only when the static constructor found a non-zero value under
    /// the first left-indent key.
    /// </summary>
    [ZenbeMex.XAttr.DisplayName]
    internal bool KeepTogether() {
        return (flags & 65536) != 0;
    }
    internal void KeepTogether(bool d) {
        dlho();
        this.SetFlag(d, 65536);
    }
    /// <summary>
    /// Uses bit 131072. ComputeDefaultFlags never sets this bit, so it starts off in every new
    /// instance.
    /// </summary>
    internal bool KeepWithNext() {
        return (flags & 131072) != 0;
    }
    internal void KeepWithNext(bool d) {
        dlho();
        this.SetFlag(d, 131072);
    }
    internal int RightIndent() {
        return rightIndent;
    }
    internal void RightIndent(int d) {
        dlho();
        rightIndent = d;
    }
    internal int SpaceBefore() {
        return spaceBefore;
    }
    internal void SpaceBefore(int d) {
        dlho();
        spaceBefore = d;
    }
    /// <summary>
    /// Uses bit 262144. It has no default in ComputeDefaultFlags, so it starts off.
    /// </summary>
    internal bool WidowControl() {
        return (flags & 262144) != 0;
    }
    internal void WidowControl(bool d) {
        dlho();
        this.SetFlag(d, 262144);
    }
    internal int FirstLineIndent() {
        return firstLineIndent;
    }
    internal void FirstLineIndent(int d) {
        dlho();
        firstLineIndent = d;
    }
    internal int SpaceAfter() {
        return spaceAfter;
    }
    internal void SpaceAfter(int d) {
        dlho();
        spaceAfter = d;
    }
    internal int LineSpacing() {
        return lineSpacing;
    }
    internal void LineSpacing(int d) {
        dlho();
        lineSpacing = d;
    }
    /// <summary>
    /// Returns a float derived by UnitConverter.dprb from the stored integer. The stored value
    /// itself does not change.
    /// </summary>
    internal float LineSpacingPoints() {
        return UnitConverter.dprb(LineSpacing());
    }
    internal int LeftIndentChars() {
        return leftIndentChars;
    }
    internal void LeftIndentChars(int d) {
        dlho();
        leftIndentChars = d;
    }
    internal int RightIndentChars() {
        return rightIndentChars;
    }
    internal void RightIndentChars(int d) {
        dlho();
        rightIndentChars = d;
    }
    internal int FirstLineIndentChars() {
        return firstLineIndentChars;
    }
    internal void FirstLineIndentChars(int d) {
        dlho();
        firstLineIndentChars = d;
    }
    internal int SpaceBeforeLines() {
        return spaceBeforeLines;
    }
    internal void SpaceBeforeLines(int d) {
        dlho();
        spaceBeforeLines = d;
    }
    /// <summary>
    /// Uses bit 2097152, the highest bit that this class uses.
    /// </summary>
    [ZenbeMex.XAttr.DisplayName]
    internal bool ContextualSpacing() {
        return (flags & 2097152) != 0;
    }
    internal void ContextualSpacing(bool d) {
        dlho();
        this.SetFlag(d, 2097152);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool KeepLinesTogether() {
        return (flags & 4) != 0;
    }
    internal void KeepLinesTogether(bool d) {
        dlho();
        this.SetFlag(d, 4);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool PageBreakBefore() {
        return (flags & 8) != 0;
    }
    internal void PageBreakBefore(bool d) {
        dlho();
        this.SetFlag(d, 8);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool SuppressLineNumbers() {
        return (flags & 16) != 0;
    }
    internal void SuppressLineNumbers(bool d) {
        dlho();
        this.SetFlag(d, 16);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool SuppressAutoHyphens() {
        return (flags & 32) != 0;
    }
    internal void SuppressAutoHyphens(bool d) {
        dlho();
        this.SetFlag(d, 32);
    }
    /// <summary>
    /// Returns true when any of bits 8, 4 or 32 is set. For example, flags 40 (8 for
    /// PageBreakBefore plus 32 for SuppressAutoHyphens) returns true at the first test.
    /// </summary>
    internal bool HasAnyLayoutFlag() {
        return PageBreakBefore() || KeepLinesTogether() || SuppressAutoHyphens();
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool Bidi() {
        return (flags & 64) != 0;
    }
    internal void Bidi(bool d) {
        dlho();
        this.SetFlag(d, 64);
    }
    internal int ListLevel() {
        return listLevel;
    }
    internal void ListLevel(int d) {
        dlho();
        listLevel = d;
    }
    /// <summary>
    /// Returns the explicit override when one is stored, and the current list level otherwise. For
    /// example, with listLevel 3 and listLevelOverride -1 it returns 3.
    /// </summary>
    [ZenbeMex.XAttr.DisplayName]
    internal int ListLevelOverride() {
        if (listLevelOverride == -1) {
            return ListLevel();
        }
        return listLevelOverride;
    }
    /// <summary>
    /// Stores -1 when d equals the current level, which keeps the override tied to ListLevel.
    /// Example: at ListLevel 2, ListLevelOverride(2) stores -1, and after ListLevel(4) the getter
    /// returns 4. ListLevelOverride(5) instead stores 5 and keeps returning 5. Setting the level
    /// after the override changes how later reads resolve.
    /// </summary>
    internal void ListLevelOverride(int d) {
        dlho();
        listLevelOverride = d == ListLevel() ? -1 : d;
    }
    /// <summary>
    /// Only -1 counts as unset, so 0 or any other value reports true. HasDropCapPosition follows
    /// the same rule.
    /// </summary>
    internal bool HasDropCapLines() {
        return !(DropCapLines() == -1);
    }
    internal int DropCapLines() {
        return dropCapLines;
    }
    internal void DropCapLines(int d) {
        dlho();
        dropCapLines = d;
    }
    internal bool HasDropCapPosition() {
        return !(DropCapPosition() == -1);
    }
    internal int DropCapPosition() {
        return dropCapPosition;
    }
    internal void DropCapPosition(int d) {
        dlho();
        dropCapPosition = d;
    }
    /// <summary>
    /// Tests the stored ListLevel, not the resolved ListLevelOverride.
    /// </summary>
    internal bool IsTopListLevel() {
        return ListLevel() == 0;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal ListLevelProperties Tabs() {
        if (tabs == null) {
            tabs = new ListLevelProperties(dlhn(), false);
        }
        return tabs;
    }
    internal void Tabs(ListLevelProperties d) {
        dlho();
        tabs = d;
    }
    /// <summary>
    /// Reads the field rather than calling Tabs(), so it creates nothing and reports false after
    /// Tabs(null). Otherwise it reports true only when StartAt() is non-zero.
    /// </summary>
    internal bool HasTabs() {
        return tabs != null && tabs.StartAt() != 0;
    }
    internal ZenbeMex.ParagraphAlignment Alignment() {
        return alignment;
    }
    internal void Alignment(ZenbeMex.ParagraphAlignment d) {
        dlho();
        alignment = d;
    }
    internal ZenbeMex.LineSpacingRule LineSpacingRule() {
        return lineSpacingRule;
    }
    internal void LineSpacingRule(ZenbeMex.LineSpacingRule d) {
        dlho();
        lineSpacingRule = d;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool Hyphenate() {
        return (flags & 2) != 0;
    }
    internal void Hyphenate(bool d) {
        dlho();
        this.SetFlag(d, 2);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal BorderCollection2 Borders() {
        if (borders == null) {
            borders = new BorderCollection2(dlhn(), false);
        }
        return borders;
    }
    internal void Borders(BorderCollection2 d) {
        dlho();
        borders = d;
    }
    internal ZenbeMex.OutlineLevel OutlineLevel() {
        return outlineLevel;
    }
    internal void OutlineLevel(ZenbeMex.OutlineLevel d) {
        dlho();
        outlineLevel = d;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal BorderCollection3 Shading() {
        if (shading == null) {
            shading = new BorderCollection3(dlhn(), false);
        }
        return shading;
    }
    internal void Shading(BorderCollection3 d) {
        dlho();
        shading = d;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal FrameFormat2 Frame() {
        return GetFrame(true);
    }
    internal void Frame(FrameFormat2 d) {
        dlho();
        frame = d;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal TabStopList2 TextBoxOptions() {
        if (textBoxOptions == null) {
            textBoxOptions = new TabStopList2(dlhn(), false);
        }
        return textBoxOptions;
    }
    internal void TextBoxOptions(TabStopList2 d) {
        dlho();
        textBoxOptions = d;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool WordWrap() {
        return (flags & 128) != 0;
    }
    internal void WordWrap(bool d) {
        dlho();
        this.SetFlag(d, 128);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool AutoSpaceDE() {
        return (flags & 256) != 0;
    }
    internal void AutoSpaceDE(bool d) {
        dlho();
        this.SetFlag(d, 256);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool AutoSpaceDN() {
        return (flags & 512) != 0;
    }
    internal void AutoSpaceDN(bool d) {
        dlho();
        this.SetFlag(d, 512);
    }
    internal bool SnapToGrid() {
        return (flags & 1024) != 0;
    }
    internal void SnapToGrid(bool d) {
        dlho();
        this.SetFlag(d, 1024);
    }
    internal bool Mirror() {
        return (flags & 2048) != 0;
    }
    internal void Mirror(bool d) {
        dlho();
        this.SetFlag(d, 2048);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool SuppressOverlap() {
        return (flags & 4096) != 0;
    }
    internal void SuppressOverlap(bool d) {
        dlho();
        this.SetFlag(d, 4096);
    }
    internal bool AdjustRightIndent() {
        return (flags & 524288) != 0;
    }
    internal void AdjustRightIndent(bool d) {
        dlho();
        this.SetFlag(d, 524288);
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool OutlineMode() {
        return (flags & 8192) != 0;
    }
    internal void OutlineMode(bool d) {
        dlho();
        this.SetFlag(d, 8192);
    }
    internal bool DoNotUseHtmlParagraphAutoSpacing() {
        return (flags & 1048576) != 0;
    }
    internal void DoNotUseHtmlParagraphAutoSpacing(bool d) {
        dlho();
        this.SetFlag(d, 1048576);
    }
    /// <summary>
    /// With d false, returns the field as it is, which is null after Frame(null). With d true and a
    /// null field, builds a frame from dlhn(), copies every defaultFrame property into it and keeps
    /// it in the field. Because the field starts as defaultFrame, a new frame is created only after
    /// Frame(null).
    /// </summary>
    internal FrameFormat2 GetFrame(bool d) {
        if (frame == null & d) {
            frame = new FrameFormat2(dlhn(), false);
            // The getter and setter names differ for each property (for example, ewom feeds ewnv).
            // The argument's type picks the setter overload, so each line must pair a getter with
            // the setter for the same property.
            frame.ewnv(defaultFrame.ewom());
            frame.ewnx(defaultFrame.ewnx());
            frame.ewny(defaultFrame.ewny());
            frame.ewnv(defaultFrame.ewoe());
            frame.ewnv(defaultFrame.ewnv());
            frame.ewnw(defaultFrame.ewnw());
            frame.ewnv(defaultFrame.ewoh());
            frame.ewnv(defaultFrame.ewog());
            frame.ewnv(defaultFrame.ewok());
            frame.ewnv(defaultFrame.ewoi());
            frame.ewnz(defaultFrame.ewnz());
            frame.ewoa(defaultFrame.ewoa());
            frame.ewob(defaultFrame.ewob());
            frame.ewoc(defaultFrame.ewoc());
        }
        return frame;
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool NoEastAsianBreak() {
        return (flags & 16384) != 0;
    }
    internal void NoEastAsianBreak(bool d) {
        dlho();
        this.SetFlag(d, 16384);
    }
    internal StyleReference ContainerStyle() {
        return containerStyle;
    }
    internal void ContainerStyle(StyleReference d) {
        dlho();
        containerStyle = d;
    }
    internal ZenbeMex.BaselineAlignment TextAlignment() {
        return textAlignment;
    }
    internal void TextAlignment(ZenbeMex.BaselineAlignment d) {
        dlho();
        textAlignment = d;
    }
    /// <summary>
    /// Throws ArgumentNullException for null. Builds the copy through the setters, with ListLevel
    /// before ListLevelOverride so that an override which only mirrored the level collapses back to
    /// -1, and copies flags whole without going through SetFlag. The child objects are passed by
    /// reference, so the source and the copy share the same border, shading, frame, text-box and
    /// tab objects. Reading them through the getters can also create them on the source first.
    /// </summary>
    internal static ParagraphFormat3 Clone(ParagraphFormat3 d) {
        if (d == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076978780));
        }
        ParagraphFormat3 e = new ParagraphFormat3(d.dlhn());
        e.LeftIndent(d.LeftIndent());
        e.RightIndent(d.RightIndent());
        e.FirstLineIndent(d.FirstLineIndent());
        e.SpaceBefore(d.SpaceBefore());
        e.SpaceAfter(d.SpaceAfter());
        e.LeftIndentChars(d.LeftIndentChars());
        e.RightIndentChars(d.RightIndentChars());
        e.FirstLineIndentChars(d.FirstLineIndentChars());
        e.SpaceBeforeLines(d.SpaceBeforeLines());
        e.LineSpacing(d.LineSpacing());
        e.Alignment(d.Alignment());
        e.LineSpacingRule(d.LineSpacingRule());
        e.ListLevel(d.ListLevel());
        e.ListLevelOverride(d.ListLevelOverride());
        e.DropCapPosition(d.DropCapPosition());
        e.DropCapLines(d.DropCapLines());
        e.OutlineLevel(d.OutlineLevel());
        e.TextAlignment(d.TextAlignment());
        e.flags = d.flags;
        e.Borders(d.Borders());
        e.Shading(d.Shading());
        e.Frame(d.Frame());
        e.TextBoxOptions(d.TextBoxOptions());
        e.Tabs(d.Tabs());
        return e;
    }
    /// <summary>
    /// ORs in one bit for each true default. Example: if only defaultHyphenate and defaultWordWrap
    /// are true, the result is 2 | 128 | 8192 = 8322. The bits for KeepWithNext, WidowControl,
    /// NoEastAsianBreak, AdjustRightIndent and DoNotUseHtmlParagraphAutoSpacing are never set here.
    /// </summary>
    private static int ComputeDefaultFlags() {
        int d = 0;
        if (defaultHyphenate) {
            d |= 2;
        }
        if (defaultKeepLinesTogether) {
            d |= 4;
        }
        if (defaultPageBreakBefore) {
            d |= 8;
        }
        if (defaultSuppressLineNumbers) {
            d |= 16;
        }
        if (defaultSuppressAutoHyphens) {
            d |= 32;
        }
        if (defaultBidi) {
            d |= 64;
        }
        if (defaultWordWrap) {
            d |= 128;
        }
        if (defaultAutoSpaceDE) {
            d |= 256;
        }
        if (defaultAutoSpaceDN) {
            d |= 512;
        }
        if (defaultSnapToGrid) {
            d |= 1024;
        }
        if (defaultMirror) {
            d |= 2048;
        }
        if (defaultSuppressOverlap) {
            d |= 4096;
        }
        // Sets bit 8192 (OutlineMode) whatever the data defaults say.
        d |= 8192;
        if (defaultKeepTogether) {
            d |= 65536;
        }
        if (defaultContextualSpacing) {
            d |= 2097152;
        }
        return d;
    }
    /// <summary>
    /// Sets or clears only the bits in e and leaves the others as they are. Example: flags 12 with
    /// d false and e 4 gives 8. The public setters call dlho() before calling this.
    /// </summary>
    private void SetFlag(bool d, int e) {
        if (d) {
            flags |= e;
            return;
        }
        flags &= ~e;
    }
}
/// <summary>
/// Can be used only on methods, once per method, and is not inherited. The constructor hands the
/// state-machine type to the base StateMachineAttribute.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal sealed class AsyncMethodStateMachineAttribute : System.Runtime.CompilerServices.StateMachineAttribute {
    public AsyncMethodStateMachineAttribute(System.Type d) : base(d) {
    }
}
internal sealed partial class ShapeLayoutFactory2 : ILayoutBuilder {
    /// <summary>
    /// documentLoader is passed to every style applier built here. Through Compressed(), stringSet
    /// decides whether CreateLayout ignores the source.
    /// </summary>
    private readonly DocumentLoader documentLoader;
    private readonly IStringSet stringSet;
    public ShapeLayoutFactory2(DocumentLoader d, IStringSet e) {
        documentLoader = d;
        stringSet = e;
    }
    /// <summary>
    /// Builds the style applier before looking at d, so ddfa and the applier constructors run even
    /// when the result ignores the applier. The applier itself can be null.
    /// </summary>
    public IParagraphProvider CreateLayout(BitmapSourceBase d, ILayoutOptions e) {
        IParagraphProvider x;
        try {
            BitmapSourceBase baseSource = ddfa(e);
            // The color-key filter is tried first. The tint applier is tried only when the base
            // source is not a CollectionProvider.
            IStyleApplier applier = this.CreateColorKeyApplier(e, baseSource) ?? CreateTintApplier(e, baseSource);
            // A null source or a compressed string set gives hdu. A BitmapStreamSource gives ezu.
            // A ByteReader3 is first handed to e.awin and then gives mbo.
            if (d == null || stringSet.Compressed()) {
                x = new hdu();
            } else {
                BitmapStreamSource streamSource = d as BitmapStreamSource;
                if (streamSource != null) {
                    x = new ezu(streamSource, e, applier);
                } else {
                    ByteReader3 reader = d as ByteReader3;
                    if (reader == null) {
                        // Any other source type throws NotImplementedException with the type in
                        // the message. Unlike ImageException, this exception is not caught below.
                        throw new System.NotImplementedException(string.Format(StringTable2.Lookup(-2077086234), d.GetType()));
                    }
                    e.awin(reader);
                    x = new mbo(e, applier);
                }
            }
        } catch (ImageException) {
            // An ImageException from any step, including building the applier, falls back to hdu
            // instead of propagating.
            x = new hdu();
        }
        return x;
    }
    private static bool HasTintOption(ILayoutOptions d) {
        // True when the dictionary reached through awis().bcix() contains the looked-up key. Only
        // the key's presence matters, not its value.
        return d.awis().bcix().ContainsKey(StringTable2.Lookup(-2077002742));
    }
    private IStyleApplier CreateColorKeyApplier(ILayoutOptions d, BitmapSourceBase e) {
        CollectionProvider x = e as CollectionProvider;
        if (x != null) {
            return new ColorKeyFilter(d, x, documentLoader);
        }
        return null;
    }
    /// <summary>
    /// Returns null unless e is a TrimmingStream. The float array comes from ddez with e cast as
    /// ByteReader3, which is null when e is not one. Without the tint option the array goes to
    /// TintedBorderPainter; with the option, hve is built without it.
    /// </summary>
    private IStyleApplier CreateTintApplier(ILayoutOptions d, BitmapSourceBase e) {
        bool x = HasTintOption(d);
        TrimmingStream y = e as TrimmingStream;
        if (y != null) {
            float[] @as = this.ddez(e as ByteReader3);
            IStyleApplier by;
            if (!x) {
                by = new TintedBorderPainter(d, y, documentLoader, @as);
                return by;
            }
            by = new hve(d, y, documentLoader);
            return by;
        }
        return null;
    }
}
/// <summary>
/// Holds static big-endian helpers only; the instance constructor does nothing.
/// </summary>
internal sealed class ByteOrderHelper {
    public ByteOrderHelper() {
    }
    /// <summary>
    /// Combines four elements with d[0] as the highest byte, so {1, 2, 3, 4} gives 0x01020304. The
    /// elements are OR-ed without masking, so each one must hold 0 to 255 to keep the bytes
    /// separate. An array with fewer than four elements throws IndexOutOfRangeException.
    /// </summary>
    public static int ReadInt32FromShorts(short[] d) {
        return d[0] << 24 | d[1] << 16 | d[2] << 8 | d[3];
    }
    /// <summary>
    /// Combines two elements with d[0] as the high byte, so {0x12, 0x34} gives 0x1234. The same 0
    /// to 255 rule applies.
    /// </summary>
    public static int ReadInt16FromShorts(short[] d) {
        return d[0] << 8 | d[1];
    }
    /// <summary>
    /// For a long, C# uses only the low six bits of the shift count, so e = 64 shifts by 0.
    /// </summary>
    public static long ShiftLeft(long d, int e) {
        return d << e;
    }
    /// <summary>
    /// This is an arithmetic shift, so a negative d stays negative; for example, -16 &gt;&gt; 2
    /// gives -4.
    /// </summary>
    public static long ShiftRight(long d, int e) {
        return d >> e;
    }
    /// <summary>
    /// When x is 0, d is shifted left; for any other x it is shifted right. Only the low 8 bits are
    /// kept. Example: d 0x1234, e 8, x 1 gives 0x12, while x 0 gives 0x123400 &amp; 255 = 0.
    /// </summary>
    public static int ExtractByte(int d, int e, int x) {
        if (x == 0) {
            d <<= e;
        } else {
            d >>= e;
        }
        return d & 255;
    }
    /// <summary>
    /// Bytes are unsigned, so they never overlap. If d[0] is 0x80 or more the result is negative;
    /// for example, {0x80, 0, 0, 1} gives -2147483647.
    /// </summary>
    public static int ReadInt32FromBytes(byte[] d) {
        return d[0] << 24 | d[1] << 16 | d[2] << 8 | d[3];
    }
}
/// <summary>
/// Each table pairs looked-up name strings with integer enum codes, and lookups go in both
/// directions.
/// </summary>
internal static class EnumNameTables2 {
    private static readonly NameCodeTable textureIndexNames;
    private static readonly NameCodeTable paragraphAlignmentNames;
    private static readonly NameCodeTable tabLeaderNames;
    private static readonly NameCodeTable baselineAlignmentNames;
    private static readonly NameCodeTable relativeHorizontalPositionNames;
    private static readonly NameCodeTable relativeVerticalPositionNames;
    private static readonly NameCodeTable horizontalAlignmentNames;
    private static readonly NameCodeTable verticalAlignmentNames;
    private static readonly NameCodeTable textOrientationNames;
    private static readonly NameCodeTable numberStyleNames;
    /// <summary>
    /// The static constructor fills the tables once. The codes are neither contiguous nor in order,
    /// and the vertical alignment table includes -1.
    /// </summary>
    static EnumNameTables2() {
        textureIndexNames = new NameCodeTable();
        paragraphAlignmentNames = new NameCodeTable();
        tabLeaderNames = new NameCodeTable();
        baselineAlignmentNames = new NameCodeTable();
        relativeHorizontalPositionNames = new NameCodeTable();
        relativeVerticalPositionNames = new NameCodeTable();
        horizontalAlignmentNames = new NameCodeTable();
        verticalAlignmentNames = new NameCodeTable();
        textOrientationNames = new NameCodeTable();
        numberStyleNames = new NameCodeTable();
        textureIndexNames.Add(StringTable2.Lookup(-2076649907), 20);
        textureIndexNames.Add(StringTable2.Lookup(-2076649858), 21);
        textureIndexNames.Add(StringTable2.Lookup(-2076649880), 22);
        textureIndexNames.Add(StringTable2.Lookup(-2076649831), 23);
        textureIndexNames.Add(StringTable2.Lookup(-2076649846), 24);
        textureIndexNames.Add(StringTable2.Lookup(-2076649797), 25);
        textureIndexNames.Add(StringTable2.Lookup(-2076649813), 14);
        textureIndexNames.Add(StringTable2.Lookup(-2076649766), 15);
        textureIndexNames.Add(StringTable2.Lookup(-2076649782), 16);
        textureIndexNames.Add(StringTable2.Lookup(-2076649735), 17);
        textureIndexNames.Add(StringTable2.Lookup(-2076649752), 18);
        textureIndexNames.Add(StringTable2.Lookup(-2076653281), 19);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653299), 1);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653253), 3);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653263), 0);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653265), 2);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653275), 4);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653229), 8);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653240), 5);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076653244), 7);
        paragraphAlignmentNames.Add(StringTable2.Lookup(-2076634227), 9);
        tabLeaderNames.Add(StringTable2.Lookup(-2076653200), 1);
        tabLeaderNames.Add(StringTable2.Lookup(-2076653213), 5);
        tabLeaderNames.Add(StringTable2.Lookup(-2076653155), 2);
        tabLeaderNames.Add(StringTable2.Lookup(-2076653169), 3);
        tabLeaderNames.Add(StringTable2.Lookup(-2076653125), 4);
        baselineAlignmentNames.Add(StringTable2.Lookup(-2076653129), 0);
        baselineAlignmentNames.Add(StringTable2.Lookup(-2076653151), 1);
        baselineAlignmentNames.Add(StringTable2.Lookup(-2076653103), 2);
        baselineAlignmentNames.Add(StringTable2.Lookup(-2076653118), 3);
        baselineAlignmentNames.Add(StringTable2.Lookup(-2076653059), 4);
        relativeHorizontalPositionNames.Add(StringTable2.Lookup(-2076653073), 2);
        relativeHorizontalPositionNames.Add(StringTable2.Lookup(-2076653542), 0);
        relativeHorizontalPositionNames.Add(StringTable2.Lookup(-2076653547), 1);
        relativeVerticalPositionNames.Add(StringTable2.Lookup(-2076653567), 0);
        relativeVerticalPositionNames.Add(StringTable2.Lookup(-2076653508), 2);
        relativeVerticalPositionNames.Add(StringTable2.Lookup(-2076653522), 1);
        horizontalAlignmentNames.Add(StringTable2.Lookup(-2076653478), 2);
        horizontalAlignmentNames.Add(StringTable2.Lookup(-2076653483), 4);
        horizontalAlignmentNames.Add(StringTable2.Lookup(-2076653504), 1);
        horizontalAlignmentNames.Add(StringTable2.Lookup(-2076653453), 5);
        horizontalAlignmentNames.Add(StringTable2.Lookup(-2076653458), 3);
        verticalAlignmentNames.Add(StringTable2.Lookup(-2076653415), 3);
        verticalAlignmentNames.Add(StringTable2.Lookup(-2076653420), 2);
        verticalAlignmentNames.Add(StringTable2.Lookup(-2076653433), -1);
        verticalAlignmentNames.Add(StringTable2.Lookup(-2076653391), 4);
        verticalAlignmentNames.Add(StringTable2.Lookup(-2076653405), 5);
        verticalAlignmentNames.Add(StringTable2.Lookup(-2076653348), 1);
        textOrientationNames.Add(StringTable2.Lookup(-2076653361), 0);
        textOrientationNames.Add(StringTable2.Lookup(-2076653314), 3);
        textOrientationNames.Add(StringTable2.Lookup(-2076653331), 1);
        textOrientationNames.Add(StringTable2.Lookup(-2076652772), 4);
        textOrientationNames.Add(StringTable2.Lookup(-2076652798), 5);
        numberStyleNames.Add(StringTable2.Lookup(-2076652752), 6);
        numberStyleNames.Add(StringTable2.Lookup(-2076613983), 0);
        numberStyleNames.Add(StringTable2.Lookup(-2076613373), 3);
        numberStyleNames.Add(StringTable2.Lookup(-2076613948), 1);
        numberStyleNames.Add(StringTable2.Lookup(-2076613358), 4);
        numberStyleNames.Add(StringTable2.Lookup(-2076613898), 2);
        numberStyleNames.Add(StringTable2.Lookup(-2076652766), 5);
        numberStyleNames.Add(StringTable2.Lookup(-2076652707), 46);
        numberStyleNames.Add(StringTable2.Lookup(-2076652722), 48);
        numberStyleNames.Add(StringTable2.Lookup(-2076652673), 12);
        numberStyleNames.Add(StringTable2.Lookup(-2076652694), 20);
        numberStyleNames.Add(StringTable2.Lookup(-2076652700), 25);
        numberStyleNames.Add(StringTable2.Lookup(-2076652661), 10);
        numberStyleNames.Add(StringTable2.Lookup(-2076652668), 11);
        numberStyleNames.Add(StringTable2.Lookup(-2076652620), 24);
    }
    /// <summary>
    /// The FromName methods return int rather than the enum, so callers must cast the result. The
    /// Name methods cast the enum to int before the lookup.
    /// </summary>
    internal static int TextureIndexFromName(string d) {
        return textureIndexNames.GetCode(d);
    }
    internal static string TextureIndexName(ZenbeMex.TextureIndex d) {
        return textureIndexNames.GetName((int)d);
    }
    internal static int ParagraphAlignmentFromName(string d) {
        return paragraphAlignmentNames.GetCode(d);
    }
    internal static string ParagraphAlignmentName(ZenbeMex.ParagraphAlignment d) {
        return paragraphAlignmentNames.GetName((int)d);
    }
    internal static int TabLeaderFromName(string d) {
        return tabLeaderNames.GetCode(d);
    }
    internal static string TabLeaderName(ZenbeMex.TabLeader d) {
        return tabLeaderNames.GetName((int)d);
    }
    internal static int BaselineAlignmentFromName(string d) {
        return baselineAlignmentNames.GetCode(d);
    }
    internal static string BaselineAlignmentName(ZenbeMex.BaselineAlignment d) {
        return baselineAlignmentNames.GetName((int)d);
    }
    internal static int RelativeHorizontalPositionFromName(string d) {
        return relativeHorizontalPositionNames.GetCode(d);
    }
    internal static string RelativeHorizontalPositionName(ZenbeMex.Drawing.RelativeHorizontalPosition d) {
        // Unlike the other Name methods, the two relative-position lookups use GetNameOr with a
        // looked-up fallback string for codes that are not in the table.
        return relativeHorizontalPositionNames.GetNameOr((int)d, StringTable2.Lookup(-2076652636));
    }
    internal static int RelativeVerticalPositionFromName(string d) {
        return relativeVerticalPositionNames.GetCode(d);
    }
    internal static string RelativeVerticalPositionName(ZenbeMex.Drawing.RelativeVerticalPosition d) {
        return relativeVerticalPositionNames.GetNameOr((int)d, StringTable2.Lookup(-2076652586));
    }
    internal static int HorizontalAlignmentFromName(string d) {
        return horizontalAlignmentNames.GetCode(d);
    }
    internal static string HorizontalAlignmentName(ZenbeMex.Drawing.HorizontalAlignment d) {
        return horizontalAlignmentNames.GetName((int)d);
    }
    internal static int VerticalAlignmentFromName(string d) {
        return verticalAlignmentNames.GetCode(d);
    }
    internal static string VerticalAlignmentName(ZenbeMex.Drawing.VerticalAlignment d) {
        return verticalAlignmentNames.GetName((int)d);
    }
    internal static int TextOrientationFromName(string d) {
        return textOrientationNames.GetCode(d);
    }
    internal static string TextOrientationName(ZenbeMex.TextOrientation d) {
        return textOrientationNames.GetName((int)d);
    }
    internal static int NumberStyleFromName(string d) {
        return numberStyleNames.GetCode(d);
    }
    internal static string NumberStyleName(ZenbeMex.NumberStyle d) {
        return numberStyleNames.GetName((int)d);
    }
}
