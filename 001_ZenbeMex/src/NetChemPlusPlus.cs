/// <summary>
/// Lays out a tree of markup elements into nested shape groups kept on a resolver's element and
/// style stacks, and also holds small reading, checking and saving types. ApplyNodeLayout picks a
/// helper by element name and recurses through LayoutBlock and LayoutChildren. In LayoutBlock and
/// LayoutUse each push is paired with a pop before return, so CurrentGroup is the group the step
/// opened. The view-box, position and use-size helpers extend the current group's transform, mostly
/// in prepend order. ObjectReaderBase parses one record from its pair data on each request and
/// guards stream and decoder creation with checks that throw CodecException2. The other types read
/// item tables from JSON, serialize a fixed binary record, walk drawables to set a detection flag,
/// and drive fixed HTML saving through an HtmlWriter.
/// </summary>
internal static class DocumentLayoutCalculator {
    /// <summary>
    /// Returns null before touching the resolver stacks when the element has no children or is
    /// masked out. Otherwise it returns the group opened by the first PushElement, which callers
    /// such as LayoutAnchor still use after it has been popped.
    /// </summary>
    internal static ShapeGroup LayoutBlock(FontResolver3 resolver, ElementNode5 element) {
        if (element.GetChildren3().Count == 0) {
            return null;
        }
        if (IsMaskedOut(resolver, element)) {
            return null;
        }
        // Clip, margins, position and transform below all write to CurrentGroup, so this push must
        // come first; the group it returns is the one they change.
        ShapeGroup group = resolver.PushElement(true);
        ApplyClip(element, resolver);
        ApplyRootMargins(resolver, element);
        // From here until PopStyle the resolver holds this element's style, so the steps in
        // between read it.
        resolver.PushStyle(element);
        // Body nodes take their x/y offset and other nodes their parsed transform; only one of the
        // two is applied to the outer group.
        if (element.IsBodyNode()) {
            ApplyPosition(element, resolver);
        } else {
            ApplyTransform(element, resolver);
        }
        // For a body node with a format and no named owner, a second inner group carries the
        // view-box transform and clip, so they sit inside the outer group's translate. The same
        // condition at the pop keeps pushes and pops balanced.
        if (element.IsBodyNode() && !element.IsInNamedOwner() && element.HasFormat()) {
            resolver.PushElement(true);
            ApplyViewBox(element, resolver);
        }
        // Children are laid out only for plain-format elements; otherwise the groups are still
        // pushed and popped and an empty group is returned.
        if (element.IsPlainFormat()) {
            LayoutChildren(resolver, element);
        }
        if (element.IsBodyNode() && !element.IsInNamedOwner() && element.HasFormat()) {
            resolver.PopElement();
        }
        // Pops run in reverse order of the pushes: style first, then the outer group.
        resolver.PopStyle(element);
        resolver.PopElement();
        return group;
    }
    /// <summary>
    /// Picks a fill-source factory by element name: one name goes to TableLayoutFactory, two others
    /// to ShapeLayoutFactory with the given bounds, and any other name returns null, which callers
    /// must handle.
    /// </summary>
    internal static FillSource2 CreateNodeLayout(FontResolver3 resolver, ElementNode5 element, System.Drawing.RectangleF bounds) {
        FillSource2 layout = null;
        string name = element.GetName();
        if (name == StringTable2.Lookup(-2076717731)) {
            layout = TableLayoutFactory.CreateLayout(resolver, element);
        } else if (name == StringTable2.Lookup(-2076717600) || name == StringTable2.Lookup(-2076717972)) {
            layout = ShapeLayoutFactory.CreateLayout(resolver, element, bounds);
        }
        return layout;
    }
    /// <summary>
    /// Handles one element. Non-plain elements are skipped, a set of names is ignored, and each
    /// other known name goes to its layout helper. An unknown name raises an UnexpectedContent
    /// warning instead of throwing, so layout of the rest goes on.
    /// </summary>
    internal static void ApplyNodeLayout(FontResolver3 resolver, ElementNode5 element) {
        if (!element.IsPlainFormat()) {
            return;
        }
        string name = element.GetName();
        // Several of these names are handled elsewhere: three by CreateNodeLayout, and one by
        // LayoutUse, which lays it out as a block when it is referenced. Met directly in the tree,
        // these elements produce nothing.
        if (name == StringTable2.Lookup(-2077086873) || name == StringTable2.Lookup(-2076323651) || name == StringTable2.Lookup(-2076720992) || name == StringTable2.Lookup(-2076405732) || name == StringTable2.Lookup(-2076717731) || name == StringTable2.Lookup(-2076717527) || name == StringTable2.Lookup(-2076717600) || name == StringTable2.Lookup(-2076717972)) {
            return;
        }
        // Literal "g" and one other name are laid out as blocks with their own group, clip, style
        // and transform.
        if (name == "g" || name == StringTable2.Lookup(-2076875196)) {
            LayoutBlock(resolver, element);
            return;
        }
        if (name == "a") {
            LayoutAnchor(resolver, element);
            return;
        }
        // These names are filled as shapes into the current group without opening a new group.
        if (name == StringTable2.Lookup(-2076799154) || name == StringTable2.Lookup(-2076937315) || name == StringTable2.Lookup(-2076717074) || name == StringTable2.Lookup(-2076795550) || name == StringTable2.Lookup(-2076904243) || name == StringTable2.Lookup(-2076301654) || name == StringTable2.Lookup(-2076308451)) {
            SectionLayoutFactory.ApplyFillToShape(resolver, element);
            return;
        }
        // This element only registers style with the resolver and draws nothing.
        if (name == StringTable2.Lookup(-2076721033)) {
            resolver.RegisterStyle(element);
            return;
        }
        if (name == StringTable2.Lookup(-2076717642)) {
            LayoutUse(resolver, element);
            return;
        }
        if (name == StringTable2.Lookup(-2076718242)) {
            TextLayoutFactory.Layout(resolver, element);
            return;
        }
        // Only the first child that has none of the three attributes is laid out, and the method
        // returns right after it; if every child has one of them, nothing is drawn.
        if (name == StringTable2.Lookup(-2076665278)) {
            foreach (ElementNode5 child in element.GetChildren3()) {
                if (!child.HasAttribute(StringTable2.Lookup(-2076233672)) && !child.HasAttribute(StringTable2.Lookup(-2076233240)) && !child.HasAttribute(StringTable2.Lookup(-2076232887))) {
                    ApplyNodeLayout(resolver, child);
                    return;
                }
            }
            return;
        }
        resolver.RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable2.Lookup(-2076665335), element.GetName()));
    }
    /// <summary>
    /// True only when the attribute holds a valid id that FindElement resolves and either
    /// GetFallbackTypeface gives no path for it or the element also has a valid value for the clip
    /// attribute ApplyClip reads. Each missing piece returns false, and the block is then laid out
    /// normally.
    /// </summary>
    private static bool IsMaskedOut(FontResolver3 resolver, ElementNode5 element) {
        if (!element.HasAttribute(StringTable2.Lookup(-2076405732))) {
            return false;
        }
        string id = element.GetAttributeEntry(StringTable2.Lookup(-2076405732)).GetValue();
        if (!StringHelper.IsValid(id)) {
            return false;
        }
        if (resolver.FindElement(id) == null) {
            return false;
        }
        if (resolver.GetFallbackTypeface(id) == null) {
            return true;
        }
        return StringHelper.IsValid(element.GetAttributes().Get(StringTable2.Lookup(-2076717093)));
    }
    /// <summary>
    /// Maps the element's format rectangle onto its width and height by extending the current
    /// group's transform, or a new identity matrix when the group has none. The result is stored
    /// only when it is not the identity.
    /// </summary>
    private static void ApplyViewBox(ElementNode5 element, FontResolver3 resolver) {
        if (element.GetFormat() == null) {
            return;
        }
        PageSize viewBox = element.GetFormat();
        // An existing matrix is edited in place, so earlier steps stay in it; the prepended
        // view-box steps act on points before them.
        TransformMatrix transform = resolver.CurrentGroup().GetTransform() != null ? resolver.CurrentGroup().GetTransform() : new TransformMatrix();
        double width = element.GetSpaceAfter();
        double height = element.GetLineSpacing();
        // A root body outside any body owner with neither size set falls back to the current
        // style's sizes.
        if (!element.IsInBodyOwner() && element.IsRootBody() && MathUtil.IsUnset(width) && MathUtil.IsUnset(height)) {
            width = resolver.GetCurrentStyle().GetSpaceAfter();
            height = resolver.GetCurrentStyle().GetLineSpacing();
        }
        // With no size at all, the element takes the format's size and no scaling is needed; for
        // example, a 100x50 format sets width 100 and height 50 on the element.
        if (MathUtil.IsUnset(width) && MathUtil.IsUnset(height)) {
            element.SetSpaceAfter(viewBox.GetWidth());
            element.SetLineSpacing(viewBox.GetHeight());
        } else if (!MathUtil.IsZero(viewBox.GetWidth()) && !MathUtil.IsZero(viewBox.GetHeight())) {
            if (!MathUtil.AreClose(viewBox.GetWidth(), width) || !MathUtil.AreClose(viewBox.GetHeight(), height)) {
                ApplyPreserveAspectRatio(element, width, height, resolver, transform);
            }
        }
        // Prepending the negative format origin moves the format's top-left corner to the origin
        // before any scale; a format starting at (10,20) shifts content by (-10,-20).
        transform.Translate(-viewBox.GetLeft(), -viewBox.GetTop(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        if (!transform.IsIdentity()) {
            resolver.CurrentGroup().SetTransform(transform);
        }
    }
    /// <summary>
    /// Parses a one- or two-token attribute into an alignment name and a slice flag. It then
    /// prepends a scale, appends an alignment translate, and sets the current group's clip to the
    /// visible part of the format.
    /// </summary>
    private static void ApplyPreserveAspectRatio(ElementNode5 element, double width, double height, FontResolver3 resolver, TransformMatrix transform) {
        // Default used when the attribute is missing, has the wrong token count or names an
        // unknown value; below it falls into the centring case on both axes.
        string align = StringTable2.Lookup(-2076665219);
        bool slice = false;
        string value = element.GetAttribute(StringTable2.Lookup(-2076233411));
        if (value != null) {
            string[] parts = CharMap.SplitTokens(value);
            // Zero tokens, or three or more, leave both defaults in place.
            if (parts.Length != 0 && parts.Length < 3) {
                string candidate = parts[0];
                if (candidate == StringTable2.Lookup(-2076936680) || candidate == StringTable2.Lookup(-2076665234) || candidate == StringTable2.Lookup(-2076665185) || candidate == StringTable2.Lookup(-2076665208) || candidate == StringTable2.Lookup(-2076665159) || candidate == StringTable2.Lookup(-2076665219) || candidate == StringTable2.Lookup(-2076665174) || candidate == StringTable2.Lookup(-2076665125) || candidate == StringTable2.Lookup(-2076665132) || candidate == StringTable2.Lookup(-2076665147)) {
                    align = candidate;
                }
                if (parts.Length > 1) {
                    slice = parts[1] == StringTable2.Lookup(-2076665098);
                }
            }
        }
        PageSize viewBox = element.GetFormat();
        // The uniform scale takes the larger ratio when slicing and the smaller otherwise. For
        // example, a 200x100 size with a 100x100 format gives ratios 2 and 1, so 2 with slice and
        // 1 without.
        double uniformScale = slice ? System.Math.Max(width / viewBox.GetWidth(), height / viewBox.GetHeight()) : System.Math.Min(width / viewBox.GetWidth(), height / viewBox.GetHeight());
        // One alignment name, the first in the accepted list above, drops the uniform scale and
        // stretches each axis by its own ratio.
        double scaleX = align == StringTable2.Lookup(-2076936680) ? width / viewBox.GetWidth() : uniformScale;
        double scaleY = align == StringTable2.Lookup(-2076936680) ? height / viewBox.GetHeight() : uniformScale;
        transform.Scale((float)scaleX, (float)scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        double offsetX = 0d;
        double offsetY = 0d;
        // Three names centre horizontally and three align to the right edge; all others leave
        // offsetX at 0. Continuing the example with scale 1 and centring: offsetX = 200/2 -
        // 100*1/2 = 50.
        if (align == StringTable2.Lookup(-2076665159) || align == StringTable2.Lookup(-2076665219) || align == StringTable2.Lookup(-2076665174)) {
            offsetX = width / 2d - viewBox.GetWidth() * scaleX / 2d;
        } else if (align == StringTable2.Lookup(-2076665125) || align == StringTable2.Lookup(-2076665132) || align == StringTable2.Lookup(-2076665147)) {
            offsetX = width - viewBox.GetWidth() * scaleX;
        }
        // The vertical offset uses the same scheme with a different grouping of the names.
        if (align == StringTable2.Lookup(-2076665185) || align == StringTable2.Lookup(-2076665219) || align == StringTable2.Lookup(-2076665132)) {
            offsetY = height / 2d - viewBox.GetHeight() * scaleY / 2d;
        } else if (align == StringTable2.Lookup(-2076665208) || align == StringTable2.Lookup(-2076665174) || align == StringTable2.Lookup(-2076665147)) {
            offsetY = height - viewBox.GetHeight() * scaleY;
        }
        // Appended, so the alignment offset acts after the scale, in output units rather than
        // format units.
        transform.Translate((float)offsetX, (float)offsetY, System.Drawing.Drawing2D.MatrixOrder.Append);
        // The clip is expressed in format units: size divided by scale, and offset divided by
        // scale minus the format origin, negated for the position. In the example the clip is 200
        // wide with clipLeft 50, so it starts at x = -50.
        float clipWidth = (float)(width / scaleX);
        float clipHeight = (float)(height / scaleY);
        float clipLeft = (float)(offsetX / scaleX) - viewBox.GetLeft();
        float clipTop = (float)(offsetY / scaleY) - viewBox.GetTop();
        resolver.CurrentGroup().SetClip(PathData.FromRectangle(new System.Drawing.RectangleF(-clipLeft, -clipTop, clipWidth, clipHeight)));
    }
    /// <summary>
    /// Sets the current group's clip from one attribute through GetTypeface, then from the
    /// attribute IsMaskedOut checks through GetFallbackTypeface. When both resolve, the second
    /// SetClip call is the later one.
    /// </summary>
    private static void ApplyClip(ElementNode5 element, FontResolver3 resolver) {
        string clipId = element.GetAttributes().Get(StringTable2.Lookup(-2076717093));
        if (StringHelper.IsValid(clipId)) {
            resolver.CurrentGroup().SetClip(resolver.GetTypeface(clipId));
        }
        if (element.HasAttribute(StringTable2.Lookup(-2076405732))) {
            string maskId = element.GetAttributeEntry(StringTable2.Lookup(-2076405732)).GetValue();
            if (StringHelper.IsValid(maskId)) {
                PathData mask = resolver.GetFallbackTypeface(maskId);
                if (mask != null) {
                    resolver.CurrentGroup().SetClip(mask);
                }
            }
        }
    }
    /// <summary>
    /// Both attributes are read before layout. The block is laid out first, and a hyperlink over
    /// the group's bounds is attached only when a group came back and at least one of the two
    /// attributes exists.
    /// </summary>
    private static void LayoutAnchor(FontResolver3 resolver, ElementNode5 element) {
        string href = element.GetAttribute(StringTable2.Lookup(-2076936368));
        string target = element.GetAttribute(StringTable2.Lookup(-2076934990));
        ShapeGroup group = LayoutBlock(resolver, element);
        if (group == null) {
            return;
        }
        if (href == null && target == null) {
            return;
        }
        // Bounds are taken from the finished group, so they include all the child layout done
        // inside LayoutBlock.
        BoundsCalculator calculator = new BoundsCalculator();
        System.Drawing.RectangleF bounds = calculator.GetBounds(group);
        group.SetDisplayInfo(new HyperlinkData(bounds, href, target, null));
    }
    /// <summary>
    /// Each element child goes back through ApplyNodeLayout, so layout recurses through nested
    /// blocks.
    /// </summary>
    private static void LayoutChildren(FontResolver3 resolver, ElementNode5 element) {
        foreach (ElementNode5 child in element.GetElementChildren()) {
            ApplyNodeLayout(resolver, child);
        }
    }
    /// <summary>
    /// Opens a group, applies this element's transform and then its x/y position, resolves the
    /// referenced element, and lays the result out inside the group with its style pushed.
    /// </summary>
    private static void LayoutUse(FontResolver3 resolver, ElementNode5 element) {
        resolver.PushElement(true);
        // Transform must come before position: SetTransform replaces the group's matrix, while
        // ApplyPosition prepends onto the matrix already there, so swapping them would lose the
        // translate.
        ApplyTransform(element, resolver);
        ApplyPosition(element, resolver);
        // Resolving also prepends view-box and size steps to this same group transform.
        ElementNode5 target = ResolveUseTarget(element, resolver);
        if (target != null) {
            resolver.PushStyle(target);
            // Elements with this name go through LayoutBlock here, even though ApplyNodeLayout
            // ignores that name when it meets it in the tree.
            if (target.GetName() == StringTable2.Lookup(-2077086873)) {
                LayoutBlock(resolver, target);
            } else {
                ApplyNodeLayout(resolver, target);
            }
            resolver.PopStyle(target);
        }
        resolver.PopElement();
    }
    /// <summary>
    /// Reads x and y with default 0 and prepends a translate only when either is non-zero, creating
    /// the matrix on demand; x=5, y=0 prepends Translate(5,0).
    /// </summary>
    private static void ApplyPosition(ElementNode5 element, FontResolver3 resolver) {
        float x = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076896511), 0f);
        float y = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076887426), 0f);
        if (!MathUtil.IsZero(x) || !MathUtil.IsZero(y)) {
            EnsureTransform(resolver);
            resolver.CurrentGroup().GetTransform().Translate(x, y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
    }
    /// <summary>
    /// Replaces the current group's transform with the parsed one unless it is missing or identity,
    /// so any matrix already on the group is dropped.
    /// </summary>
    private static void ApplyTransform(ElementNode5 element, FontResolver3 resolver) {
        TransformMatrix transform = CssValueParser.ReadTransformDefault(resolver, element, null);
        if (transform != null && !transform.IsIdentity()) {
            resolver.CurrentGroup().SetTransform(transform);
        }
    }
    /// <summary>
    /// Returns null when the reference is empty or does not resolve. Otherwise it applies the
    /// referenced element's view box, plus size scaling for block elements, to the current group
    /// before cloning, then adds this element's attributes as style on the clone.
    /// </summary>
    private static ElementNode5 ResolveUseTarget(ElementNode5 element, FontResolver3 resolver) {
        string href = element.GetAttribute(StringTable2.Lookup(-2076936368));
        if (!StringHelper.IsValid(href)) {
            return null;
        }
        ElementNode5 referenced = resolver.FindElement(href);
        if (referenced == null) {
            return null;
        }
        // ApplyViewBox may write the format size into the referenced element's own unset width and
        // height, and ApplyUseSize below then reads those values.
        ApplyViewBox(referenced, resolver);
        if (referenced.IsBlockElement()) {
            ApplyUseSize(element, referenced, resolver);
        }
        ElementNode5 clone = referenced.Clone(element);
        resolver.AddNodeStyle(element.GetAttributes(), clone);
        return clone;
    }
    /// <summary>
    /// Picks by which of the use element's two sizes are zero: both zero scale to the parent style,
    /// one zero fits along the other axis, and neither zero scales to the exact size.
    /// </summary>
    private static void ApplyUseSize(ElementNode5 element, ElementNode5 target, FontResolver3 resolver) {
        float height = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076904322), 0f);
        float width = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076904362), 0f);
        if (MathUtil.IsZero(height) && MathUtil.IsZero(width)) {
            ScaleToParent(target, resolver, height, width);
            return;
        }
        if (MathUtil.IsZero(height)) {
            FitHorizontally(target, resolver, width);
            return;
        }
        if (MathUtil.IsZero(width)) {
            FitVertically(target, resolver, height);
            return;
        }
        ScaleToSize(target, resolver, width, height);
    }
    /// <summary>
    /// Scales each axis by requested size over the target's size, only when both target sizes are
    /// set; 200x100 requested on a 100x100 target prepends Scale(2,1).
    /// </summary>
    private static void ScaleToSize(ElementNode5 target, FontResolver3 resolver, float width, float height) {
        if (!MathUtil.IsUnset(target.GetLineSpacing()) && !MathUtil.IsUnset(target.GetSpaceAfter())) {
            EnsureTransform(resolver);
            resolver.CurrentGroup().GetTransform().Scale((float)(width / target.GetSpaceAfter()), (float)(height / target.GetLineSpacing()), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
    }
    /// <summary>
    /// Prepends a translate that centres the requested height within the current style's line
    /// spacing, then a single-factor scale of height over the target's height when that is set. A
    /// style height of 300 and a request of 100 give an offset of 100.
    /// </summary>
    private static void FitVertically(ElementNode5 target, FontResolver3 resolver, float height) {
        float offset = (float)resolver.GetCurrentStyle().GetLineSpacing() / 2f - height / 2f;
        EnsureTransform(resolver);
        resolver.CurrentGroup().GetTransform().Translate(0f, offset, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        if (!MathUtil.IsUnset(target.GetLineSpacing())) {
            resolver.CurrentGroup().GetTransform().Scale((float)(height / target.GetLineSpacing()), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
    }
    /// <summary>
    /// Mirrors FitVertically on the x axis, using the style's space-after as the available width
    /// and the target's space-after for the scale.
    /// </summary>
    private static void FitHorizontally(ElementNode5 target, FontResolver3 resolver, float width) {
        float offset = (float)resolver.GetCurrentStyle().GetSpaceAfter() / 2f - width / 2f;
        EnsureTransform(resolver);
        resolver.CurrentGroup().GetTransform().Translate(offset, 0f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        if (!MathUtil.IsUnset(target.GetSpaceAfter())) {
            resolver.CurrentGroup().GetTransform().Scale((float)(width / target.GetSpaceAfter()), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
    }
    /// <summary>
    /// Both passed sizes arrive as zero, so only a root body or an element with the name LayoutUse
    /// special-cases gets the style's sizes; any other target returns unchanged. The width ratio is
    /// used when the target has a width, and the height ratio only as a fallback. A style width of
    /// 400 over a target width of 200 prepends Scale(2).
    /// </summary>
    private static void ScaleToParent(ElementNode5 target, FontResolver3 resolver, float height, float width) {
        if (target.IsRootBody() || target.GetName() == StringTable2.Lookup(-2077086873)) {
            height = (float)resolver.GetCurrentStyle().GetLineSpacing();
            width = (float)resolver.GetCurrentStyle().GetSpaceAfter();
        }
        if (MathUtil.IsZero(height) && MathUtil.IsZero(width)) {
            return;
        }
        if (!MathUtil.IsUnset(target.GetSpaceAfter())) {
            EnsureTransform(resolver);
            resolver.CurrentGroup().GetTransform().Scale((float)(width / target.GetSpaceAfter()), System.Drawing.Drawing2D.MatrixOrder.Prepend);
            return;
        }
        if (!MathUtil.IsUnset(target.GetLineSpacing())) {
            EnsureTransform(resolver);
            resolver.CurrentGroup().GetTransform().Scale((float)(height / target.GetLineSpacing()), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
    }
    /// <summary>
    /// Creates an identity matrix only when the group has none, so the Translate and Scale calls on
    /// GetTransform that follow never meet null.
    /// </summary>
    private static void EnsureTransform(FontResolver3 resolver) {
        if (resolver.CurrentGroup().GetTransform() == null) {
            resolver.CurrentGroup().SetTransform(new TransformMatrix());
        }
    }
    /// <summary>
    /// Margins are applied only to root body elements.
    /// </summary>
    private static void ApplyRootMargins(FontResolver3 resolver, ElementNode5 element) {
        if (!element.IsRootBody()) {
            return;
        }
        CssValueParser.ApplyMargins(resolver, element);
    }
}
internal sealed class DefaultSaveSettings : OptionsBase {
    public DefaultSaveSettings() : base(RandomSource4.Create()) {
    }
}
/// <summary>
/// Holds two arrays filled from a keyed JSON stream; either stays null when its key never appears.
/// </summary>
internal sealed class ItemTableReader {
    private ShapeItem2[] shapeItems;
    private RecordHeader4[] tableItems;
    public ItemTableReader() {
    }
    internal static ItemTableReader ReadFrom(JsonReader reader) {
        ItemTableReader table = new ItemTableReader();
        // Reads keys until ReadString returns null. An unknown key is pushed back with Rewind and
        // ends the table, so the caller can read that key next; a repeated key replaces the
        // earlier array.
        for (string key = reader.ReadString(); key != null; key = reader.ReadString()) {
            if (key == StringTable2.Lookup(-2076743025)) {
                System.Collections.Generic.List<ShapeItem2> items = new System.Collections.Generic.List<ShapeItem2>();
                // Each list is read until Read returns an item whose IsEmpty is true; that end
                // marker is not stored.
                for (ShapeItem2 item = ShapeItem2.Read(reader); !item.IsEmpty(); item = ShapeItem2.Read(reader)) {
                    items.Add(item);
                }
                table.SetShapeItems(items.ToArray());
            } else if (key == StringTable2.Lookup(-2076742989)) {
                System.Collections.Generic.List<RecordHeader4> headers = new System.Collections.Generic.List<RecordHeader4>();
                for (RecordHeader4 header = RecordHeader4.Read(reader); !header.IsEmpty(); header = RecordHeader4.Read(reader)) {
                    headers.Add(header);
                }
                table.SetTableItems(headers.ToArray());
            } else {
                reader.Rewind();
                return table;
            }
        }
        return table;
    }
    internal ShapeItem2[] GetShapeItems() {
        return shapeItems;
    }
    private void SetShapeItems(ShapeItem2[] items) {
        shapeItems = items;
    }
    internal RecordHeader4[] GetTableItems() {
        return tableItems;
    }
    internal void SetTableItems(RecordHeader4[] items) {
        tableItems = items;
    }
}
/// <summary>
/// Fixed layout of five Int32 values with an Int16 flag between Version and Offset, 22 bytes in
/// all; the reader constructor and WriteTo must keep the same field order.
/// </summary>
internal sealed class BinaryRecord4 : IBinarySerializable {
    internal int Id;
    internal int Version;
    internal bool IsPacked;
    internal int Offset;
    internal int Length;
    internal int Flags;
    internal static bool IsLoaded;
    internal BinaryRecord4() {
    }
    internal BinaryRecord4(System.IO.BinaryReader reader) {
        Id = reader.ReadInt32();
        Version = reader.ReadInt32();
        // Any non-zero short reads as true, and writing stores 1 or 0.
        IsPacked = reader.ReadInt16() != 0;
        Offset = reader.ReadInt32();
        Length = reader.ReadInt32();
        Flags = reader.ReadInt32();
    }
    void IBinarySerializable.WriteTo(System.IO.BinaryWriter writer) {
        writer.Write(Id);
        writer.Write(Version);
        writer.Write((short)(IsPacked ? 1 : 0));
        writer.Write(Offset);
        writer.Write(Length);
        writer.Write(Flags);
    }
}
/// <summary>
/// The fields are hidden from the debugger's variable view; ToString gives the readable form.
/// </summary>
[System.CLSCompliant(false)]
internal struct NativeHandleInfo {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.IntPtr Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal CodeSet Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.IntPtr Start;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.IntPtr End;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal uint Size;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Position Owner;
    /// <summary>
    /// Handle and pointer values are shown through ToInt64, so 64-bit addresses do not overflow.
    /// </summary>
    public override string ToString() {
        // Arguments in order: Kind as its integer value and as its name, then Handle, Start, End,
        // and Owner; Size is not passed.
        return string.Format(StringTable2.Lookup(-2077888683), new object[]{(int)Kind, Kind.ToString(), Handle.ToInt64(), Start.ToInt64(), End.ToInt64(), Owner});
    }
}
/// <summary>
/// A visitor that sets one flag when a visited fill, stroke, image stream or two-color shape meets
/// its test. Once the flag is true, every visit returns at once, so the first hit stays.
/// </summary>
internal sealed class ProtectionChecker : INodeVisitor2 {
    private bool detected;
    private ProtectionChecker() {
        SetDetected(false);
    }
    /// <summary>
    /// Each call uses a new checker, so the result reflects only this drawable's traversal.
    /// </summary>
    public static bool Detect(Drawable drawable) {
        ProtectionChecker checker = new ProtectionChecker();
        drawable.Accept(checker);
        return checker.IsDetected();
    }
    public override void VisitField(DrawingShape shape) {
        if (IsDetected()) {
            return;
        }
        // Fill is tested first; the stroke brush is checked only when the fill did not set the
        // flag.
        if (shape.GetFill() != null) {
            SetDetected(ColorResolver.HasColor(shape.GetFill()));
            if (IsDetected()) {
                return;
            }
        }
        if (shape.GetStroke() != null && shape.GetStroke().GetBrush() != null) {
            SetDetected(ColorResolver.HasColor(shape.GetStroke().GetBrush()));
        }
    }
    public override void VisitText(Border3 border) {
        if (IsDetected()) {
            return;
        }
        SetDetected(ImageCodecHelper.ClassifyExecutable(border.GetImageStream()));
    }
    public override void VisitShape(ShapeNode2 shape) {
        if (IsDetected()) {
            return;
        }
        // Sets the flag when either end color is not nearly gray; both must be near gray to pass.
        if (!ColorMath.IsNearlyGray(shape.GetStartColor()) || !ColorMath.IsNearlyGray(shape.GetEndColor())) {
            SetDetected(true);
        }
    }
    private bool IsDetected() {
        return detected;
    }
    private void SetDetected(bool value) {
        detected = value;
    }
}
/// <summary>
/// Clone copies state into a new instance through the base CopyTo, and Write emits only GetValue().
/// </summary>
internal sealed class CloneableNode2 : ArrowOptions {
    public CloneableNode2() {
    }
    public override void Write(NodeWriter2 writer) {
        writer.GetOutput().WriteValue(GetValue());
    }
    public override ArrowOptions Clone() {
        CloneableNode2 clone = new CloneableNode2();
        CopyTo(clone);
        return clone;
    }
}
/// <summary>
/// Wraps a byte source and a pair record. Each As*Record call parses the record again through
/// ReadRecord and casts it, so a wrong type becomes CodecException2 code 46 and a parse failure
/// code 43.
/// </summary>
internal class ObjectReaderBase : IRecordLookup {
    protected readonly ByteSource3 Source;
    protected readonly PairRecord Data;
    /// <summary>
    /// Set as side effects of Select (field and shape records) and Get(int) (story record).
    /// </summary>
    protected FieldRecord FieldRecord;
    protected ScopedIdentity ShapeRecord;
    protected PictureRecord PictureRecord;
    protected BlockCipher TableRecord;
    protected KeyParameters2 StoryRecord;
    /// <summary>
    /// Builds the pair record from the raw bytes, then uses the main constructor.
    /// </summary>
    public ObjectReaderBase(ByteSource3 source, byte[] data) : this(source, PairRecord.From(data)) {
    }
    public ObjectReaderBase(ByteSource3 source, PairRecord data) {
        Source = source;
        Data = data;
    }
    public virtual PairRecord GetData() {
        return Data;
    }
    /// <summary>
    /// Only kind 3 is accepted, after the level-32 check, and it stores the story record; any other
    /// kind throws code 80.
    /// </summary>
    public virtual IByteTransform2 Get(int kind) {
        Require(32);
        if (kind == 3) {
            StoryRecord = AsStoryRecord();
            return new CipherAdapter2(Source, StoryRecord);
        }
        throw new CodecException2(80);
    }
    /// <summary>
    /// Kinds 7 and 8 skip the level-128 check here and are served through Has(int), which applies
    /// that check itself. Other kinds need level 128 and the matching record type, and some add the
    /// version, extended or feature check.
    /// </summary>
    public virtual IImageDecoder Get(short kind) {
        if (kind == 7 || kind == 8) {
            int code = LanguageCodes.MakeCode(8, kind);
            IStreamSource3 stream = Has(code);
            return new RecordObject(code, stream);
        }
        Require(128);
        switch (kind) {
        case 1:
            RequireVersion();
            return new FieldObject(Source, AsStoryRecord());
        case 2:
            return new FormWriter(Source, AsTextRecord());
        case 3:
            return new StructureHandler(Source, AsShapeRecord());
        case 4:
        case 5:
        case 6:
            RequireExtended();
            int extendedCode = LanguageCodes.MakeCode(8, kind);
            return new StoryObject(Source, AsStoryRecord(), extendedCode);
        case 9:
        case 10:
        case 11:
            RequireFeature(kind);
            int featureCode = LanguageCodes.MakeCode(8, kind);
            return new StoryObject(Source, AsStoryRecord(), featureCode);
        default:
            throw new CodecException2(80);
        }
    }
    /// <summary>
    /// Each accepted code builds a transform over a source stream or a fresh object, starts it with
    /// Write(false, record) for the record type that code needs, and wraps it in ByteStreamWrapper.
    /// Wrong record types surface as code 46 from the As* casts and unknown codes as 80.
    /// </summary>
    public virtual IStreamSource3 Has(int kind) {
        Require(128);
        switch (kind) {
        case 515:
        case 1027:
        case 1283:
        case 1539:
        case 2074:
        case 2075:
        case 2076: {
            int slot = LanguageCodes.GetSlot(kind);
            IByteStream stream = Source.OpenStream(slot);
            CryptoTransform transform = new CryptoTransform(new ParagraphFactory(), stream);
            ((IStreamBuffer)transform).Write(false, AsShapeRecord());
            return new ByteStreamWrapper(transform);
        }
        case 2055: {
            StyleObject style = new StyleObject();
            style.Write(false, AsPictureRecord());
            return new ByteStreamWrapper(style);
        }
        case 2056: {
            StreamTransformer transformer = new StreamTransformer(ArrayHelper.Default);
            transformer.Write(false, AsTableRecord());
            return new ByteStreamWrapper(transformer);
        }
        case 513:
        case 1025:
        case 1281:
        case 1537: {
            RequireVersion();
            int slot = LanguageCodes.GetSlot(kind);
            BlockCipherTransform2 cipher = new BlockCipherTransform2(Source.OpenStream(slot), ByteLengthHelper.GetLength(slot));
            cipher.Write(false, AsStoryRecord());
            return new ByteStreamWrapper(cipher);
        }
        case 2057:
        case 2058:
        case 2059: {
            RequireFeature(LanguageCodes.LowByte(kind));
            int slot = LanguageCodes.GetSlot(kind);
            IByteStream stream = Source.OpenStream(slot);
            // The encoding is given the stream's current position when it is opened.
            OaepEncoding encoding = new OaepEncoding(new TableFactory(), stream, stream.GetPosition());
            encoding.Write(false, AsStoryRecord());
            return new ByteStreamWrapper(encoding);
        }
        case 2052:
        case 2053:
        case 2054: {
            RequireExtended();
            int slot = LanguageCodes.GetSlot(kind);
            IByteStream stream = Source.OpenStream(slot);
            OaepEncoding encoding = new OaepEncoding(new TableFactory(), stream, stream.GetPosition());
            encoding.Write(false, AsStoryRecord());
            return new ByteStreamWrapper(encoding);
        }
        case 2308:
        case 2309:
        case 2310: {
            // The code maps to a resource key that must be readable for the pair data's first
            // entry before the box record is used.
            ResourceKey2 key = FeatureChecker.GetKey(kind);
            RequireType(key);
            BoxRecord box = AsBoxRecord();
            return new ByteStreamWrapper(EntryFactory.Create(key, false, box, null));
        }
        default:
            throw new CodecException2(80);
        }
    }
    /// <summary>
    /// Returns the bytes stored in the pair data under a looked-up key.
    /// </summary>
    public virtual byte[] Get() {
        return Data.GetBytes(StringTable2.Lookup(-2077904491));
    }
    /// <summary>
    /// This member and the next three return null in this base class.
    /// </summary>
    public virtual byte[] Get(ResourceKey2 key) {
        return null;
    }
    public virtual BigNumber Has() {
        return null;
    }
    public virtual string Name() {
        return null;
    }
    public virtual NodeBase2 GetInfo() {
        return null;
    }
    /// <summary>
    /// Reports the record kind as 1, 2 or 3 by type. An unsupported record throws before the level
    /// check, and -1 is returned when level 128 is unreadable or no type matches.
    /// </summary>
    public virtual short Count() {
        CipherBase4 record = ReadRecord();
        if (record.IsUnsupported()) {
            throw new CodecException2(80);
        }
        if (!CanRead(128)) {
            return -1;
        }
        if (record is KeyParameters2) {
            return 1;
        }
        if (record is ValidatedBound) {
            return 2;
        }
        if (record is ScopedIdentity) {
            return 3;
        }
        return -1;
    }
    /// <summary>
    /// Casting through object makes a mismatch fail at run time with InvalidCastException, which is
    /// rethrown as code 46 with the original as inner exception; code 43 from ReadRecord passes
    /// through untouched.
    /// </summary>
    public virtual FieldRecord AsFieldRecord() {
        try {
            return (FieldRecord)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822411), e);
        }
    }
    public virtual ValidatedBound AsTextRecord() {
        try {
            return (ValidatedBound)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822371), e);
        }
    }
    public virtual ScopedIdentity AsShapeRecord() {
        try {
            return (ScopedIdentity)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822396), e);
        }
    }
    public virtual PictureRecord AsPictureRecord() {
        try {
            return (PictureRecord)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822356), e);
        }
    }
    public virtual BlockCipher AsTableRecord() {
        try {
            return (BlockCipher)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822321), e);
        }
    }
    public virtual BoxRecord AsBoxRecord() {
        try {
            return (BoxRecord)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822284), e);
        }
    }
    public virtual KeyParameters2 AsStoryRecord() {
        try {
            return (KeyParameters2)(object)ReadRecord();
        } catch (System.InvalidCastException e) {
            throw new CodecException2(46, StringTable2.Lookup(-2077822256), e);
        }
    }
    /// <summary>
    /// Has(short) and Name(short) differ only in the level passed to CheckFeatureAt: 128 versus 4.
    /// </summary>
    public virtual bool Has(short kind) {
        return CheckFeatureAt(kind, 128);
    }
    public virtual bool Name(short kind) {
        return CheckFeatureAt(kind, 4);
    }
    /// <summary>
    /// Requires level 8, stores the field or shape record and returns this same reader; other kinds
    /// throw code 80.
    /// </summary>
    public virtual IRecordLookup Select(int kind) {
        switch (kind) {
        case 1:
            Require(8);
            FieldRecord = AsFieldRecord();
            return this;
        case 2:
            Require(8);
            ShapeRecord = AsShapeRecord();
            return this;
        default:
            throw new CodecException2(80);
        }
    }
    /// <summary>
    /// Any exception from parsing, whatever its type, becomes code 43 with the original as inner
    /// exception.
    /// </summary>
    protected virtual CipherBase4 ReadRecord() {
        try {
            return RecordFactory2.Create(Data);
        } catch (System.Exception e) {
            throw new CodecException2(43, e);
        }
    }
    /// <summary>
    /// The base reader allows every level, so the level checks in Require, Count and CheckFeatureAt
    /// only take effect where this is overridden.
    /// </summary>
    protected virtual bool CanRead(int level) {
        return true;
    }
    protected virtual bool CanReadType(ResourceKey2 key) {
        return FeatureChecker.Supports(Data.GetFirst(), key);
    }
    protected virtual bool CheckVersion() {
        return EncryptionKeys.IsProtectedFormat(Data.GetFirst());
    }
    protected virtual bool CheckFeature(short kind) {
        CertificateChain chain = Data.GetFirst();
        return EncryptionKeys.MatchesEncryptionType(kind, chain);
    }
    protected virtual bool CheckExtended() {
        return EncryptionKeys.IsStrongEncryption(Data.GetFirst());
    }
    /// <summary>
    /// Returns false for an unreadable level before parsing; otherwise it parses once and matches
    /// the kind to the record type. Kinds 1, 4-6 and 9-11 also need CheckVersion, CheckExtended or
    /// CheckFeature; kind 5, for example, needs CheckExtended true and a KeyParameters2 record.
    /// </summary>
    protected virtual bool CheckFeatureAt(short kind, int level) {
        if (!CanRead(level)) {
            return false;
        }
        CipherBase4 record = ReadRecord();
        switch (kind) {
        case 1:
            return CheckVersion() && record is KeyParameters2;
        case 2:
            return record is ValidatedBound;
        case 3:
        case 26:
        case 27:
        case 28:
            return record is ScopedIdentity;
        case 4:
        case 5:
        case 6:
            return CheckExtended() && record is KeyParameters2;
        case 7:
            return record is PictureRecord;
        case 8:
            return record is BlockCipher;
        case 9:
        case 10:
        case 11:
            return CheckFeature(kind) && record is KeyParameters2;
        default:
            return false;
        }
    }
    /// <summary>
    /// Levels 8, 32 and 128 each have their own code-46 message, and any other failing level throws
    /// code 80; with the base CanRead nothing throws.
    /// </summary>
    public virtual void Require(int level) {
        if (!CanRead(level)) {
            switch (level) {
            case 8:
                throw new CodecException2(46, StringTable2.Lookup(-2077821682));
            case 32:
                throw new CodecException2(46, StringTable2.Lookup(-2077821606));
            case 128:
                throw new CodecException2(46, StringTable2.Lookup(-2077822209));
            default:
                throw new CodecException2(80);
            }
        }
    }
    protected virtual void RequireType(ResourceKey2 key) {
        if (!CanReadType(key)) {
            throw new CodecException2(46, StringTable2.Lookup(-2077821589));
        }
    }
    protected virtual void RequireVersion() {
        if (!CheckVersion()) {
            throw new CodecException2(46, StringTable2.Lookup(-2077821562));
        }
    }
    protected virtual void RequireFeature(short kind) {
        if (!CheckFeature(kind)) {
            throw new CodecException2(46, StringTable2.Lookup(-2077821483));
        }
    }
    protected virtual void RequireExtended() {
        if (!CheckExtended()) {
            throw new CodecException2(46, StringTable2.Lookup(-2077821926));
        }
    }
}
/// <summary>
/// Every callback is an empty virtual, so a subclass overrides only the node kinds it handles;
/// begin and end pairs bracket rows, paragraphs, cells and column groups.
/// </summary>
internal abstract class NodeVisitor {
    protected NodeVisitor() {
    }
    public virtual void ApplyToNode(RunFormatting formatting) {
    }
    public virtual void VisitShape(FloatingImage image) {
    }
    public virtual void VisitClip(ShapeClipNode clip) {
    }
    public virtual void VisitRow(Paragraph2 row) {
    }
    public virtual void EndRow(Paragraph2 row) {
    }
    public virtual void VisitParagraph(ParagraphBoundsGroup paragraph) {
    }
    public virtual void EndParagraph(ParagraphBoundsGroup paragraph) {
    }
    public virtual void VisitCell(RunSequence cell) {
    }
    public virtual void EndCell(RunSequence cell) {
    }
    public virtual void VisitItem(IVisitVsj item) {
    }
    public virtual void VisitInlineObject(TextAnchor anchor) {
    }
    public virtual void VisitColumnGroup(ColumnGroup group) {
    }
    public virtual void EndColumnGroup(ColumnGroup group) {
    }
}
/// <summary>
/// Initialize builds options and calls Begin on a new HtmlWriter, WriteDocument writes one page per
/// block, and Finish calls End. The writer is null until Initialize runs, so that call must come
/// first.
/// </summary>
internal sealed class HtmlFixedSaver : SaveOperation {
    private HtmlWriter writer;
    private readonly OutputStreamHolder renderer = new OutputStreamHolder();
    public HtmlFixedSaver() {
    }
    protected override void Initialize(SaveContext context, SaveArgs args) {
        // The cast requires the context's save options to be HtmlFixedSaveOptions; any other type
        // throws InvalidCastException.
        HtmlOptions options = ((ZenbeMex.Saving.HtmlFixedSaveOptions)context.saveOptions).ToHtmlOptions(context.SourceDocument);
        options.SetStartPage(args.GetStartPage());
        options.SetPageCount(args.GetPageCount());
        SaveOperation.ApplyFileName(options, context.GetFileName());
        writer = new HtmlWriter(context.outputStream, options);
        writer.Begin();
    }
    protected override void WriteDocument(BlockData block) {
        // Resources gathered in the renderer holder are handed to the writer before each page is
        // written.
        writer.SetResources(renderer != null ? renderer.GetResources() : null);
        writer.WritePage(block);
    }
    protected override ZenbeMex.Saving.SaveOutputParameters Finish() {
        writer.End();
        return new ZenbeMex.Saving.SaveOutputParameters(StringTable2.Lookup(-2076875072));
    }
    protected override DocumentRenderer2 CreateOutput(SaveContext context) {
        // Passes the same renderer holder field that WriteDocument reads resources from.
        return new DocumentRenderer2(renderer, true, false);
    }
}
