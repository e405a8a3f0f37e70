/*
 * Turns a parsed node tree of a drawing document into a tree of VisitableNode2 render nodes and
 * reports the page size. LoadDocument runs fixed passes over one ConfigNode2 tree: it gathers
 * embedded block text, pushes inheritable attributes down to children, loads the style context,
 * resolves references in block text and fills per-type defaults, and only then calls Render.
 * RenderChildren and RenderNode then recurse together. RenderChildren picks which children to draw
 * and which group node they go under, and RenderNode dispatches on the node name to the element,
 * caption and image helpers. The passes change the input nodes' attribute tables in place. The
 * unit converter's page size, the symbol table, the view box and a cached unit scale are shared
 * state that later nodes read after earlier nodes set it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Imports a vector drawing document and renders its nodes into a render tree.
/// </summary>
internal sealed class DiagramImporter : IRenderer, IDisposable
{
    // Variables
    private int m_imageIndex;
    /// <summary>
    /// Shared with the image store and both renderers. RenderChildren and ApplyViewport reset its
    /// page width and height whenever they meet a document or view box node, so later GetPageWidth
    /// and GetPageHeight calls see whichever values were set last.
    /// </summary>
    private UnitConverter6 m_unitConverter;
    private ImageStore m_imageStore;
    private SvgElementRenderer m_elementRenderer;
    private CaptionRenderer m_captionRenderer;
    /// <summary>
    /// Holds the style context that LoadStyleSheets builds; the caption renderer gets this same
    /// holder in the constructor.
    /// </summary>
    private ContextHolder2 m_contextHolder;
    /// <summary>
    /// Caches attribute-name providers for ApplyDefaultAttributes under the key that
    /// ObjectFactoryByName.CreateByName reports.
    /// </summary>
    private Dictionary<string, IStringListProvider> m_listProviders;
    /// <summary>
    /// Set from the state's caption in LoadDocument; RenderImage resolves relative image paths
    /// against its directory.
    /// </summary>
    private string m_documentPath;
    private readonly FontRegistry2 m_fontRegistry;
    /// <summary>
    /// The last view box rectangle set by RenderChildren or ApplyViewport; effect nodes are shifted
    /// by minus its origin when it is not FloatRect.Empty.
    /// </summary>
    private FloatRect m_viewBox;
    /// <summary>
    /// Filled by RenderSymbolUses and read by RenderUse; it lives as long as the importer, and a
    /// later registration under the same key replaces the earlier one.
    /// </summary>
    private Dictionary<string, ConfigNode2> m_dicSymbolNodes = new Dictionary<string, ConfigNode2>();
    /// <summary>
    /// Collects the blocks parsed in ParseStyleBlocks and answers FindValues in
    /// ApplyInheritedAttributes, so the parse pass must run before the inheritance pass.
    /// </summary>
    private BlockParser m_blockParser = new BlockParser();
    /// <summary>
    /// Used unless the loader constructor replaces it; it fetches linked block text in
    /// LoadStyleSheets and image bytes in RenderImage.
    /// </summary>
    private ContentLoader m_contentLoader = new ResourceBytesLoader();
    /// <summary>
    /// Maps a referenced id to the live attribute table of the node that refers to it. The table
    /// itself is stored, not a copy, so later changes to that node's attributes show through here.
    /// </summary>
    private Dictionary<string, Hashtable> m_dicReferencedAttributes = new Dictionary<string, Hashtable>();
    /// <summary>
    /// A component that is not 0 replaces the viewport dimension as page size when RenderChildren
    /// sizes the outermost document node.
    /// </summary>
    private FloatPoint m_scale = FloatPoint.Empty;
    /// <summary>
    /// PositiveInfinity means not yet known. The first effect group under a non-identity transform
    /// sets it through GetUnitScale, and the value is reused for every later effect group; it is
    /// computed again only while GetUnitScale keeps returning PositiveInfinity.
    /// </summary>
    private float m_fUnitScale = float.PositiveInfinity;

    internal static float PixelSize = 16;
    /// <summary>
    /// A delimited list of inheritable attribute names; membership is tested by searching for the
    /// delimiter, the key and the delimiter again inside it.
    /// </summary>
    private static string ItemNotations = ResourceStrings2.GetString(-922767446);

    /// <summary>
    /// Initializes a new instance of the <see cref="DiagramImporter"/> class
    /// </summary>
    public DiagramImporter()
    {
        // Helpers are built in dependency order: the converter first, then the image store on it,
        // then the element renderer on both, and the caption renderer last because it takes the
        // element renderer, loader, context holder and font registry.
        m_contextHolder = new ContextHolder2();
        m_unitConverter = new UnitConverter6();
        m_imageStore = new ImageStore(m_unitConverter);
        m_elementRenderer = new SvgElementRenderer(this, m_unitConverter, m_imageStore);
        m_fontRegistry = FontRegistry2.GetInstance();
        m_captionRenderer = new CaptionRenderer(m_elementRenderer, m_unitConverter, m_imageStore, m_contentLoader, m_contextHolder, m_fontRegistry);
        m_listProviders = new Dictionary<string, IStringListProvider>();
        MessageBus.Publish(ResourceStrings2.GetString(-922767414), LogLevel.Debug);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiagramImporter"/> class
    /// </summary>
    /// <param name="loader">Loader used for external content</param>
    public DiagramImporter(ContentLoader loader) : this()
    {
        // Runs after this() has built all helpers; it replaces the loader that this class later
        // calls through m_contentLoader.
        m_contentLoader = loader;
    }

    /// <summary>
    /// Returns the page-size override stored by SetScale, or the FloatPoint.Empty default.
    /// </summary>
    public FloatPoint GetScale()
    {
        return m_scale;
    }

    /// <summary>
    /// Takes effect at the next Render, when the outermost document node reads m_scale.
    /// </summary>
    public void SetScale(FloatPoint scale)
    {
        m_scale = scale;
    }

    /// <summary>
    /// Parses the text of all style nodes
    /// </summary>
    private void ParseStyleBlocks(ConfigNode2 node, bool flag)
    {
        // The suffix text of every direct child of a matching node is joined without a separator
        // and parsed as one block, so results from all matching nodes in the tree build up in
        // m_blockParser.
        if (node.GetName() == ResourceStrings2.GetString(-922773691))
        {
            string css = string.Empty;
            foreach (DictionaryEntry entry in node.GetChildren())
            {
                css += ((ConfigNode2)entry.Value).GetSuffix();
            }
            m_blockParser.ParseBlocks(css);
        }

        // Recursion also continues below a matching node, so nested matches are parsed too.
        foreach (DictionaryEntry entry in node.GetChildren())
        {
            ParseStyleBlocks((ConfigNode2)entry.Value, flag);
        }
    }

    /// <summary>
    /// Loads inline and linked style sheets into the rendering context
    /// </summary>
    private void LoadStyleSheets(ConfigNode2 node)
    {
        // For a matching node, the children's suffix text is joined and loaded into a new drawing
        // session, and the method returns without visiting that node's children.
        if (node.GetName() == ResourceStrings2.GetString(-922773691))
        {
            StringBuilder css = new StringBuilder();
            foreach (DictionaryEntry entry in node.GetChildren())
            {
                css.Append(((ConfigNode2)entry.Value).GetSuffix());
            }
            BoundaryPathFactory factory = new BoundaryPathFactory();
            // Each SetContext call replaces the holder's context, so when several matching nodes
            // exist, the last one reached in depth-first order sets it last.
            IDrawingSession session = factory.CreateBoundary(null, new TextValueProperty2((IFactory2)m_contentLoader));
            m_contextHolder.SetContext(session.LoadFromFile(css.ToString()));
            return;
        }

        // A node of the second name is loaded only when two attributes equal given values and a
        // source attribute is present. Either way the method returns here and does not walk its
        // children.
        if (node.GetName() == ResourceStrings2.GetString(-923520734))
        {
            Hashtable attributes = node.GetAttributes();
            if (attributes.ContainsKey(ResourceStrings2.GetString(-923391442))
                && (string)attributes[ResourceStrings2.GetString(-923391442)] == ResourceStrings2.GetString(-923509558)
                && attributes.ContainsKey(ResourceStrings2.GetString(-922771328))
                && (string)attributes[ResourceStrings2.GetString(-922771328)] == ResourceStrings2.GetString(-922771306)
                && attributes.ContainsKey(ResourceStrings2.GetString(-923391816)))
            {
                // The source value is passed to the content loader, and the returned bytes are
                // decoded as UTF-8 before taking the same session path as inline text.
                TextPayload payload = m_contentLoader.CreateContext(this, new TextEventArgs((string)attributes[ResourceStrings2.GetString(-923391816)]));
                string css = Encoding.UTF8.GetString(payload.GetBytes());
                BoundaryPathFactory factory = new BoundaryPathFactory();
                IDrawingSession session = factory.CreateBoundary(null, new TextValueProperty2((IFactory2)m_contentLoader));
                m_contextHolder.SetContext(session.LoadFromFile(css));
            }
            return;
        }

        foreach (DictionaryEntry entry in node.GetChildren())
        {
            ConfigNode2 child = (ConfigNode2)entry.Value;
            // Null children are skipped, and every other child is searched recursively.
            if (child != null)
            {
                LoadStyleSheets(child);
            }
        }
    }

    /// <summary>
    /// Copies referenced and class attributes onto the node and passes inheritable ones to its children
    /// </summary>
    private void ApplyInheritedAttributes(ConfigNode2 node, FloatPoint size, bool overwrite)
    {
        // Nodes of this name and their whole subtree get no inheritance; RenderChildren passes
        // nodes of the same name to CollectDefinitions instead.
        if (node.GetName() == ResourceStrings2.GetString(-922771355))
        {
            return;
        }

        string key = string.Empty;
        string value = string.Empty;
        Hashtable attributes = node.GetAttributes();
        // These three names are the only ones whose reference attribute is recorded and whose
        // first pair of size values is mirrored below.
        List<string> referencingTags = new List<string>(new string[] { ResourceStrings2.GetString(-923696785), ResourceStrings2.GetString(-923336163), ResourceStrings2.GetString(-922771350) });

        // A referencing node stores its attribute table under the referenced id, with the first
        // character removed when the value starts with the looked-up prefix. A later node with the
        // same reference replaces the entry.
        if (attributes.ContainsKey(ResourceStrings2.GetString(-922769265)))
        {
            string reference = attributes[ResourceStrings2.GetString(-922769265)].ToString();
            if (referencingTags.Contains(node.GetName()))
            {
                if (reference.StartsWith(ResourceStrings2.GetString(-923331296)))
                {
                    reference = reference.Remove(0, 1);
                    m_dicReferencedAttributes[reference] = attributes;
                }
            }
        }

        // A node whose id was recorded gets every attribute it lacks from the referencing node.
        // Because the walk is pre-order, this only happens when the referencing node comes before
        // the referenced one in the tree.
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923391418)))
        {
            string id = attributes[ResourceStrings2.GetString(-923391418)].ToString();
            if (m_dicReferencedAttributes.ContainsKey(id))
            {
                foreach (DictionaryEntry entry in m_dicReferencedAttributes[id])
                {
                    if (!attributes.ContainsKey(entry.Key))
                    {
                        attributes[entry.Key] = entry.Value;
                    }
                }
            }
        }

        // For the referencing names, two attribute values are copied under a second pair of keys,
        // overwriting them; PropagateAttribute then forces that second pair onto children.
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923301025)) && referencingTags.Contains(node.GetName()))
        {
            attributes[ResourceStrings2.GetString(-922771344)] = attributes[ResourceStrings2.GetString(-923301025)].ToString();
        }
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923301044)) && referencingTags.Contains(node.GetName()))
        {
            attributes[ResourceStrings2.GetString(-922771369)] = attributes[ResourceStrings2.GetString(-923301044)].ToString();
        }

        // A node of this name that has none of the three listed keys gets a default value for one
        // of them.
        if (node.GetName() == ResourceStrings2.GetString(-923523783)
            && !attributes.ContainsKey(ResourceStrings2.GetString(-923391418))
            && !attributes.ContainsKey(ResourceStrings2.GetString(-923435927))
            && !attributes.ContainsKey(ResourceStrings2.GetString(-923431705)))
        {
            attributes.Add(ResourceStrings2.GetString(-923435927), ResourceStrings2.GetString(-923683579));
        }

        // The attribute's value is looked up in m_blockParser and the result is split into
        // declarations, each into key and value. Parts after the second are ignored, and a
        // declaration with fewer than two non-empty parts is skipped.
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923506511)))
        {
            string declarations = m_blockParser.FindValues((string)attributes[ResourceStrings2.GetString(-923506511)]);
            foreach (string declaration in declarations.Split(new string[] { ResourceStrings2.GetString(-923309886) }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = declaration.Split(new string[] { ResourceStrings2.GetString(-923330392) }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 2)
                {
                    key = parts[0].Trim();
                    value = parts[1].Trim();
                    // A declared value overwrites the node's own attribute of the same key.
                    attributes[key] = value;
                    // Of the declared keys, only those listed in ItemNotations are passed on to
                    // the children here.
                    if (BinaryUtil.ContainsText(ItemNotations, ResourceStrings2.GetString(-923330500) + key + ResourceStrings2.GetString(-923330500), true))
                    {
                        PropagateAttribute(node, key, value, size, overwrite);
                    }
                }
            }
        }

        // Every listed attribute is pushed to the children, including values just set from
        // declarations; two keys are skipped in this loop. A declared key can be pushed twice
        // here, and the second push repeats the first with the same value.
        foreach (DictionaryEntry entry in attributes)
        {
            key = entry.Key.ToString();
            value = entry.Value.ToString();
            if (key == ResourceStrings2.GetString(-923336536) || key == ResourceStrings2.GetString(-922773691))
            {
                continue;
            }
            if (BinaryUtil.ContainsText(ItemNotations, ResourceStrings2.GetString(-923330500) + key + ResourceStrings2.GetString(-923330500), true))
            {
                PropagateAttribute(node, key, value, size, overwrite);
            }
        }

        // Children are walked after the parent has pushed values into them, so inherited values
        // travel down through any number of levels.
        foreach (DictionaryEntry entry in node.GetChildren())
        {
            ApplyInheritedAttributes((ConfigNode2)entry.Value, size, overwrite);
        }
    }

    /// <summary>
    /// Passes an attribute of the node on to its children
    /// </summary>
    private static void PropagateAttribute(ConfigNode2 node, string key, string value, FloatPoint size, bool overwrite)
    {
        // Each direct child's attribute table is changed in place; grandchildren receive the value
        // later, when ApplyInheritedAttributes reaches their parent.
        foreach (DictionaryEntry entry in node.GetChildren())
        {
            Hashtable childAttributes = ((ConfigNode2)entry.Value).GetAttributes();
            // These two keys go only to children of the four listed container names, and only when
            // the child lacks them; overwrite has no effect on them.
            if (key == ResourceStrings2.GetString(-923320733) || key == ResourceStrings2.GetString(-923301314))
            {
                bool container = node.GetName() == ResourceStrings2.GetString(-923336163)
                                 || node.GetName() == ResourceStrings2.GetString(-923696785)
                                 || node.GetName() == ResourceStrings2.GetString(-923683937)
                                 || node.GetName() == ResourceStrings2.GetString(-923351470);
                if (container && !childAttributes.ContainsKey(key))
                {
                    childAttributes.Add(key, value);
                }
            }
            else if (key != ResourceStrings2.GetString(-922768996) && (!childAttributes.ContainsKey(key) | overwrite))
            {
                // With overwrite, the old value is removed first, because Hashtable.Add throws
                // when the key is already present.
                if (overwrite && childAttributes.ContainsKey(key))
                {
                    childAttributes.Remove(key);
                }
                childAttributes.Add(key, value);
            }

            // These two keys are always set on the child, even when overwrite is false and the
            // child already defines them.
            if (key == ResourceStrings2.GetString(-922771344))
            {
                childAttributes[ResourceStrings2.GetString(-922771344)] = value;
            }
            if (key == ResourceStrings2.GetString(-922771369))
            {
                childAttributes[ResourceStrings2.GetString(-922771369)] = value;
            }
        }
    }

    /// <summary>
    /// Adds the default attributes of each node type that the node does not define
    /// </summary>
    private void ApplyDefaultAttributes(ConfigNode2 node)
    {
        IStringListProvider provider;
        string name = node.GetName();
        // The cache lookup uses the node name; on a miss, a provider is created from that name.
        if (!m_listProviders.TryGetValue(name, out provider))
        {
            string providerKey;
            provider = ObjectFactoryByName.CreateByName(node.GetName(), out providerKey);
            if (!m_listProviders.ContainsKey(providerKey))
            {
                m_listProviders.Add(providerKey, provider);
            }
        }

        // ResourceMap supplies the default text for each attribute name the provider lists. Only
        // names missing on the node are added, so the node's own and inherited values take
        // precedence.
        Dictionary<string, string> defaults = ResourceMap.GetEntries();
        IList<string> names = provider.ListNames();
        Hashtable attributes = node.GetAttributes();
        foreach (string attributeName in names)
        {
            if (!attributes.Contains(attributeName))
            {
                attributes.Add(attributeName, defaults[attributeName]);
            }
        }

        // Applied to every descendant. LoadDocument runs this after inheritance, so defaults fill
        // only what neither the node nor its ancestors set.
        foreach (DictionaryEntry entry in node.GetChildren())
        {
            ApplyDefaultAttributes((ConfigNode2)entry.Value);
        }
    }

    /// <summary>
    /// Registers the definitions found below the node
    /// </summary>
    private void CollectDefinitions(ConfigNode2 node)
    {
        // The whole loop sits in one try block, so an exception from any child is logged and ends
        // the scan of the remaining children.
        try
        {
            foreach (DictionaryEntry entry in node.GetChildren())
            {
                ConfigNode2 child = (ConfigNode2)entry.Value;
                // Nodes of this name are given to the caption renderer's style sets and are not
                // examined further.
                if (child.GetName() == ResourceStrings2.GetString(-923391873))
                {
                    m_captionRenderer.LoadStyleSets(child);
                    continue;
                }

                // A node of this name without an id is transparent: its children are scanned as if
                // they were direct children.
                if (ResourceStrings2.GetString(-923336163).Equals(child.GetName()) && !child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391418)))
                {
                    CollectDefinitions(child);
                    continue;
                }

                // For a node of this name with an id, each inner child of the listed name that has
                // a reference maps the outer id to that reference, prefix removed, in the caption
                // renderer's font name map; the first mapping for an id is kept.
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391418)) && child.GetName() == ResourceStrings2.GetString(-922771411))
                {
                    foreach (DictionaryEntry innerEntry in child.GetChildren())
                    {
                        ConfigNode2 inner = (ConfigNode2)innerEntry.Value;
                        if (!(inner.GetName() == ResourceStrings2.GetString(-922771397)))
                        {
                            continue;
                        }
                        if (!inner.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769265)))
                        {
                            continue;
                        }

                        string reference = inner.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString();
                        if (reference.StartsWith(ResourceStrings2.GetString(-923331296)))
                        {
                            reference = reference.Remove(0, 1);
                        }

                        string id = child.GetAttributes()[ResourceStrings2.GetString(-923391418)].ToString();
                        if (!m_captionRenderer.GetFontNameMap().ContainsKey(id))
                        {
                            m_captionRenderer.GetFontNameMap().Add(id, reference);
                        }
                    }
                    continue;
                }

                // Any other child with an id is registered: one name goes to the element
                // renderer's definitions, and all others go to the symbol table, where
                // RenderChildren and RenderReference look them up.
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391418)))
                {
                    string id = child.GetAttributes()[ResourceStrings2.GetString(-923391418)].ToString();
                    if (child.GetName() == ResourceStrings2.GetString(-922771444))
                    {
                        m_elementRenderer.GetDefinitions().Add(id, (ConfigNode2)entry.Value);
                    }
                    else
                    {
                        m_elementRenderer.GetStyler().GetSymbolTable().Set(id, (ConfigNode2)entry.Value);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBus.Publish(string.Concat(ResourceStrings2.GetString(-922771427), ex.Message), LogLevel.Debug);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922770950), LogLevel.Debug);
    }

    /// <summary>
    /// Parses the document text and loads it
    /// </summary>
    public ToleranceValue LoadDocument(string content, PixelPoint viewport)
    {
        // The text is parsed into a DrawingState7 first; all further work is shared with the other
        // overload.
        DrawingState7 state = MetadataParser.ParseXml(content);
        MessageBus.Publish(ResourceStrings2.GetString(-922770981), LogLevel.Debug);
        return LoadDocument(state, viewport);
    }

    /// <summary>
    /// Loads the parsed document and returns the rendered page
    /// </summary>
    public ToleranceValue LoadDocument(DrawingState7 state, PixelPoint viewport)
    {
        if (state == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922771012));
        }

        // Stored so that RenderImage can try image paths relative to this value's directory.
        m_documentPath = state.GetCaption();
        // Blocks are parsed before inheritance because ApplyInheritedAttributes queries
        // m_blockParser, and defaults come after inheritance so that they only fill gaps.
        ParseStyleBlocks(state.Geometry, false);
        MessageBus.Publish(ResourceStrings2.GetString(-922771071), LogLevel.Debug);

        VisitableNode2 root = new VisitableNode2();
        // Starts at 0 by 0. The outermost document node may set it during Render, and any
        // dimension still 0 afterwards is taken from the content's bounds.
        FloatPoint size = new FloatPoint(0f, 0f);
        ApplyInheritedAttributes(state.Geometry, size, false);
        MessageBus.Publish(ResourceStrings2.GetString(-922771091), LogLevel.Debug);
        LoadStyleSheets(state.Geometry);
        MessageBus.Publish(ResourceStrings2.GetString(-922771136), LogLevel.Debug);
        ResolveStyleReferences(state.Geometry, state.GetCaption());
        MessageBus.Publish(ResourceStrings2.GetString(-922771154), LogLevel.Debug);
        ApplyDefaultAttributes(state.Geometry);
        MessageBus.Publish(ResourceStrings2.GetString(-922771190), LogLevel.Debug);

        // size is passed by reference so the values set inside RenderChildren reach the sizing
        // code below.
        Render(state.Geometry, root, viewport, ref size);

        // Example: if no document node set a height, size.Y stays 0 and becomes the bottom edge of
        // the rendered content's bounds, while size.X keeps its value.
        if (size.GetX() == 0f || size.GetY() == 0f)
        {
            PathBuilderVisitor builder = new PathBuilderVisitor();
            FloatRect bounds = builder.Build(root);
            if (size.GetX() == 0f)
            {
                size.SetX(bounds.GetRight());
            }
            if (size.GetY() == 0f)
            {
                size.SetY(bounds.GetBottom());
            }
        }

        // Both dimensions are converted at 96 DPI, and the ratios of converted to raw size are
        // appended to the root transform. Example: if 800 converts to 600, scaleX is 0.75.
        float width = (float)UnitConverter3.PixelsToPointsAtDpi(size.GetX(), 96d);
        float height = (float)UnitConverter3.PixelsToPointsAtDpi(size.GetY(), 96d);
        ToleranceValue result = new ToleranceValue(width, height);

        if (root.GetCurrent() == null)
        {
            root.SetCurrent(new Transform2());
        }

        float scaleX = width / size.GetX();
        float scaleY = height / size.GetY();
        // The scale factors are read before Scale runs, so the test below sees the root transform
        // as rendering left it.
        float currentScaleX = (float)root.GetCurrent().GetScaleX();
        float currentScaleY = (float)root.GetCurrent().GetScaleY();
        root.GetCurrent().Scale(scaleX, scaleY, MatrixOrder.Append);
        // The state's own transform is appended only when the root had no scaling of its own
        // before the page scale was added.
        if (state.GetTransform() != null && currentScaleX == 1f && currentScaleY == 1f)
        {
            root.GetCurrent().Multiply(state.GetTransform(), MatrixOrder.Append);
        }

        result.AddChild(root);
        MessageBus.Publish(ResourceStrings2.GetString(-922770694), LogLevel.Debug);
        return result;
    }

    /// <summary>
    /// Resolves the references found in the text of style nodes
    /// </summary>
    private void ResolveStyleReferences(ConfigNode2 node, string documentName)
    {
        // Inside children with the matched name, each inner node whose trimmed, lower-cased text
        // contains the marker string is handed to ReferenceResolver2 together with the document
        // name and the shared font registry.
        foreach (DictionaryEntry entry in node.GetChildren())
        {
            ConfigNode2 child = (ConfigNode2)entry.Value;
            if (child.GetName() == ResourceStrings2.GetString(-922773691))
            {
                foreach (DictionaryEntry innerEntry in child.GetChildren())
                {
                    ConfigNode2 inner = (ConfigNode2)innerEntry.Value;
                    if (inner.GetSuffix().Trim().ToLower().IndexOf(ResourceStrings2.GetString(-923474729)) > -1)
                    {
                        ReferenceResolver2.ParseReferences(inner.GetSuffix(), documentName, m_fontRegistry);
                    }
                }
            }
            // Every child is walked, whether or not it matched.
            ResolveStyleReferences(child, documentName);
        }
    }

    public void Render(ConfigNode2 node, VisitableNode2 target, PixelPoint viewport, ref FloatPoint size)
    {
        // A viewport dimension of 0 or less falls back to DpiHelper's value before rendering
        // starts.
        if (viewport.GetX() <= 0)
        {
            viewport.SetX((int)DpiHelper.GetHorizontalPixels());
        }
        if (viewport.GetY() <= 0)
        {
            viewport.SetY((int)DpiHelper.GetVerticalPixels());
        }
        // Starts with sized false, so the first document node reached on a path sets the page
        // size.
        RenderChildren(node, target, viewport, ref size, this, false);
        MessageBus.Publish(ResourceStrings2.GetString(-922770723), LogLevel.Debug);
    }

    /// <summary>
    /// Renders the children of the node, sizing the page at the outermost document node
    /// </summary>
    private void RenderChildren(ConfigNode2 node, VisitableNode2 target, PixelPoint viewport, ref FloatPoint size, IRenderer renderer, bool sized)
    {
        // isRoot is true only for the document node that sets the page size; it makes that node's
        // view box map onto the computed size.
        bool isRoot = false;
        try
        {
            Hashtable attributes = node.GetAttributes();
            // Each node of the document name gets its own VisitableNode2, and everything below it
            // is attached there.
            if (node.GetName() == ResourceStrings2.GetString(-923696785))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770764), LogLevel.Debug);
                VisitableNode2 documentNode = new VisitableNode2();
                target.AddChild(documentNode);
                target = documentNode;
                isRoot = false;

                // sized is passed down by value, so only the first document node on each branch
                // sets size; document nodes nested inside it skip this block.
                if (!sized)
                {
                    sized = true;
                    isRoot = true;
                    // Non-zero m_scale components win over the viewport. Example: with m_scale 0,0
                    // and a viewport of 800 by 600, the converter's page is 800 by 600.
                    m_unitConverter.SetPageWidth(m_scale.GetX().Equals(0f) ? viewport.GetX() : m_scale.GetX());
                    m_unitConverter.SetPageHeight(m_scale.GetY().Equals(0f) ? viewport.GetY() : m_scale.GetY());

                    // size.X takes the converted attribute value only when that value is larger;
                    // otherwise, if size.X is still 0 or less, it takes the page width. Example:
                    // size.X 0 and an attribute converting to 500 gives 500; with no attribute it
                    // gives 800.
                    if (attributes.ContainsKey(ResourceStrings2.GetString(-923301025))
                        && m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301025)].ToString(), ResourceStrings2.GetString(-923301025), node) > size.GetX())
                    {
                        size.SetX((float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301025)].ToString(), ResourceStrings2.GetString(-923301025), node));
                    }
                    else if (size.GetX() <= 0f)
                    {
                        size.SetX(m_unitConverter.GetPageWidth());
                    }

                    if (attributes.ContainsKey(ResourceStrings2.GetString(-923301044))
                        && m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301044)].ToString(), ResourceStrings2.GetString(-923301044), node) > size.GetY())
                    {
                        size.SetY((float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301044)].ToString(), ResourceStrings2.GetString(-923301044), node));
                    }
                    else if (size.GetY() <= 0f)
                    {
                        size.SetY(m_unitConverter.GetPageHeight());
                    }
                }

                // The view box value is split on two separators and must yield exactly four
                // numbers (min x, min y, width, height); any other count leaves the transform
                // unchanged.
                if (attributes.ContainsKey(ResourceStrings2.GetString(-923739848)))
                {
                    MessageBus.Publish(ResourceStrings2.GetString(-922770813), LogLevel.Debug);
                    string aspect = ResourceStrings2.GetString(-923739919);
                    if (attributes.ContainsKey(ResourceStrings2.GetString(-922770786)))
                    {
                        aspect = (string)attributes[ResourceStrings2.GetString(-922770786)];
                    }

                    string[] values = attributes[ResourceStrings2.GetString(-923739848)].ToString().Split(new string[] { ResourceStrings2.GetString(-923334665), ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length == 4)
                    {
                        float minX = (float)m_unitConverter.ToPoints(values[0], string.Empty, node);
                        float minY = (float)m_unitConverter.ToPoints(values[1], string.Empty, node);
                        // The converter's page size is replaced by the view box size, so later
                        // conversions and GetPageWidth calls use the view box dimensions.
                        m_unitConverter.SetPageWidth((float)m_unitConverter.ToPoints(values[2], ResourceStrings2.GetString(-923739848), node));
                        m_unitConverter.SetPageHeight((float)m_unitConverter.ToPoints(values[3], ResourceStrings2.GetString(-923739848), node));

                        float width = m_unitConverter.GetPageWidth();
                        float height = m_unitConverter.GetPageHeight();
                        // The target size is the computed page size for the root node, otherwise
                        // the node's own size attributes, otherwise the view box size.
                        if (isRoot && size.GetX() != 0f)
                        {
                            width = size.GetX();
                        }
                        else if (attributes.ContainsKey(ResourceStrings2.GetString(-923301025)))
                        {
                            width = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301025)].ToString(), ResourceStrings2.GetString(-923301025), node);
                        }
                        if (isRoot && size.GetY() != 0f)
                        {
                            height = size.GetY();
                        }
                        else if (attributes.ContainsKey(ResourceStrings2.GetString(-923301044)))
                        {
                            height = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301044)].ToString(), ResourceStrings2.GetString(-923301044), node);
                        }

                        m_viewBox = new FloatRect(minX, minY, m_unitConverter.GetPageWidth(), m_unitConverter.GetPageHeight());
                        // Maps the view box rectangle onto the target size, using the node's
                        // aspect attribute or a looked-up default.
                        Transform2 viewBoxTransform = m_imageStore.ComputeViewBoxTransform(minX, minY, m_unitConverter.GetPageWidth(), m_unitConverter.GetPageHeight(), width, height, aspect);

                        if (target.GetCurrent() == null)
                        {
                            target.SetCurrent(new Transform2());
                        }
                        // A clip rectangle matching the view box is added only when the target has
                        // no nested entity yet.
                        if (target.GetNestedEntity() == null)
                        {
                            target.SetNestedEntity(new ShapeGroup());
                            PathGeometry3 clip = new PathGeometry3();
                            clip.SetClosed(true);
                            clip.AddRectangle(m_viewBox);
                            target.GetNestedEntity().AddChild(clip);
                        }

                        float offsetX = 0f;
                        float offsetY = 0f;
                        if (attributes.ContainsKey(ResourceStrings2.GetString(-923320733)))
                        {
                            offsetX = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), node);
                        }
                        if (attributes.ContainsKey(ResourceStrings2.GetString(-923301314)))
                        {
                            offsetY = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), node);
                        }
                        // The view box mapping is appended to the current transform, and the
                        // node's two position attributes are then applied as a translation.
                        target.GetCurrent().Multiply(viewBoxTransform, MatrixOrder.Append);
                        target.GetCurrent().Translate(offsetX, offsetY);
                    }
                }

                // Runs only while the node's options are empty, so its style text is split into
                // options once. For a name repeated in the text, the first value is kept.
                if (attributes.ContainsKey(ResourceStrings2.GetString(-922773691)) && node.GetOptions().Count == 0)
                {
                    MessageBus.Publish(ResourceStrings2.GetString(-922770828), LogLevel.Debug);
                    string style = CaptionRenderer.StripUnitSuffixes(attributes[ResourceStrings2.GetString(-922773691)].ToString());
                    foreach (string declaration in style.Split(new string[] { ResourceStrings2.GetString(-923309886) }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Split on colons; a value that itself contains a colon keeps only the
                        // text before its first colon.
                        string[] parts = declaration.Split(new char[] { ':' });
                        if (parts.Length < 2)
                        {
                            continue;
                        }
                        if (!node.GetOptions().ContainsKey(parts[0].Trim()))
                        {
                            node.GetOptions().Add(parts[0].Trim(), parts[1].Trim());
                        }
                    }

                    Hashtable options = node.GetOptions();
                    if (options.ContainsKey(ResourceStrings2.GetString(-923513336)) && options[ResourceStrings2.GetString(-923513336)].ToString() == ResourceStrings2.GetString(-923520582))
                    {
                        if (options.ContainsKey(ResourceStrings2.GetString(-923353367)))
                        {
                            m_unitConverter.ToPoints(options[ResourceStrings2.GetString(-923353367)].ToString(), ResourceStrings2.GetString(-923353367), node);
                        }
                        if (options.ContainsKey(ResourceStrings2.GetString(-923524699)))
                        {
                            m_unitConverter.ToPoints(options[ResourceStrings2.GetString(-923524699)].ToString(), ResourceStrings2.GetString(-923524699), node);
                        }
                    }
                }
            }

            bool referenced = false;
            // A new symbol scope spans this node's children and is closed at the end of the try
            // block.
            m_elementRenderer.GetStyler().GetSymbolTable().PushScope();

            // First pass: definitions below every child are collected before any child is
            // rendered, so a reference can use a definition that appears later among its siblings.
            for (int index = 0; index < node.GetChildren().Count; index++)
            {
                ConfigNode2 child = (ConfigNode2)node.GetChildren()[index];
                if (child.GetName() == ResourceStrings2.GetString(-922771355))
                {
                    MessageBus.Publish(ResourceStrings2.GetString(-922770879), LogLevel.Debug);
                    CollectDefinitions(child);
                }
            }

            // Second pass: for each child, decides whether it is skipped, replaced by a symbol,
            // stored as a definition or rendered.
            for (int index = 0; index < node.GetChildren().Count; index++)
            {
                referenced = false;
                ConfigNode2 child = (ConfigNode2)node.GetChildren()[index];
                if (child.GetName() == ResourceStrings2.GetString(-923506397))
                {
                    continue;
                }
                // Children whose attribute equals either of two values are skipped along with
                // their subtree.
                if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923516680))
                    && (Convert.ToString(child.GetAttributes()[ResourceStrings2.GetString(-923516680)]) == ResourceStrings2.GetString(-923305368)
                        || Convert.ToString(child.GetAttributes()[ResourceStrings2.GetString(-923516680)]) == ResourceStrings2.GetString(-923524185)))
                {
                    continue;
                }
                // Definition nodes were handled in the first pass.
                if (child.GetName() == ResourceStrings2.GetString(-922771355))
                {
                    continue;
                }

                // A node of the referencing name whose reference, with the prefix removed wherever
                // it occurs, is in the symbol table is replaced by a clone of that symbol. The
                // clone is also appended as its last child.
                if (child.GetName() == ResourceStrings2.GetString(-922771350)
                    && child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769265))
                    && m_elementRenderer.GetStyler().GetSymbolTable().Contains(child.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString().Replace(ResourceStrings2.GetString(-923331296), string.Empty)))
                {
                    string symbolId = child.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString().Replace(ResourceStrings2.GetString(-923331296), string.Empty);
                    ConfigNode2 symbol = (ConfigNode2)m_elementRenderer.GetStyler().GetSymbolTable()[symbolId].Clone();
                    Hashtable symbolAttributes = symbol.GetAttributes();
                    Hashtable childAttributes = child.GetAttributes();

                    // For a symbol of this name, the two position keys default to the same
                    // looked-up value when missing.
                    if (symbol.GetName() == ResourceStrings2.GetString(-923512369) && !symbolAttributes.ContainsKey(ResourceStrings2.GetString(-923320733)))
                    {
                        symbolAttributes.Add(ResourceStrings2.GetString(-923320733), ResourceStrings2.GetString(-923332216));
                    }
                    if (symbol.GetName() == ResourceStrings2.GetString(-923512369) && !symbolAttributes.ContainsKey(ResourceStrings2.GetString(-923301314)))
                    {
                        symbolAttributes.Add(ResourceStrings2.GetString(-923301314), ResourceStrings2.GetString(-923332216));
                    }

                    child.GetChildren().Add(child.GetChildren().Count, symbol);

                    // The mirrored size keys are added to the use node only where absent, unlike
                    // in ApplyInheritedAttributes, which overwrites them.
                    if (childAttributes.ContainsKey(ResourceStrings2.GetString(-923301025)) && !childAttributes.ContainsKey(ResourceStrings2.GetString(-922771344)))
                    {
                        childAttributes.Add(ResourceStrings2.GetString(-922771344), childAttributes[ResourceStrings2.GetString(-923301025)].ToString());
                    }
                    if (childAttributes.ContainsKey(ResourceStrings2.GetString(-923301044)) && !childAttributes.ContainsKey(ResourceStrings2.GetString(-922771369)))
                    {
                        childAttributes.Add(ResourceStrings2.GetString(-922771369), childAttributes[ResourceStrings2.GetString(-923301044)].ToString());
                    }

                    // The use node's position is turned into a translation appended to its
                    // transform attribute. InvariantCulture keeps the decimal point fixed
                    // regardless of the current culture, so offsets of 10 and 2.5 print as 10 and
                    // 2.5 between the looked-up prefix, separator and suffix.
                    float offsetX = 0f;
                    float offsetY = 0f;
                    if (childAttributes.ContainsKey(ResourceStrings2.GetString(-923320733)))
                    {
                        offsetX = (float)m_unitConverter.ToPoints(childAttributes[ResourceStrings2.GetString(-923320733)].ToString(), string.Empty, node);
                    }
                    if (childAttributes.ContainsKey(ResourceStrings2.GetString(-923301314)))
                    {
                        offsetY = (float)m_unitConverter.ToPoints(childAttributes[ResourceStrings2.GetString(-923301314)].ToString(), string.Empty, node);
                    }

                    if (offsetX != 0f || offsetY != 0f)
                    {
                        string translation = string.Concat(new string[]
                        {
                            ResourceStrings2.GetString(-922768197),
                            offsetX.ToString(CultureInfo.InvariantCulture),
                            ResourceStrings2.GetString(-923334665),
                            offsetY.ToString(CultureInfo.InvariantCulture),
                            ResourceStrings2.GetString(-923333629)
                        });
                        if (childAttributes.ContainsKey(ResourceStrings2.GetString(-923336536)))
                        {
                            childAttributes[ResourceStrings2.GetString(-923336536)] = string.Concat(childAttributes[ResourceStrings2.GetString(-923336536)]?.ToString(), translation);
                        }
                        else
                        {
                            childAttributes.Add(ResourceStrings2.GetString(-923336536), translation);
                        }
                    }

                    // The clone takes every use attribute it lacks, and for two keys the use value
                    // replaces the symbol's. The position keys are not copied because they were
                    // folded into the transform above.
                    foreach (DictionaryEntry entry in childAttributes)
                    {
                        string key = entry.Key.ToString();
                        if (key == ResourceStrings2.GetString(-923320733) || key == ResourceStrings2.GetString(-923301314))
                        {
                            continue;
                        }
                        if (key == ResourceStrings2.GetString(-923435927) && symbolAttributes.ContainsKey(key))
                        {
                            symbolAttributes.Remove(key);
                        }
                        if (key == ResourceStrings2.GetString(-923431705) && symbolAttributes.ContainsKey(key))
                        {
                            symbolAttributes.Remove(key);
                        }
                        if (!symbolAttributes.ContainsKey(key))
                        {
                            symbolAttributes.Add(key, entry.Value.ToString());
                        }
                    }

                    // From here on the clone stands in for the child: inheritance is applied to
                    // it, it is rendered with referenced true, and its subtree is walked.
                    child = symbol;
                    referenced = true;
                    ApplyInheritedAttributes(child, size, false);
                    MessageBus.Publish(ResourceStrings2.GetString(-922771091), LogLevel.Debug);
                }

                // Nodes of this name that refer to a known symbol are skipped entirely.
                if (child.GetName() == ResourceStrings2.GetString(-922770849)
                    && child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769265))
                    && m_elementRenderer.GetStyler().GetSymbolTable().Contains(child.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString().Replace(ResourceStrings2.GetString(-923331296), string.Empty)))
                {
                    continue;
                }

                // Matches the name exactly or in lower case; such a node is stored in the
                // definitions under its id and is not rendered.
                if (child.GetName() == ResourceStrings2.GetString(-922771444) || child.GetName() == ResourceStrings2.GetString(-922771444).ToLower())
                {
                    MessageBus.Publish(ResourceStrings2.GetString(-922770908), LogLevel.Debug);
                    m_elementRenderer.GetDefinitions().Add((string)child.GetAttributes()[ResourceStrings2.GetString(-923391418)], child);
                }
                else if (child.GetName() != ResourceStrings2.GetString(-922773691))
                {
                    // Remembered so that target can be restored for the next sibling. Children
                    // excluded by the name check above are neither rendered nor walked; only the
                    // earlier passes read their text.
                    VisitableNode2 parentTarget = target;
                    // A group node with this extra attribute becomes an effect node that holds the
                    // ShapeGroup returned by ResolveEffects.
                    if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) && child.GetName() == ResourceStrings2.GetString(-923336163))
                    {
                        MessageBus.Publish(ResourceStrings2.GetString(-922770882), LogLevel.Debug);
                        VisitableNode2 effectNode = new VisitableNode2();
                        ShapeGroup effects = m_elementRenderer.ResolveEffects(size, child);
                        effectNode.SetNestedEntity(effects);

                        // Effects are rescaled only under a non-identity parent transform, and
                        // only when the cached unit scale is known and not 1.
                        if (target.GetCurrent() != null && !target.GetCurrent().IsIdentity() && effectNode.GetNestedEntity() != null)
                        {
                            if (m_fUnitScale == float.PositiveInfinity)
                            {
                                m_fUnitScale = GetUnitScale(child.GetAttributes());
                            }
                            if (m_fUnitScale != float.PositiveInfinity && m_fUnitScale != 1f)
                            {
                                new ScaleVisitor().ApplyScale((NodeBase5)effectNode.GetNestedEntity(), m_fUnitScale);
                            }
                        }

                        target.AddChild(effectNode);
                        if (child.GetAttributes().Contains(ResourceStrings2.GetString(-923336536)))
                        {
                            effectNode.SetCurrent(TransformHexConverter.ToTransform(m_imageStore.ParseTransform(child.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString(), size)));
                        }

                        // Effect content is shifted by the negative view box origin, either added
                        // to its existing transform or set as a new translation.
                        if (effectNode.GetNestedEntity() != null && m_viewBox != FloatRect.Empty)
                        {
                            if (effectNode.GetNestedEntity().GetCurrent() != null)
                            {
                                effectNode.GetNestedEntity().GetCurrent().Translate(-m_viewBox.GetX(), -m_viewBox.GetY());
                            }
                            else
                            {
                                effectNode.GetNestedEntity().SetCurrent(new Transform2(1d, 0d, 0d, 1d, -m_viewBox.GetX(), -m_viewBox.GetY()));
                            }
                        }

                        ParameterHelper.ApplyParameters(effectNode, child);
                        // The rest of this child's rendering, including its subtree, is attached
                        // under the effect node.
                        target = effectNode;
                    }
                    else if (child.GetName() == ResourceStrings2.GetString(-923336163) || child.GetName() == ResourceStrings2.GetString(-923683937) || child.GetName() == ResourceStrings2.GetString(-922771350))
                    {
                        // Other group-like nodes get their own VisitableNode2. When its parameters
                        // disable it and a given extended-data key is absent, the whole subtree is
                        // skipped.
                        VisitableNode2 groupNode = new VisitableNode2();
                        ParameterHelper.ApplyParameters(groupNode, child);
                        if (!groupNode.IsEnabled() && !groupNode.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923305194)))
                        {
                            continue;
                        }
                        ApplyViewport(groupNode, child, size);
                        target.AddChild(groupNode);
                        target = groupNode;
                    }

                    // The child itself is rendered first and its children second, both under the
                    // chosen target; target is then reset for the next sibling.
                    RenderNode(child, target, size, referenced, true, renderer);
                    RenderChildren(child, target, viewport, ref size, renderer, sized);
                    target = parentTarget;
                }
            }

            m_elementRenderer.GetStyler().GetSymbolTable().PopScope();
        }
        catch (Exception ex)
        {
            // Any exception is logged, and the remaining children of this node are not processed.
            MessageBus.Publish(string.Concat(ResourceStrings2.GetString(-922770929), ex.Message), LogLevel.Debug);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922770450), LogLevel.Debug);
    }

    /// <summary>
    /// Sets the transformation and clipping of a nested viewport
    /// </summary>
    private void ApplyViewport(VisitableNode2 target, ConfigNode2 node, FloatPoint size)
    {
        // When the target already has a transform, that object itself is used, so the changes
        // below alter it in place before SetCurrent stores it again.
        Transform2 transform = new Transform2();
        if (target.GetCurrent() != null)
        {
            transform = target.GetCurrent();
        }

        Hashtable attributes = node.GetAttributes();
        Transform2 localTransform = new Transform2();
        if (attributes.Contains(ResourceStrings2.GetString(-923336536)))
        {
            // The node's own transform attribute is parsed against the current size and appended
            // last.
            localTransform = TransformHexConverter.ToTransform(m_imageStore.ParseTransform(attributes[ResourceStrings2.GetString(-923336536)].ToString(), size));
        }

        // The viewport size defaults to the current size and is replaced by the node's own size
        // attributes when present.
        float width = size.GetX();
        float height = size.GetY();
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923301025)))
        {
            width = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301025)].ToString(), ResourceStrings2.GetString(-923301025), node);
        }
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923301044)))
        {
            height = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301044)].ToString(), ResourceStrings2.GetString(-923301044), node);
        }

        if (attributes.ContainsKey(ResourceStrings2.GetString(-923739848)))
        {
            MessageBus.Publish(ResourceStrings2.GetString(-922770813), LogLevel.Debug);
            string aspect = ResourceStrings2.GetString(-923739919);
            if (attributes.ContainsKey(ResourceStrings2.GetString(-922770786)))
            {
                aspect = (string)attributes[ResourceStrings2.GetString(-922770786)];
            }

            string[] values = attributes[ResourceStrings2.GetString(-923739848)].ToString().Split(new string[] { ResourceStrings2.GetString(-923334665), ResourceStrings2.GetString(-923330500) }, StringSplitOptions.RemoveEmptyEntries);
            // Same four-value rule as in RenderChildren; the converter's page size and m_viewBox
            // are replaced as a side effect.
            if (values.Length == 4)
            {
                float minX = (float)m_unitConverter.ToPoints(values[0], string.Empty, node);
                float minY = (float)m_unitConverter.ToPoints(values[1], string.Empty, node);
                m_unitConverter.SetPageWidth((float)m_unitConverter.ToPoints(values[2], ResourceStrings2.GetString(-923739848), node));
                m_unitConverter.SetPageHeight((float)m_unitConverter.ToPoints(values[3], ResourceStrings2.GetString(-923739848), node));
                m_viewBox = new FloatRect(minX, minY, m_unitConverter.GetPageWidth(), m_unitConverter.GetPageHeight());
                Transform2 viewBoxTransform = m_imageStore.ComputeViewBoxTransform(minX, minY, m_unitConverter.GetPageWidth(), m_unitConverter.GetPageHeight(), width, height, aspect);
                transform.Multiply(viewBoxTransform, MatrixOrder.Append);
            }
        }

        // The clip is built from the transform before the node's local transform is appended, so
        // the node's own transform does not move the clip polygon.
        Transform2 clipTransform = transform.Clone();
        transform.Multiply(localTransform, MatrixOrder.Append);

        // Only nodes of this name get a clip, and only when the target has no nested entity yet.
        // The corners of the rectangle from 0,0 to width,height are mapped through clipTransform
        // and added as a closed polyline.
        if (target.GetNestedEntity() == null && node.GetName() == ResourceStrings2.GetString(-923683937))
        {
            target.SetNestedEntity(new ShapeGroup());
            PathGeometry3 clip = new PathGeometry3();
            clip.SetClosed(true);
            Vector3D2[] corners = new Vector3D2[]
            {
                new Vector3D2(0d, 0d),
                new Vector3D2(width, 0d),
                new Vector3D2(width, height),
                new Vector3D2(0d, height)
            };
            clipTransform.TransformPoints(corners);
            clip.AddPolyline(corners);
            target.GetNestedEntity().AddChild(clip);
        }

        target.SetCurrent(transform);
    }

    /// <summary>
    /// Gets the scale of the units used in the width and height attributes
    /// </summary>
    private float GetUnitScale(Hashtable attributes)
    {
        // Each dimension's scale is the conversion of the looked-up prefix plus the value's
        // two-letter suffix. Example: width 2 and height 3 give 3; only height known gives its
        // value; neither known gives PositiveInfinity, which the caller treats as unknown.
        object widthValue = attributes[ResourceStrings2.GetString(-923301025)];
        object heightValue = attributes[ResourceStrings2.GetString(-923301044)];
        float scaleX = float.PositiveInfinity;
        float scaleY = float.PositiveInfinity;

        if (widthValue != null)
        {
            string unit = widthValue.ToString();
            // A suffix is taken only when the value ends in two letters and not in the excluded
            // ending; a null attribute leaves this dimension unknown.
            if (!unit.EndsWith(ResourceStrings2.GetString(-923332447)) && EndsWithTwoLetters(unit))
            {
                unit = unit.Substring(unit.Length - 2);
                scaleX = (float)m_unitConverter.ToPoints(ResourceStrings2.GetString(-923326934) + unit, string.Empty, null);
            }
        }

        if (heightValue != null)
        {
            string unit = heightValue.ToString();
            if (!unit.EndsWith(ResourceStrings2.GetString(-923332447)) && EndsWithTwoLetters(unit))
            {
                unit = unit.Substring(unit.Length - 2);
                scaleY = (float)m_unitConverter.ToPoints(ResourceStrings2.GetString(-923326934) + unit, string.Empty, null);
            }
        }

        if (scaleX != float.PositiveInfinity && scaleY != float.PositiveInfinity)
        {
            scaleX = Math.Max(scaleX, scaleY);
        }
        else if (scaleY != float.PositiveInfinity)
        {
            scaleX = scaleY;
        }
        return scaleX;
    }

    /// <summary>
    /// Checks whether the value ends in a two-letter unit suffix, such as "mm"
    /// </summary>
    private static bool EndsWithTwoLetters(string unit)
    {
        // Example: "10mm" gives true, "10m" gives false, and "m" gives false because its length is
        // below 2.
        return unit.Length >= 2 && char.IsLetter(unit[unit.Length - 1]) && char.IsLetter(unit[unit.Length - 2]);
    }

    /// <summary>
    /// Checks whether the style of the node lets it be displayed
    /// </summary>
    private bool IsDisplayed(ConfigNode2 node)
    {
        // A node without this attribute is always displayed.
        if (!node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773691)))
        {
            return true;
        }

        // The attribute is split into declarations and each into name and value; a declaration
        // without a value gets an empty value.
        foreach (string declaration in node.GetAttributes()[ResourceStrings2.GetString(-922773691)].ToString().Split(new string[] { ResourceStrings2.GetString(-923309886) }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = declaration.Split(new string[] { ResourceStrings2.GetString(-923330392) }, StringSplitOptions.RemoveEmptyEntries);
            string name = parts[0].Trim();
            string value = string.Empty;
            if (parts.Length > 1)
            {
                value = parts[1].Trim();
            }
            // The node is hidden when this declaration's value contains none of the three
            // looked-up substrings. The test is by substring, so a value containing any of them
            // keeps the node visible.
            if (name == ResourceStrings2.GetString(-923420518)
                && !value.Contains(ResourceStrings2.GetString(-923523906))
                && !value.Contains(ResourceStrings2.GetString(-923520819))
                && !value.Contains(ResourceStrings2.GetString(-923302816)))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770495), LogLevel.Debug);
                return false;
            }
        }

        MessageBus.Publish(ResourceStrings2.GetString(-922770520), LogLevel.Debug);
        return true;
    }

    /// <summary>
    /// Renders a single node by its type
    /// </summary>
    internal void RenderNode(ConfigNode2 node, VisitableNode2 target, FloatPoint size, bool referenced, bool closed, IRenderer renderer)
    {
        MessageBus.Publish(string.Concat(ResourceStrings2.GetString(-922770544), node.GetName()), LogLevel.Debug);
        try
        {
            // The node registers itself in the symbol table under its id, with the prefix removed,
            // only if that id is free. Definitions collected earlier and the first node with a
            // given id are kept.
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923391418)))
            {
                string id = node.GetAttributes()[ResourceStrings2.GetString(-923391418)].ToString().Replace(ResourceStrings2.GetString(-923331296), string.Empty);
                MessageBus.Publish(string.Concat(ResourceStrings2.GetString(-922770569), id), LogLevel.Debug);
                if (!m_elementRenderer.GetStyler().GetSymbolTable().Contains(id))
                {
                    m_elementRenderer.GetStyler().GetSymbolTable().Set(id, node);
                }
            }

            // Registration happens before the display test, so a hidden node can still be
            // referenced.
            if (!IsDisplayed(node))
            {
                return;
            }

            // Dispatch is on the exact node name; a name that matches no branch is ignored.
            string name = node.GetName();
            if (name == ResourceStrings2.GetString(-923394499))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770669), LogLevel.Debug);
                HandleUnsupported(node, renderer);
            }
            else if (name == ResourceStrings2.GetString(-923330830))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770199), LogLevel.Debug);
                m_elementRenderer.EmitShapes(node, target, size, referenced, renderer);
            }
            else if (name == ResourceStrings2.GetString(-923330623))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770230), LogLevel.Debug);
                m_elementRenderer.EmitText(node, target, size, renderer);
            }
            else if (name == ResourceStrings2.GetString(-923351470))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770262), LogLevel.Debug);
                RenderImage(node, target, size);
            }
            else if (name == ResourceStrings2.GetString(-922770613))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770292), LogLevel.Debug);
                m_elementRenderer.EmitPolygon(node, target, size, renderer);
            }
            else if (name == ResourceStrings2.GetString(-922770608))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770321), LogLevel.Debug);
                ValidateTag(node);
            }
            else if (name == ResourceStrings2.GetString(-923354188))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770359), LogLevel.Debug);
                m_elementRenderer.RenderElement(node, target, size, renderer);
            }
            else if (name == ResourceStrings2.GetString(-922773645))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770388), LogLevel.Debug);
                m_elementRenderer.EmitGroup(node, target, size, true, renderer);
            }
            else if (name == ResourceStrings2.GetString(-922768641))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770420), LogLevel.Debug);
                m_elementRenderer.EmitGroup(node, target, size, false, renderer);
            }
            else if (name == ResourceStrings2.GetString(-923512369))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922769941), LogLevel.Debug);
                // For this node kind, a binding holding one looked-up value is replaced by another
                // before the path is emitted.
                Hashtable bindings = node.GetBindings();
                if (bindings.ContainsKey(ResourceStrings2.GetString(-922769241)) && (string)bindings[ResourceStrings2.GetString(-922769241)] == ResourceStrings2.GetString(-923326256))
                {
                    bindings.Remove(ResourceStrings2.GetString(-922769241));
                    bindings.Add(ResourceStrings2.GetString(-922769241), ResourceStrings2.GetString(-923326934));
                }
                m_elementRenderer.EmitPath(node, target, size, closed, renderer);
            }
            else if (name == ResourceStrings2.GetString(-922770644))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922769970), LogLevel.Debug);
                // Children of this name are drawn only under certain parents: as elements under
                // two parent names, and inline under a third.
                if (node.GetParent().GetName() == ResourceStrings2.GetString(-923523783) || node.GetParent().GetName() == ResourceStrings2.GetString(-922770686))
                {
                    m_captionRenderer.RenderElement(node, target, size, renderer);
                }
                if (node.GetParent().GetName() == ResourceStrings2.GetString(-922770626))
                {
                    m_captionRenderer.RenderInline(node, target, size, renderer);
                }
            }
            else if (name == ResourceStrings2.GetString(-923523783))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770002), LogLevel.Debug);
                // Resets the caption renderer's horizontal pen position before layout attributes
                // for a new block are read.
                m_captionRenderer.SetPenX(0f);
                m_captionRenderer.ReadLayoutAttributes(node, size);
            }
            else if (name == ResourceStrings2.GetString(-922770626))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770047), LogLevel.Debug);
                m_captionRenderer.RenderInline(node, target, size, renderer);
            }
            else if (name == ResourceStrings2.GetString(-922770686))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770077), LogLevel.Debug);
                m_captionRenderer.RenderStyledText(node, target, size, renderer);
            }
            else if (name == ResourceStrings2.GetString(-922771350))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770110), LogLevel.Debug);
                RenderReference(node, target, size, true, renderer);
            }
            else if (name == ResourceStrings2.GetString(-923683937))
            {
                MessageBus.Publish(ResourceStrings2.GetString(-922770138), LogLevel.Debug);
                // Nodes of this name render their children directly through RenderNode with the
                // same referenced and closed flags, not through RenderChildren.
                foreach (DictionaryEntry entry in node.GetChildren())
                {
                    RenderNode((ConfigNode2)entry.Value, target, size, referenced, closed, renderer);
                }
            }
        }
        catch (Exception ex)
        {
            // Failures are logged, and nothing more is drawn for this node.
            MessageBus.Publish(string.Concat(ResourceStrings2.GetString(-922770169), ex.Message), LogLevel.Debug);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922770148), LogLevel.Debug);
    }

    /// <summary>
    /// Copies the given attributes from the source node where the target lacks them
    /// </summary>
    private void CopyAttributes(ConfigNode2 source, ConfigNode2 target, string[] keys)
    {
        // A key is copied only when the source has it and the target lacks it, so existing target
        // values win.
        foreach (string key in keys)
        {
            if (source.GetAttributes().ContainsKey(key))
            {
                if (!target.GetAttributes().ContainsKey(key))
                {
                    target.GetAttributes().Add(key, source.GetAttributes()[key]);
                }
            }
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922769675), LogLevel.Debug);
    }

    /// <summary>
    /// Registers the identified children of the node and renders the children that use them
    /// </summary>
    private void RenderSymbolUses(ConfigNode2 node, VisitableNode2 target, FloatPoint size)
    {
        // First pass: every child carrying the key attribute is registered in m_dicSymbolNodes,
        // replacing any earlier entry with the same key. Children of one name first take the
        // parent's four position and size attributes where missing.
        for (int index = 0; index < node.GetChildren().Count; index++)
        {
            ConfigNode2 child = (ConfigNode2)node.GetChildren()[index];
            if (child.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923340160)))
            {
                if (child.GetName() == ResourceStrings2.GetString(-922769707))
                {
                    CopyAttributes(node, child, new string[]
                    {
                        ResourceStrings2.GetString(-923320733),
                        ResourceStrings2.GetString(-923301314),
                        ResourceStrings2.GetString(-923301025),
                        ResourceStrings2.GetString(-923301044)
                    });
                }
                m_dicSymbolNodes[(string)child.GetAttributes()[ResourceStrings2.GetString(-923340160)]] = child;
            }
        }

        // Second pass: children of the use name are rendered only after all siblings are
        // registered, so a use may come before the node it names.
        for (int index = 0; index < node.GetChildren().Count; index++)
        {
            ConfigNode2 child = (ConfigNode2)node.GetChildren()[index];
            if (child.GetName() == ResourceStrings2.GetString(-922769753))
            {
                RenderUse(child, target, size);
            }
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922769751), LogLevel.Debug);
    }

    /// <summary>
    /// Renders the image nodes a use node refers to
    /// </summary>
    private void RenderUse(ConfigNode2 node, VisitableNode2 target, FloatPoint size)
    {
        Hashtable attributes = node.GetAttributes();
        // Two attributes can each name a registered node; when both resolve, both nodes are
        // rendered.
        if (attributes.ContainsKey(ResourceStrings2.GetString(-923276934)) && m_dicSymbolNodes.ContainsKey((string)attributes[ResourceStrings2.GetString(-923276934)]))
        {
            ConfigNode2 symbol = m_dicSymbolNodes[attributes[ResourceStrings2.GetString(-923276934)].ToString()];
            // The override is written onto the shared registered node, so it stays in place for
            // later uses of that node.
            if (attributes.ContainsKey(ResourceStrings2.GetString(-923393802)))
            {
                symbol.GetAttributes()[ResourceStrings2.GetString(-923393802)] = attributes[ResourceStrings2.GetString(-923393802)].ToString();
            }
            // The first lookup advances m_imageIndex without putting it on the node; the second
            // sets the node's index to the current value and then advances it.
            m_imageIndex++;
            RenderImage(symbol, target, size);
        }

        if (attributes.ContainsKey(ResourceStrings2.GetString(-922769792)) && m_dicSymbolNodes.ContainsKey((string)attributes[ResourceStrings2.GetString(-922769792)]))
        {
            ConfigNode2 symbol = m_dicSymbolNodes[attributes[ResourceStrings2.GetString(-922769792)].ToString()];
            if (attributes.ContainsKey(ResourceStrings2.GetString(-923393802)))
            {
                symbol.GetAttributes()[ResourceStrings2.GetString(-923393802)] = attributes[ResourceStrings2.GetString(-923393802)].ToString();
            }
            symbol.SetIndex(m_imageIndex);
            m_imageIndex++;
            RenderImage(symbol, target, size);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922769770), LogLevel.Debug);
    }

    /// <summary>
    /// Renders the node that a reference node points to
    /// </summary>
    internal void RenderReference(ConfigNode2 node, VisitableNode2 target, FloatPoint size, bool closed, IRenderer renderer)
    {
        try
        {
            string id = string.Empty;
            // Without the reference attribute, id stays empty and is looked up as it is.
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769265)))
            {
                id = node.GetAttributes()[ResourceStrings2.GetString(-922769265)].ToString().Replace(ResourceStrings2.GetString(-923331296), string.Empty);
            }

            VisitableNode2 parentTarget = target;
            // A transform on the reference wraps the rendered symbol in a new child node carrying
            // that transform; otherwise output goes straight into target.
            if (node.GetAttributes().Contains(ResourceStrings2.GetString(-923336536)))
            {
                target = new VisitableNode2();
                parentTarget.AddChild(target);
                target.SetCurrent(TransformHexConverter.ToTransform(m_imageStore.ParseTransform(node.GetAttributes()[ResourceStrings2.GetString(-923336536)].ToString(), size)));
            }

            if (m_elementRenderer.GetStyler().GetSymbolTable().Contains(id))
            {
                ConfigNode2 symbol = m_elementRenderer.GetStyler().GetSymbolTable()[id];
                // The symbol is rendered with referenced false and closed true.
                RenderNode(symbol, target, size, false, true, renderer);
            }

            // A second attribute names a node whose children RenderSymbolUses registers and
            // renders, unless its lower-cased id equals a looked-up value.
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769031)))
            {
                string referenceId = m_elementRenderer.ExtractId(node.GetAttributes()[ResourceStrings2.GetString(-922769031)].ToString());
                if (referenceId.ToLower() != ResourceStrings2.GetString(-923326288))
                {
                    RenderSymbolUses(m_elementRenderer.GetStyler().GetSymbolTable()[referenceId], target, size);
                }
            }
        }
        catch (Exception ex)
        {
            MessageBus.Publish(ResourceStrings2.GetString(-922769810) + ex.Message, LogLevel.Debug);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922769770), LogLevel.Debug);
    }

    internal void HandleUnsupported(ConfigNode2 node, IRenderer renderer)
    {
        MessageBus.Publish(ResourceStrings2.GetString(-922769854), LogLevel.Debug);
    }

    /// <summary>
    /// Loads the image of the node and adds it to the target
    /// </summary>
    internal void RenderImage(ConfigNode2 node, VisitableNode2 target, FloatPoint size)
    {
        // Values are gathered in one pass over the attributes. Position and size are converted
        // against the current size, and missing ones stay 0.
        try
        {
            float x = 0f;
            float y = 0f;
            float width = 0f;
            float height = 0f;
            byte[] data = new byte[0];
            Hashtable attributes = node.GetAttributes();

            foreach (DictionaryEntry entry in attributes)
            {
                string key = entry.Key.ToString();
                if (key == ResourceStrings2.GetString(-923320733))
                {
                    x = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), node, size);
                }
                else if (key == ResourceStrings2.GetString(-923301314))
                {
                    y = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), node, size);
                }
                else if (key == ResourceStrings2.GetString(-923301025))
                {
                    width = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301025)].ToString(), ResourceStrings2.GetString(-923301025), node, size);
                }
                else if (key == ResourceStrings2.GetString(-923301044))
                {
                    height = (float)m_unitConverter.ToPoints(attributes[ResourceStrings2.GetString(-923301044)].ToString(), ResourceStrings2.GetString(-923301044), node, size);
                }
                else if (key == ResourceStrings2.GetString(-923391816) || key == ResourceStrings2.GetString(-922769265))
                {
                    // Either of two keys supplies the image path; when both are present, the one
                    // the Hashtable enumerates last decides data.
                    string path = attributes[entry.Key.ToString()].ToString();
                    // A path that does not exist as given loses its first two characters when it
                    // starts with one of three looked-up prefixes, and is then tried relative to
                    // the document's directory. If that also fails, the shortened path is still
                    // passed to the loader.
                    if (!File.Exists(path))
                    {
                        if (path.StartsWith(string.Concat(ResourceStrings2.GetString(-923333581), Path.DirectorySeparatorChar.ToString()))
                            || path.StartsWith(ResourceStrings2.GetString(-922769884))
                            || path.StartsWith(ResourceStrings2.GetString(-922769877)))
                        {
                            path = path.Substring(2);
                        }
                        string candidate = Path.Combine(Path.GetDirectoryName(m_documentPath ?? string.Empty) ?? string.Empty, path);
                        if (File.Exists(candidate))
                        {
                            path = candidate;
                        }
                    }
                    data = m_contentLoader.CreateContext(this, new FileResourceRequest(path)).GetBytes();
                }
            }

            // Nothing is added when no data was loaded or the data is empty.
            if (data.Length != 0)
            {
                VisitableNode2 imageNode = new VisitableNode2();
                if (attributes.ContainsKey(ResourceStrings2.GetString(-923336536)))
                {
                    Transform2 transform = TransformHexConverter.ToTransform(m_imageStore.ParseTransform(attributes[ResourceStrings2.GetString(-923336536)].ToString(), size));
                    imageNode.SetCurrent(transform);
                }

                float imageWidth = 0f;
                float imageHeight = 0f;
                // When the data decodes as an image, the bounds become the box from
                // ComputeImageTransform and the texture gets an empty aspect label. Otherwise the
                // box stays as given and carries the aspect text: x 10, y 20, width 100, height 50
                // give a texture at 10,20 sized 100 by 50.
                bool hasSize = TryGetImageSize(data, ref imageWidth, ref imageHeight);
                FloatRect bounds = new FloatRect(x, y, width, height);
                string aspect = attributes.ContainsKey(ResourceStrings2.GetString(-922770786))
                    ? (string)attributes[ResourceStrings2.GetString(-922770786)]
                    : ResourceStrings2.GetString(-923739919);
                if (hasSize)
                {
                    bounds = m_imageStore.ComputeImageTransform(imageWidth, imageHeight, bounds, aspect).TransformRect(bounds);
                    aspect = string.Empty;
                }

                Offset2D location = bounds.GetLocation();
                BitmapTexture texture = new BitmapTexture(new Vector3D2(location.GetX(), location.GetY()), bounds.GetSize(), data);
                texture.SetLabel5(aspect);
                imageNode.AddChild(texture);
                // Parameters are applied to the image node after the texture is added and before
                // the node joins the target.
                ParameterHelper.ApplyParameters(imageNode, node);
                target.AddChild(imageNode);
                MessageBus.Publish(string.Format(ResourceStrings2.GetString(-922769870), bounds), LogLevel.Debug);
            }
        }
        catch (Exception ex)
        {
            MessageBus.Publish(string.Concat(ResourceStrings2.GetString(-922769894), ex.Message), LogLevel.Debug);
        }
    }

    /// <summary>
    /// Reads the pixel size of the image data
    /// </summary>
    private static bool TryGetImageSize(byte[] data, ref float width, ref float height)
    {
        // Any exception while decoding yields false; width may already be set if reading the
        // height is what fails.
        try
        {
            using (RasterImage3 image = new RasterImage3(new MemoryStream(data)))
            {
                width = image.GetWidth();
                height = image.GetHeight();
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    internal void ValidateTag(ConfigNode2 node)
    {
        try
        {
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769410)))
            {
                node.GetAttributes()[ResourceStrings2.GetString(-922769410)].ToString();
            }
        }
        catch (Exception ex)
        {
            MessageBus.Publish(ResourceStrings2.GetString(-922769451) + ex.Message, LogLevel.Debug);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922769485), LogLevel.Debug);
    }

    internal string NormalizeLineBreaks(string text)
    {
        // The four replacements run in order on the same builder, so text produced by an earlier
        // replacement is seen by the later ones; every match becomes Environment.NewLine.
        StringBuilder builder = new StringBuilder(text);
        builder.Replace(ResourceStrings2.GetString(-923318997), Environment.NewLine);
        builder.Replace(ResourceStrings2.GetString(-923330462), Environment.NewLine);
        builder.Replace(ResourceStrings2.GetString(-923330412), Environment.NewLine);
        builder.Replace(ResourceStrings2.GetString(-923330448), Environment.NewLine);
        return builder.ToString();
    }

    public void Dispose()
    {
        // Reloads the registry that FontRegistry2.GetInstance returned in the constructor; the
        // importer's own dictionaries and helpers are left as they are.
        m_fontRegistry.Reload();
        MessageBus.Publish(ResourceStrings2.GetString(-922769515), LogLevel.Debug);
    }
}
