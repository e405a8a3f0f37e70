/// <summary>
/// Arranges a list of inlines for a section, and can be reset.
/// </summary>
internal interface IPageLayout
{
    void Reset();

    void Arrange(System.Collections.Generic.List<Inline2> inlines, Section2 section);
}
