/*
 * Turns a drawing part's XML into shape objects inside a worksheet's or a chart item's shape
 * collection. ReadAll, or BuildElement when converting a shape into a group, reads each top-level
 * element as a node tree. ParseElement passes it through ReadAnchor, where ParseNode's recursive
 * walk fills a ShapeAnchor with anchor, transform, kind and ids and CreateElement creates the
 * shape; kind-specific parsers such as ParseShape, ParseGroup, ParseAnnotation and ParseProxy then
 * fill it in. Charts, content parts and some OLE image parts are queued in m_geometry and loaded
 * by ResolveDeferred after the whole part is read, which also remaps connector endpoints held in
 * pendingLinks. Parts it opens are recorded in the context's UsedParts table, and a chart's own
 * drawing is read by a second ElementBuilder created in LoadNestedContent.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;

/// <summary>
/// Walks the drawing part of a package and creates the shapes it describes.
/// </summary>
internal sealed class ElementBuilder
{
    /// <summary>
    /// Reader over the drawing XML being walked. ReadAll and BuildElement both Reset it and read
    /// from the start. LoadNestedContent replaces it with readers for nested parts, and within this
    /// class that happens only from ResolveDeferred, after the reading loops are done.
    /// </summary>
    private TokenReader m_r;
    /// <summary>
    /// Relationship map from id string to FileEntry for the drawing part, and may be null. With a
    /// null map, HasRelationship reports false and CollectMatching and LoadSlotData add or load
    /// nothing.
    /// </summary>
    private Hashtable from;
    /// <summary>
    /// True when shapes go into a chart item's own collection (xlsSrc given). It selects the
    /// chart-creation path in CreateElement and one of the conditions of its image branch.
    /// </summary>
    private bool isEmbedded;
    /// <summary>
    /// Relationship values whose ids occur in the XML of reference and extension shapes, each
    /// stored once. LoadNestedContent copies them into the chart's dependencies, and
    /// GetCollectedItems returns this same list.
    /// </summary>
    private ArrayList dependentScopes;
    /// <summary>
    /// DPI from UnitConverter3.GetDpi. It is the target resolution when EMU and offset values are
    /// converted to pixels in ReadPosition, ReadOrigin and ReadAnchorMarker.
    /// </summary>
    private int coordBase;
    [Tracked]
    private ConversionContext m_reexpr;
    [Tracked]
    private ChartItem m_xlsSrc;
    [Tracked]
    private Package m_workbook;
    [Tracked]
    private Workbook m_names;
    [Tracked]
    internal ShapeCollection2 elements;
    /// <summary>
    /// Base path against which relationship targets are resolved into package part paths.
    /// </summary>
    private string m_chartDataPath;
    [Tracked]
    private ElementHandler m_host;
    /// <summary>
    /// Anchors whose content is loaded only in ResolveDeferred: charts and content parts queued by
    /// ParseElement, and OLE image parts queued by CreateElement when SkipUnresolved is set.
    /// </summary>
    private ArrayList m_geometry = new ArrayList();
    /// <summary>
    /// Connection ranges created by ParseConnectionEnd. Their Row and EndRow hold raw shape ids
    /// until ResolveDeferred replaces them with indexes into elements.
    /// </summary>
    internal ArrayList pendingLinks = new ArrayList();

    /// <summary>
    /// Picks the target collection. With xlsSrc, the shapes and the workbook come from that chart
    /// item and its sheet; without it, they come from the context's worksheet. The reader is stored
    /// as given and is not read until ReadAll or BuildElement runs.
    /// </summary>
    internal ElementBuilder(ConversionContext context, ChartItem xlsSrc, Hashtable relationships, Package package, string chartDataPath, TokenReader reader)
    {
        m_reexpr = context;
        from = relationships;
        if (xlsSrc != null)
        {
            isEmbedded = true;

            m_xlsSrc = xlsSrc;
            elements = m_xlsSrc.GetShapes();
            m_names = xlsSrc.GetSheet().GetWorkbook();
        }
        else
        {
            isEmbedded = false;
            elements = m_reexpr.Worksheet.GetShapes();
            m_names = context.Worksheet.GetWorkbook();
        }
        m_workbook = package;
        coordBase = UnitConverter3.GetDpi();
        dependentScopes = new ArrayList();
        m_r = reader;
        m_chartDataPath = chartDataPath;
    }

    /// <summary>
    /// Processes through the tree structure and creates the shapes.
    /// </summary>
    internal void ReadAll(bool nested)
    {
        // A builder without a reader has nothing to parse, so it also skips ResolveDeferred.
        if (m_r == null) return;
        int i = 0;
        m_r.Reset();

        // An empty part is closed at once, and no deferred loading runs because nothing was
        // queued.
        if (!m_r.Read())
        {
            m_r.Close();
            return;
        }

        // One filter is reused for every node read in this pass.
        FilterBase buf = new DefaultFilter();

        // ReadToElement advances to the next element, and ReadNode then builds that element's
        // whole subtree. Each iteration therefore handles one top-level anchor element together
        // with its descendants.
        while (NodeLookup.ReadToElement(m_r))
        {
            Node2 n = m_r.ReadNode(buf, false);

            if (n.NodeKind == NodeKind2.Element)
            {
                // The counter i, not a count of shapes, becomes the shape's Hyperlink.Index in
                // CreateElement. The index therefore keeps the element's position in the part even
                // when earlier elements produced no shape.
                this.ParseElement((ElementNode5)n, i, nested);
            }

            i++;
            n.Dispose();

            // Both limits must be exceeded: more than 16384 nodes and a reader position beyond
            // 200000000. The rest of the part is then ignored, but the reader is still closed and
            // deferred loading still runs.
            if (i > 16384 && m_r.GetPosition() > 200000000L) break; //the xml file is too big
        }
        m_r.Close();

        // Runs only after the whole part is read, so charts and content parts are loaded with
        // every shape already created, and pendingLinks can be mapped to final indexes. The reader
        // is closed first because loading a nested chart drawing replaces m_r.
        this.ResolveDeferred();
    }

    /// <summary>
    /// Fills the EmbeddedOleObject that CreateElement attached to the image part as vhcl.Color. qu
    /// is the part's ImagePath. Both qu and ReplacementPath become package paths by dropping their
    /// first two characters and putting a pooled string in front.
    /// </summary>
    private void LoadImagePart(ImagePart2 vhcl, string qu)
    {
        EmbeddedOleObject dag = vhcl.Color;

        string relevantpath;
        byte[] imagearray = null;
        string imageformatstr = null;

        if (qu != null)
        {
            // For example, qu "AB/img.png" contributes "/img.png" after the pooled prefix. The
            // path is marked used before it is read.
            imageformatstr = StringPool.Lookup(-187908169) + qu.Substring(2);
            m_reexpr.Options.UsedParts[imageformatstr] = string.Empty;
            imagearray = Compressor.ReadPart(m_workbook, imageformatstr, false);
            // AddImage's returned index is stored plus one, so an AddImage result of 0 is stored
            // as 1.
            int intType = m_names.GetWorksheets().GetImageList().AddImage(imagearray, null) + 1;
            dag.SetStoredIndex(intType);
        }

        if (vhcl.ReplacementPath != null)
        {
            relevantpath = vhcl.ReplacementPath;
            relevantpath = StringPool.Lookup(-187908169) + relevantpath.Substring(2);
            m_reexpr.Options.UsedParts[relevantpath] = string.Empty;
            byte[] arr1 = Compressor.ReadPart(m_workbook, relevantpath, false);

            // The replacement part's bytes are loaded into the object first; inline Data may be
            // loaded on top later.
            dag.LoadFromBytes(arr1);
            // A decoded file name is set only for unlinked objects. It is skipped when the part
            // has a specific pooled extension and the object type is a packaged kind.
            if (!dag.IsLinked())
            {
                if (Path.GetExtension(relevantpath) != StringPool.Lookup(-187705104) || !FormatDetector.IsPackagedKind(dag.GetObjectType()))
                {
                    // EMF content gets the part's base name followed by a pooled suffix. Every
                    // other type keeps the part's file name unchanged.
                    if (dag.GetObjectType() == DocumentFormat2.Emf)
                    {
                        string relevent = Path.GetFileNameWithoutExtension(relevantpath) + StringPool.Lookup(-187822906);
                        dag.SetDecodedFileName(relevent);
                    }
                    else
                    {
                        dag.SetDecodedFileName(Path.GetFileName(relevantpath));
                    }
                }
            }
        }
        // A link reference takes precedence: it sets the link data and takes the file name from
        // LinkFileName. LinkTarget is used only when no link reference exists.
        if (vhcl.LinkReference != null)
        {
            dag.ParseLinkReference(vhcl.LinkReference);
            dag.SetDecodedFileName(vhcl.LinkFileName);
        }
        else if (vhcl.LinkTarget != null)
        {
            dag.CreateLinkEntry(vhcl.LinkTarget);
        }

        // Inline data is loaded after the replacement part, so when both exist LoadFromBytes runs
        // twice and the inline bytes come last.
        if (vhcl.Data != null)
        {
            dag.LoadFromBytes(vhcl.Data);
        }

        // The preview and visibility flags are applied whichever data source was used.
        dag.SetPreviewFlag(vhcl.ShowPreview);
        dag.SetVisible(vhcl.Visible);
    }

    /// <summary>
    /// Loads the raw bytes of a content part (SlotRecord) from the relationship named by the
    /// anchor's RelationId, and drops one ExternalLinks item for the same package path.
    /// </summary>
    private void LoadSlotData(ShapeAnchor va)
    {
        // Nothing is loaded without a relationship id or a relationship map.
        if (va.RelationId == null || from == null) return;

        FileEntry od = (FileEntry)from[va.RelationId];

        // ResolvePartPaths is called with false, and only element 0 is used: the part's package
        // path relative to m_chartDataPath.
        string[] data = ColorCodec.ResolvePartPaths(m_chartDataPath, od.FullPath, false);
        SlotRecord oleobj = (SlotRecord)va.Shape;

        m_reexpr.Options.UsedParts[data[0]] = string.Empty;
        byte[] arr1 = Compressor.ReadPart(m_workbook, data[0], false);
        oleobj.payload = arr1;
        // The relationship's Directory value is copied into primaryLabel.
        oleobj.primaryLabel = od.Directory;
        // Only the first ExternalLinks item whose Name equals the pooled prefix plus the part path
        // is removed. The method returns right after, so later items with the same name stay.
        string objpkgpath = StringPool.Lookup(-187744852) + data[0];
        if (m_names.ExternalLinks != null)
        {
            for (int i = 0; i < m_names.ExternalLinks.Items.Count; i++)
            {
                if (((LabelInfo)m_names.ExternalLinks.Items[i]).Name == objpkgpath)
                {
                    m_names.ExternalLinks.Items.RemoveAt(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Second phase of a read: loads queued chart, OLE and content-part data, then turns connector
    /// endpoint ids into shape indexes. It is called at the end of ReadAll and of BuildElement.
    /// </summary>
    private void ResolveDeferred()
    {
        int i;

        for (i = 0; i < m_geometry.Count; i++)
        {
            ShapeAnchor va = (ShapeAnchor)m_geometry[i];

            // Anchors whose shape was never created, or was dropped as a duplicate in
            // ParseElement, are passed over.
            if (va.Shape != null)
            {
                if (va.Shape.GetKind() == ShapeKind4.Chart)
                {
                    // The chart's relationship entry gives the part path and its Directory value.
                    // va.Requires comes from ParseChoice, and either value can select the extended
                    // chart reader in LoadPageContent.
                    FileEntry od = (FileEntry)from[va.RelationId];
                    this.LoadPageContent(((ViewBinding)va.Shape).GetTarget(), va.Requires, od.FullPath, od.Directory);
                }
                else if (va.Shape.GetKind() == ShapeKind4.OleObject)
                {
                    // The anchor's Part is the ImagePart2 set in CreateElement; its ImagePath
                    // becomes the qu argument.
                    this.LoadImagePart((ImagePart2)va.Part, ((ImagePart2)va.Part).ImagePath);
                }
                else if (va.Shape.GetKind() == ShapeKind4.ContentPart)
                {
                    this.LoadSlotData(va);
                }
            }
        }

        // Connection ranges store shape ids taken from the XML. A table from each shape's cached
        // order to its index in elements converts them; if two shapes report the same order, the
        // later index wins.
        if (pendingLinks.Count > 0)
        {
            Hashtable o = new Hashtable();
            for (i = 0; i < elements.Count; i++)
            {
                o[elements[i].GetCachedOrder()] = i;
            }

            // Example: shapes with cached orders 5 and 7 at indexes 0 and 1 turn a range with Row
            // 7 and EndRow 9 into Row 1 and EndRow -1. A value of -1 already means unset and is
            // left as it is; Column and EndColumn are not touched.
            foreach (CellRange2 ca in pendingLinks)
            {
                if (ca.Row != -1)
                {
                    object _ind = o[ca.Row];
                    if (_ind == null)
                        ca.Row = -1;
                    else
                        ca.Row = (int)_ind;
                }

                if (ca.EndRow != -1)
                {
                    object _ind = o[ca.EndRow];
                    if (_ind == null)
                        ca.EndRow = -1;
                    else
                        ca.EndRow = (int)_ind;
                }
            }
        }
    }

    /// <summary>
    /// Marks every shape in rr as a child before any of them is added, then adds them to the group
    /// in array order.
    /// </summary>
    internal void AppendChildren(Frame2 arrays, CellData[] rr)
    {
        for (int i = 0; i < rr.Length; i++)
        {
            rr[i].GetDrawingContext().GetShapeProperties().SetIsChild(true);
        }

        for (int i = 0; i < rr.Length; i++)
        {
            arrays.AddChild(rr[i]);
        }
    }

    /// <summary>
    /// Rebuilds the drawing held in m_r as a new group shape that stands in for source. It returns
    /// null when the collection will not create a group under the current flags. Otherwise every
    /// top-level element that yields a shape becomes a child of the group.
    /// </summary>
    internal CellData BuildElement(CellData source, ElementHandler handler)
    {
        Frame2 arrays = (Frame2)elements.CreateShape(ShapeKind4.Group, ShapeKind2.Nil, m_reexpr.Options.Flags);

        if (arrays == null) return null;

        // From here on, ParseElement registers created shapes with this handler under their id
        // attribute.
        m_host = handler;

        // Group effects start as a fresh EffectsFormat; children get their own through ParseShape.
        arrays.Effects = new EffectsFormat(arrays);

        // The group takes over the source's parent information.
        arrays.GetDrawingContext().SetParentInfo(source.GetDrawingContext().GetParentInfo());

        if (source.IsReferenceShape())
        {
            arrays.SetTagValue(source.GetTagValue());
            arrays.GetChildTransform().ChildX = 0;
            arrays.GetChildTransform().ChildY = 0;
            // Pixel sizes become child coordinates: pixels / DPI * 72 gives points, which
            // PointScale then scales. At 96 DPI a 192-pixel width gives 144 points times
            // PointScale. A reference shape keeps its tag and uses a zero child offset, so only
            // its size is mapped.
            arrays.GetChildTransform().ChildWidth = (int)((double)source.GetWidthPixels() / UnitConverter3.GetDpi() * 72 * UnitConverter3.PointScale);
            arrays.GetChildTransform().ChildHeight = (int)((double)source.GetHeightPixels() / UnitConverter3.GetDpi() * 72 * UnitConverter3.PointScale);
        }
        else
        {
            // Other sources map left and top with the same formula, so the child offset follows
            // the source's pixel position.
            arrays.GetChildTransform().ChildX = (int)((double)source.GetLeftPixels() / UnitConverter3.GetDpi() * 72 * UnitConverter3.PointScale);
            arrays.GetChildTransform().ChildY = (int)((double)source.GetTopPixels() / UnitConverter3.GetDpi() * 72 * UnitConverter3.PointScale);
            arrays.GetChildTransform().ChildWidth = (int)((double)source.GetWidthPixels() / UnitConverter3.GetDpi() * 72 * UnitConverter3.PointScale);
            arrays.GetChildTransform().ChildHeight = (int)((double)source.GetHeightPixels() / UnitConverter3.GetDpi() * 72 * UnitConverter3.PointScale);
        }

        ElementNode5 n;
        CellData target;

        Node2 temp;

        ArrayList arrayList = new ArrayList();
        int n_num = 0;

        // The reader is rewound, and the two Read calls step over the first two nodes. The loop
        // then scans until a node of kind End.
        m_r.Reset();

        FilterBase buf = new DefaultFilter();

        m_r.Read();
        m_r.Read();
        while (m_r.GetNodeKind() != NodeKind2.End)
        {
            // Non-element nodes are skipped whole. ReadNode consumes an element's subtree, so each
            // iteration moves the reader forward.
            if (m_r.GetNodeKind() != NodeKind2.Element)
            {
                m_r.Skip();
                continue;
            }

            temp = m_r.ReadNode(buf, false);

            n = (ElementNode5)temp;

            string name = n.Name;

            // Elements with these two pooled names become no children. The second is the name that
            // ParseGroup treats as a group's own properties.
            if (name == StringPool.Lookup(-187963578))
            {
                temp.Dispose();
                continue;
            }

            if (name == StringPool.Lookup(-187963562))
            {
                temp.Dispose();
                continue;
            }

            // n_num counts only elements that reach ParseElement, so children are indexed 0, 1, 2
            // in parse order.
            ShapeAnchor va = this.ParseElement(n, n_num++, true);

            temp.Dispose();

            // Elements whose shape was not created, or was dropped as a duplicate, are not added
            // to the group.
            if (va.Shape != null) arrayList.Add(va.Shape);
        }

        int size = arrayList.Count;
        if (size > 0)
        {
            CellData[] rr = new CellData[size];

            int k = 0;
            foreach (object o in arrayList)
            {
                rr[k++] = (CellData)o;

                target = (CellData)o;

                // Rectangles, rounded rectangles and chevrons with a solid fill whose RGB (alpha
                // masked off) is 0xFFFFFF, and whose text RGB is the same, get black text. A fill
                // of ARGB 0xFFFFFFFF masks to 0x00FFFFFF and qualifies; 0xFFFFFFFE does not.
                if (target.GetFill().GetFillType() == FillKind2.Solid)
                {
                    ShapeKind2 hk = target.GetShapeType();
                    if (hk == ShapeKind2.Rectangle || hk == ShapeKind2.RoundRectangle || hk == ShapeKind2.Chevron)
                    {
                        int ccval = target.GetFill().GetForeColor().ToArgb() & 0x00ffffff;
                        if (ccval == 0x00ffffff)
                            if ((target.GetTextBodyProperties().GetColor().ToArgb() & 0x00ffffff) == ccval)
                                target.GetTextBodyProperties().SetColor(System.Drawing.Color.Black);
                    }
                }
            }

            // ReparentAll moves all collected children under the group in one call.
            elements.ReparentAll(arrays, rr);
        }

        // The group takes the source's pixel bounds only for non-reference sources. For reference
        // sources, no pixel bounds are set here.
        if (!source.IsReferenceShape())
        {
            arrays.SetLeftPixels(source.GetLeftPixels());
            arrays.SetTopPixels(source.GetTopPixels());
            arrays.SetWidthPixels(source.GetWidthPixels());
            arrays.SetHeightPixels(source.GetHeightPixels());
        }

        // Loads any charts, OLE objects or content parts among the children and resolves connector
        // ids, now that every child exists.
        this.ResolveDeferred();

        return arrays;
    }

    /// <summary>
    /// Reads the text frame's rotation and bounds from a text body's transform element.
    /// </summary>
    private void ParseTextTransform(ElementNode5 element, ShapeAnchor va)
    {
        string rotation = NodeLookup.FindChildValue(element, StringPool.Lookup(-188013813));
        if (!string.IsNullOrEmpty(rotation))
        {
            // The rotation is parsed as a double and truncated to an int, so "5400000.7" becomes
            // 5400000.
            va.Shape.GetTextFrame().BodyProperties.Rotation = (int)ColorCodec.ParseDouble(rotation);
        }
        // A scratch anchor keeps the shape's own position untouched. ParseTransform fills Width
        // and Height only when the nested flag is true, so for top-level anchors the bounds stay
        // zero and TransformBounds is not set.
        ShapeAnchor bounds = new ShapeAnchor();
        ParseTransform(element, bounds, va.IsNested);
        // The bounds are stored as X, Y, Width, Height only when both sizes are non-zero.
        if (bounds.Width != 0 && bounds.Height != 0)
        {
            va.Shape.GetTextFrame().TransformBounds = new double[] { bounds.X, bounds.Y, bounds.Width, bounds.Height };
        }
    }

    /// <summary>
    /// Fills the shape's four effect colors from matching children. Each takes a Reference from the
    /// same pooled attribute. The first color is always parsed; the other three are parsed only
    /// when their element has content.
    /// </summary>
    private void ParseFillColors(ElementNode5 element, ShapeAnchor va)
    {
        // ParseShape runs this before ParseShapeProperties and clears Effects when no colors
        // element exists. An EffectsFormat created here therefore survives only when colors are
        // present.
        if (va.Shape.Effects == null)
        {
            va.Shape.Effects = new EffectsFormat(va.Shape);
        }
        EffectsFormat effects = va.Shape.Effects;
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child is ElementNode5)
            {
                ElementNode5 node = (ElementNode5)child;
                string name = node.Name;
                if (name == StringPool.Lookup(-187965271))
                {
                    // OpenReader returns a reader already positioned on this element, so its
                    // attribute can be read before ColorParser consumes the content.
                    TokenReader reader = this.OpenReader(node);
                    effects.FirstColor.Reference = reader.GetAttribute(StringPool.Lookup(-188012126), null);
                    CellColor color = ColorParser.Parse(reader);
                    effects.FirstColor.Color = color;
                }
                else if (name == StringPool.Lookup(-187965251))
                {
                    TokenReader reader = this.OpenReader(node);
                    effects.SecondColor.Reference = reader.GetAttribute(StringPool.Lookup(-188012126), null);
                    if (!reader.IsEmptyElement())
                    {
                        CellColor color = ColorParser.Parse(reader);
                        effects.SecondColor.Color = color;
                    }
                }
                else if (name == StringPool.Lookup(-187965309))
                {
                    TokenReader reader = this.OpenReader(node);
                    string reference = reader.GetAttribute(StringPool.Lookup(-188012126), null);
                    effects.ThirdColor.Reference = reference;
                    if (!reader.IsEmptyElement())
                    {
                        CellColor color = ColorParser.Parse(reader);
                        effects.ThirdColor.Color = color;
                    }
                }
                else if (name == StringPool.Lookup(-187965295))
                {
                    TokenReader reader = this.OpenReader(node);
                    effects.FourthColor.Reference = reader.GetAttribute(StringPool.Lookup(-188012126), null);
                    if (!reader.IsEmptyElement())
                    {
                        effects.FourthColor.Color = ColorParser.Parse(reader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads a chart part and its related data, style and color parts into chart. ResolvePartPaths
    /// with true yields three paths: the part, its relationships part, and a base path for
    /// resolving related targets.
    /// </summary>
    internal void LoadPageContent(ChartItem chart, string kind, string path, string directory)
    {
        TokenReader reader;
        Hashtable relations;
        string[] paths = ColorCodec.ResolvePartPaths(m_chartDataPath, path, true);
        reader = null;
        string partPath = paths[0];
        string basePath = paths[2];
        // Entries is reset before any part is read, so the chart's entry collection starts empty.
        chart.Entries = new EntryCollection10();
        relations = null;
        string nestedId;
        string relsPath = paths[1];
        // Related parts are handled only when the relationships part exists. In that case
        // relations holds the resolved map, which is passed to the style reader, the chart readers
        // and LoadNestedContent.
        if (m_workbook.FindPart(relsPath, true) != -1)
        {
            m_reexpr.Options.UsedParts[relsPath] = string.Empty;
            TokenReader relsReader = StreamFactory.OpenPart(m_workbook, relsPath, true);
            if (relsReader != null)
            {
                relations = EntryCollection8.ResolveEntryIndexes(relsReader, m_reexpr.Options, m_names, m_workbook, basePath);
                relsReader.Close();
                // Relations are visited in Hashtable order, which is not document order, so data,
                // style and color parts may be processed in any sequence.
                foreach (string key in relations.Keys)
                {
                    FileEntry entry = (FileEntry)relations[key];
                    string type = entry.Directory;
                    // Two relationship types carry embedded data. Missing data is skipped before
                    // the part is marked used. Otherwise a CalcPolicy(false) is set and the bytes
                    // are loaded into the chart's data.
                    if (type == StringPool.Lookup(-187901614) || type == StringPool.Lookup(-187963612))
                    {
                        string[] dataPaths = ColorCodec.ResolvePartPaths(paths[2], entry.FullPath, false);
                        byte[] data = Compressor.ReadPart(m_workbook, dataPaths[0], false);
                        if (data == null) continue;
                        m_reexpr.Options.UsedParts[dataPaths[0]] = string.Empty;
                        chart.SetCalcPolicy(new CalcPolicy(false));
                        CalcDataReader dataReader = new CalcDataReader(chart.GetData());
                        dataReader.Load(data, true);
                    }
                    else if (type == StringPool.Lookup(-187917387))
                    {
                        // A style part is marked used even when it is empty. Its raw bytes stay in
                        // StyleData either way, and only non-empty bytes are parsed by
                        // StyleReader.
                        string[] stylePaths = ColorCodec.ResolvePartPaths(basePath, entry.FullPath, false);
                        m_reexpr.Options.UsedParts[stylePaths[0]] = string.Empty;
                        chart.StyleData = Compressor.ReadPart(m_workbook, stylePaths[0], false);
                        if (chart.StyleData == null || chart.StyleData.Length == 0) continue;
                        using (MemoryStream stream = new MemoryStream(chart.StyleData))
                        {
                            ArchiveBuilder doc = NodeLookup.ParseStream(stream, null, false);
                            StyleReader styleReader = new StyleReader(chart, m_reexpr, relations);
                            styleReader.Read(doc, true);
                        }
                    }
                    else if (type == StringPool.Lookup(-187917807))
                    {
                        // Color parts follow the same pattern: marked used, stored raw in
                        // ColorData, and parsed only when non-empty.
                        string[] colorPaths = ColorCodec.ResolvePartPaths(basePath, entry.FullPath, false);
                        m_reexpr.Options.UsedParts[colorPaths[0]] = string.Empty;
                        chart.ColorData = Compressor.ReadPart(m_workbook, colorPaths[0], false);
                        if (chart.ColorData != null && chart.ColorData.Length != 0)
                        {
                            using (MemoryStream stream = new MemoryStream(chart.ColorData))
                            {
                                ArchiveBuilder doc = NodeLookup.ParseStream(stream, null, false);
                                ColorSchemeReader colorReader = new ColorSchemeReader(chart);
                                colorReader.Read(doc, true);
                            }
                        }
                    }
                }
            }
        }

        // The chart part is marked used before it is opened, whether or not it can be read.
        m_reexpr.Options.UsedParts[partPath] = string.Empty;
        nestedId = null;
        // Either a matching relationship Directory or a matching Requires value selects the
        // extended chart reader; everything else goes through ChartReader.
        if (directory == StringPool.Lookup(-187922612) || kind == StringPool.Lookup(-188013460))
        {
            ChartExReader exReader = new ChartExReader(m_reexpr.Options, m_reexpr, chart, relations);
            reader = StreamFactory.OpenPart(m_workbook, partPath, true);
            if (reader != null)
            {
                nestedId = exReader.Read(reader);
                reader.Close();
            }
            // Unless both style and color bytes are present, a default style pair is set: the
            // number 395 followed by a pooled string, plus a second pooled string.
            if (chart.StyleData == null || chart.ColorData == null)
            {
                chart.SetStyleInfo(395.ToString() + StringPool.Lookup(-187721571), StringPool.Lookup(-187720858));
            }
            // Kind keeps the Requires value, but only on the extended chart path.
            chart.Kind = kind;
        }
        else
        {
            // ChartReader makes two passes, Prepare and Read, and the part is opened twice, one
            // reader per pass.
            ChartReader chartReader = new ChartReader(m_reexpr.Options, m_reexpr, chart, relations);
            reader = StreamFactory.OpenPart(m_workbook, partPath, true);
            if (reader != null)
            {
                chartReader.Prepare(reader);
                reader.Close();
                reader = StreamFactory.OpenPart(m_workbook, partPath, true);
                nestedId = chartReader.Read(reader);
                reader.Close();
            }
            else
            {
                // If the chart part cannot be opened, the chart's shape is removed from elements.
                // The extended path does not remove it.
                elements.Remove((CellData)chart.GetShape());
            }
        }
        // Either reader may return a relationship id for the chart's own drawing, which is then
        // read into the chart's shapes.
        if (!string.IsNullOrEmpty(nestedId))
        {
            this.LoadNestedContent(chart, basePath, relations, nestedId);
        }
    }

    /// <summary>
    /// Reads a chart's own drawing part with a new embedded ElementBuilder. The part is found by id
    /// through relations; without relations, or without that id, nothing happens.
    /// </summary>
    private void LoadNestedContent(ChartItem chart, string basePath, Hashtable relations, string id)
    {
        if (relations == null || relations.Count == 0) return;
        if (!relations.ContainsKey(id)) return;

        FileEntry entry = (FileEntry)relations[id];
        string[] paths = ColorCodec.ResolvePartPaths(basePath, entry.FullPath, true);
        string partPath = paths[0];
        string relsPath = paths[1];
        string nestedBase = paths[2];
        Hashtable nestedRelations = null;
        // The drawing's relationships are resolved against nestedBase. Without a relationships
        // part, nestedRelations stays null for the inner builder.
        if (m_workbook.FindPart(relsPath, true) != -1)
        {
            m_reexpr.Options.UsedParts[relsPath] = string.Empty;
            // m_r is reused for the nested readers, which replaces the outer drawing reader.
            m_r = StreamFactory.OpenPart(m_workbook, relsPath, true);
            nestedRelations = EntryCollection8.ResolveEntryIndexes(m_r, m_reexpr.Options, m_names, m_workbook, nestedBase);
            m_r.Close();
        }
        m_reexpr.Options.UsedParts[partPath] = string.Empty;
        m_r = StreamFactory.OpenPart(m_workbook, partPath, true);
        // Passing chart as xlsSrc makes the inner builder embedded, so its shapes go into the
        // chart's collection. ReadAll(false) parses its top-level anchors as not nested.
        ElementBuilder builder = new ElementBuilder(m_reexpr, chart, nestedRelations, m_workbook, nestedBase, m_r);
        builder.ReadAll(false);
        m_r.Close();
        // Relationship values collected from the inner drawing's reference and extension XML
        // become dependencies of the chart.
        if (builder.dependentScopes.Count > 0)
        {
            chart.GetDependencies().AddRange(builder.dependentScopes);
        }
        if (m_names.ExternalLinks != null)
        {
            // After it is read, the drawing part is removed from ExternalLinks' sources.
            m_names.ExternalLinks.RemoveSource(partPath);
        }
    }

    /// <summary>
    /// Reads a picture's fill-related element: scale attributes, a settings block, and one child
    /// whose presence suppresses the horizontal flip.
    /// </summary>
    private void ParseProfile(ElementNode5 element, ShapeAnchor va)
    {
        bool flip = true;
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind == NodeKind2.Element)
            {
                ElementNode5 node = (ElementNode5)child;
                string name = node.Name;
                if (name == StringPool.Lookup(-187963394))
                {
                    ParseProfileScales(node, va);
                }
                else if (name == StringPool.Lookup(-188005572))
                {
                    ParseProfileSettings(node, va);
                }
                else if (name == StringPool.Lookup(-187954008))
                {
                    flip = false;
                }
            }
        }
        // flip starts true. If no child carries the third pooled name, SetFlipHorizontal(true) is
        // called; when that child is present, no call is made at all.
        if (flip)
        {
            va.Shape.SetFlipHorizontal(flip);
        }
    }

    /// <summary>
    /// Each of four pooled attributes is parsed as a decimal and written raw through WriteRawC,
    /// WriteRawB, WriteRawD or WriteRawA. Writes follow the attributes' order, and unknown
    /// attributes are ignored.
    /// </summary>
    private void ParseProfileScales(ElementNode5 element, ShapeAnchor va)
    {
        if (!element.HasAttributes()) return;

        ProfileState state = va.Shape.GetShadowFormat();
        foreach (ArchiveEntry2 attr in element.GetAttributes())
        {
            string value = attr.Value;
            string name = attr.Name;
            if (name == StringPool.Lookup(-187705489))
            {
                state.WriteRawC(ColorCodec.ParseDecimal(value));
            }
            else if (name == StringPool.Lookup(-187720321))
            {
                state.WriteRawB(ColorCodec.ParseDecimal(value));
            }
            else if (name == StringPool.Lookup(-187705481))
            {
                state.WriteRawD(ColorCodec.ParseDecimal(value));
            }
            else if (name == StringPool.Lookup(-187720377))
            {
                state.WriteRawA(ColorCodec.ParseDecimal(value));
            }
        }
    }

    /// <summary>
    /// Dispatches each child element of the settings block; an unrecognised child is kept as text.
    /// </summary>
    private void ParseProfileSettings(ElementNode5 element, ShapeAnchor va)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            if (name == StringPool.Lookup(-187963444))
            {
                string threshold = node.GetAttribute(StringPool.Lookup(-187996756));
                // An empty or missing threshold leaves the current value; otherwise it is parsed
                // as an int.
                if (string.IsNullOrEmpty(threshold)) continue;
                va.Shape.GetShadowFormat().Threshold = ColorCodec.ParseInt(threshold);
            }
            else if (name == StringPool.Lookup(-187963426))
            {
                ParseProfilePair(node, va);
            }
            else if (name == StringPool.Lookup(-187999622))
            {
                string text = node.GetAttribute(StringPool.Lookup(-187996742));
                if (!string.IsNullOrEmpty(text))
                {
                    // Both values are fractions scaled to percent: "0.25" is stored as 25 and
                    // "1.5" as 150. Each is set only when its attribute is present, and a missing
                    // gain simply ends this child's handling.
                    va.Shape.GetShadowFormat().SetOffsetPercent(ColorCodec.ParseDecimal(text) * 100d);
                }
                text = node.GetAttribute(StringPool.Lookup(-187996791));
                if (string.IsNullOrEmpty(text)) continue;
                va.Shape.GetShadowFormat().SetGain(ColorCodec.ParseDecimal(text) * 100d);
            }
            else if (name == StringPool.Lookup(-187963474))
            {
                va.Shape.GetShadowFormat().SetFlagTwo(true);
            }
            else if (name == StringPool.Lookup(-188009671))
            {
                ParseProfileLabels(node, va);
            }
            else if (name == StringPool.Lookup(-187963460))
            {
                ParseProfileChannels(node, va);
            }
            else
            {
                // Unknown children are stored as rendered XML strings in document order. The list
                // is created on first use, so it stays null when every child is recognised.
                if (va.Shape.GetShadowFormat().SavedItems == null)
                {
                    va.Shape.GetShadowFormat().SavedItems = new ArrayList();
                }
                string text = NodeLookup.RenderText(node, true);
                va.Shape.GetShadowFormat().SavedItems.Add(text);
            }
        }
    }

    /// <summary>
    /// Reads label and relationship data from list items inside the settings extension.
    /// </summary>
    private void ParseProfileLabels(ElementNode5 element, ShapeAnchor va)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            // Only element children with the pooled item name are searched; inside them, items are
            // matched by name alone.
            if (child.NodeKind != NodeKind2.Element || child.Name != StringPool.Lookup(-188009716)) continue;

            for (Node2 item = child.FirstChild(); item != null; item = item.NextSibling())
            {
                string name = item.Name;
                if (name == StringPool.Lookup(-187963518))
                {
                    // The label comes from a namespace-qualified attribute; an item without it is
                    // skipped.
                    ArchiveEntry2 label = item.GetAttributes().FindQualified(StringPool.Lookup(-187710620), null);
                    if (label == null) continue;
                    va.Shape.GetShadowFormat().Label = label.Value;
                }
                else if (name == StringPool.Lookup(-187963492))
                {
                    string id = null;
                    ArchiveEntry2 attr = item.GetAttributes().FindQualified(StringPool.Lookup(-187845862), null);
                    if (attr != null)
                    {
                        id = attr.Value;
                    }
                    // A relationship id, when present, takes precedence: its entry's Release(true)
                    // result becomes SlotIndex, provided from is non-null. Without that id, a link
                    // attribute is tried, and its entry's full path becomes ProfilePath.
                    if (!string.IsNullOrEmpty(id))
                    {
                        if (from != null)
                        {
                            FileEntry entry = (FileEntry)from[id];
                            va.Shape.GetShadowFormat().SlotIndex = entry.Release(true);
                        }
                    }
                    else
                    {
                        attr = item.GetAttributes().FindQualified(StringPool.Lookup(-187846268), null);
                        string link = null;
                        if (attr != null)
                        {
                            link = attr.Value;
                        }
                        if (!string.IsNullOrEmpty(link))
                        {
                            FileEntry entry = (FileEntry)from[link];
                            va.Shape.GetShadowFormat().ProfilePath = entry.FullPath;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects at most two colors from element children, in order. Further children are ignored,
    /// and with a single child the array is [color, null].
    /// </summary>
    private void ParseProfileChannels(ElementNode5 element, ShapeAnchor va)
    {
        CellColor[] channels = new CellColor[2];
        int count = 0;
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind == NodeKind2.Element)
            {
                // Each color is created with the true constructor argument and filled by
                // ColorParser.ParseInto from a reader over the child.
                CellColor color = new CellColor(true);
                ColorParser.ParseInto(this.OpenReader((ElementNode5)child), color);
                channels[count++] = color;
                if (count >= 2) break;
            }
        }
        va.Shape.GetShadowFormat().Channels = channels;
    }

    /// <summary>
    /// The pair is stored only when both colors are present; a half-filled pair leaves ActivePair
    /// unchanged.
    /// </summary>
    private void ParseProfilePair(ElementNode5 element, ShapeAnchor va)
    {
        BlockPair pair = new BlockPair();
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind == NodeKind2.Element)
            {
                ElementNode5 node = (ElementNode5)child;
                string name = node.Name;
                if (name == StringPool.Lookup(-187963806))
                {
                    pair.First = ColorParser.Parse(this.OpenReader(node));
                }
                else if (name == StringPool.Lookup(-187963792))
                {
                    pair.Second = ColorParser.Parse(this.OpenReader(node));
                }
            }
        }
        if (pair.First != null && pair.Second != null)
        {
            va.Shape.GetShadowFormat().ActivePair = pair;
        }
    }

    /// <summary>
    /// The element is serialised again into a fresh reader so that ShapeRefresher can apply it to
    /// the shape's column formatter.
    /// </summary>
    private void ParseColumnFormat(ElementNode5 element, ShapeAnchor va)
    {
        ColumnFormatter2 formatter = va.Shape.GetStyleFormatting().GetColumnFormatter();
        ShapeRefresher.Apply(this.OpenReader(element), formatter);
    }

    /// <summary>
    /// Every fill branch in ParseShapeProperties goes through this accessor, always with the false
    /// argument.
    /// </summary>
    private FillFormatCore GetFillFormat(ShapeAnchor va)
    {
        return va.Shape.GetFormatOfKind(FormatKind.Fill, false);
    }

    /// <summary>
    /// Applies a shape-properties element to the anchor's shape: name, transform, geometry, fill,
    /// styling XML and extensions.
    /// </summary>
    private void ParseShapeProperties(ElementNode5 element, ShapeAnchor va)
    {
        bool hasFill = false;
        // The name comes from a pooled attribute and may be null when the attribute is absent.
        va.Shape.Name = element.GetAttribute(StringPool.Lookup(-187996628));
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            if (name == null) continue;

            if (name == StringPool.Lookup(-187963836))
            {
                // Offset and size are read only for nested anchors, while child offset and size
                // are always read (see ParseTransform).
                ParseTransform(node, va, va.IsNested);
            }
            else if (name == StringPool.Lookup(-187963822))
            {
                ParseCustomGeometry(node, va);
            }
            else if (name == StringPool.Lookup(-187962795))
            {
                ParsePresetGeometry(node, va);
            }
            else if (name == StringPool.Lookup(-187962690))
            {
                GetFillFormat(va).SetFillType(FillKind2.None);
                hasFill = true;
            }
            else if (name == StringPool.Lookup(-188013094))
            {
                // A solid-fill element that has any attribute is skipped entirely and does not
                // count as a fill.
                if (node.HasAttribute()) continue;
                FillFormatCore fill = GetFillFormat(va);
                CellColor color = ColorParser.Parse(this.OpenReader(node));
                fill.SetFillType(FillKind2.Solid);
                fill.GetSolidFill().Color = color;
                // hasFill defers the change notification until all children are read, so it fires
                // once per element, after the fill is complete.
                hasFill = true;
            }
            else if (name == StringPool.Lookup(-187963856))
            {
                FillFormatCore fill = GetFillFormat(va);
                fill.SetFillType(FillKind2.Gradient);
                GradientEditor gradient = fill.GetGradientFill();
                // Gradient, pattern and picture fills each use a new FillReader bound to the
                // context and to this builder's relationship map.
                FillReader reader = new FillReader(m_reexpr, from);
                reader.ReadGradient(this.OpenReader(node), gradient);
                hasFill = true;
            }
            else if (name == StringPool.Lookup(-187963869))
            {
                FillFormatCore fill = GetFillFormat(va);
                FillReader reader = new FillReader(m_reexpr, from);
                reader.ReadPattern(this.OpenReader(node), fill);
                hasFill = true;
            }
            else if (name == StringPool.Lookup(-187963903))
            {
                FillFormatCore fill = GetFillFormat(va);
                FillReader reader = new FillReader(m_reexpr, from);
                reader.ReadPicture(this.OpenReader(node), fill);
                hasFill = true;
            }
            else if (name == StringPool.Lookup(-187963658))
            {
                GetFillFormat(va).SetFillType(FillKind2.Group);
                hasFill = true;
            }
            else if (name == StringPool.Lookup(-187963708))
            {
                // These styling children are not interpreted; their rendered XML is stored on the
                // shape's style formatting as is.
                va.Shape.GetStyleFormatting().GetFontInfo().SecondaryXml = NodeLookup.RenderText(node, true);
            }
            else if (name == StringPool.Lookup(-187963882))
            {
                va.Shape.GetStyleFormatting().EffectXml = NodeLookup.RenderText(node, true);
            }
            else if (name == StringPool.Lookup(-187963674))
            {
                va.Shape.GetStyleFormatting().GetScene().Xml = NodeLookup.RenderText(node, true);
            }
            else if (name == StringPool.Lookup(-187963831))
            {
                va.Shape.GetStyleFormatting().GetFontInfo().PrimaryXml = NodeLookup.RenderText(node, true);
            }
            else if (name == StringPool.Lookup(-187963702))
            {
                ParseColumnFormat(node, va);
            }
            else if (name == StringPool.Lookup(-188009671))
            {
                // The extension list is both stored as XML and applied to the shape through a
                // fresh reader.
                va.Shape.GetStyleFormatting().ExtensionXml = NodeLookup.RenderText(node, true);
                ShapeRefresher.Apply(this.OpenReader(node), va.Shape);
            }
        }
        // Fires one Fill change on the fill's owner if any fill child was seen, including a
        // no-fill element.
        if (hasFill)
        {
            FillFormatCore fill = GetFillFormat(va);
            fill.Owner.NotifyChanged(ChangeKind2.Fill, fill);
        }
    }

    /// <summary>
    /// Each element child becomes a PercentValue made from its name and formula attributes,
    /// appended in document order.
    /// </summary>
    private void ParseGuides(ElementNode5 element, PathBuilder3 builder)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child is ElementNode5)
            {
                ElementNode5 node = (ElementNode5)child;
                string name = node.GetAttribute(StringPool.Lookup(-187747854));
                string formula = node.GetAttribute(StringPool.Lookup(-188011448));
                builder.GetGuideList().Add(new PercentValue(name, formula));
            }
        }
    }

    private void ParsePathList(ElementNode5 element, PathBuilder3 builder, ShapeAnchor va)
    {
        builder.GetPathList();
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child is ElementNode5)
            {
                ElementNode5 node = (ElementNode5)child;
                // Only children with the pooled path name are parsed, and each adds one row to the
                // builder's path list.
                if (node.Name == StringPool.Lookup(-187829817))
                {
                    ParsePath(node, builder, va);
                }
            }
        }
    }

    /// <summary>
    /// Builds one path row: size and flags from attributes, then drawing commands from child
    /// elements, always ending with an End command.
    /// </summary>
    private void ParsePath(ElementNode5 element, PathBuilder3 builder, ShapeAnchor va)
    {
        PathCommand command;
        Row2 path = new Row2();
        // The anchor's size, truncated to long, is the default path size; explicit attributes
        // below replace it.
        path.Height = (long)va.Height;
        path.Width = (long)va.Width;
        foreach (ArchiveEntry2 attr in element.GetAttributes())
        {
            string name = attr.Name;
            if (name == StringPool.Lookup(-187996230))
            {
                // The extrusion flag is true only when the value equals one pooled literal. Stroke
                // is true for any value except another pooled literal, and keeps its default when
                // the attribute is absent.
                path.ExtrusionOk = attr.Value == StringPool.Lookup(-187720485);
            }
            else if (name == StringPool.Lookup(-187748302))
            {
                path.FillMode = ColorConverter.ParseFillMode(attr.Value);
            }
            else if (name == StringPool.Lookup(-187826404))
            {
                path.Stroke = attr.Value != StringPool.Lookup(-187721598);
            }
            else if (name == StringPool.Lookup(-187711458))
            {
                // long.Parse with the invariant culture throws on non-integer text, and that
                // exception propagates out of this method.
                path.Height = long.Parse(attr.Value, CultureInfo.InvariantCulture);
            }
            else if (name == StringPool.Lookup(-187711466))
            {
                path.Width = long.Parse(attr.Value, CultureInfo.InvariantCulture);
            }
        }

        RowCollection paths = builder.GetPathList();
        // current is the pen position. Each drawing command starts from it, and MoveTo,
        // CubicBezierTo and LineTo update it.
        ValuePair5 current = new ValuePair5();
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (!(child is ElementNode5)) continue;

            ElementNode5 node = (ElementNode5)child;
            if (node.Name == StringPool.Lookup(-187963683))
            {
                // MoveTo, LineTo and CubicBezierTo are added only when the element has exactly 1,
                // 1 and 3 child nodes; any other count drops that command silently.
                if (node.ChildNodes().GetCount() == 1)
                {
                    command = new PathCommand(PathCommandKind.MoveTo);
                    current = this.ReadPoint((ElementNode5)node.ChildNodes()[0], StringPool.Lookup(-187886137), StringPool.Lookup(-187830158));
                    command.GetPoints().Add(current);
                    path.AddCommand(command);
                }
            }
            else if (node.Name == StringPool.Lookup(-187963744))
            {
                if (node.ChildNodes().GetCount() == 3)
                {
                    // A cubic command holds four points: the current pen position, two control
                    // points, and the end point, which becomes the new pen position.
                    command = new PathCommand(PathCommandKind.CubicBezierTo);
                    command.GetPoints().Add(current);
                    command.GetPoints().Add(this.ReadPoint((ElementNode5)node.ChildNodes()[0], StringPool.Lookup(-187886137), StringPool.Lookup(-187830158)));
                    command.GetPoints().Add(this.ReadPoint((ElementNode5)node.ChildNodes()[1], StringPool.Lookup(-187886137), StringPool.Lookup(-187830158)));
                    current = this.ReadPoint((ElementNode5)node.ChildNodes()[2], StringPool.Lookup(-187886137), StringPool.Lookup(-187830158));
                    command.GetPoints().Add(current);
                    path.AddCommand(command);
                }
            }
            else if (node.Name == StringPool.Lookup(-187963725))
            {
                // ArcTo starts from the anchor's X and Y rather than from the pen. It reads two
                // points from pooled attribute pairs on the element itself and leaves the pen
                // unchanged.
                command = new PathCommand(PathCommandKind.ArcTo);
                command.GetPoints().Add(new ValuePair5(va.X, va.Y));
                command.GetPoints().Add(this.ReadPoint(node, StringPool.Lookup(-187996405), StringPool.Lookup(-187996398)));
                command.GetPoints().Add(this.ReadPoint(node, StringPool.Lookup(-187996187), StringPool.Lookup(-187996183)));
                path.AddCommand(command);
            }
            else if (node.Name == StringPool.Lookup(-187963769))
            {
                if (node.ChildNodes().GetCount() == 1)
                {
                    command = new PathCommand(PathCommandKind.LineTo);
                    command.GetPoints().Add(current);
                    current = this.ReadPoint((ElementNode5)node.ChildNodes()[0], StringPool.Lookup(-187886137), StringPool.Lookup(-187830158));
                    command.GetPoints().Add(current);
                    path.AddCommand(command);
                }
            }
            else if (node.Name == StringPool.Lookup(-187963768))
            {
                command = new PathCommand(PathCommandKind.Close);
                path.AddCommand(command);
            }
        }
        // The End command is appended even for a path without children, so every stored row ends
        // with it.
        command = new PathCommand(PathCommandKind.End);
        path.AddCommand(command);
        paths.AddRow(path);
    }

    /// <summary>
    /// Attaches a new PathBuilder3 to the shape before parsing, then fills its guides, adjust
    /// values, text rectangle and paths from the matching children.
    /// </summary>
    private void ParseCustomGeometry(ElementNode5 element, ShapeAnchor va)
    {
        PathBuilder3 builder = new PathBuilder3(va.Shape);
        va.Shape.SetGeometryGuides(builder);
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child is ElementNode5)
            {
                if (child.Name == StringPool.Lookup(-187963748))
                {
                    this.ParseGuides((ElementNode5)child, builder);
                }
                else if (child.Name == StringPool.Lookup(-187962790))
                {
                    this.ParseAdjustValues((ElementNode5)child, builder);
                }
                else if (child.Name == StringPool.Lookup(-187826442))
                {
                    // The text rectangle is kept as raw outer XML, not parsed.
                    builder.SetRectangle(child.GetOuterXml());
                }
                else if (child.Name == StringPool.Lookup(-187958944))
                {
                    this.ParsePathList((ElementNode5)child, builder, va);
                }
            }
        }
    }

    /// <summary>
    /// Reads a point whose coordinates are either integers or guide references. Numeric text
    /// becomes an int and its string is cleared, so each axis ends up as either an int or a string.
    /// For example, x="21600" and y="g1" give ValuePair5(21600, "g1").
    /// </summary>
    private ValuePair5 ReadPoint(ElementNode5 element, string xName, string yName)
    {
        string x = NodeLookup.FindChildValue(element, xName);
        string y = NodeLookup.FindChildValue(element, yName);
        int xValue = 0;
        int yValue = 0;
        if (NumericText.IsNumericFormat(x))
        {
            xValue = ColorCodec.ParseInt(x);
            x = null;
        }
        if (NumericText.IsNumericFormat(y))
        {
            yValue = ColorCodec.ParseInt(y);
            y = null;
        }
        // A coordinate whose string ended up null uses its int, which is 0 when nothing was
        // parsed.
        if (x == null)
        {
            if (y == null)
            {
                return new ValuePair5(xValue, yValue);
            }
            return new ValuePair5(xValue, y);
        }
        if (y == null)
        {
            return new ValuePair5(x, yValue);
        }
        return new ValuePair5(x, y);
    }

    /// <summary>
    /// Sets the shape type from the preset name, stores a Scene3D of that type as the geometry
    /// guides, and reads adjust values into the shape's geometry.
    /// </summary>
    private void ParsePresetGeometry(ElementNode5 element, ShapeAnchor va)
    {
        string preset = NodeLookup.FindChildValue(element, StringPool.Lookup(-188011080));
        if (preset != null)
        {
            Scene3D scene = new Scene3D();
            // The parsed type is stored as a short code and read back for Scene3D, so Scene3D gets
            // the value after that narrowing.
            va.Shape.GetDrawingContext().GetShapeProperties().SetShapeTypeCode((short)ColorCodec.ParseShapeType(preset));
            scene.SetShapeType((ShapeKind2)va.Shape.GetDrawingContext().GetShapeProperties().GetShapeTypeCode());
            va.Shape.SetGeometryGuides(scene);
        }
        ElementNode5 adjust = NodeLookup.FindChildNode(element, StringPool.Lookup(-187962790));
        if (adjust != null)
        {
            // EnsureGeometry supplies the target list, and adjust values are read even when the
            // preset name is missing.
            this.ParseAdjustValues(adjust, va.Shape.EnsureGeometry());
        }
    }

    /// <summary>
    /// Adds a PercentValue for each child with the pooled adjust-value name. Other children are
    /// ignored, and a null element adds nothing.
    /// </summary>
    private void ParseAdjustValues(ElementNode5 element, CopyableItem guides)
    {
        if (element == null) return;

        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child is ElementNode5)
            {
                ElementNode5 node = (ElementNode5)child;
                if (node.Name == StringPool.Lookup(-187962834))
                {
                    string name = node.GetAttribute(StringPool.Lookup(-187747854));
                    string formula = node.GetAttribute(StringPool.Lookup(-188011448));
                    PercentValue value = new PercentValue(name, formula);
                    guides.GetOrCreateItems().Add(value);
                }
            }
        }
    }

    /// <summary>
    /// Renders the element back to XML, opens a new reader on that text in default mode and
    /// advances it by one node, so callers can read the root element's attributes at once.
    /// </summary>
    [Toggle(true)]
    private TokenReader OpenReader(ElementNode5 element)
    {
        TokenReader reader = StreamFactory.OpenFile(NodeLookup.RenderText(element, true), false);
        reader.SetMode(ParseMode.Default);
        reader.Read();
        return reader;
    }

    /// <summary>
    /// Adds each relationship value whose key occurs as a substring of xml to dependentScopes,
    /// skipping values already in the list.
    /// </summary>
    private void CollectMatching(string xml)
    {
        if (from != null)
        {
            IDictionaryEnumerator it = from.GetEnumerator();
            while (it.MoveNext())
            {
                string key = (string)it.Key;
                if (xml.IndexOf(key) != -1)
                {
                    if (!dependentScopes.Contains(it.Value))
                    {
                        dependentScopes.Add(it.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only for a non-null key present in a non-null relationship map. ParseChoice relies on
    /// this, so a chart with an unknown id does not get the Chart kind.
    /// </summary>
    private bool HasRelationship(string key)
    {
        if (key == null || from == null)
        {
            return false;
        }
        return from.ContainsKey(key);
    }

    /// <summary>
    /// Returns the live list, not a copy, so later parses add to what the caller holds.
    /// </summary>
    internal ArrayList GetCollectedItems()
    {
        return dependentScopes;
    }

    /// <summary>
    /// Central per-element step: ReadAnchor builds the anchor and creates the shape, then the
    /// anchor's kind picks the content parser. The returned anchor's Shape is null when nothing was
    /// created or when the shape was dropped as a duplicate.
    /// </summary>
    private ShapeAnchor ParseElement(ElementNode5 element, int index, bool nested)
    {
        ShapeAnchor va = this.ReadAnchor(element, index, nested, true);
        CellData shape = va.Shape;
        // Without a shape there is nothing to fill, but callers still get the anchor.
        if (shape == null)
        {
            return va;
        }

        // Only BuildElement sets m_host. Content-part shapes are not registered here because
        // CreateElement clears their Element.
        if (m_host != null && va.Element != null)
        {
            string id = va.Element.GetAttribute(StringPool.Lookup(-188022195));
            if (id != null)
            {
                m_host.Register(id, va.Shape);
            }
        }

        switch (va.GetKind())
        {
            case ShapeKind4.Picture:
                ParseAnnotation(va.Element, va);
                break;
            case ShapeKind4.Chart:
                // Charts are only queued here; LoadPageContent runs from ResolveDeferred once the
                // part is fully read.
                m_geometry.Add(va);
                break;
            case ShapeKind4.TextBox:
                ParseShape(va.Element, va);
                // A text box keeps its XML in Hyperlink.XmlText only when that XML contains a
                // pooled marker.
                if (va.Xml.IndexOf(StringPool.Lookup(-187958922)) != -1)
                {
                    shape.Hyperlink.XmlText = va.Xml;
                }
                break;
            case ShapeKind4.Shape:
                ParseShape(va.Element, va);
                break;
            case ShapeKind4.Group:
                ParseGroup(va.Element, va);
                // Group effects are replaced with a fresh EffectsFormat after the children are
                // parsed.
                shape.Effects = new EffectsFormat(shape);
                break;
            case ShapeKind4.Reference:
            case ShapeKind4.Extension:
                // Reference and extension shapes are not parsed further. Their XML is kept, and
                // the relationship ids it mentions are collected as dependencies.
                this.CollectMatching(va.Xml);
                shape.Hyperlink.XmlText = va.Xml;
                break;
            case ShapeKind4.Slicer:
                {
                    // With external links present, the fallback branch is parsed as a picture only
                    // to obtain its index; ParseLinkedElement removes the shape that parse added.
                    // If the index is still 0 and the slicer has a source path, a new
                    // AnnotationField built from that path supplies the index.
                    SlicerShape slicer = (SlicerShape)shape;
                    if (m_names.ExternalLinks != null)
                    {
                        ShapeAnchor linked = ParseLinkedElement(element, index, nested);
                        if (linked.Shape != null && linked.Shape.GetKind() == ShapeKind4.Picture)
                        {
                            AnnotationField field = (AnnotationField)linked.Shape;
                            slicer.SetIndex(field.GetIndex());
                        }
                    }
                    if (slicer.GetIndex() == 0 && slicer.GetSource() != null && slicer.GetSource().Path != null)
                    {
                        AnnotationField field = new AnnotationField(elements);
                        field.SetSource(slicer.GetSource().Path);
                        slicer.SetIndex(field.GetIndex());
                    }
                    break;
                }
            case ShapeKind4.ContentPart:
                {
                    // Content parts are queued for LoadSlotData, and can also take a count from
                    // the index of their fallback picture.
                    m_geometry.Add(va);
                    if (m_names.ExternalLinks != null)
                    {
                        ShapeAnchor linked = ParseLinkedElement(element, index, nested);
                        if (linked.Shape != null && linked.Shape.GetKind() == ShapeKind4.Picture)
                        {
                            SlotRecord slot = (SlotRecord)shape;
                            AnnotationField field = (AnnotationField)linked.Shape;
                            slot.WriteCount(field.GetIndex());
                        }
                    }
                    break;
                }
            case ShapeKind4.Proxy:
                {
                    ParseProxy(va.Element, va);
                    if (m_names.ExternalLinks != null)
                    {
                        // The count is taken before the fallback is parsed, so a shape the parse
                        // left at that position is removed afterwards.
                        int count = elements.Count;
                        ElementNode5 fallback = null;
                        // The fallback is found as a child of a child of element, each by a pooled
                        // name. If either is missing, no linked picture is parsed.
                        ElementNode5 choice = NodeLookup.FindChildNode(element, StringPool.Lookup(-187984662));
                        if (choice != null)
                        {
                            fallback = NodeLookup.FindChildNode(choice, StringPool.Lookup(-187984682));
                        }
                        if (fallback != null)
                        {
                            ShapeAnchor linked = ParseLinkedElement(fallback, index, nested);
                            if (linked.Shape != null && linked.Shape.GetKind() == ShapeKind4.Picture)
                            {
                                AnnotationField field = (AnnotationField)linked.Shape;
                                ((ProxyModel)shape).SetLinkedIndex(field.GetIndex());
                                ((ProxyModel)shape).LinkedField = field;
                            }
                        }
                        if (elements.Count > count)
                        {
                            elements.RemoveAndShift(count);
                        }
                    }
                    break;
                }
            default:
                if (va.Element != null)
                {
                    ParseShape(va.Element, va);
                }
                else
                {
                    this.CollectMatching(va.Xml);
                    shape.Hyperlink.XmlText = va.Xml;
                }
                break;
        }

        // Duplicate pruning runs only with RemoveDuplicates set and more than 1024 shapes on the
        // worksheet, and only when this shape is the worksheet's last one. It scans every earlier
        // shape for the same raw geometry, so each check costs time proportional to the shape
        // count.
        if (m_reexpr.Options.Settings != null && m_reexpr.Options.Settings.RemoveDuplicates && m_reexpr.Worksheet.GetShapes().Count > 1024)
        {
            Worksheet3 sheet = m_reexpr.Worksheet;
            //Some files hold many copies of one shape, the last one can be dropped
            int last = sheet.GetShapes().Count - 1;
            if (last >= 0 && (object)shape == (object)sheet.GetShapes()[sheet.GetShapes().Count - 1])
            {
                bool flag = false;
                for (int i = last - 1; i >= 0; i--)
                {
                    if (shape.IsSameRawGeometry(sheet.GetShapes()[i]))
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                {
                    // The duplicate is removed from the worksheet and va.Shape is cleared, so
                    // ParseGroup and BuildElement do not add it as a child.
                    sheet.GetShapes().RemoveAt3(last);
                    va.Shape = null;
                }
            }
        }
        return va;
    }

    /// <summary>
    /// Parses an element with the fallback branch preferred, only to read a picture's index. It
    /// then removes the entry added at the old end of the collection, and the returned anchor still
    /// refers to that shape.
    /// </summary>
    private ShapeAnchor ParseLinkedElement(ElementNode5 element, int index, bool nested)
    {
        int count = elements.Count;
        ShapeAnchor va = this.ReadAnchor(element, index, nested, false);
        if (va.Shape != null)
        {
            if (va.Shape.GetKind() == ShapeKind4.Picture)
            {
                ParseAnnotation(va.Element, va);
            }
        }
        if (elements.Count > count)
        {
            elements.RemoveAndShift(count);
        }
        return va;
    }

    /// <summary>
    /// Parses a group's own properties and each child shape element, then appends the created
    /// children to the group shape.
    /// </summary>
    private void ParseGroup(ElementNode5 element, ShapeAnchor va)
    {
        ArrayList children = new ArrayList();
        int index = 0;
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (!(child is ElementNode5)) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            if (name == null) continue;

            if (name == StringPool.Lookup(-187963562))
            {
                ParseShapeProperties(node, va);
            }
            else if (name == StringPool.Lookup(-187958945) || name == StringPool.Lookup(-187959000)
                || name == StringPool.Lookup(-187999388) || name == StringPool.Lookup(-187984662)
                || name == StringPool.Lookup(-187958969) || name == StringPool.Lookup(-187958965))
            {
                // Children are parsed as nested, with indexes restarting at 0 in each group; a
                // child whose shape was not created is left out.
                ShapeAnchor childAnchor = this.ParseElement(node, index++, true);
                if (childAnchor.Shape != null)
                {
                    children.Add(childAnchor.Shape);
                }
            }
        }
        int size = children.Count;
        if (size > 0)
        {
            CellData[] rr = new CellData[size];
            int k = 0;
            foreach (object o in children)
            {
                rr[k++] = (CellData)o;
            }
            // CreateElement made va.Shape as a group, so it is cast to Frame2. A group with no
            // created children gets no AppendChildren call.
            Frame2 group = (Frame2)va.Shape;
            this.AppendChildren(group, rr);
        }
    }

    /// <summary>
    /// Works in two passes. Effect colors are read first, so they are set whatever the order of
    /// children. Properties, text body and text transform follow in the second pass.
    /// </summary>
    private void ParseShape(ElementNode5 element, ShapeAnchor va)
    {
        string elementName = element.Name;
        // Connector status comes from the element name alone.
        va.Shape.Hyperlink.IsConnector = elementName == StringPool.Lookup(-187958969);
        bool hasColors = false;
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind == NodeKind2.Element)
            {
                ElementNode5 node = (ElementNode5)child;
                if (node.Name == StringPool.Lookup(-187747897))
                {
                    ParseFillColors(node, va);
                    hasColors = true;
                }
            }
        }
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            if (name == StringPool.Lookup(-187984845))
            {
                ParseShapeProperties(node, va);
            }
            else if (name == StringPool.Lookup(-187958990))
            {
                // The text body is serialised again into a new reader that RelationshipUpdater
                // consumes, together with the sheet, the text frame and the relationship map.
                TokenReader reader = new TokenReader(NodeLookup.RenderText(node, true), false);
                reader.Reset();
                RelationshipUpdater updater = new RelationshipUpdater(elements.GetSheet(), reader, va.Shape, va.Shape.GetTextFrame(), from);
                updater.Update();
            }
            else if (name == StringPool.Lookup(-187959039))
            {
                this.ParseTextTransform(node, va);
            }
        }
        // Without a colors element, Effects is cleared, including any EffectsFormat set earlier.
        if (!hasColors)
        {
            va.Shape.Effects = null;
        }
    }

    /// <summary>
    /// Sets a picture's image index and external source from its relationship ids, then parses its
    /// properties and fill element.
    /// </summary>
    private void ParseAnnotation(ElementNode5 element, ShapeAnchor va)
    {
        CellData shape = va.Shape;
        if (!string.IsNullOrEmpty(va.RelationId))
        {
            if (from != null && from.Count > 0)
            {
                // The entry's Release(true) result is stored plus one, so 0 becomes image index 1.
                FileEntry entry = (FileEntry)from[va.RelationId];
                ((AnnotationField)shape).SetImageIndex(entry.Release(true) + 1);
            }
        }
        if (!string.IsNullOrEmpty(va.LinkId))
        {
            // The link target's path is decoded and its scheme removed before it becomes the
            // source.
            FileEntry entry = (FileEntry)from[va.LinkId];
            ((AnnotationField)shape).SetSource(UriPathEncoder.DecodeAndStripScheme(entry.FullPath));
        }
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind == NodeKind2.Element)
            {
                ElementNode5 node = (ElementNode5)child;
                string name = node.Name;
                if (name == StringPool.Lookup(-187984845))
                {
                    ParseShapeProperties(node, va);
                }
                else if (name == StringPool.Lookup(-187963903))
                {
                    ParseProfile(node, va);
                }
            }
        }
    }

    /// <summary>
    /// Fills a proxy shape: image index, source, and style from the non-visual extension, then text
    /// parts and geometry from the content of a matching element.
    /// </summary>
    private void ParseProxy(ElementNode5 element, ShapeAnchor va)
    {
        ProxyModel proxy = (ProxyModel)va.Shape;
        if (va.RelationId != null)
        {
            if (from != null)
            {
                FileEntry entry = (FileEntry)from[va.RelationId];
                proxy.SetImageIndex(entry.Release(true) + 1);
            }
        }
        if (!string.IsNullOrEmpty(va.LinkId))
        {
            FileEntry entry = (FileEntry)from[va.LinkId];
            proxy.SetSource(UriPathEncoder.DecodeAndStripScheme(entry.FullPath));
        }
        if (va.NonVisualElement != null)
        {
            ElementNode5 extension = NodeLookup.FindChildNode(va.NonVisualElement, StringPool.Lookup(-188009671));
            if (extension != null)
            {
                proxy.Style = NodeLookup.RenderText(extension, true);
            }
        }
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            string name = ((ElementNode5)child).Name;
            // Only children whose name equals the third pooled name are examined. Their choice
            // child and that child's content child must both exist.
            if (name != StringPool.Lookup(-187959020) && name != StringPool.Lookup(-187963836) && name == StringPool.Lookup(-187936432))
            {
                ElementNode5 choice = NodeLookup.FindChildNode(child, StringPool.Lookup(-187958803));
                if (choice == null) continue;
                ElementNode5 content = NodeLookup.FindChildNode(choice, StringPool.Lookup(-187958785));
                if (content == null) continue;

                for (Node2 item = content.FirstChild(); item != null; item = item.NextSibling())
                {
                    if (item.NodeKind != NodeKind2.Element) continue;

                    ElementNode5 node = (ElementNode5)item;
                    string itemName = node.Name;
                    if (itemName == null) continue;

                    if (itemName == StringPool.Lookup(-187958835))
                    {
                        // Each recognised item is stored as rendered XML in its own text slot, and
                        // a repeated item overwrites its slot (extra texts aside).
                        proxy.FirstText = NodeLookup.RenderText(node, true);
                    }
                    else if (itemName == StringPool.Lookup(-187958832))
                    {
                        proxy.ThirdText = NodeLookup.RenderText(node, true);
                        // The item's link child names a relationship, and that entry's
                        // Release(true) result plus one becomes the linked index.
                        ElementNode5 link = NodeLookup.FindChildNode(node, StringPool.Lookup(-188005572));
                        if (link == null) continue;
                        string id = link.GetAttribute(StringPool.Lookup(-187996673));
                        FileEntry entry = (FileEntry)from[id];
                        proxy.SetLinkedIndex(entry.Release(true) + 1);
                    }
                    else if (itemName == StringPool.Lookup(-187958869))
                    {
                        proxy.FourthText = NodeLookup.RenderText(node, true);
                    }
                    else if (itemName == StringPool.Lookup(-187958907))
                    {
                        proxy.FifthText = NodeLookup.RenderText(node, true);
                    }
                    else if (itemName == StringPool.Lookup(-187984845))
                    {
                        // Properties are parsed as usual, and then the transform is read again
                        // here with offset and size applied regardless of nesting. A top-level
                        // proxy therefore also gets a position and size, along with its flips and
                        // rotation.
                        ParseShapeProperties(node, va);
                        ElementNode5 transform = NodeLookup.FindChildNode(node, StringPool.Lookup(-187963836));
                        if (transform == null) continue;
                        ParseTransform(transform, va, va.IsNested);
                        foreach (ArchiveEntry2 attr in transform.GetAttributes())
                        {
                            string attrName = attr.Name;
                            if (attrName == StringPool.Lookup(-187996323))
                            {
                                proxy.GetDrawingContext().GetShapeProperties().SetFlipH(ColorCodec.ParseBool(attr.Value));
                            }
                            else if (attrName == StringPool.Lookup(-187996343))
                            {
                                proxy.GetDrawingContext().GetShapeProperties().SetFlipV(ColorCodec.ParseBool(attr.Value));
                            }
                            else if (attrName == StringPool.Lookup(-188013813))
                            {
                                // The rotation is truncated to an int before ToDegrees converts
                                // it.
                                double rotation = UnitConverter3.ToDegrees((int)ColorCodec.ParseDouble(attr.Value));
                                va.Shape.SetRotationRaw(rotation);
                            }
                        }
                        for (Node2 part = transform.FirstChild(); part != null; part = part.NextSibling())
                        {
                            if (part.NodeKind != NodeKind2.Element) continue;

                            string partName = part.Name;
                            if (partName == StringPool.Lookup(-187710543))
                            {
                                ReadTransformPoint((ElementNode5)part, true, va);
                            }
                            else if (partName == StringPool.Lookup(-188009716))
                            {
                                ReadTransformPoint((ElementNode5)part, false, va);
                            }
                            else if (partName == StringPool.Lookup(-187959178))
                            {
                                this.ReadChildTransformPoint((ElementNode5)part, true, va);
                            }
                            else if (partName == StringPool.Lookup(-187959174))
                            {
                                this.ReadChildTransformPoint((ElementNode5)part, false, va);
                            }
                        }
                        // Marks the anchor processed once its properties and transform are read;
                        // CreateElement had set this flag to false earlier.
                        va.SetProcessed(true);
                    }
                    else if (itemName == StringPool.Lookup(-187958873))
                    {
                        proxy.SecondText = NodeLookup.RenderText(node, true);
                    }
                    else if (itemName == StringPool.Lookup(-187958889))
                    {
                        proxy.SixthText = NodeLookup.RenderText(node, true);
                    }
                    else if (itemName == StringPool.Lookup(-187959200))
                    {
                        // Extra text items fill ExtraText1 to ExtraText3 in order; a fourth or
                        // later one is ignored.
                        if (proxy.ExtraText1 == null)
                        {
                            proxy.ExtraText1 = NodeLookup.RenderText(node, true);
                        }
                        else if (proxy.ExtraText2 == null)
                        {
                            proxy.ExtraText2 = NodeLookup.RenderText(node, true);
                        }
                        else if (proxy.ExtraText3 == null)
                        {
                            proxy.ExtraText3 = NodeLookup.RenderText(node, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds an anchor from element: stores its XML, records nesting, walks it with ParseNode, and
    /// creates the shape unless the options exclude its kind or the walk marked it to be skipped.
    /// </summary>
    private ShapeAnchor ReadAnchor(ElementNode5 element, int index, bool nested, bool preferChoice)
    {
        ShapeAnchor va = new ShapeAnchor();

        // The XML is rendered with a different RenderText flag when a pooled attribute lookup
        // finds any match.
        if (NodeLookup.GetAttributeValue(element, StringPool.Lookup(-187998487), StringPool.Lookup(-187995376)).GetCount() > 0)
        {
            va.Xml = NodeLookup.RenderText(element, false);
        }
        else
        {
            va.Xml = NodeLookup.RenderText(element, true);
        }

        va.IsNested = nested;

        // IsAlternate is set when the anchor element itself has this pooled name; ParseNode may
        // clear it again for content parts.
        if (element.Name == StringPool.Lookup(-187984662))
        {
            va.IsAlternate = true;
        }

        if (element != null)
        {
            // Nested anchors get a default tag, which ParseNode replaces when it meets one of the
            // anchor container elements.
            if (nested)
            {
                va.Tag = StringPool.Lookup(-187905783);
            }
            this.ParseNode(element, va, preferChoice);
        }

        // Charts need the Charts flag; every other kind needs at least one of Charts, Images or
        // Pictures. An excluded anchor is returned without a shape.
        if (va.GetKind() == ShapeKind4.Chart)
        {
            if ((m_reexpr.Options.Flags & RecordFlags.Charts) == 0) //chart option is off
            {
                return va;
            }
        }
        else if ((m_reexpr.Options.Flags & (RecordFlags.Charts | RecordFlags.Images | RecordFlags.Pictures)) == 0)
        {
            return va;
        }

        // Skip is set by ParseNode from an attribute of the choice branch.
        if (!va.Skip)
            this.CreateElement(va, index);

        return va;
    }

    /// <summary>
    /// Recursively walks an anchor's elements and fills va. Each recognised name either records
    /// data and stops, or sets descend so the children are walked with the same preferChoice.
    /// </summary>
    private void ParseNode(ElementNode5 element, ShapeAnchor va, bool preferChoice)
    {
        bool descend = false;
        string name = element.Name;
        if (name != null)
        {
            if (name == StringPool.Lookup(-187905742) || name == StringPool.Lookup(-187916375)
                || name == StringPool.Lookup(-187905766) || name == StringPool.Lookup(-187959218)
                || name == StringPool.Lookup(-187905546) || name == StringPool.Lookup(-187905783))
            {
                // Anchor containers supply a description and set the tag to their own name, and
                // then their children are walked.
                va.Description = NodeLookup.FindChildValue(element, StringPool.Lookup(-187995884));
                va.Tag = element.Name;
                descend = true;
            }
            else if (name == StringPool.Lookup(-187855826))
            {
                ReadAnchorMarker(element, va, true);
                return;
            }
            else if (name == StringPool.Lookup(-187855821))
            {
                ReadAnchorMarker(element, va, false);
                return;
            }
            else if (name == StringPool.Lookup(-188009716))
            {
                ReadOrigin(element, va);
                return;
            }
            else if (name == StringPool.Lookup(-188013367))
            {
                // A position is read only while X is still 0, so once X is non-zero, later
                // positions are ignored.
                if (va.X == 0d)
                {
                    ReadPosition(element, va);
                }
                return;
            }
            else if (name == StringPool.Lookup(-187959000))
            {
                va.Element = element;
                // Picture and group elements fix the kind. Other shape elements only record
                // themselves as the anchor's element and leave the kind as set elsewhere.
                va.SetKind(ShapeKind4.Picture);
                descend = true;
            }
            else if (name == StringPool.Lookup(-187958965))
            {
                va.Element = element;
                va.SetKind(ShapeKind4.Group);
                descend = true;
            }
            else if (name == StringPool.Lookup(-187958945) || name == StringPool.Lookup(-187999388) || name == StringPool.Lookup(-187958969))
            {
                va.Element = element;
                descend = true;
            }
            else if (name == StringPool.Lookup(-187959283) || name == StringPool.Lookup(-187959249)
                || name == StringPool.Lookup(-187963578) || name == StringPool.Lookup(-187959235)
                || name == StringPool.Lookup(-187959020) || name == StringPool.Lookup(-187994414))
            {
                // Control-type elements are read by ParseControlData, and the walk does not
                // descend further.
                ParseControlData(element, va);
                return;
            }
            else if (name == StringPool.Lookup(-187959269))
            {
                va.RelationId = element.GetAttribute(StringPool.Lookup(-187707662), null);
                va.SetKind(ShapeKind4.ContentPart);
                // A content part clears IsAlternate even inside an alternate container. This
                // matters for the image branch test in CreateElement.
                va.IsAlternate = false;
                descend = true;
            }
            else if (name == StringPool.Lookup(-187959206))
            {
                va.Element = element;
            }
            else if (name == StringPool.Lookup(-187984845) || name == StringPool.Lookup(-187963562))
            {
                descend = true;
            }
            else if (name == StringPool.Lookup(-187963903))
            {
                // Fill links are read only for pictures that report an image.
                if (va.GetKind() == ShapeKind4.Picture && va.HasImage())
                {
                    ParseAnnotationLinks(element, va);
                }
                return;
            }
            else if (name == StringPool.Lookup(-187963836))
            {
                ParseTransform(element, va, va.IsNested);
                return;
            }
            else if (name == StringPool.Lookup(-187936432))
            {
                ParseChoice(element, va);
                return;
            }
            else if (name == StringPool.Lookup(-187962795))
            {
                string preset = NodeLookup.FindChildValue(element, StringPool.Lookup(-188011080));
                va.ShapeType = ColorCodec.ParseShapeType(preset);
                return;
            }
            else if (name == StringPool.Lookup(-187963822))
            {
                // Custom geometry only marks the type as NotPrimitive; ParseCustomGeometry reads
                // the geometry itself later.
                va.ShapeType = ShapeKind2.NotPrimitive;
                return;
            }
            else if (name == StringPool.Lookup(-187959051))
            {
                va.LockElement = element;
                return;
            }
            else if (name == StringPool.Lookup(-187984662))
            {
                descend = true;
            }
            else if (name == StringPool.Lookup(-187984701))
            {
                // The choice branch is walked only when preferChoice is true, and the fallback
                // branch only when it is false, so each pass sees exactly one of them. A pooled
                // attribute value on the choice element sets Skip in either pass.
                if (preferChoice)
                {
                    descend = true;
                }
                if (element.HasAttribute() && element.GetAttribute(StringPool.Lookup(-187959100)) == StringPool.Lookup(-187975080))
                {
                    va.Skip = true;
                }
            }
            else if (name == StringPool.Lookup(-187984682))
            {
                if (!preferChoice)
                {
                    descend = true;
                }
            }
        }

        if (descend)
        {
            for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
            {
                if (child is ElementNode5)
                {
                    this.ParseNode((ElementNode5)child, va, preferChoice);
                    // The walk stops after a child with the name that ParseGroup treats as group
                    // properties, so siblings after it are not visited.
                    if (child.Name == StringPool.Lookup(-187963562))
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the non-visual and properties children of a control element. It sets the TextBox kind
    /// when a pooled boolean attribute is true, takes Id from the non-visual element, and reads
    /// extension entries from both.
    /// </summary>
    private void ParseControlData(ElementNode5 element, ShapeAnchor va)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            string name = child.Name;
            if (name == StringPool.Lookup(-187964223))
            {
                va.NonVisualElement = (ElementNode5)child;
            }
            else if (name == StringPool.Lookup(-187994463))
            {
                va.PropertiesElement = (ElementNode5)child;
                // A missing attribute counts as false and leaves the kind unchanged.
                if (ColorCodec.ParseBoolOrDefault(va.PropertiesElement.GetAttribute(StringPool.Lookup(-187997698), null), false))
                {
                    va.SetKind(ShapeKind4.TextBox);
                }
            }
            else if (name == StringPool.Lookup(-187959094) || name == StringPool.Lookup(-187959131)
                || name == StringPool.Lookup(-187959116) || name == StringPool.Lookup(-187959163))
            {
                va.PropertiesElement = (ElementNode5)child;
            }
        }
        if (va.NonVisualElement != null)
        {
            va.Id = va.NonVisualElement.GetAttribute(StringPool.Lookup(-187707662), null);
            ParseControlProperties(va.NonVisualElement, va);
        }
        if (va.PropertiesElement != null)
        {
            ParseControlProperties(va.PropertiesElement, va);
        }
    }

    /// <summary>
    /// Only items with the pooled item name, inside the pooled extension list, are read.
    /// </summary>
    private void ParseControlProperties(ElementNode5 element, ShapeAnchor va)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.Name == StringPool.Lookup(-188009671))
            {
                for (Node2 item = child.FirstChild(); item != null; item = item.NextSibling())
                {
                    if (item.Name == StringPool.Lookup(-188009716))
                    {
                        ParseControlEntries((ElementNode5)item, va);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the data reference, image id and unique id text from extension entries; a later
    /// attribute overwrites an earlier one.
    /// </summary>
    private void ParseControlEntries(ElementNode5 element, ShapeAnchor va)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            if (name == StringPool.Lookup(-187959139) || name == StringPool.Lookup(-187958420))
            {
                if (!node.HasAttributes()) continue;
                foreach (ArchiveEntry2 attr in node.GetAttributes())
                {
                    string attrName = attr.Name;
                    if (attrName == StringPool.Lookup(-187998074))
                    {
                        va.DataRef = attr.Value;
                    }
                    else if (attrName == StringPool.Lookup(-187998058))
                    {
                        va.ImageId = attr.Value;
                    }
                }
            }
            else if (name == StringPool.Lookup(-187958404))
            {
                if (node.HasAttributes())
                {
                    foreach (ArchiveEntry2 attr in node.GetAttributes())
                    {
                        if (attr.Name == StringPool.Lookup(-187707662))
                        {
                            va.UniqueIdText = attr.Value;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the relationship and link ids from a fill element's pooled link child; absent
    /// attributes leave earlier values.
    /// </summary>
    private void ParseAnnotationLinks(ElementNode5 element, ShapeAnchor va)
    {
        ElementNode5 link = NodeLookup.FindChildNode(element, StringPool.Lookup(-188005572));
        if (link != null)
        {
            foreach (ArchiveEntry2 attr in link.GetAttributes())
            {
                string name = attr.Name;
                if (name == StringPool.Lookup(-187845862))
                {
                    va.RelationId = attr.Value;
                }
                else if (name == StringPool.Lookup(-187846268))
                {
                    va.LinkId = attr.Value;
                }
            }
        }
    }

    /// <summary>
    /// Reads only the first pooled choice child and ignores any later one. Items inside it set the
    /// kind and ids, so when several items match, the last one decides the kind.
    /// </summary>
    private void ParseChoice(ElementNode5 element, ShapeAnchor va)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.Name != StringPool.Lookup(-187958803)) continue;

            va.Requires = ((ElementNode5)child).GetAttribute(StringPool.Lookup(-187903982), null);
            for (Node2 item = child.FirstChild(); item != null; item = item.NextSibling())
            {
                if (!(item is ElementNode5)) continue;

                ElementNode5 node = (ElementNode5)item;
                string id = null;
                string name = node.Name;
                if (name == null) continue;

                if (name == StringPool.Lookup(-187998487))
                {
                    va.SetKind(ShapeKind4.Reference);
                    va.ChoiceElement = node;
                }
                else if (name == StringPool.Lookup(-187958436))
                {
                    va.SetKind(ShapeKind4.Diagram);
                    va.ChoiceElement = node;
                }
                else if (name == StringPool.Lookup(-187958449))
                {
                    id = NodeLookup.FindChildValue(node, StringPool.Lookup(-187998058));
                    // An image id is kept when a matching existing shape is known; an unknown id
                    // is dropped only when SkipUnresolved is set.
                    if (id == null) continue;
                    if ((ExistingShape)m_reexpr.ExistingShapes[id] != null)
                    {
                        va.ImageId = id;
                        continue;
                    }
                    if (m_reexpr.Options.SkipUnresolved) continue;
                    va.ImageId = id;
                }
                else if (name == StringPool.Lookup(-187949889))
                {
                    va.RelationId = NodeLookup.FindChildValue(node, StringPool.Lookup(-187707662));
                    // The kind becomes Chart only when the id is in the relationship map, but
                    // RelationId is overwritten either way.
                    if (!HasRelationship(va.RelationId)) continue;
                    va.SetKind(ShapeKind4.Chart);
                }
                else if (name == StringPool.Lookup(-188016906))
                {
                    va.SetKind(ShapeKind4.Extension);
                    va.ChoiceElement = node;
                }
                else if (name == StringPool.Lookup(-187958493))
                {
                    va.SetKind(ShapeKind4.Slicer);
                    va.ChoiceElement = node;
                }
                else if (name == StringPool.Lookup(-187958785))
                {
                    va.RelationId = NodeLookup.FindChildValue(node, StringPool.Lookup(-187845862));
                    va.SetKind(ShapeKind4.Proxy);
                    va.ChoiceElement = node;
                }
                else if (name == StringPool.Lookup(-188007081))
                {
                    id = NodeLookup.FindChildValue(node, StringPool.Lookup(-187998058));
                    if (id != null)
                    {
                        va.DataId = id;
                    }
                }
            }
            return;
        }
    }

    /// <summary>
    /// Records the transform element for CreateElement's flip and rotation handling. Offset and
    /// size apply only when nested is true; child offset and size always apply.
    /// </summary>
    private void ParseTransform(ElementNode5 element, ShapeAnchor va, bool nested)
    {
        va.TransformElement = element;
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            string name = child.Name;
            if (name == StringPool.Lookup(-187710543))
            {
                if (!nested) continue;
                ReadTransformPoint((ElementNode5)child, true, va);
            }
            else if (name == StringPool.Lookup(-188009716))
            {
                if (!nested) continue;
                ReadTransformPoint((ElementNode5)child, false, va);
            }
            else if (name == StringPool.Lookup(-187959178))
            {
                this.ReadChildTransformPoint((ElementNode5)child, true, va);
            }
            else if (name == StringPool.Lookup(-187959174))
            {
                this.ReadChildTransformPoint((ElementNode5)child, false, va);
            }
        }
    }

    /// <summary>
    /// The offset element writes ChildX and ChildY, and the extents element writes ChildWidth and
    /// ChildHeight. A missing attribute passes ReadPair's -1 through.
    /// </summary>
    private void ReadChildTransformPoint(ElementNode5 element, bool isOffset, ShapeAnchor va)
    {
        double[] values = ReadPair(element);
        if (values != null)
        {
            if (isOffset)
                va.GetChildTransform().ChildX = values[0];
            else
                va.GetChildTransform().ChildWidth = values[0];

            if (isOffset)
            {
                va.GetChildTransform().ChildY = values[1];
                return;
            }
            va.GetChildTransform().ChildHeight = values[1];
        }
    }

    /// <summary>
    /// Same split as ReadChildTransformPoint, but on the anchor's X and Y or Width and Height.
    /// Values are stored as read, with no pixel conversion.
    /// </summary>
    private void ReadTransformPoint(ElementNode5 element, bool isOffset, ShapeAnchor va)
    {
        double[] values = ReadPair(element);
        if (values != null)
        {
            if (isOffset)
                va.X = values[0];
            else
                va.Width = values[0];

            if (isOffset)
            {
                va.Y = values[1];
                return;
            }
            va.Height = values[1];
        }
    }

    /// <summary>
    /// Converts EMU coordinates to pixels at coordBase. A negative value, including ReadPair's -1
    /// for a missing attribute, leaves that axis unchanged.
    /// </summary>
    private void ReadPosition(ElementNode5 element, ShapeAnchor va)
    {
        double[] values = ReadPair(element);
        if (values == null) return;

        if (values[0] >= 0d)
        {
            va.X = UnitConverter3.EmuToPixels(values[0], coordBase);
        }
        if (values[1] >= 0d)
        {
            va.Y = UnitConverter3.EmuToPixels(values[1], coordBase);
        }
    }

    /// <summary>
    /// Same conversion for the anchor's origin, with the same rule for negative and missing values.
    /// </summary>
    private void ReadOrigin(ElementNode5 element, ShapeAnchor va)
    {
        double[] values = ReadPair(element);
        if (values == null) return;

        if (values[0] >= 0d)
        {
            va.OriginX = UnitConverter3.EmuToPixels(values[0], coordBase);
        }
        if (values[1] >= 0d)
        {
            va.OriginY = UnitConverter3.EmuToPixels(values[1], coordBase);
        }
    }

    /// <summary>
    /// Parse the double values from the node.
    /// </summary>
    private double[] ReadPair(ElementNode5 rt)
    {
        // Returns null for an element without attributes. Otherwise it returns a two-element array
        // with -1 for each axis not found.
        if (!rt.HasAttributes()) return null;

        double[] result = new double[2] { -1, -1 };
        foreach (ArchiveEntry2 ag in rt.GetAttributes())
        {
            // Attributes are classified by the last character of their name, so "x" and "cx" both
            // fill slot 0 and "y" and "cy" fill slot 1; cx="100" cy="50" gives [100, 50]. A later
            // attribute ending in the same letter overwrites an earlier one.
            char tok = (ag.Name)[ag.Name.Length - 1];
            if (tok == 'x' || tok == 'y')
            {
                double value = ColorCodec.ParseDouble(ag.Value);
                if (tok == 'x')
                    result[0] = value;
                else if (tok == 'y')
                    result[1] = value;
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a from or to marker: column and row as ints, their offsets scaled to pixels at
    /// coordBase, and X and Y as doubles.
    /// </summary>
    private void ReadAnchorMarker(ElementNode5 element, ShapeAnchor va, bool isFrom)
    {
        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            string text = NodeLookup.GetNodeText(node);
            // A parse failure in one child is swallowed. That field keeps its value, and the
            // remaining children are still read.
            try
            {
                if (name == StringPool.Lookup(-187886708))
                {
                    int value = ColorCodec.ParseInt(text);
                    if (isFrom)
                        va.FromColumn = value;
                    else
                        va.ToColumn = value;
                }
                else if (name == StringPool.Lookup(-187958471))
                {
                    double value = UnitConverter3.ScaleToPixels((double)ColorCodec.ParseInt(text), coordBase);
                    if (isFrom)
                        va.FromColumnOffset = value;
                    else
                        va.ToColumnOffset = value;
                }
                else if (name == StringPool.Lookup(-187952098))
                {
                    int value = ColorCodec.ParseInt(text);
                    if (isFrom)
                        va.FromRow = value;
                    else
                        va.ToRow = value;
                }
                else if (name == StringPool.Lookup(-187958516))
                {
                    double value = UnitConverter3.ScaleToPixels((double)ColorCodec.ParseInt(text), coordBase);
                    if (isFrom)
                        va.FromRowOffset = value;
                    else
                        va.ToRowOffset = value;
                }
                else if (name == StringPool.Lookup(-187886137))
                {
                    double value = ColorCodec.ParseDouble(text);
                    if (isFrom)
                        va.FromX = value;
                    else
                        va.ToX = value;
                }
                else if (name == StringPool.Lookup(-187830158))
                {
                    double value = ColorCodec.ParseDouble(text);
                    if (isFrom)
                        va.FromY = value;
                    else
                        va.ToY = value;
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Reads the pooled client-anchor child of stored client data.
    /// </summary>
    private void ParseClientData(Node2 data, ShapeAnchor va)
    {
        for (Node2 child = data.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind == NodeKind2.Element)
            {
                ElementNode5 node = (ElementNode5)child;
                if (node.Name == StringPool.Lookup(-188013601))
                {
                    ParseClientAnchor(node, va);
                }
            }
        }
    }

    private void ParseClientAnchor(Node2 data, ShapeAnchor va)
    {
        // A pooled boolean attribute, false when absent, selects between two descriptions.
        ArchiveEntry2 attr = data.GetAttributes().Find(StringPool.Lookup(-187988879));
        bool flag = false;
        if (attr != null)
        {
            flag = ColorCodec.ParseBoolOrDefault(attr.Value, false);
        }
        int found = 0;
        for (Node2 child = data.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = node.Name;
            if (name == StringPool.Lookup(-187855826))
            {
                found++;
                ReadAnchorMarker(node, va, true);
            }
            else if (name == StringPool.Lookup(-187855821))
            {
                found++;
                ReadAnchorMarker(node, va, false);
            }
        }
        // found counts every marker element read, and the tag and description are set only when
        // that count is exactly 2.
        if (found == 2)
        {
            va.Tag = StringPool.Lookup(-187959218);
            if (flag)
            {
                va.Description = StringPool.Lookup(-187958509);
                return;
            }
            va.Description = StringPool.Lookup(-187848668);
        }
    }

    /// <summary>
    /// Creates the shape for va and registers it, then applies the common data: unique id,
    /// hyperlink info, flips, rotation, element attributes, non-visual properties, locks and
    /// display flags. Each early return leaves va.Shape unset.
    /// </summary>
    private void CreateElement(ShapeAnchor va, int index)
    {
        CellData shape = null;
        string name;

        // This branch handles image-backed anchors: those with an ImageId that are alternate,
        // nested, or embedded with the pooled marker in their XML.
        if (va.ImageId != null && (va.IsAlternate || va.IsNested || (isEmbedded && va.Xml.IndexOf(StringPool.Lookup(-187984662)) != -1)))
        {
            // Index records the collection size before creation, which is the new shape's position
            // if the shape is appended.
            va.Index = elements.Count;
            if (va.DataRef != null)
            {
                shape = elements.CreateShape(va.GetKind(), va.GetShapeType(), m_reexpr.Options.Flags);
                if (shape == null) return;
                // With a data reference, the shape gets resolved extra data and the anchor is
                // queued in PendingAnchors.
                shape.ExtraData = m_reexpr.Options.ResolveData(shape, va.DataRef);
                m_reexpr.PendingAnchors.Add(va);
            }
            else
            {
                // An existing shape is looked up first under a pooled prefix plus va.Id, then
                // under ImageId.
                string relevantPath = string.Concat(StringPool.Lookup(-187707027), va.Id);
                ExistingShape existing = (ExistingShape)m_reexpr.ExistingShapes[relevantPath];
                if (existing == null)
                {
                    existing = (ExistingShape)m_reexpr.ExistingShapes[va.ImageId];
                }
                if (existing != null)
                {
                    // Stored client data is read only for top-level anchors, and is disposed after
                    // use.
                    if (existing.ClientData != null && !va.IsNested)
                    {
                        this.ParseClientData(existing.ClientData, va);
                        existing.ClientData.Dispose();
                    }
                    // An existing entry is used when it is already marked used, or when unresolved
                    // items are not skipped.
                    if (existing.IsUsed || !m_reexpr.Options.SkipUnresolved)
                    {
                        if (existing is ImagePart2)
                        {
                            if ((m_reexpr.Options.Flags & RecordFlags.Images) == 0) return;
                            // An image part needs the Images flag. Its OLE shape is linked back
                            // through Color so that LoadImagePart can fill it, and with
                            // SkipUnresolved the anchor is also queued for ResolveDeferred.
                            shape = elements.CreateShape(ShapeKind4.OleObject, ShapeKind2.Nil, m_reexpr.Options.Flags);
                            ((ImagePart2)existing).Color = (EmbeddedOleObject)shape;
                            if (m_reexpr.Options.SkipUnresolved)
                            {
                                m_geometry.Add(va);
                            }
                        }
                        va.Part = existing;
                        m_reexpr.PendingAnchors.Add(va);
                    }
                }
                else if (!m_reexpr.Options.SkipUnresolved && !string.IsNullOrEmpty(va.ImageId))
                {
                    m_reexpr.PendingAnchors.Add(va);
                }
                if (shape == null)
                {
                    // A picture backed by an ItemRecord2 part is created with the Pictures flag
                    // even when the options have that flag off.
                    if (va.GetKind() == ShapeKind4.Picture && (m_reexpr.Options.Flags & RecordFlags.Pictures) == 0 && va.Part != null && va.Part is ItemRecord2)
                    {
                        shape = elements.CreateShape(va.GetKind(), va.GetShapeType(), RecordFlags.Pictures);
                    }
                    else
                    {
                        shape = elements.CreateShape(va.GetKind(), va.GetShapeType(), m_reexpr.Options.Flags);
                        if (shape == null) return;
                    }
                }
                va.Shape = shape;
            }
        }
        else if (va.GetKind() == ShapeKind4.Diagram)
        {
            // Diagrams, references, extensions, content parts, slicers and proxies each stop here
            // when the options' flags are clear.
            if (ShapeCollection2.IsFlagClear(m_reexpr.Options.Flags)) return;
            ManifestEntry manifest = new ManifestEntry(elements);
            shape = manifest;
            elements.Register(shape);
            va.Shape = shape;
            // Four pooled attributes fill ResultHashes 0 to 3; they are used below as relationship
            // ids.
            foreach (ArchiveEntry2 attr in va.ChoiceElement.Attributes)
            {
                name = attr.Name;
                if (name == StringPool.Lookup(-187958303))
                {
                    manifest.ResultHashes[0] = attr.Value;
                }
                else if (name == StringPool.Lookup(-187958296))
                {
                    manifest.ResultHashes[1] = attr.Value;
                }
                else if (name == StringPool.Lookup(-187958285))
                {
                    manifest.ResultHashes[2] = attr.Value;
                }
                else if (name == StringPool.Lookup(-187705445))
                {
                    manifest.ResultHashes[3] = attr.Value;
                }
            }
            // Source paths are filled for every slot before the last, each from the relationship
            // named by the hash with the same index. Slot 4 is then derived from slot 0 by a
            // pooled string replacement.
            for (int i = 0; i < manifest.SourcePaths.Length - 1; i++)
            {
                FileEntry entry = (FileEntry)from[manifest.ResultHashes[i]];
                string[] paths = ColorCodec.ResolvePartPaths(m_chartDataPath, entry.FullPath, false);
                manifest.SourcePaths[i] = paths[0];
                if (i == 0)
                {
                    manifest.SourcePaths[4] = manifest.SourcePaths[i].Replace(StringPool.Lookup(-187964163), StringPool.Lookup(-187958278));
                }
            }
        }
        else if (va.GetKind() == ShapeKind4.Reference)
        {
            if (ShapeCollection2.IsFlagClear(m_reexpr.Options.Flags)) return;
            string id = va.ChoiceElement.GetAttribute(StringPool.Lookup(-187747854), null);
            // A reference shape comes ready-made from the context, looked up by name; when the
            // name is missing, no shape is produced.
            shape = (CellData)m_reexpr.References[id];
            if (shape == null) return;
            elements.Register(shape);
        }
        else if (va.GetKind() == ShapeKind4.Extension)
        {
            if (ShapeCollection2.IsFlagClear(m_reexpr.Options.Flags)) return;
            string id = va.ChoiceElement.GetAttribute(StringPool.Lookup(-187747854), null);
            shape = (CellData)m_reexpr.Extensions[id];
            // An unknown extension gets a placeholder ViewBinding2, so it is still registered.
            if (shape == null)
            {
                shape = new ViewBinding2(elements, null);
            }
            elements.Register(shape);
        }
        else if (va.GetKind() == ShapeKind4.ContentPart)
        {
            if (ShapeCollection2.IsFlagClear(m_reexpr.Options.Flags)) return;
            SlotRecord slot = new SlotRecord(elements);
            shape = slot;
            elements.Register(slot);
        }
        else if (va.GetKind() == ShapeKind4.Slicer)
        {
            if (ShapeCollection2.IsFlagClear(m_reexpr.Options.Flags)) return;
            string id = va.ChoiceElement.GetAttribute(StringPool.Lookup(-187707662), null);
            // The slicer index is looked up by the file name of its relationship target; an
            // unknown name gives -1.
            string fileName = Path.GetFileName(((FileEntry)from[id]).FullPath);
            object slicerIndex = m_reexpr.Options.SlicerIndexes[fileName];
            shape = new SlicerShape(elements, slicerIndex != null ? (int)slicerIndex : -1);
            elements.Register(shape);
        }
        else if (va.GetKind() == ShapeKind4.Chart)
        {
            if ((m_reexpr.Options.Flags & RecordFlags.Charts) == 0) return;
            Worksheet3 sheet = m_reexpr.Worksheet;
            ChartItem chart;
            // Embedded charts become children of m_xlsSrc. On a chart sheet the first existing
            // chart is reused; on other sheets a new chart is added. Non-embedded chart shapes are
            // registered in the worksheet's shapes.
            if (isEmbedded)
            {
                chart = m_xlsSrc.CreateChild();
            }
            else
            {
                if (sheet.GetState() == SheetState.Chart)
                {
                    chart = sheet.GetCharts()[0];
                }
                else
                {
                    chart = new ChartItem(sheet);
                    sheet.GetCharts().Add(chart);
                }
                sheet.GetShapes().Register((CellData)chart.GetShape());
            }
            shape = chart.GetShape();
        }
        else if (va.GetKind() == ShapeKind4.Proxy)
        {
            if (ShapeCollection2.IsFlagClear(m_reexpr.Options.Flags)) return;
            shape = new ProxyModel(elements);
            elements.Register(shape);
        }
        else
        {
            shape = elements.CreateShape(va.GetKind(), va.GetShapeType(), m_reexpr.Options.Flags);
            if (shape == null) return;
            // Groups take the child transform gathered from the transform element.
            if (va.GetKind() == ShapeKind4.Group)
            {
                ((Frame2)shape).SetChildTransform(va.GetChildTransform());
            }
            // Shape elements that carry a data id are recorded in CustomGeometryAnchors.
            if (va.Element != null && va.Element.Name == StringPool.Lookup(-187958945) && !string.IsNullOrEmpty(va.DataId))
            {
                m_reexpr.CustomGeometryAnchors.Add(va);
            }
        }

        va.Shape = shape;
        if (va.UniqueIdText != null)
        {
            // The unique id text is expected in braces. Its first and last characters are dropped,
            // so "{GUID}" yields the inner text, and the Guid constructor throws on any other
            // format.
            shape.UniqueId = new Guid(va.UniqueIdText.Substring(1, va.UniqueIdText.Length - 2));
        }
        va.SetProcessed(false);
        // A new ElementInfo replaces any earlier hyperlink info and carries the tag, the alternate
        // flag and the caller's index.
        shape.Hyperlink = new ElementInfo(true);
        shape.Hyperlink.Tag = va.Tag;
        shape.Hyperlink.IsAlternate = va.IsAlternate;
        shape.Hyperlink.Index = index;
        if (va.GetKind() == ShapeKind4.TextBox)
        {
            ((SectionLocator)shape).GetTextFrame().BodyProperties.SetIsTextBox(true);
        }
        // Flip and rotation attributes of the recorded transform element are applied to the shape;
        // rotation is truncated to an int before conversion to degrees.
        if (va.TransformElement != null && va.TransformElement.HasAttributes())
        {
            foreach (ArchiveEntry2 attr in va.TransformElement.GetAttributes())
            {
                name = attr.Name;
                if (name == StringPool.Lookup(-187996323))
                {
                    shape.GetDrawingContext().GetShapeProperties().SetFlipH(ColorCodec.ParseBool(attr.Value));
                }
                else if (name == StringPool.Lookup(-187996343))
                {
                    shape.GetDrawingContext().GetShapeProperties().SetFlipV(ColorCodec.ParseBool(attr.Value));
                }
                else if (name == StringPool.Lookup(-188013813))
                {
                    double rotation = UnitConverter3.ToDegrees((int)ColorCodec.ParseDouble(attr.Value));
                    va.Shape.SetRotationRaw(rotation);
                }
            }
        }
        // Attributes on the shape's own element set vertical flip, text, image data resolved
        // through the options, and the text-box flag.
        if (va.Element != null && va.Element.HasAttributes())
        {
            foreach (ArchiveEntry2 attr in va.Element.GetAttributes())
            {
                name = attr.Name;
                if (name == StringPool.Lookup(-187990603))
                {
                    shape.SetFlipVertical(ColorCodec.ParseBool(attr.Value));
                }
                else if (name == StringPool.Lookup(-187995998))
                {
                    shape.SetText(attr.Value);
                }
                else if (name == StringPool.Lookup(-187990633))
                {
                    shape.SetImageData(m_reexpr.Options.ResolveData(shape, attr.Value));
                }
                else if (name == StringPool.Lookup(-187990652))
                {
                    shape.GetTextFrame().BodyProperties.SetIsTextBox(ColorCodec.ParseBool(attr.Value));
                }
            }
        }
        if (va.Shape.GetKind() == ShapeKind4.ContentPart)
        {
            // Clearing Element keeps content-part shapes out of ParseElement's host registration.
            va.Element = null;
        }
        // These three calls do nothing when the walk found no such element.
        ApplyBlockProperties(va.NonVisualElement, shape, elements, from);
        this.ParseNonVisualProperties(va.PropertiesElement, shape);
        ParseDisplayFlags(va.LockElement, shape);
    }

    /// <summary>
    /// Applies non-visual attributes to go and reads its hyperlink children. With a null goenv, the
    /// id and name attributes are ignored.
    /// </summary>
    internal static void ApplyBlockProperties(ElementNode5 jr, CellData go, ShapeCollection2 goenv, Hashtable from)
    {
        if (jr == null) return;

        string name;
        bool flag = false;

        foreach (ArchiveEntry2 ag in jr.GetAttributes())
        {
            name = ag.Name;

            if (name == StringPool.Lookup(-187707662))
            {
                if (goenv != null)
                {
                    // The id becomes ZIndexCache, and the collection's last id is raised to the
                    // largest value seen: ids 3, 9 and 5 leave it at 9 if it started lower.
                    go.ZIndexCache = ColorCodec.ParseInt(ag.Value);
                    if (go.ZIndexCache > goenv.GetLastId())
                    {
                        goenv.SetLastId(go.ZIndexCache);
                    }
                }
            }
            else if (name == StringPool.Lookup(-187991739))
            {
                go.SetAltText(ag.Value);
            }
            else if (name == StringPool.Lookup(-187747854))
            {
                if (goenv != null)
                    go.SetPrimaryText(ag.Value);
            }
            else if (name == StringPool.Lookup(-187815916))
            {
                go.SetSourceKey(ag.Value);
            }
            else if (name == StringPool.Lookup(-187748330))
            {
                // The wrap flag is only ever set to true here; a false value leaves it as it was.
                flag = ColorCodec.ParseBool(ag.Value);
                if (flag) go.SetWrapFlag(flag);
            }
        }

        for (Node2 tg = jr.FirstChild(); tg != null; tg = tg.NextSibling())
        {
            if (tg.NodeKind == NodeKind2.Element)
            {
                name = tg.Name;

                if (name == StringPool.Lookup(-187958325))
                {
                    // Hyperlink children are resolved through the relationship map passed in.
                    ParseHyperlink((ElementNode5)tg, go, from);
                }
            }
        }
    }

    /// <summary>
    /// Reads a properties element: first a pooled boolean attribute that defaults to true, then
    /// lock and connection children.
    /// </summary>
    private void ParseNonVisualProperties(ElementNode5 element, CellData shape)
    {
        if (element == null) return;

        // SetFlag831(false) is called only when the attribute is present and false; an absent or
        // true attribute leaves the flag alone.
        if (!ColorCodec.ParseBoolOrDefault(element.GetAttribute(StringPool.Lookup(-187997758), null), true))
        {
            shape.SetFlag831(false);
        }

        for (Node2 child = element.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeKind != NodeKind2.Element) continue;

            ElementNode5 node = (ElementNode5)child;
            string name = child.Name;
            if (name == null) continue;

            if (name == StringPool.Lookup(-187958347) || name == StringPool.Lookup(-187958396)
                || name == StringPool.Lookup(-187958377) || name == StringPool.Lookup(-187958673)
                || name == StringPool.Lookup(-187958660))
            {
                ParseLocks(node, shape);
            }
            else if (name == StringPool.Lookup(-187958698) || name == StringPool.Lookup(-187958718))
            {
                ParseConnectionEnd(node, shape);
            }
        }
    }

    /// <summary>
    /// A shape other than an OLE object loses title-like status as soon as a lock element exists,
    /// even one without attributes.
    /// </summary>
    private void ParseLocks(ElementNode5 element, CellData shape)
    {
        if (shape.GetKind() != ShapeKind4.OleObject)
        {
            shape.SetTitleLike(false);
        }
        if (!element.HasAttributes()) return;

        foreach (ArchiveEntry2 attr in element.GetAttributes())
        {
            // Each lock attribute maps to one LockKind. A null value counts as false, and unknown
            // names are ignored.
            bool value = false;
            if (attr.Value != null)
            {
                value = ColorCodec.ParseBool(attr.Value);
            }
            string name = attr.Name;
            if (name == null) continue;

            if (name == StringPool.Lookup(-187997785))
            {
                shape.SetStyleFlag(LockKind.NoAdjustHandles, value);
            }
            else if (name == StringPool.Lookup(-187997763))
            {
                shape.SetStyleFlag(LockKind.NoChangeArrowheads, value);
            }
            else if (name == StringPool.Lookup(-187997804))
            {
                shape.SetStyleFlag(LockKind.NoChangeAspect, value);
            }
            else if (name == StringPool.Lookup(-187998109))
            {
                shape.SetStyleFlag(LockKind.NoChangeShapeType, value);
            }
            else if (name == StringPool.Lookup(-187998085))
            {
                shape.SetStyleFlag(LockKind.NoEditPoints, value);
            }
            else if (name == StringPool.Lookup(-187998191))
            {
                shape.SetStyleFlag(LockKind.NoTextEdit, value);
            }
            else if (name == StringPool.Lookup(-187998124))
            {
                shape.SetStyleFlag(LockKind.NoGroup, value);
            }
            else if (name == StringPool.Lookup(-187998148))
            {
                shape.SetStyleFlag(LockKind.NoRotation, value);
            }
            else if (name == StringPool.Lookup(-187998120))
            {
                shape.SetStyleFlag(LockKind.NoMove, value);
            }
            else if (name == StringPool.Lookup(-187997984))
            {
                shape.SetStyleFlag(LockKind.NoCrop, value);
            }
            else if (name == StringPool.Lookup(-187998161))
            {
                shape.SetStyleFlag(LockKind.NoResize, value);
            }
            else if (name == StringPool.Lookup(-187998208))
            {
                shape.SetStyleFlag(LockKind.NoSelect, value);
            }
        }
    }

    /// <summary>
    /// Records one end of a connector. The id and site attributes, 0 when absent, go to Row and
    /// Column for the start element name, and to EndRow and EndColumn otherwise.
    /// </summary>
    private void ParseConnectionEnd(ElementNode5 element, CellData shape)
    {
        CellRange2 range;
        int id = 0;
        int site = 0;
        foreach (ArchiveEntry2 attr in element.GetAttributes())
        {
            string name = attr.Name;
            if (name == StringPool.Lookup(-187707662))
            {
                id = ColorCodec.ParseInt(attr.Value);
            }
            else if (name == StringPool.Lookup(-188012126))
            {
                site = ColorCodec.ParseInt(attr.Value);
            }
        }
        // Both ends share one CellRange2 stored in the shape's FillFormat. It is created and
        // queued in pendingLinks only once, so ResolveDeferred maps each range once. For example,
        // id 12 and site 2 on the start give Row 12 and Column 2, and Row later becomes the index
        // of the shape whose cached order is 12.
        range = shape.FillFormat;
        if (range == null)
        {
            range = shape.FillFormat = new CellRange2();
            pendingLinks.Add(range);
        }
        if (element.Name == StringPool.Lookup(-187958718))
        {
            range.Row = id;
            range.Column = site;
            return;
        }
        range.EndRow = id;
        range.EndColumn = site;
    }

    /// <summary>
    /// Two pooled boolean attributes set the outline flag and the attribute flag; other attributes
    /// are ignored.
    /// </summary>
    private void ParseDisplayFlags(ElementNode5 element, CellData shape)
    {
        if (element == null) return;

        foreach (ArchiveEntry2 attr in element.GetAttributes())
        {
            string name = attr.Name;
            if (name == StringPool.Lookup(-187994585))
            {
                shape.SetOutlineFlag(ColorCodec.ParseBool(attr.Value));
            }
            else if (name == StringPool.Lookup(-187994551))
            {
                shape.SetAttributeFlag(ColorCodec.ParseBool(attr.Value));
            }
        }
    }

    /// <summary>
    /// Adds a hyperlink run to the shape from a relationship id and an optional tooltip. A missing
    /// id, a missing relationship or an empty target adds nothing.
    /// </summary>
    private static void ParseHyperlink(ElementNode5 element, CellData shape, Hashtable relationships)
    {
        string target;
        string id = null;
        string tooltip = null;
        foreach (ArchiveEntry2 attr in element.GetAttributes())
        {
            string name = attr.Name;
            if (name == StringPool.Lookup(-187707662))
            {
                id = attr.Value;
            }
            else if (name == StringPool.Lookup(-187991718))
            {
                tooltip = attr.Value;
            }
        }
        if (!string.IsNullOrEmpty(id))
        {
            object value = relationships[id];
            if (value == null) return;

            FileEntry entry = (FileEntry)value;
            if (string.IsNullOrEmpty(entry.FullPath)) return;

            target = entry.FullPath;
            // A leading '#' is removed, so "#Sheet2!A1" becomes "Sheet2!A1".
            if (target[0] == '#')
            {
                target = target.Substring(1);
            }
            // A target that starts with the pooled prefix loses its first eight characters.
            if (target != null && target.StartsWith(StringPool.Lookup(-187804509)))
            {
                target = target.Substring(8);
            }
            CellLink link = shape.AddParagraphText(target);
            if (tooltip != null)
            {
                // The tooltip becomes the link's note.
                link.SetNote(tooltip);
            }
        }
    }
}
