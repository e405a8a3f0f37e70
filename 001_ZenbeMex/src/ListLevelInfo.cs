/*
 * Describes a level by a scope kind, a LevelKind2 and a ModeKind, all fixed at construction. Its
 * predicates group the kinds into First, Second, Third and Fourth families, each with a Nested
 * form, and several predicates are aliases with identical bodies. The label methods map the kind
 * or mode to string-table entries. For values they do not handle, they call the empty
 * OnUnexpectedKind hook and return an empty string.
 */
using ZenbeMex;

internal sealed class ListLevelInfo
{
    private readonly DeviceKind scopeKind;
    private readonly LevelKind2 kind;
    private readonly ModeKind mode;

    /// <summary>
    /// Passes zero for all three enums, giving each enum's zero value.
    /// </summary>
    public ListLevelInfo() : this(0, 0, 0)
    {
    }

    public ListLevelInfo(DeviceKind docType, LevelKind2 blockType, ModeKind referenceStyle)
    {
        this.scopeKind = docType;
        this.kind = blockType;
        this.mode = referenceStyle;
    }

    internal static ListLevelInfo FromKind(LevelKind2 blockType)
    {
        // Only Fourth and FourthNested get the Secondary scope kind; every other kind gets
        // Primary, and the mode is always None.
        DeviceKind docType = blockType == LevelKind2.Fourth || blockType == LevelKind2.FourthNested ?
            DeviceKind.Secondary : DeviceKind.Primary;
        return new ListLevelInfo(docType, blockType, ModeKind.None);
    }

    public bool IsNotStart()
    {
        return !this.IsStartKind();
    }

    internal bool IsNotStartFlag()
    {
        return !this.IsStartKind();
    }

    internal bool IsStart()
    {
        return this.IsStartKind();
    }

    internal bool IsNotStartOrdinal()
    {
        return !this.IsStartKind();
    }

    public bool IsListLike()
    {
        return this.IsNestedKind() || this.HasMode();
    }

    public bool IsPlain()
    {
        return !this.HasKind() && !this.HasMode();
    }

    public bool IsInlineContent()
    {
        // False for the First and Second families and for plain Fourth; true for any other kind,
        // for example Third, ThirdNested, FourthNested and None.
        return !this.IsStartKind() && !this.IsSecondKind() && this.GetKind() != LevelKind2.Fourth;
    }

    internal bool HasKind()
    {
        return this.GetKind() != LevelKind2.None;
    }

    internal bool IsModeOne()
    {
        return this.GetMode() == ModeKind.One;
    }

    internal bool IsModeTwo()
    {
        return this.GetMode() == ModeKind.Two;
    }

    internal bool HasMode()
    {
        return this.GetMode() != ModeKind.None;
    }

    internal bool IsStartKind()
    {
        LevelKind2 blockType = this.GetKind();
        return blockType == LevelKind2.First || blockType == LevelKind2.FirstNested;
    }

    private bool IsSecondKind()
    {
        LevelKind2 blockType = this.GetKind();
        return blockType == LevelKind2.Second || blockType == LevelKind2.SecondNested;
    }

    private bool IsThirdKind()
    {
        LevelKind2 blockType = this.GetKind();
        return blockType == LevelKind2.Third || blockType == LevelKind2.ThirdNested;
    }

    private bool IsSecondOrThirdKind()
    {
        return this.IsSecondKind() || this.IsThirdKind();
    }

    internal bool IsSpecialKind()
    {
        return this.GetKind() == LevelKind2.Fourth || this.GetKind() == LevelKind2.FourthNested;
    }

    private bool IsNestedKind()
    {
        return this.GetKind() == LevelKind2.FirstNested || this.GetKind() == LevelKind2.SecondNested || this.GetKind() == LevelKind2.ThirdNested;
    }

    internal bool HasAnyMode()
    {
        return this.HasMode();
    }

    internal bool IsClosingKind()
    {
        // True for SecondNested, ThirdNested, either Fourth kind, or ModeKind.Two whatever the
        // kind is.
        return this.GetKind() == LevelKind2.SecondNested || this.GetKind() == LevelKind2.ThirdNested || this.IsSpecialKind() || this.IsModeTwo();
    }

