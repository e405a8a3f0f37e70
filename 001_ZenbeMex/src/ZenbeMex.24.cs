/// <summary>
/// Declares enumerations that give names to fixed numeric codes, with no methods or shared state.
/// Code that stores, compares or casts these values depends on the numbers staying exactly as
/// written. All are int-backed except one uint flag set. Most start at zero. A few start at one,
/// skip values, repeat a value under a second name, or are flag sets meant to be combined with
/// bitwise operators.
/// </summary>
internal enum CleanStatus : int {
    CLEAN = 0,
    REGENERATED = 1,
    UNCLEAN = 2,
}

internal enum ReservedKind : int {
    Slot0 = 0,
    Slot1 = 1,
    Slot2 = 2,
    Slot3 = 3,
}

/// <summary>
/// Values are sparse (7, 12, 14, up to 57), so casting an arbitrary int such as 8 yields a
/// ControlType with no name; Enum.IsDefined is the way to reject such input.
/// </summary>
internal enum ControlType : int {
    Form = 7,
    Image = 12,
    Frame = 14,
    MorphData = 15,
    SpinButton = 16,
    CommandButton = 17,
    TabStrip = 18,
    Label = 21,
    TextBox = 23,
    ListBox = 24,
    ComboBox = 25,
    CheckBox = 26,
    OptionButton = 27,
    ToggleButton = 28,
    ScrollBar = 47,
    MultiPage = 57,
}

internal enum CurveInterpolation : int {
    None = 0,
    BSpline = 1,
    CubicSpline = 2,
}

/// <summary>
/// No member equals 0, so default(TextAlignment) and any unset field hold a value that matches no
/// name.
/// </summary>
internal enum TextAlignment : int {
    Left = 1,
    Right = 2,
    Center = 3,
}

internal enum OpaqueChoice : int {
    Choice0 = 0,
    Choice1 = 1,
}

internal enum OpaqueOption : int {
    Option0 = 0,
    Option1 = 1,
    Option2 = 2,
}

internal enum RefreshPolicy : int {
    Never = 0,
    Focus = 1,
    Always = 2,
}

internal enum PlanarLayout : int {
    UNKNOWN = 0,
    CONTIG = 1,
    SEPARATE = 2,
}

/// <summary>
/// Starts at 1 like TextAlignment, so the default value 0 is unnamed.
/// </summary>
internal enum OpaqueLevel : int {
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
}

internal enum SymbolSource : int {
    None = 0,
    Automatic = 1,
    NamedSymbol = 2,
    Image = 3,
}

/// <summary>
/// Flag set: Active | Imported is 5 and the bit value 2 has no name, so test membership with a mask
/// or HasFlag rather than equality.
/// </summary>
[System.Flags]
internal enum ItemState : int {
    None = 0,
    Active = 1,
    Imported = 4,
}

internal enum OpaqueStage : int {
    Stage0 = 0,
    Stage1 = 1,
    Stage2 = 2,
    Stage3 = 3,
}

internal enum LicenseState : int {
    NoVenture = 0,
    Evaluation = 1,
    Licensed = 2,
}

internal enum OpaqueMode : int {
    Mode0 = 0,
    Mode1 = 1,
    Mode2 = 2,
}

/// <summary>
/// Default and None are both 0, so a switch cannot have separate cases for them, and turning 0 back
/// into a name can give either one.
/// </summary>
internal enum LineDisplayMode : int {
    None = 0,
    AllLines = 1,
    FirstAndLastLine = 2,
    FirstLineOnly = 3,
    LastLineOnly = 4,
    Default = 0,
}

internal enum ErrorAction : int {
    RaiseEvent = 0,
    AdvanceToNextLine = 1,
    ThrowException = 2,
}

internal enum OpaqueTier : int {
    Tier0 = 0,
    Tier1 = 1,
    Tier2 = 2,
    Tier3 = 3,
}

/// <summary>
/// Default equals Italic (2), so code cannot tell the two apart once a value is stored.
/// </summary>
internal enum FontStyle2 : int {
    Plain = 0,
    Bold = 1,
    Italic = 2,
    BoldItalic = 3,
    Default = 2,
}

