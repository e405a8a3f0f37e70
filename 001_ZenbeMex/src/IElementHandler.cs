/// <summary>
/// Declares a broad handler contract with open and close state, flush, commit and rollback,
/// validation, link resolution, tab and range getters, and paired Apply and Get calls for page
/// setup, margins, columns and header/footer, where each pair takes the same parameter type.
/// </summary>
internal interface IElementHandler
{
    bool IsOpen();
    VisitableNode2 GetRange();
    void Open();
    void Close();
    void Flush();
    void ApplyPageSetup(ParagraphLayout layout);
    /// <summary>
    /// The Get calls return void, so whatever they read can reach the caller only through the
    /// object passed in or through state held by the implementer.
    /// </summary>
    void GetPageSetup(ParagraphLayout layout);
    void ApplyMargins(PageMargins margins);
    void GetMargins(PageMargins margins);
    void ApplyColumns(GroupNode2 columns);
    void GetColumns(GroupNode2 columns);
    void ApplyHeaderFooter(CellLayout layout);
    void GetHeaderFooter(CellLayout layout);
    void AddContent(LabeledShape content);
    void ClearContent();
    void ApplySpacing(BlockInfo block);
    void Reset();
    void ApplyShade(BookmarkInfo bookmark);
    void Validate();
    FieldResult ResolveLink(LinkTarget target);
    void Commit();
    void Rollback();
    CompositeNode4 GetTabStops();
    CompositeNode4 GetTabSetup();
    VisitableNode2 GetRangeInfo();
    void ApplyTabSetup(ShapeFrameBase frame);
}
