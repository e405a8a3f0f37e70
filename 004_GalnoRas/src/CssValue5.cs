/// <summary>
/// Holds one CSS value whose kind is fixed by the constructor used: a keyword string, a length, or
/// one of inherit, initial, unset and !important. Only the field matching the kind carries data;
/// the others stay at UnitlessZero or null. The kind-only constructor accepts Inherit through
/// ImportantFlag (2 to 5), so passing Keyword or Length (0 or 1) throws ArgumentOutOfRangeException
/// and those kinds come only from their own constructors. ToString switches on the kind, serializes
/// lengths with SerializeDefault, returns the stored keyword even when it is null, and throws
/// InvalidEnumArgumentException for an uncovered kind.
/// </summary>
internal sealed class CssValue5 {
    private readonly CssValue5.ContentKind kind;
    private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length;
    private readonly string keyword;
    internal CssValue5(string keyword) {
        kind = CssValue5.ContentKind.Keyword;
        length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero;
        this.keyword = keyword;
    }
    internal CssValue5(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length) {
        kind = CssValue5.ContentKind.Length;
        this.length = length;
        keyword = null;
    }
    internal CssValue5(CssValue5.ContentKind contentType) {
        if (contentType < CssValue5.ContentKind.Inherit || contentType > CssValue5.ContentKind.ImportantFlag) {
            throw new System.ArgumentOutOfRangeException("contentType");
        }
        kind = contentType;
        length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero;
        keyword = null;
    }
    public override string ToString() {
        switch (kind) {
        case CssValue5.ContentKind.Keyword:
            return keyword;
        case CssValue5.ContentKind.Inherit:
            return "inherit";
        case CssValue5.ContentKind.Initial:
            return "initial";
        case CssValue5.ContentKind.Unset:
            return "unset";
        case CssValue5.ContentKind.Length:
            return length.SerializeDefault();
        case CssValue5.ContentKind.ImportantFlag:
            return "!important";
        }
        throw new System.ComponentModel.InvalidEnumArgumentException("_state", (int)kind, typeof(CssValue5.ContentKind));
    }
    internal enum ContentKind : int {
        Keyword = 0,
        Length = 1,
        Inherit = 2,
        Initial = 3,
        Unset = 4,
        ImportantFlag = 5,
    }
}
