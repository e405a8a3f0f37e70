/*
 * Turns a parsed element tree into one drawing group, cut to the bounds of what was drawn.
 * LoadFromFile and LoadFromBytes get a model from DocumentLoader, and BuildDocument then runs a
 * fixed chain of passes over the tree. The passes are: stylesheet collection, attribute
 * inheritance, linked-style loading, font-face handling and default filling. A layout walk follows
 * that sends each element to the shape renderer, the text layouter, or this class's own image,
 * symbol and reference methods. The passes edit the tree's attribute tables in place and share
 * lookup tables kept on this object and on the shape renderer. Layout grows one bounds rectangle
 * and one size, both passed by reference down the whole walk.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Globalization;

using System.Diagnostics;
/// <summary>
/// Per-document tables such as symbolsById, referencedAttributes, nodeTypeCache and pasteIndex are
/// never cleared by this class, so building several documents with one renderer carries their
/// entries over.
/// </summary>
internal sealed class SvgRenderer : RenderOptions4, IDisposable
{

    /// <summary>
    /// Symbols keyed by the value of their symbol-id attribute, filled in RenderSymbols and read by
    /// RenderPaste.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Hashtable symbolsById;
    /// <summary>
    /// Rules parsed from style element text in CollectStyleSheets; ApplyInheritedAttributes asks it
    /// for the rules of an element's class attribute.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StyleRuleMap styleRules;
    /// <summary>
    /// Handed to the text layouter at construction; this class does not read it itself.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DrawingState drawingState;
    /// <summary>
    /// Counter advanced once for each symbol lookup in RenderPaste that succeeds; the second lookup
    /// there stamps its value on the symbol node before advancing it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int pasteIndex;
    /// <summary>
    /// One evaluator instance, shared by the transform parser, the shape renderer and the text
    /// layouter, all of which receive it in the constructor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ExpressionEvaluator evaluator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TransformParser transformParser;
    /// <summary>
    /// Built with a back reference to this renderer; its definitions table and its style applier's
    /// bhqd table are the id lookups that layout and rendering use.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SvgRenderer2 shapeRenderer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextLayouter textLayouter;
    /// <summary>
    /// A ContentProvider by default, replaced by the second constructor. BuildContent is called on
    /// it to fetch linked styles and image bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DocumentContext context;
    /// <summary>
    /// Maps a target id, with its first character removed, to the live attribute table of the
    /// container element that referenced it; an element with that id later copies any attributes it
    /// lacks from that table.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Hashtable referencedAttributes;
    /// <summary>
    /// Used for the container's width or height only when neither the attribute nor the size
    /// gathered so far gives a positive value; SizeF.Empty means the drawn bounds are used instead.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SizeF fallbackSize;
    /// <summary>
    /// Holds ParsedNode objects built by TypeFactory, so ApplyDefaultAttributes does not create a
    /// new one for each element of a tag.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Hashtable nodeTypeCache;
    /// <summary>
    /// Copied from the model's footer at the start of BuildDocument; the font-face pass gets the
    /// model value directly.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string footer;
    /// <summary>
    /// A delimited list of attribute names that are pushed from parent to children. A name is
    /// checked by wrapping it in the same delimiter on both sides before the ContainsText search
    /// against this list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string InheritableAttributes = StringPool.Lookup(-188053838);
    /// <summary>
    /// Passed to both the text layouter and the font-face step, so both work on the same settings
    /// object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SettingsStore settings;

    /// <summary>
    /// The helpers are built in dependency order. The transform parser needs the evaluator, the
    /// shape renderer needs both, and the text layouter needs those plus the context, drawing state
    /// and settings, so these lines cannot be reordered.
    /// </summary>
    public SvgRenderer()
    {
        this.context = new ContentProvider();
        this.drawingState = new DrawingState();
        this.evaluator = new ExpressionEvaluator();
        this.transformParser = new TransformParser(this.evaluator);
        this.shapeRenderer = new SvgRenderer2(this, this.evaluator, this.transformParser);
        this.settings = new SettingsStore();
        this.textLayouter = new TextLayouter(this.shapeRenderer, this.evaluator, this.transformParser, this.context, this.drawingState, this.settings);
        this.symbolsById = new Hashtable();
        this.nodeTypeCache = new Hashtable();
        this.styleRules = new StyleRuleMap();
        this.referencedAttributes = new Hashtable();
        this.fallbackSize = SizeF.Empty;
    }
    /// <summary>
    /// Static and mutable, so a change here affects every renderer in the process.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static float DefaultFontSize = 10f;

    /// <summary>
    /// The default constructor runs first, so the text layouter already holds the ContentProvider
    /// built there; this line replaces only this class's own context field.
    /// </summary>
    public SvgRenderer(DocumentContext imgproc)
        : this()
    {
        this.context = imgproc;
    }
    public SizeF GetFallbackSize()
    {
        return this.fallbackSize;
    }
    /// <summary>
    /// Set this before BuildDocument to supply a size when the container gives none; the end of
    /// LayoutChildren reads it.
    /// </summary>
    public void SetFallbackSize(SizeF sz)
    {
        this.fallbackSize = sz;
    }
    /// <summary>
    /// Walks the whole tree depth first. For each style element it joins the text of all its
    /// children in key order and parses the result into styleRules, so a rule split over several
    /// text nodes is parsed as one string. The includeStyle flag is passed down the recursion
    /// unchanged.
    /// </summary>
    private void CollectStyleSheets(ElementNode6 layout, bool includeStyle)
    {
        if (layout.GetTag() == StringPool.Lookup(-187747897))
        {
            string css = string.Empty;
            foreach (object key in layout.GetChildren().Keys)
            {
                ElementNode6 textNode = (ElementNode6)layout.GetChildren()[key];
                css += textNode.GetText();
            }
            this.styleRules.ParseRules(css);
        }
        // Children of a style element are visited as well, so a style element nested inside
        // another is also collected.
        foreach (object key in layout.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)layout.GetChildren()[key];
            this.CollectStyleSheets(child, includeStyle);
        }
    }
    /// <summary>
    /// Looks for linked style sheets through the tree. It stops descending at style elements and at
    /// one other tag, and recurses through everything else.
    /// </summary>
    private void LoadExternalStyles(ElementNode6 layout)
    {
        if (layout.GetTag() == StringPool.Lookup(-187747897))
        {
            return;
        }
        // Descent ends at this tag whether or not the attribute checks below pass.
        if (layout.GetTag() == StringPool.Lookup(-187846268))
        {
            Hashtable attrs = layout.GetAttributes();
            // Content is fetched only when two attributes are present with the exact expected
            // values and the reference attribute is also present.
            if (attrs.ContainsKey((object)StringPool.Lookup(-187747941)) && (string)attrs[(object)StringPool.Lookup(-187747941)] == StringPool.Lookup(-187815442)
                && attrs.ContainsKey((object)StringPool.Lookup(-187848682)) && (string)attrs[(object)StringPool.Lookup(-187848682)] == StringPool.Lookup(-187848465)
                && attrs.ContainsKey((object)StringPool.Lookup(-187814886)))
            {
                // BuildContent is given this renderer as well as the key; its return value is not
                // used here.
                this.context.BuildContent(this, new ResourceKey3((string)attrs[(object)StringPool.Lookup(-187814886)]));
            }
            return;
        }
        foreach (object key in layout.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)layout.GetChildren()[key];
            // A null child entry is skipped instead of being recursed into.
            if (child != null)
            {
                this.LoadExternalStyles(child);
            }
        }
    }
    /// <summary>
    /// Top-down pass that edits attribute tables in place. It records container references, merges
    /// referenced attributes into the element with the matching id, and copies two size values to
    /// alternate keys on containers. It then adds a default to one tag, expands class rules, pushes
    /// inheritable attributes to the direct children and recurses. A parent pushes to its children
    /// before they are visited, so each child passes on what it received and values flow down the
    /// whole subtree. The tag that LayoutChildren hands to CollectDefinitions returns at once, so
    /// its subtree gets no inherited values.
    /// </summary>
    private void ApplyInheritedAttributes(ElementNode6 layout, ref SizeF szScore, bool overwrite)
    {
        if (layout.GetTag() == StringPool.Lookup(-187826481))
        {
            return;
        }
        string name = string.Empty;
        string value = string.Empty;
        Hashtable attrs = layout.GetAttributes();
        // Only containers record a reference. A value starting with the marker is stored under the
        // rest of the string, so a value "Xa" whose first character is the marker gives the key
        // "a". A later container pointing at the same id replaces the entry.
        if (attrs.ContainsKey((object)StringPool.Lookup(-187830173)))
        {
            string href = attrs[(object)StringPool.Lookup(-187830173)].ToString();
            if (this.IsContainerTag(layout.GetTag()))
            {
                if (href.StartsWith(StringPool.Lookup(-187750772)))
                {
                    href = href.Remove(0, 1);
                    this.referencedAttributes[(object)href] = (object)attrs;
                }
            }
        }
        // Because the walk is in tree order, an element with the id picks up the referencing
        // container's attributes only when that container was visited earlier.
        if (attrs.ContainsKey((object)StringPool.Lookup(-187707662)))
        {
            string id = attrs[(object)StringPool.Lookup(-187707662)].ToString();
            if (this.referencedAttributes.ContainsKey((object)id))
            {
                Hashtable source = (Hashtable)this.referencedAttributes[(object)id];
                // Only keys the element lacks are copied, so its own values win. The source is the
                // container's live table, which may already hold values pushed down from the
                // container's own parents.
                foreach (object key in source.Keys)
                {
                    string sourceValue = (string)source[key];
                    if (!attrs.ContainsKey((object)key.ToString()))
                    {
                        attrs[(object)key.ToString()] = (object)sourceValue;
                    }
                }
            }
        }
        // On containers, these two keys are copied to alternate keys and replace any value already
        // there. LayoutChildren does the same for inlined references but only when the alternate
        // key is absent.
        if (attrs.ContainsKey((object)StringPool.Lookup(-187870036)) && this.IsContainerTag(layout.GetTag()))
        {
            attrs[(object)StringPool.Lookup(-188049004)] = (object)attrs[(object)StringPool.Lookup(-187870036)].ToString();
        }
        if (attrs.ContainsKey((object)StringPool.Lookup(-187869850)) && this.IsContainerTag(layout.GetTag()))
        {
            attrs[(object)StringPool.Lookup(-188049297)] = (object)attrs[(object)StringPool.Lookup(-187869850)].ToString();
        }
        // For this one tag, a default is added under a second key only when the element has none
        // of three keys, the id key among them. Add is safe here because the second key was just
        // checked as absent.
        if (layout.GetTag() == StringPool.Lookup(-187815716) && !attrs.ContainsKey((object)StringPool.Lookup(-187707662)) && !attrs.ContainsKey((object)StringPool.Lookup(-187748302)) && !attrs.ContainsKey((object)StringPool.Lookup(-187826404)))
        {
            attrs.Add((object)StringPool.Lookup(-187748302), (object)StringPool.Lookup(-187870715));
        }
        if (attrs.ContainsKey((object)StringPool.Lookup(-187846160)))
        {
            // Class rules are split into declarations and each declaration into a name and a
            // value. A declaration that splits into fewer than two parts is skipped.
            foreach (string rule in GeometryUtil.SplitByAny(this.styleRules.GetRulesForClasses((string)attrs[(object)StringPool.Lookup(-187846160)]), new string[] { StringPool.Lookup(-187745842) }))
            {
                string[] parts = GeometryUtil.SplitByAny(rule, new string[] { StringPool.Lookup(-187745934) });
                if (parts.Length >= 2)
                {
                    name = parts[0].Trim();
                    value = parts[1].Trim();
                    // A class value only fills a missing attribute.
                    if (!attrs.Contains((object)name))
                    {
                        attrs[(object)name] = (object)value;
                    }
                    // An inheritable class value is pushed even when the element already had its
                    // own value. With overwrite false, the element's own value pushed in the next
                    // loop then does not replace what the children already received from the
                    // class.
                    if (IoUtil.ContainsText(InheritableAttributes, StringPool.Lookup(-187725979) + name + StringPool.Lookup(-187725979), true))
                    {
                        PropagateAttribute(layout, name, value, ref szScore, overwrite);
                    }
                }
            }
        }
        // Every attribute is considered for pushing, including those just added from the class
        // rules and the referenced table.
        foreach (object key in attrs.Keys)
        {
            name = key.ToString();
            value = (string)attrs[key];
            // The declaration-list attribute itself is never pushed; each inheritable declaration
            // inside it is pushed on its own instead.
            if (name == StringPool.Lookup(-187747897))
            {
                foreach (string declaration in GeometryUtil.SplitByAny(value, new string[] { StringPool.Lookup(-187745842) }))
                {
                    string[] parts = GeometryUtil.SplitByAny(declaration, new string[] { StringPool.Lookup(-187745934) });
                    if (parts.Length >= 2)
                    {
                        name = parts[0].Trim();
                        value = parts[1].Trim();
                        if (IoUtil.ContainsText(InheritableAttributes, StringPool.Lookup(-187725979) + name + StringPool.Lookup(-187725979), true))
                        {
                            PropagateAttribute(layout, name, value, ref szScore, overwrite);
                        }
                    }
                }
            }
            else if (IoUtil.ContainsText(InheritableAttributes, StringPool.Lookup(-187725979) + name + StringPool.Lookup(-187725979), true))
            {
                PropagateAttribute(layout, name, value, ref szScore, overwrite);
            }
        }
        // Recursion comes after pushing, so each child already holds what its parent passed down
        // when its own turn comes.
        foreach (object key in layout.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)layout.GetChildren()[key];
            this.ApplyInheritedAttributes(child, ref szScore, overwrite);
        }
    }
    /// <summary>
    /// Pushes one attribute to every direct child of parent. The transform key, the one BuildMatrix
    /// reads, is joined in front of the child's own value, so the parent's part comes first. The
    /// two offset keys, which RenderShape reads as marginLeft and marginTop, reach children only
    /// under four listed parent tags and never replace a child value. Any other key except one
    /// excluded key is added when missing, or replaced when overwrite is set. The two alternate
    /// size keys are then set unconditionally.
    /// </summary>
    private static void PropagateAttribute(ElementNode6 parent, string name, string value, ref SizeF szScore, bool overwrite)
    {
        foreach (object key in parent.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)parent.GetChildren()[key];
            Hashtable childAttrs = child.GetAttributes();
            // Example: parent "A" and child "B" give the child "A", a separator, then "B". A
            // grandchild then receives the child's joined value in front of its own, so the order
            // runs from the outermost transform inward.
            if (name == StringPool.Lookup(-187748663))
            {
                if (childAttrs.ContainsKey((object)StringPool.Lookup(-187748663)))
                {
                    string childTransform = childAttrs[(object)StringPool.Lookup(-187748663)].ToString();
                    childAttrs[(object)name] = (object)(value + StringPool.Lookup(-187746057) + childTransform);
                }
                else
                {
                    childAttrs[(object)name] = (object)value;
                }
            }
            else if (name == StringPool.Lookup(-187886137) || name == StringPool.Lookup(-187830158))
            {
                string parentTag = parent.GetTag();
                if ((parentTag == StringPool.Lookup(-187799918) || parentTag == StringPool.Lookup(-187848864) || parentTag == StringPool.Lookup(-187833317) || parentTag == StringPool.Lookup(-187815425)) && !childAttrs.ContainsKey((object)name))
                {
                    childAttrs.Add((object)name, (object)value);
                }
            }
            else if (name != StringPool.Lookup(-187829794) && (!childAttrs.ContainsKey((object)name) || overwrite))
            {
                // Hashtable.Add throws on an existing key, so with overwrite set the old entry is
                // removed first.
                if (overwrite && childAttrs.ContainsKey((object)name))
                {
                    childAttrs.Remove((object)name);
                }
                childAttrs.Add((object)name, (object)value);
            }
            // This runs after the branches above, so for both alternate size keys the parent value
            // replaces the child's value even when overwrite is false.
            if (name == StringPool.Lookup(-188049004))
            {
                childAttrs[(object)StringPool.Lookup(-188049004)] = (object)value;
            }
            if (name == StringPool.Lookup(-188049297))
            {
                childAttrs[(object)StringPool.Lookup(-188049297)] = (object)value;
            }
        }
    }
    /// <summary>
    /// For each element, asks the type built for its tag for a list of attribute names and fills
    /// any missing name from the shared LookupTable. Values already present, including inherited
    /// ones, are kept. The pass recurses over the whole tree, including subtrees that the
    /// inheritance pass skips.
    /// </summary>
    private void ApplyDefaultAttributes(ElementNode6 layout)
    {
        ParsedNode node;
        string tag = layout.GetTag();
        // Lookups use the tag, but entries are stored under the typeKey returned by
        // TypeFactory.Create, so a cached node is reused only when that key equals the tag.
        if (!this.nodeTypeCache.ContainsKey((object)tag))
        {
            string typeKey;
            node = TypeFactory.Create(layout.GetTag(), out typeKey);
            if (!this.nodeTypeCache.ContainsKey((object)typeKey))
            {
                this.nodeTypeCache.Add((object)typeKey, (object)node);
            }
        }
        else
        {
            node = (ParsedNode)this.nodeTypeCache[(object)tag];
        }
        Hashtable defaults = LookupTable.GetTable();
        IList names = node.agnw();
        Hashtable attrs = layout.GetAttributes();
        foreach (string name in names)
        {
            if (!attrs.Contains((object)name))
            {
                // A name missing from the defaults table is added with a null value, because the
                // Hashtable indexer returns null for a key it does not have.
                attrs.Add((object)name, defaults[(object)name]);
            }
        }
        foreach (object key in layout.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)layout.GetChildren()[key];
            this.ApplyDefaultAttributes(child);
        }
    }
    /// <summary>
    /// Scans only the direct children of a definitions element. One tag goes to the text layouter's
    /// template collection. Elements of a second tag that have an id record, in the named-slot
    /// table, the reference of their first child of a third tag. Any other element with an id is
    /// filed under that id in the definitions table or in bhqd, depending on its tag.
    /// </summary>
    private void CollectDefinitions(ElementNode6 layout)
    {
        foreach (object key in layout.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)layout.GetChildren()[key];
            if (child.GetTag() == StringPool.Lookup(-187748261))
            {
                this.textLayouter.CollectTemplates(child);
                continue;
            }
            if (child.GetAttributes().ContainsKey((object)StringPool.Lookup(-187707662)) && child.GetTag() == StringPool.Lookup(-188049343))
            {
                foreach (object subKey in child.GetChildren().Keys)
                {
                    ElementNode6 sub = (ElementNode6)child.GetChildren()[subKey];
                    if (sub.GetTag() != StringPool.Lookup(-188049325))
                    {
                        continue;
                    }
                    if (!sub.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830173)))
                    {
                        continue;
                    }
                    string reference = sub.GetAttributes()[(object)StringPool.Lookup(-187830173)].ToString();
                    // Only a leading marker is removed here, whereas LayoutChildren and
                    // RenderElement remove every occurrence of it.
                    if (reference.StartsWith(StringPool.Lookup(-187750772)))
                    {
                        reference = reference.Remove(0, 1);
                    }
                    // Only the first reference recorded for an id is kept; later ones for the same
                    // id fail this check.
                    if (!this.textLayouter.GetNamedSlots().ContainsKey((object)child.GetAttributes()[(object)StringPool.Lookup(-187707662)].ToString()))
                    {
                        this.textLayouter.GetNamedSlots().Add((object)child.GetAttributes()[(object)StringPool.Lookup(-187707662)].ToString(), (object)reference);
                    }
                }
                continue;
            }
            if (child.GetAttributes().ContainsKey((object)StringPool.Lookup(-187707662)))
            {
                if (child.GetTag() == StringPool.Lookup(-187829770))
                {
                    // Hashtable.Add throws on an id that is already present, so two definitions of
                    // this tag with the same id stop the pass with an exception.
                    this.shapeRenderer.GetDefinitions().Add((object)child.GetAttributes()[(object)StringPool.Lookup(-187707662)].ToString(), (object)child);
                }
                else
                {
                    this.shapeRenderer.GetStyleApplier().bhqd().Add((object)child.GetAttributes()[(object)StringPool.Lookup(-187707662)].ToString(), (object)child);
                }
            }
        }
    }
    public SizedBlock LoadFromFile(string filePath, bool includeStyle, Size viewSize)
    {
        // With style loading on, the directory is saved on the model; the footer saved here is
        // later passed as the base path for font faces.
        ViewState5 WorkbookModel = DocumentLoader.LoadFromText(filePath, includeStyle);
        if (includeStyle)
        {
            // With a null or empty path, neither value is set here.
            if (filePath != null && string.Empty != filePath)
            {
                WorkbookModel.SetFooter(Path.GetDirectoryName(filePath));
                WorkbookModel.SetTitle(Path.GetDirectoryName(filePath));
            }
        }
        return this.BuildDocument(WorkbookModel, viewSize);
    }
    /// <summary>
    /// Skips the footer and title step, so BuildDocument uses whatever footer the loader put on the
    /// model.
    /// </summary>
    public SizedBlock LoadFromBytes(byte[] data, Size viewSize)
    {
        ViewState5 WorkbookModel = DocumentLoader.LoadFromBytes(data);
        return this.BuildDocument(WorkbookModel, viewSize);
    }
    /// <summary>
    /// Returns null for a null model, or when layout leaves the drawn bounds with zero width or
    /// height, for example a tree with nothing drawable. The order of passes matters: class rules
    /// must be parsed before ApplyInheritedAttributes reads them, and defaults come after
    /// inheritance so they only fill gaps.
    /// </summary>
    public SizedBlock BuildDocument(ViewState5 model, Size viewSize)
    {
        if (model == null)
        {
            return null;
        }
        this.footer = model.GetFooter();
        this.CollectStyleSheets(model.GetHost(), false);

        // Root group that LayoutChildren appends drawables to; for a view box it may also get its
        // own matrix.
        DrawingGroup imageTransformer = new DrawingGroup();
        // sz gathers the container's settled size and rect the union of drawn bounds; both are
        // filled through ref parameters.
        SizeF sz = new SizeF(0, 0);
        RectangleF rect = new RectangleF();

        this.ApplyInheritedAttributes(model.GetHost(), ref sz, false);
        this.LoadExternalStyles(model.GetHost());
        this.ProcessFontFaces(model.GetHost(), model.GetFooter());

        this.ApplyDefaultAttributes(model.GetHost());

        this.LayoutRoot(model.GetHost(), imageTransformer, viewSize, ref sz, ref rect);

        if (rect.Width == 0 || rect.Height == 0)
        {
            return null;
        }

        // The block takes the size of the drawn bounds, not the container's declared size.
        SizedBlock workbookImage = new SizedBlock(rect.Width, rect.Height);
        // A matrix is created when layout left none, so the translation below always has something
        // to append to.
        if (imageTransformer.put() == null)
        {
            imageTransformer.put(new Matrix());
        }
        // Appending the negative bounds origin moves content whose bounds start at (20, 30) to (0,
        // 0), after any view-box matrix already on the group, so it fits the block sized
        // rect.Width by rect.Height.
        imageTransformer.put().Translate(-rect.X, -rect.Y, MatrixOrder.Append);
        workbookImage.aroh((IDrawable)imageTransformer);

        return workbookImage;
    }
    /// <summary>
    /// Recurses through every descendant. For each style element child, a text node whose trimmed,
    /// lower-cased text contains a given marker string is passed, untrimmed, to TextPlacer.nii
    /// together with the base path and settings.
    /// </summary>
    private void ProcessFontFaces(ElementNode6 layout, string basePath)
    {
        foreach (object key in layout.GetChildren().Keys)
        {
            ElementNode6 child = (ElementNode6)layout.GetChildren()[key];
            if (child.GetTag() == StringPool.Lookup(-187747897))
            {
                foreach (object textKey in child.GetChildren().Keys)
                {
                    ElementNode6 textNode = (ElementNode6)child.GetChildren()[textKey];
                    if (textNode.GetText().Trim().ToLower().IndexOf(StringPool.Lookup(-188049376)) > -1)
                    {
                        TextPlacer.nii(textNode.GetText(), basePath, this.settings);
                    }
                }
            }
            this.ProcessFontFaces(child, basePath);
        }
    }
    /// <summary>
    /// Passes this renderer as the page options, which works because the class derives from
    /// RenderOptions4.
    /// </summary>
    private void LayoutRoot(ElementNode6 layout, DrawingGroup resultTransformer, Size viewSize, ref SizeF szScore, ref RectangleF rcDpRect)
    {
        this.LayoutChildren(layout, resultTransformer, viewSize, ref szScore, ref rcDpRect, this);
    }
    /// <summary>
    /// Lays out the direct children of layout in index order and recurses into each one. On one
    /// container tag it first turns the declaration attribute into the class table. Each child is
    /// then skipped, inlined from a reference, filed as a definition or drawn. After the children,
    /// that same container tag settles the size, may apply a view-box matrix, and maps the bounds
    /// through its group's matrix.
    /// </summary>
    [ToggleAttribute(true)]
    public void LayoutChildren(ElementNode6 layout, DrawingGroup resultTransformer, Size viewSize, ref SizeF szScore, ref RectangleF rcDpRect, RenderOptions4 page)
    {
        // Runs only while the class table is still empty, so laying the same node out again does
        // not parse it a second time.
        if (layout.GetTag() == StringPool.Lookup(-187848864) && layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187747897)) && layout.GetClasses().Count == 0)
        {
            foreach (string vstr in GeometryUtil.SplitByAny(TextLayouter.StripDecorations(layout.GetAttributes()[(object)StringPool.Lookup(-187747897)].ToString()), new string[] { StringPool.Lookup(-187745842) }))
            {
                // A pair with no colon gives a one-part array and is skipped.
                string[] cstyle = vstr.Split(new char[]{':'});
                // The first declaration of a name wins; later ones with the same name are ignored.
                if (cstyle.Length >= 2 && !layout.GetClasses().ContainsKey((object)cstyle[0].Trim()))
                {
                    layout.GetClasses().Add((object)cstyle[0].Trim(), (object)cstyle[1].Trim());
                }
            }

            // When one class entry has the given value, two other class entries are evaluated with
            // this node as context; the return values are not used here.
            if (layout.GetClasses().ContainsKey((object)StringPool.Lookup(-187844492)) && layout.GetClasses()[(object)StringPool.Lookup(-187844492)].ToString() == StringPool.Lookup(-187848668))
            {
                if (layout.GetClasses().ContainsKey((object)StringPool.Lookup(-187748166)))
                {
                    this.evaluator.bakr(layout.GetClasses()[(object)StringPool.Lookup(-187748166)].ToString(), StringPool.Lookup(-187748166), layout);

                }
                if (layout.GetClasses().ContainsKey((object)StringPool.Lookup(-187748209)))
                {
                    this.evaluator.bakr(layout.GetClasses()[(object)StringPool.Lookup(-187748209)].ToString(), StringPool.Lookup(-187748209), layout);
                }
            }
        }

        // Children are read with the integer index as the key, so child keys must run 0 to
        // Count-1. A missing key gives null and the GetTag call on it throws.
        for (int n = 0; n < layout.GetChildren().Count; n++)
        {
            // Set when cur is replaced by a cloned reference target; RenderElement receives it as
            // bRotated.
            bool b = false;
            ElementNode6 cur = (ElementNode6)layout.GetChildren()[n];
            // Elements of this tag are skipped together with their whole subtree.
            if (cur.GetTag() != StringPool.Lookup(-187826518))
            {
                // An element is also skipped, with its subtree, when one attribute has either of
                // two values.
                if (!(cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187950990)) && (Convert.ToString(cur.GetAttributes()[(object)StringPool.Lookup(-187950990)]) == StringPool.Lookup(-187748330) || Convert.ToString(cur.GetAttributes()[(object)StringPool.Lookup(-187950990)]) == StringPool.Lookup(-187951027))))
                {
                    // A reference element whose target id, with every marker removed, is in bhqd
                    // gets inlined. The target is cloned so that repeated uses do not share one
                    // node.
                    if (cur.GetTag() == StringPool.Lookup(-188049357) && cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830173)) && this.shapeRenderer.GetStyleApplier().bhqd().ContainsKey(cur.GetAttributes()[(object)StringPool.Lookup(-187830173)].ToString().Replace(StringPool.Lookup(-187750772), string.Empty)))
                    {
                        string CurKey = cur.GetAttributes()[(object)StringPool.Lookup(-187830173)].ToString().Replace(StringPool.Lookup(-187750772), string.Empty);
                        ElementNode6 rootLayout = (ElementNode6)((ElementNode6)this.shapeRenderer.GetStyleApplier().bhqd()[(object)CurKey]).Clone();

                        // For one target tag, both offset keys get a fixed default when absent.
                        if (rootLayout.GetTag() == StringPool.Lookup(-187826442))
                        {
                            if (!rootLayout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187886137)))
                            {
                                rootLayout.GetAttributes().Add((object)StringPool.Lookup(-187886137), (object)StringPool.Lookup(-187721598));
                            }
                        }

                        if (rootLayout.GetTag() == StringPool.Lookup(-187826442) && !rootLayout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830158)))
                        {
                            rootLayout.GetAttributes().Add((object)StringPool.Lookup(-187830158), (object)StringPool.Lookup(-187721598));
                        }

                        // Stored under key Count, which keeps the keys contiguous. The clone is
                        // added to cur's children, not layout's, so this loop's Count does not
                        // change.
                        cur.GetChildren().Add((object)cur.GetChildren().Count, (object)rootLayout);

                        // Alternate size keys are copied only when absent, unlike in
                        // ApplyInheritedAttributes, which always replaces them.
                        if (cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187870036)) && !cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-188049004)))
                        {
                            cur.GetAttributes().Add((object)StringPool.Lookup(-188049004), (object)cur.GetAttributes()[(object)StringPool.Lookup(-187870036)].ToString());
                        }

                        if (cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187869850)) && !cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-188049297)))
                        {
                            cur.GetAttributes().Add((object)StringPool.Lookup(-188049297), (object)cur.GetAttributes()[(object)StringPool.Lookup(-187869850)].ToString());
                        }

                        // The offsets are evaluated with layout, the parent, as context, not with
                        // cur.
                        float marginLeft = 0f;
                        float marginTop = 0f;
                        if ((cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187886137))))
                        {
                            marginLeft = this.evaluator.bakr(cur.GetAttributes()[(object)StringPool.Lookup(-187886137)].ToString(), string.Empty, layout);
                        }

                        if ((cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830158))))
                        {
                            marginTop = this.evaluator.bakr(cur.GetAttributes()[(object)StringPool.Lookup(-187830158)].ToString(), string.Empty, layout);
                        }

                        // Offsets of 5 and 7 build a prefix, "5", a separator, "7" and a suffix,
                        // appended to any existing transform. Invariant culture keeps the decimal
                        // separator a point, so 2.5 is not written as "2,5". When both offsets are
                        // zero, nothing is added.
                        if (marginLeft != 0 || marginTop != 0)
                        {
                            string strOffset = StringPool.Lookup(-188054830) + marginLeft.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187746057) + marginTop.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187749573);
                            if (cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187748663)))
                            {
                                // The indexer returns object, so += concatenates the existing
                                // value's text with the new string and stores a string.
                                cur.GetAttributes()[(object)StringPool.Lookup(-187748663)] += strOffset;
                            }
                            else
                            {
                                cur.GetAttributes().Add((object)StringPool.Lookup(-187748663), (object)strOffset);
                            }
                        }

                        // The reference's attributes are copied onto the clone, leaving out the
                        // two offsets, which the transform built above already carries.
                        foreach (string key in cur.GetAttributes().Keys)
                        {
                            string sKey = key.ToString();
                            if (sKey == StringPool.Lookup(-187886137) || sKey == StringPool.Lookup(-187830158))
                            {
                                continue;
                            }

                            // For these two keys, the clone's own value is removed so that the
                            // reference's value replaces it.
                            if (sKey == StringPool.Lookup(-187748302) && rootLayout.GetAttributes().ContainsKey((object)sKey)) { rootLayout.GetAttributes().Remove((object)sKey); }
                            if (sKey == StringPool.Lookup(-187826404) && rootLayout.GetAttributes().ContainsKey((object)sKey)) { rootLayout.GetAttributes().Remove((object)sKey); }

                            // For every other key the clone keeps its own value. A clone that has
                            // its own transform therefore does not receive the reference's
                            // transform or the offset appended to it.
                            if (!rootLayout.GetAttributes().ContainsKey((object)sKey))
                            {

                                rootLayout.GetAttributes().Add((object)sKey, (object)((string)cur.GetAttributes()[key]));
                            }
                        }

                        // From here on the clone is laid out in place of the reference.
                        // Inheritance is run again on it so that the merged attributes reach its
                        // subtree.
                        cur = (ElementNode6)rootLayout;
                        b = true;
                        this.ApplyInheritedAttributes(cur, ref szScore, false);
                    }

                    if (cur.GetTag() == StringPool.Lookup(-188049403) && cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830173)) && this.shapeRenderer.GetStyleApplier().bhqd().ContainsKey(cur.GetAttributes()[(object)StringPool.Lookup(-187830173)].ToString().Replace(StringPool.Lookup(-187750772), string.Empty)))
                    {
                        // Only this element is skipped; later siblings are still laid out.
                        continue;
                    }
                    else if (cur.GetTag() == StringPool.Lookup(-187829770) || cur.GetTag() == StringPool.Lookup(-187829770).ToLower())
                    {
                        // A missing id gives a null key and a repeated id gives a duplicate key,
                        // and Hashtable.Add throws in both cases.
                        this.shapeRenderer.GetDefinitions().Add((object)(string)cur.GetAttributes()[(object)StringPool.Lookup(-187707662)], (object)cur);
                    }
                    else if (cur.GetTag() == StringPool.Lookup(-187826481))
                    {
                        // Definitions are filed, not drawn; LayoutChildren does not recurse into
                        // this element.
                        this.CollectDefinitions(cur);
                    }
                    else if (cur.GetTag() != StringPool.Lookup(-187747897))
                    {
                        // szViewSize is a snapshot of the size so far. curTransformer saves the
                        // target group, so a swap below lasts only for this child and its subtree
                        // and siblings still go into the parent group.
                        SizeF szViewSize = szScore;
                        DrawingGroup curTransformer = resultTransformer;
                        // For this tag with the excluded key, a nested group takes its matrix from
                        // BuildReferencedContent. That group becomes the drawing target for the
                        // element and its descendants.
                        if (cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187829794)) && cur.GetTag() == StringPool.Lookup(-187799918))
                        {
                            {
                                Hashtable attr = cur.GetAttributes();
                                DrawingGroup imgTransformer2 = new DrawingGroup();
                                imgTransformer2.put(this.shapeRenderer.BuildReferencedContent(szViewSize, cur));
                                resultTransformer.aroh((IDrawable)imgTransformer2);

                                // puu receives a matrix from the transform attribute only when it
                                // is not null.
                                if (imgTransformer2.puu() != null && attr.ContainsKey((object)StringPool.Lookup(-187748663)))
                                {
                                    imgTransformer2.puu().put(this.transformParser.BuildMatrix(attr[(object)StringPool.Lookup(-187748663)].ToString(), szViewSize));
                                }

                                ElementDecorator.bzqi(imgTransformer2, cur);
                                resultTransformer = imgTransformer2;
                            }
                        }
                        else if (cur.GetTag() == StringPool.Lookup(-187799918))
                        {
                            // Other elements of this tag are laid out only when a scratch group
                            // decorated by bzqi returns true from bvbr; otherwise the element and
                            // its subtree are skipped.
                            DrawingGroup checkImgTransformer = new DrawingGroup();
                            ElementDecorator.bzqi(checkImgTransformer, cur);
                            if (!checkImgTransformer.bvbr())
                            {
                                continue;
                            }
                        }
                        // The element is drawn before its children, so children are added to the
                        // group after their parent's content.
                        this.RenderElement(cur, resultTransformer, szViewSize, ref rcDpRect, b, true, page);
                        this.LayoutChildren(cur, resultTransformer, viewSize, ref szScore, ref rcDpRect, page);
                        resultTransformer = curTransformer;
                    }
                }
            }
        }

        // Runs after the children have been laid out, so a nested container of this tag settles
        // its size first and an outer one can only raise it or fill a non-positive value.
        if (layout.GetTag() == StringPool.Lookup(-187848864))
        {

            // The width attribute replaces the size only when larger; it is evaluated twice, once
            // for the test and once for the value.
            if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187870036)) && this.evaluator.bakr(layout.GetAttributes()[(object)StringPool.Lookup(-187870036)].ToString(), StringPool.Lookup(-187870036), layout) > szScore.Width)
            {
                szScore.Width = this.evaluator.bakr(layout.GetAttributes()[(object)StringPool.Lookup(-187870036)].ToString(), StringPool.Lookup(-187870036), layout);
            }
            else if (szScore.Width <= 0)
            {
                // Example: no width attribute, a current width of 0, fallback width 0 and bounds
                // right edge 250 give 250. The same with fallback width 300 gives 300.
                if (this.fallbackSize.Width != 0)
                {
                    szScore.Width = this.fallbackSize.Width;
                }
                else
                {
                    szScore.Width = rcDpRect.Right;
                }
            }

            // Height follows the same rules as width, falling back to fallbackSize.Height and then
            // to the bounds' bottom edge.
            if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187869850)) && this.evaluator.bakr(layout.GetAttributes()[(object)StringPool.Lookup(-187869850)].ToString(), StringPool.Lookup(-187869850), layout) > szScore.Height)
            {
                szScore.Height = this.evaluator.bakr(layout.GetAttributes()[(object)StringPool.Lookup(-187869850)].ToString(), StringPool.Lookup(-187869850), layout);
            }
            else if (szScore.Height <= 0)
            {
                if (this.fallbackSize.Height != 0)
                {
                    szScore.Height = this.fallbackSize.Height;
                }
                else
                {
                    szScore.Height = rcDpRect.Bottom;
                }
            }

            if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187826653)))
            {
                // A fixed default is used when the element has no alignment attribute of its own.
                string strTransform = StringPool.Lookup(-188054677);
                if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830150)))
                {
                    strTransform = (string)layout.GetAttributes()[(object)StringPool.Lookup(-187830150)];
                }

                // The four-number attribute is split on either of two separators, and exactly four
                // parts are needed.
                string[] rect = GeometryUtil.SplitByAny(layout.GetAttributes()[(object)StringPool.Lookup(-187826653)].ToString(), new string[] { StringPool.Lookup(-187746057), StringPool.Lookup(-187725979) });
                if (rect.Length == 4)
                {
                    // The int casts drop fractions, so a left of 10.7 becomes 10.
                    float left = (int)this.evaluator.bakr(rect[0], string.Empty, layout);
                    float top = (int)this.evaluator.bakr(rect[1], string.Empty, layout);
                    // The third and fourth parts are passed to bakr and baks as floats, and the
                    // parameterless bakr and baks then supply the rectangle's width and height.
                    this.evaluator.bakr(this.evaluator.bakr(rect[2], StringPool.Lookup(-187826653), layout));
                    this.evaluator.baks(this.evaluator.bakr(rect[3], StringPool.Lookup(-187826653), layout));
                    RectangleF rc = new RectangleF(left, top, this.evaluator.bakr(), this.evaluator.baks());

                    // The view-box matrix is added only when the rectangle's right or bottom falls
                    // short of the settled size. For example, 0 0 100 100 within 200 by 200 gets a
                    // matrix, while 0 0 400 400 within 200 by 200 does not.
                    if (rc.Right < szScore.Width || rc.Bottom < szScore.Height)
                    {
                        float[] rect2 = { left, top, this.evaluator.bakr(), this.evaluator.baks() };
                        Matrix rotate2 = this.transformParser.ComputeViewBox(rect2, szScore.Width, szScore.Height, strTransform);

                        if (resultTransformer.put() == null)
                        {
                            resultTransformer.put(new Matrix());
                        }
                        // Appended after any matrix the group already has.
                        resultTransformer.put().Multiply(rotate2, MatrixOrder.Append);
                    }
                }
            }

            // All four corners are mapped and boxed again, so under a rotation the bounds grow to
            // hold the turned content; a 10 by 20 box turned a quarter turn becomes 20 by 10.
            if (resultTransformer.put() != null)
            {
                PointF[] tmpPts = new PointF[]{
                    new PointF(rcDpRect.X,rcDpRect.Y),
                    new PointF(rcDpRect.Right,rcDpRect.Y),
                    new PointF(rcDpRect.Right,rcDpRect.Bottom),
                    new PointF(rcDpRect.X,rcDpRect.Bottom)};
                resultTransformer.put().TransformPoints(tmpPts);
                rcDpRect = GeometryUtil.GetBoundingRect(tmpPts);
            }
        }
    }
    /// <summary>
    /// Returns false only when the declaration list has one particular key whose value contains
    /// none of three given strings. An element with no declaration list, or one without that key,
    /// counts as displayable.
    /// </summary>
    private bool IsDisplayable(ElementNode6 layout)
    {
        if (!layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187747897)))
        {
            return true;
        }

        foreach (string vstr in GeometryUtil.SplitByAny(layout.GetAttributes()[(object)StringPool.Lookup(-187747897)].ToString(), new string[] { StringPool.Lookup(-187745842) }))
        {
            string[] styles = GeometryUtil.SplitByAny(vstr, new string[] { StringPool.Lookup(-187745934) });
            string key = styles[0].Trim();
            string value = string.Empty;
            if (styles.Length > 1)
            {
                value = styles[1].Trim();
            }
            if (key == StringPool.Lookup(-187943567) && !value.Contains(StringPool.Lookup(-187812576)) && !value.Contains(StringPool.Lookup(-187956491)) && !value.Contains(StringPool.Lookup(-188049394)))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An element with an id is recorded in bhqd, without its markers, before the display check, so
    /// a hidden element can still be the target of a reference; the first element with an id wins.
    /// The element is then dispatched by tag, and a tag that matches no branch draws nothing.
    /// </summary>
    internal void RenderElement(ElementNode6 layout,
        DrawingGroup resultTransformer,
        SizeF szViewsize,
        ref RectangleF rcDpRect,
        bool bRotated,
        bool supportsTransform,
        RenderOptions4 page)
    {
        if (layout == null)
        {
            return;
        }
        if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187707662)))
        {
            string sAlias = layout.GetAttributes()[(object)StringPool.Lookup(-187707662)].ToString().Replace(StringPool.Lookup(-187750772), string.Empty);
            if (!this.shapeRenderer.GetStyleApplier().bhqd().ContainsKey(sAlias))
            {
                this.shapeRenderer.GetStyleApplier().bhqd().Add(sAlias, layout);
            }
        }
        if (!this.IsDisplayable(layout))
        {
            return;
        }
        string tag = layout.GetTag();
        if (tag == StringPool.Lookup(-187829861))
        {
            this.ProcessChildren(layout, page);
        }
        else if (tag == StringPool.Lookup(-187927175))
        {
            this.shapeRenderer.RenderSimpleShape(layout, resultTransformer, szViewsize, ref rcDpRect, bRotated, page);
        }
        else if (tag == StringPool.Lookup(-187856374))
        {
            this.shapeRenderer.RenderContainer(layout, resultTransformer, szViewsize, ref rcDpRect, page);
        }
        else if (tag == StringPool.Lookup(-187815425))
        {
            this.RenderShape(layout, resultTransformer, szViewsize, ref rcDpRect);
        }
        else if (tag == StringPool.Lookup(-187774346))
        {
            this.shapeRenderer.RenderRectangle(layout, resultTransformer, szViewsize, ref rcDpRect, page);
        }
        else if (tag == StringPool.Lookup(-188049161))
        {
            this.ProcessImageSource(layout);
        }
        else if (tag == StringPool.Lookup(-187829817))
        {
            this.shapeRenderer.RenderElement(layout, resultTransformer, szViewsize, ref rcDpRect, page);
        }
        else if (tag == StringPool.Lookup(-188054612))
        {
            this.shapeRenderer.RenderWithEffects(layout, resultTransformer, szViewsize, ref rcDpRect, true, page);
        }
        else if (tag == StringPool.Lookup(-188054227))
        {
            this.shapeRenderer.RenderWithEffects(layout, resultTransformer, szViewsize, ref rcDpRect, false, page);
        }
        else if (tag == StringPool.Lookup(-187826442))
        {
            // The element's style table is edited in place, so the swapped value stays for later
            // renders of the same node.
            Hashtable attr = layout.GetStyles();
            // Remove followed by Add replaces one exact value with another before the shape is
            // drawn.
            if (attr.ContainsKey((object)StringPool.Lookup(-187826178)) && (string)attr[(object)StringPool.Lookup(-187826178)] == StringPool.Lookup(-188049200))
            {
                attr.Remove((object)StringPool.Lookup(-187826178));
                attr.Add((object)StringPool.Lookup(-187826178), (object)StringPool.Lookup(-187720485));
            }

            this.shapeRenderer.RenderGeometryShape(layout, resultTransformer, szViewsize, ref rcDpRect, supportsTransform, page);
        }
        else if (tag == StringPool.Lookup(-188049379))
        {
            // Text of this tag is drawn only under three parent tags, and the parent tag picks the
            // text-layouter method; under any other parent nothing is drawn.
            if (layout.GetParent().GetTag() == StringPool.Lookup(-187815716) || layout.GetParent().GetTag() == StringPool.Lookup(-188049213))
            {
                this.textLayouter.RenderNode(layout, resultTransformer, szViewsize, ref rcDpRect, page);
            }
            else if (layout.GetParent().GetTag() == StringPool.Lookup(-188049181))
            {
                this.textLayouter.RenderPlainNode(layout, resultTransformer, szViewsize, ref rcDpRect, page);
            }
        }
        else if (tag == StringPool.Lookup(-187815716))
        {
            // The running offset is reset for each element of this tag before spacing is applied,
            // so positions do not carry over from the previous one.
            this.textLayouter.SetRunningOffset(0f);
            this.textLayouter.ApplyMeasuredSpacing(layout, szViewsize);
        }
        else if (tag == StringPool.Lookup(-188049181))
        {
            this.textLayouter.ApplyPlainSpacing(layout, szViewsize);
        }
        else if (tag == StringPool.Lookup(-188049213))
        {
            this.textLayouter.RenderIndexedItem(layout, resultTransformer, szViewsize, ref rcDpRect, page);
        }
        else if (tag == StringPool.Lookup(-188049357))
        {
            this.RenderReferencedElement(layout, resultTransformer, szViewsize, ref rcDpRect, true, page);
        }
        else if (tag == StringPool.Lookup(-187833317))
        {
            // Children are drawn here directly through RenderElement, with the same flags, and not
            // through LayoutChildren.
            foreach (object row in layout.GetChildren().Keys)
            {
                this.RenderElement((ElementNode6)layout.GetChildren()[row], resultTransformer, szViewsize, ref rcDpRect, bRotated, supportsTransform, page);
            }
        }
    }

    /// <summary>
    /// Copies each listed key from source to destination only when the source has it and the
    /// destination does not, so destination values win.
    /// </summary>
    private void CopyAttributes(ElementNode6 layoutSrc, ElementNode6 layoutDst, string[] attrs)
    {
        string key;
        for (int i = 0; i < attrs.Length; i++)
        {
            key = attrs[i];
            if (layoutSrc.GetAttributes().ContainsKey((object)key))
            {
                if (!layoutDst.GetAttributes().ContainsKey((object)key))
                {
                    layoutDst.GetAttributes().Add((object)key, layoutSrc.GetAttributes()[(object)key]);
                }
            }
        }
    }
    /// <summary>
    /// Two passes over the children, read by integer index. The first registers every child that
    /// has the symbol-id key, and the second draws each paste child. Registering first lets a paste
    /// use a symbol that comes after it.
    /// </summary>
    private void RenderSymbols(ElementNode6 cur,
                     DrawingGroup resultTransformer,
                     SizeF szViewsize,
                     ref RectangleF rcDpRect
                     )
    {
        if (cur == null)
        {
            return;
        }
        for (int row = 0; row < cur.GetChildren().Count; row++)
        {
            ElementNode6 lyt = (ElementNode6)cur.GetChildren()[(object)row];

            if (lyt.GetAttributes().ContainsKey((object)StringPool.Lookup(-188049189)))
            {
                if (lyt.GetTag() == StringPool.Lookup(-188049234))
                {
                    // For one tag, the container's offsets and size fill in values the symbol
                    // lacks.
                    this.CopyAttributes(cur, lyt, new string[]{StringPool.Lookup(-187886137),
                        StringPool.Lookup(-187830158),
                        StringPool.Lookup(-187870036),
                        StringPool.Lookup(-187869850)});
                }
                // A later symbol with the same id replaces the earlier entry in this table.
                this.symbolsById[(object)(string)lyt.GetAttributes()[(object)StringPool.Lookup(-188049189)]] = (object)lyt;
            }
        }

        for (int row = 0; row < cur.GetChildren().Count; row++)
        {
            ElementNode6 lyt = (ElementNode6)cur.GetChildren()[(object)row];

            if (lyt.GetTag() == StringPool.Lookup(-188049220))
            {
                this.RenderPaste(lyt, resultTransformer, szViewsize, ref rcDpRect);
            }
        }
    }
    /// <summary>
    /// The two lookups are independent, so one paste element can draw two symbols. Only the second
    /// stamps an index: with the counter at 3, the first lookup leaves it at 4 and the second sets
    /// index 4, then moves the counter to 5.
    /// </summary>
    private void RenderPaste(ElementNode6 paste,
        DrawingGroup resultTransformer,
        SizeF szViewsize,
        ref RectangleF rcDpRect
        )
    {
        if (paste.GetAttributes().ContainsKey((object)StringPool.Lookup(-187799993)))
        {
            if (this.symbolsById.ContainsKey((object)(string)paste.GetAttributes()[(object)StringPool.Lookup(-187799993)]))
            {
                ElementNode6 attrList2 = (ElementNode6)this.symbolsById[(object)paste.GetAttributes()[(object)StringPool.Lookup(-187799993)].ToString()];

                if (paste.GetAttributes().ContainsKey((object)StringPool.Lookup(-187915904)))
                {
                    // This changes the shared symbol node; a later paste replaces the value an
                    // earlier paste set on the same symbol.
                    attrList2.GetAttributes()[(object)StringPool.Lookup(-187915904)] = (object)paste.GetAttributes()[(object)StringPool.Lookup(-187915904)].ToString();
                }
                this.pasteIndex++;
                this.RenderShape(attrList2, resultTransformer, szViewsize, ref rcDpRect);
            }
        }

        if (paste.GetAttributes().ContainsKey((object)StringPool.Lookup(-188049278)))
        {
            if (this.symbolsById.ContainsKey((object)(string)paste.GetAttributes()[(object)StringPool.Lookup(-188049278)]))
            {
                ElementNode6 xiAttrList = (ElementNode6)this.symbolsById[(object)paste.GetAttributes()[(object)StringPool.Lookup(-188049278)].ToString()];

                if (paste.GetAttributes().ContainsKey((object)StringPool.Lookup(-187915904)))
                {
                    xiAttrList.GetAttributes()[(object)StringPool.Lookup(-187915904)] = (object)paste.GetAttributes()[(object)StringPool.Lookup(-187915904)].ToString();
                }
                xiAttrList.SetIndex(this.pasteIndex);
                this.pasteIndex++;
                this.RenderShape(xiAttrList, resultTransformer, szViewsize, ref rcDpRect);
            }
        }
    }
    /// <summary>
    /// Draws the element in bhqd under the reference id, with every marker removed; an empty or
    /// unknown id draws nothing. When the element also has the second key, the extracted id's entry
    /// goes to RenderSymbols. A missing entry comes back as null from the Hashtable, and
    /// RenderSymbols returns at once for null.
    /// </summary>
    internal void RenderReferencedElement(ElementNode6 layout,
        DrawingGroup resultTransformer,
        SizeF szViewsize,
        ref RectangleF rcDpRect,
        bool bRotated,
        RenderOptions4 page)
    {
        string key = string.Empty;
        if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830173)))
        {
            key = layout.GetAttributes()[(object)StringPool.Lookup(-187830173)].ToString().Replace(StringPool.Lookup(-187750772), string.Empty);
        }

        if (this.shapeRenderer.GetStyleApplier().bhqd().ContainsKey(key))
        {
            ElementNode6 cur = (ElementNode6)this.shapeRenderer.GetStyleApplier().bhqd()[(object)key];
            this.RenderElement(cur, resultTransformer, szViewsize, ref rcDpRect, false, true, page);
        }

        if (layout.GetAttributes().ContainsKey((object)StringPool.Lookup(-187951022)))
        {
            string srcKey = this.shapeRenderer.ExtractReferenceId(layout.GetAttributes()[(object)StringPool.Lookup(-187951022)].ToString());
            this.RenderSymbols((ElementNode6)this.shapeRenderer.GetStyleApplier().bhqd()[(object)(srcKey)], resultTransformer, szViewsize, ref rcDpRect);
        }
    }

    internal void ProcessChildren(ElementNode6 id,
                      RenderOptions4 p)
    {
    }

    /// <summary>
    /// Reads offsets, size and a reference from the element's attributes, and fetches the
    /// referenced bytes through the context. With no bytes nothing is drawn and rcDpRect is left as
    /// it was. Otherwise the image is put in its own group with the element's transform and
    /// decorated, and its transformed rectangle widens rcDpRect.
    /// </summary>
    internal void RenderShape(ElementNode6 cur,
                      DrawingGroup resultTransformer,
                      SizeF szViewsize,
                      ref RectangleF rcDpRect
                      )
    {

        string strKey;
        float marginLeft = 0;
        float marginTop = 0;
        float width = 0;
        float height = 0;
        // Starts empty so that an element with no reference attribute fails the length check
        // below.
        byte[] imageData = new byte[] { };

        foreach (string key in cur.GetAttributes().Keys)
        {
            strKey = key.ToString();
            if (strKey == StringPool.Lookup(-187886137))
            {
                float mgLeft = this.evaluator.bakr(cur.GetAttributes()[(object)StringPool.Lookup(-187886137)].ToString(), StringPool.Lookup(-187886137), cur);
                marginLeft = mgLeft;
            }
            else if (strKey == StringPool.Lookup(-187830158))
            {
                marginTop = this.evaluator.bakr(cur.GetAttributes()[(object)StringPool.Lookup(-187830158)].ToString(), StringPool.Lookup(-187830158), cur);
            }
            else if (strKey == StringPool.Lookup(-187870036))
            {
                width = this.evaluator.bakr(cur.GetAttributes()[(object)StringPool.Lookup(-187870036)].ToString(), StringPool.Lookup(-187870036), cur);
            }
            else if (strKey == StringPool.Lookup(-187869850))
            {
                height = this.evaluator.bakr(cur.GetAttributes()[(object)StringPool.Lookup(-187869850)].ToString(), StringPool.Lookup(-187869850), cur);
            }
            else if (strKey == StringPool.Lookup(-187830173))
            {
                ResourceKey3 aimageurl = new ResourceKey3(cur.GetAttributes()[(object)StringPool.Lookup(-187830173)].ToString());
                imageData = this.context.BuildContent(this, aimageurl).alui();
            }
        }

        if (imageData.Length != 0)
        {
            DrawingGroup imgTransformer = new DrawingGroup();
            float height2;
            float width2;
            if (cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187748663)))
            {
                Matrix tm4 = this.transformParser.BuildMatrix(cur.GetAttributes()[(object)StringPool.Lookup(-187748663)].ToString(), szViewsize);
                imgTransformer.put(tm4);
            }
            width2 = 0;
            height2 = 0;

            // Bytes that System.Drawing cannot decode make the Bitmap constructor throw.
            GetImageSize(imageData, ref width2, ref height2);
            // rect holds the image's natural size; width2 and height2 are then reused for the
            // target size.
            float[] rect = { 0, 0, width2, height2 };
            width2 = width;
            height2 = height;

            RectangleF rcImage = new RectangleF(marginLeft, marginTop, width, height);
            if (cur.GetAttributes().ContainsKey((object)StringPool.Lookup(-187830150)))
            {
                string strTransform = (string)cur.GetAttributes()[(object)StringPool.Lookup(-187830150)];

                // Maps the natural size onto the target size. For example, a 100 by 50 image
                // placed at 200 by 100 scales the placement rectangle through this matrix.
                Matrix tm5 = this.transformParser.ComputeViewBox(rect, width2, height2, strTransform);
                // Only the top-left and bottom-right corners are mapped, and FromLTRB rebuilds an
                // axis-aligned rectangle from them.
                PointF[] tmpPts = new PointF[]{
                    new PointF(rcImage.Left,rcImage.Top),
                    new PointF(rcImage.Right,rcImage.Bottom)};
                tm5.TransformPoints(tmpPts);
                rcImage = RectangleF.FromLTRB(tmpPts[0].X, tmpPts[0].Y, tmpPts[1].X, tmpPts[1].Y);
            }
            imgTransformer.aroh((IDrawable)new ImageElement(rcImage.Location, rcImage.Size, imageData));
            ElementDecorator.bzqi(imgTransformer, cur);
            resultTransformer.aroh((IDrawable)imgTransformer);

            // Bounds use the group's matrix, which stays unset when the element has no transform.
            GeometryUtil.TransformBounds(imgTransformer.put(), rcImage, ref rcDpRect);
        }
    }
    /// <summary>
    /// Decodes the bytes only to read their pixel size; the using block disposes the bitmap as soon
    /// as the size is read.
    /// </summary>
    private static void GetImageSize(byte[] data, ref float width, ref float height)
    {
        using (Bitmap img = new Bitmap(new MemoryStream(data)))
        {
            width = img.Width;
            height = img.Height;
        }
    }

    internal void ProcessImageSource(ElementNode6 element)
    {
        ElementNode6 curCtl = element;
        if (curCtl.GetAttributes().ContainsKey((object)StringPool.Lookup(-188049260)))
        {
            string sName = curCtl.GetAttributes()[(object)StringPool.Lookup(-188049260)].ToString();
        }
    }

    /// <summary>
    /// Replaces four strings, each with the same value from StringDecoder.aftv. Each Replace works
    /// on the output of the one before it. A null argument gives an empty result, because a
    /// StringBuilder built from null starts empty.
    /// </summary>
    internal string EscapeText(string str)
    {
        StringBuilder sb = new StringBuilder(str);
        sb.Replace(StringPool.Lookup(-187751704), StringDecoder.aftv());
        sb.Replace(StringPool.Lookup(-187706211), StringDecoder.aftv());
        sb.Replace(StringPool.Lookup(-187721542), StringDecoder.aftv());
        sb.Replace(StringPool.Lookup(-187870233), StringDecoder.aftv());

        return sb.ToString();
    }
    public void Dispose()
    {
        return;
    }

    /// <summary>
    /// Three tags count as containers. ApplyInheritedAttributes uses this test to decide where
    /// references are recorded and size keys copied.
    /// </summary>
    private bool IsContainerTag(string type)
    {
        if (type == StringPool.Lookup(-187848864) || type == StringPool.Lookup(-187799918) || type == StringPool.Lookup(-188049357))
        {
            return true;
        }
        return false;
    }
}
