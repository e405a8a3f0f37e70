/// <summary>
/// Combines a non-empty page collection into one drawing. With a single page and no layout border,
/// BuildPage returns that page as is. Otherwise each page becomes a group holding a page-color
/// rectangle, the page and an optional border, translated to OffsetX and OffsetY, which reset to
/// half the border width. MaxWidth and MaxHeight track the furthest page edge, and the result adds
/// half a border. Offsets are not advanced here; the virtual ApplySize, called after each page is
/// placed, can move them. A background rectangle goes first when the back color is set.
/// </summary>
internal abstract class Renderer {
    private readonly bool isMultiPage;
    protected float OffsetX;
    protected float OffsetY;
    protected float MaxWidth;
    protected float MaxHeight;
    protected int PageIndex;
    protected readonly global::ZenbeMex.Saving.MultiPageLayout Layout;
    private readonly ColorValue2 pageColor;
    protected readonly System.Collections.Generic.IReadOnlyCollection<BlockData> Pages;

    protected Renderer(global::ZenbeMex.Saving.MultiPageLayout layout, ColorValue2 pageColor, System.Collections.Generic.IReadOnlyCollection<BlockData> pages) {
        ValidatePages(pages);
        ArgumentGuard.Require(pageColor, StringTable2.Lookup(-2076261673));
        ArgumentGuard.Require(layout, StringTable2.Lookup(-2076982264));
        Pages = pages;
        this.pageColor = pageColor;
        Layout = layout;
        isMultiPage = Pages.Count > 1;
    }

    internal static void ClearFills(BlockData block) {
        for (int i = 0; i < block.GetCount(); i++) {
            ShapeGroup group = block[i] as ShapeGroup;
            if (group != null) {
                group[0].SetBuilder((DrawingBuilder)null);
            }
        }
    }

    internal BlockData BuildPage() {
        if (UsesSeparatePages()) {
            return GetFirstPage(Pages);
        }
        System.Collections.Generic.List<Drawable> drawables = new System.Collections.Generic.List<Drawable>();
        float halfBorder = Layout.BorderWidth / 2f;
        OffsetX = halfBorder;
        OffsetY = halfBorder;
        MaxWidth = 0f;
        MaxHeight = 0f;
        PageIndex = 0;
        foreach (BlockData page in Pages) {
            AddPage(drawables, page);
        }
        System.Drawing.SizeF size = new System.Drawing.SizeF(MaxWidth + halfBorder, MaxHeight + halfBorder);
        AddBackground(Layout, drawables, size);
        BlockData result = new BlockData(size.Width, size.Height);
        result.AddRange<Drawable>(drawables);
        return result;
    }

    private static void AddBackground(global::ZenbeMex.Saving.MultiPageLayout layout, System.Collections.Generic.List<Drawable> drawables, System.Drawing.SizeF size) {
        if (layout.GetBackColor() != ColorValue2.Empty) {
            DrawingShape background = DrawingShape.CreateRectangle(new System.Drawing.RectangleF(0f, 0f, size.Width, size.Height));
            background.SetFill(new SolidFill(layout.GetBackColor()));
            drawables.Insert(0, background);
        }
    }

    private void AddPage(System.Collections.Generic.List<Drawable> drawables, BlockData page) {
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(0f, 0f, page.GetWidth(), page.GetHeight());
        UpdateMaxSize(OffsetX + page.GetWidth(), OffsetY + page.GetHeight());
        ShapeGroup group = new ShapeGroup(null);
        AddPageFill(bounds, group);
        group.Add(page);
        group.SetTransform(new TransformMatrix(1f, 0f, 0f, 1f, OffsetX, OffsetY));
        ApplySize(page.GetSize());
        AddBorder(Layout, bounds, group);
        drawables.Add(group);
    }

    private void AddPageFill(System.Drawing.RectangleF bounds, ShapeGroup group) {
        DrawingShape background = DrawingShape.CreateRectangle(bounds);
        background.SetFill(new SolidFill(pageColor));
        group.Add(background);
    }

    private static void AddBorder(global::ZenbeMex.Saving.MultiPageLayout layout, System.Drawing.RectangleF bounds, ShapeGroup group) {
        if (layout.HasBorder()) {
            NodeWriter2 stroke = new NodeWriter2(layout.GetBorderColor(), layout.BorderWidth);
            DrawingShape border = DrawingShape.CreateRectangle(bounds, stroke);
            group.Add(border);
        }
    }

    internal bool UsesSeparatePages() {
        return !IsMultiPage() && !Layout.HasBorder();
    }

    protected bool IsMultiPage() {
        return isMultiPage;
    }

    protected virtual void ApplySize(System.Drawing.SizeF size) { }

    protected static BlockData GetFirstPage(System.Collections.Generic.IReadOnlyCollection<BlockData> pages) {
        ValidatePages(pages);
        System.Collections.Generic.IEnumerator<BlockData> enumerator = pages.GetEnumerator();
        enumerator.Reset();
        enumerator.MoveNext();
        return enumerator.Current;
    }

    private static void ValidatePages(System.Collections.Generic.IReadOnlyCollection<BlockData> pages) {
        if (pages == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076261690));
        }
        if (pages.Count == 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2076261645), StringTable2.Lookup(-2076261096));
        }
    }

    private void UpdateMaxSize(float width, float height) {
        if (width > MaxWidth) {
            MaxWidth = width;
        }
        if (height > MaxHeight) {
            MaxHeight = height;
        }
    }
}
