/// <summary>
/// Draws header or footer parts and layered page contents, and presents the result through a
/// separate call.
/// </summary>
internal interface IRenderTarget {
    void Draw(HeaderFooterPart part);
    void DrawWithLayers(RenderPage page, System.Collections.Generic.IReadOnlyList<LayoutElement3> elements, System.Collections.Generic.IReadOnlyList<LayoutContext8> contexts);
    void Present();
}
