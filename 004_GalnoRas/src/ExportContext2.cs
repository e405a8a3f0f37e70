/*
 * Shared state for one export run: seven helper objects, each constructed with this context, plus
 * a list of CSS declaration blocks and a boolean flag that starts false.
 */
using System.Collections.Generic;

internal sealed class ExportContext2 {
    internal readonly ShapeFormatLoader shapeFormatLoader;

    internal readonly ShapeStyle5 shapeStyle;

    internal readonly TextStyles textStyles;

    internal readonly ResourceHolder2 resources;

    internal readonly AlignmentResolver alignmentResolver;

    internal readonly CssStyleInspector cssStyleInspector;

    internal readonly ProviderHolder providerHolder;

    private System.Collections.Generic.List<CssDeclarationBlock> items;

    private bool flagged;

    internal ExportContext2() {
    // The list is created before any helper receives this, so a helper reading GetItems while it
    // is being constructed gets an empty list rather than null.
    this.SetItems(new System.Collections.Generic.List<CssDeclarationBlock>());
    this.shapeFormatLoader = new ShapeFormatLoader(this);
    this.shapeStyle = new ShapeStyle5(this);
    this.textStyles = new TextStyles(this);
    this.resources = new ResourceHolder2(this);
    this.alignmentResolver = new AlignmentResolver(this);
    this.cssStyleInspector = new CssStyleInspector(this);
    this.providerHolder = new ProviderHolder(this);
}
    internal System.Collections.Generic.List<CssDeclarationBlock> GetItems() {
    return items;
}
    private void SetItems(System.Collections.Generic.List<CssDeclarationBlock> value) {
    items = value;
}
    /// <summary>
    /// Counts the same list that AddItem appends to, so each AddItem call raises the count by one.
    /// </summary>
    internal int GetItemCount() {
    return this.GetItems().Count;
}
    internal void AddItem(CssDeclarationBlock item) {
    GetItems().Add(item);
}
    internal bool IsFlagged() {
    return flagged;
}
    internal void SetFlag(bool value) {
    flagged = value;
}
}