internal enum NavigationStyle : int {
    Tabs = 0,
    Buttons = 1,
}

internal enum OpaqueCode : int {
    Code0 = 0,
    Code1 = 1,
    Code2 = 2,
    Code3 = 3,
    Code4 = 4,
    Code5 = 5,
    Code6 = 6,
    Code7 = 7,
    Code8 = 8,
    Code9 = 9,
    Code10 = 10,
    Code11 = 11,
    Code12 = 12,
    Code13 = 13,
    Code14 = 14,
    Code15 = 15,
    Code16 = 16,
    Code17 = 17,
    Code18 = 18,
    Code19 = 19,
    Code20 = 20,
    Code21 = 21,
    Code22 = 22,
    Code23 = 23,
    Code24 = 24,
    Code25 = 25,
    Code26 = 26,
    Code27 = 27,
    Code28 = 28,
    Code29 = 29,
}

internal enum ValueKind : int {
    None = 0,
    Object = 1,
    Array = 2,
    Constructor = 3,
}

/// <summary>
/// Flag set held as uint: Enabled is 4 and DontSaveClassTable is 32768, so Enabled |
/// DontSaveClassTable is 32772.
/// </summary>
[System.Flags]
internal enum ObjectFlags : uint {
    Unused11 = 1u,
    Unused12 = 2u,
    Enabled = 4u,
    Unused21 = 8u,
    Unused22 = 16u,
    Unused23 = 32u,
    Unused24 = 64u,
    Unused25 = 128u,
    Unused26 = 256u,
    Unused27 = 512u,
    Unused28 = 1024u,
    Unused29 = 2048u,
    Unused2A = 4096u,
    Unused2B = 8192u,
    DesinkPersisted = 16384u,
    DontSaveClassTable = 32768u,
}

/// <summary>
/// Value 1 is skipped, so casting 1 gives an unnamed ScopeKind2.
/// </summary>
internal enum ScopeKind2 : int {
    AllForms = 0,
    CurrentForm = 2,
}

internal enum StaggerMode : int {
    SideBySide = 0,
    StaggerEven = 1,
    StaggerOdd = 2,
}

internal enum OpaqueBand : int {
    Band0 = 0,
    Band1 = 1,
    Band2 = 2,
    Band3 = 3,
    Band4 = 4,
}

internal enum AnchorPosition : int {
    TopLeft = 0,
    TopRight = 1,
    Center = 2,
    BottomLeft = 3,
    BottomRight = 4,
}

internal enum ColorMode2 : int {
    RAW = 0,
    RGB = 1,
}

internal enum OpaqueRank : int {
    Rank0 = 0,
    Rank1 = 1,
    Rank2 = 2,
    Rank3 = 3,
    Rank4 = 4,
}

/// <summary>
/// NONE is 1, not 0, so default(PredictorMode) is an unnamed 0 rather than NONE.
/// </summary>
internal enum PredictorMode : int {
    NONE = 1,
    HORIZONTAL = 2,
    FLOATINGPOINT = 3,
}

internal enum OpaqueBucket : int {
    Bucket0 = 0,
    Bucket1 = 1,
    Bucket2 = 2,
    Bucket3 = 3,
}

internal enum OpaqueGroup : int {
    Group0 = 0,
    Group1 = 1,
    Group2 = 2,
}

internal enum TickPlacement : int {
    AtLabelsAndAxis = 0,
    AtLabels = 1,
    AtAxis = 2,
}

internal enum OpaqueKind : int {
    Kind0 = 0,
    Kind1 = 1,
    Kind2 = 2,
    Kind3 = 3,
    Kind4 = 4,
    Kind5 = 5,
    Kind6 = 6,
    Kind7 = 7,
    Kind8 = 8,
    Kind9 = 9,
    Kind10 = 10,
    Kind11 = 11,
    Kind12 = 12,
    Kind13 = 13,
    Kind14 = 14,
    Kind15 = 15,
    Kind16 = 16,
}