    internal bool IsWideKind()
    {
        // False only when there is no mode and the kind is First, FirstNested or outside the four
        // families.
        return this.IsSecondOrThirdKind() || this.IsSpecialKind() || this.HasMode();
    }

    internal bool HasEvenOrMode()
    {
        return this.IsNestedKind() || this.HasMode();
    }

    internal bool HasEvenOrModeAlt()
    {
        return this.IsNestedKind() || this.HasMode();
    }

    internal bool HasModeFlag()
    {
        return this.HasMode();
    }

    internal bool IsFirstMode()
    {
        return this.IsModeOne();
    }

    internal bool HasModeOrNot()
    {
        return this.HasMode();
    }

    internal bool IsFirstModeAlt()
    {
        return this.IsModeOne();
    }

    public bool HasWidthOne()
    {
        // Depends only on the scope kind; FromKind ties it to the Fourth kinds, but the
        // three-argument constructor takes it as given.
        return this.GetScopeKind() == DeviceKind.Secondary;
    }

    public bool HasWidthOneOrTail()
    {
        // Also true for Third and ThirdNested, whatever the scope kind is.
        return this.GetScopeKind() == DeviceKind.Secondary || this.IsThirdKind();
    }

    public bool IsEightKind()
    {
        return this.GetKind() == LevelKind2.FourthNested;
    }

    internal string GetPrimaryLabel()
    {
        // Each kind shares a label with its nested form; any other kind reaches the empty-string
        // default.
        switch (this.GetKind())
        {
            case LevelKind2.First:
            case LevelKind2.FirstNested:
                return StringTable.cgza(1247029289);
            case LevelKind2.Second:
            case LevelKind2.SecondNested:
                return StringTable.cgza(1247106046);
            case LevelKind2.Third:
            case LevelKind2.ThirdNested:
                return StringTable.cgza(1247088233);
            case LevelKind2.Fourth:
            case LevelKind2.FourthNested:
                return StringTable.cgza(1247088225);
            default:
                OnUnexpectedKind();
                return string.Empty;
        }
    }

    internal string GetSecondaryLabel()
    {
        // Nested and plain forms differ here: the three nested First-to-Third kinds share one
        // label, Second and Third share another, and plain Fourth returns empty without calling
        // OnUnexpectedKind.
        switch (this.GetKind())
        {
            case LevelKind2.FirstNested:
            case LevelKind2.SecondNested:
            case LevelKind2.ThirdNested:
                return StringTable.cgza(1247024553);
            case LevelKind2.First:
                return StringTable.cgza(1247024545);
            case LevelKind2.Second:
            case LevelKind2.Third:
                return StringTable.cgza(1247024409);
            case LevelKind2.FourthNested:
                return StringTable.cgza(1247024521);
            case LevelKind2.Fourth:
                return string.Empty;
            default:
                OnUnexpectedKind();
                return string.Empty;
        }
    }

    internal string GetSuffixLabel()
    {
        // Empty for the First, Second and Third families and a fixed label for the Fourth family;
        // anything else reaches OnUnexpectedKind.
        if (this.IsStartKind() || this.IsSecondOrThirdKind())
            return string.Empty;

        if (this.IsSpecialKind())
            return StringTable.cgza(1247088217);

        OnUnexpectedKind();
        return string.Empty;
    }

    internal string GetModeOneLabel()
    {
        // Modes One and Two map to the same strings as the First and Second kinds in
        // GetPrimaryLabel; ModeKind.None gives empty after calling OnUnexpectedKind.
        if (this.IsModeOne())
            return StringTable.cgza(1247029289);

        if (this.IsModeTwo())
            return StringTable.cgza(1247106046);

        OnUnexpectedKind();
        return string.Empty;
    }

    internal string GetModeTwoLabel()
    {
        // Mode One has no second label; only Mode Two yields one.
        if (this.IsModeOne())
            return string.Empty;

        if (this.IsModeTwo())
            return StringTable.cgza(1247088214);

        OnUnexpectedKind();
        return string.Empty;
    }

    /// <summary>
    /// Empty hook; every caller still returns an empty string after calling it.
    /// </summary>
    private static void OnUnexpectedKind()
    {
    }

    public DeviceKind GetScopeKind()
    {
        return this.scopeKind;
    }

    public LevelKind2 GetKind()
    {
        return this.kind;
    }

    public ModeKind GetMode()
    {
        return this.mode;
    }
}
