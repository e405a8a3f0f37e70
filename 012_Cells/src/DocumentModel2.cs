/// <summary>
/// Builds the sections of a sheet, a chart definition or one cell, and while doing so registers the
/// names of every image, link, chart and nested shape they use. Each constructor picks its shapes,
/// sends each one through BuildSection, and then, once PartName is set, writes the name part, the
/// manifest and the content types through Context. BuildSection sends each kind of shape to a
/// Register method. These methods share Names, which hands out file names, and ResolvedNames, which
/// caches those names. ResolvedNames takes one-based image indexes or link strings as keys, so the
/// same resource is only added once.
/// </summary>
internal sealed class DocumentModel2 {
    internal string Title;
    internal string PartName;
    [TrackedAttribute]
    internal BuildContext Context;
    internal ReportBuilder Builder;
    [TrackedAttribute]
    internal ChartItem Definition;
    internal Section2[] Sections;
    internal NameTable2 Names = new NameTable2();
    /// <summary>
    /// Holds both int keys (image index plus one) and string keys (link targets) in one table, so
    /// every lookup must use the same key form that was used to store the entry.
    /// </summary>
    internal System.Collections.Hashtable ResolvedNames = new System.Collections.Hashtable();
    /// <summary>
    /// Gets one ResourceEmitter per chart, in the order RegisterChart is called.
    /// </summary>
    internal System.Collections.ArrayList Emitters = new System.Collections.ArrayList();
    /// <summary>
    /// When false, OLE object cells skip image registration, and SmartArt entries are written with
    /// this flag off.
    /// </summary>
    internal bool IsPrimary = true;
    /// <summary>
    /// Keeps at most one section per cell, in cell order. The index passed on counts every cell,
    /// dropped ones too: for cells A, B, C where B yields no section, Sections is [A, C], built
    /// with indexes 0 and 2.
    /// </summary>
    internal DocumentModel2(BuildContext context, ManifestEntry entry, NameTable2 names) {
        if (names != null) {
            Names.AddTable(names.bura);
        }
        Builder = new ReportBuilder(context, entry.GetDocument());
        Context = context;
        CellData[] cells = entry.CachedResult.axtc();
        int count, index;
        // The buffer is sized for the worst case of one section per cell, and it is trimmed to the
        // real count once the loop ends.
        Section2[] buffer = new Section2[cells.Length];
        count = 0;
        index = -1;
        Section2[] result;
        foreach (CellData cell in cells) {
            index++;
            Section2 section = BuildSection(cell, index);
            if (section != null) {
                buffer[count++] = section;
            }
        }
        {
            result = new Section2[count];
            System.Array.Copy(buffer, result, count);
            Sections = result;
        }
    }
    /// <summary>
    /// If the cell yields no section, this returns early, leaving Sections and PartName null. When
    /// standalone, it writes the name, manifest, body and content-type entries for that single
    /// section.
    /// </summary>
    internal DocumentModel2(BuildContext context, CellData cell, bool standalone) {
        Context = context;
        // This must be set before BuildSection runs, because BuildSection reads IsPrimary for OLE
        // and SmartArt cells.
        IsPrimary = false;
        Builder = new ReportBuilder(context, cell.GetDocument());
        Section2 section = BuildSection(cell, cell.FindIndexInOwner());
        if (section == null) {
            return;
        }
        if (standalone) {
            Sections = new Section2[] { section };
            PartName = StringPool.Lookup(-187916991);
            NameWriter nameWriter = new NameWriter(this);
            Context.bbcs(StringPool.Lookup(-187916974) + PartName, (ContentBase)nameWriter);
            ManifestWriter manifestWriter = new ManifestWriter(Names);
            Context.bbcs(StringPool.Lookup(-187917017) + PartName + StringPool.Lookup(-187695607), (ContentBase)manifestWriter);
            // Only elements 0 and 1 are used, so GetPrefixes must return at least two entries.
            string[] prefixes = section.GetPrefixes();
            Context.bbct(StringPool.Lookup(-187917002) + PartName, prefixes[0]);
            Context.bbcs(prefixes[1], StringPool.Lookup(-187916974) + PartName, (string)null);
            BodyWriter bodyWriter = new BodyWriter(section);
            Context.bbcs(StringPool.Lookup(-187916998), (ContentBase)bodyWriter);
            Context.bbct(StringPool.Lookup(-187917040), StringPool.Lookup(-187916823));
            Context.bbcs(StringPool.Lookup(-187916834), StringPool.Lookup(-187916998), (string)null);
        }
    }
    /// <summary>
    /// Definition is set before the shapes are read, so GetShapes returns the chart's own shapes.
    /// Parts are written only when at least one section survives.
    /// </summary>
    internal DocumentModel2(ResourceEmitter emitter) {
        Builder = emitter.Project;
        Context = Builder.Context;
        Definition = emitter.Document;
        RegisterShapeNames(Definition.bwqi());
        Sections = BuildSections(GetShapes());
        if (Sections != null) {
            if (Sections.Length != 0) {
                // PartName wraps the number from Context.bbda(), as formatted by ColorCodec.agrl,
                // between two pooled strings.
                PartName = StringPool.Lookup(-187706712) + ColorCodec.agrl(Context.bbda()) + StringPool.Lookup(-187721571);
                WriteParts(true);
            }
        }
    }
    /// <summary>
    /// A chart sheet registers only its first chart and builds no sections, so Sections stays null.
    /// Any other sheet builds sections from its shapes.
    /// </summary>
    internal DocumentModel2(ReportBuilder builder) {
        Names = new NameTable2();
        ResolvedNames = new System.Collections.Hashtable();
        Emitters = new System.Collections.ArrayList();
        IsPrimary = true;
        Builder = builder;
        Context = builder.Context;
        Worksheet3 sheet = builder.agof;
        if (sheet.opn() == SheetState.Chart) {
            // Reads element 0, so a chart sheet needs at least one chart in orc().
            ChartItem chart = sheet.orc()[0];
            RegisterChart(chart);
            PartName = StringPool.Lookup(-187706712) + ColorCodec.agrl(Context.bbda()) + StringPool.Lookup(-187721571);
        } else {
            RegisterShapeNames(sheet.orl());
            Sections = BuildSections(GetShapes());
            if (Sections != null) {
                if (Sections.Length != 0) {
                    PartName = StringPool.Lookup(-187706712) + ColorCodec.agrl(Context.bbda()) + StringPool.Lookup(-187721571);
                }
            }
        }
        // Runs in every case, but it does nothing when no PartName was set.
        WriteParts(false);
    }
    /// <summary>
    /// Writes a NameWriter at the part path and a ManifestWriter over Names at the manifest path.
    /// It then registers a content type, chosen from two pooled strings by fromDefinition.
    /// </summary>
    private void WriteParts(bool fromDefinition) {
        if (string.IsNullOrEmpty(PartName)) {
            return;
        }
        string partPath = StringPool.Lookup(-187917211) + PartName;
        ContentBase content = new NameWriter(this);
        Context.bbcs(partPath, content);
        string manifestPath = StringPool.Lookup(-187923940) + PartName + StringPool.Lookup(-187695607);
        content = new ManifestWriter(Names);
        Context.bbcs(manifestPath, content);
        Context.bbct(StringPool.Lookup(-187744852) + partPath, fromDefinition ? StringPool.Lookup(-187917258) : StringPool.Lookup(-187917194));
    }
    /// <summary>
    /// Null shapes, a null item list and an empty item list all add nothing.
    /// </summary>
    private void RegisterShapeNames(ShapeCollection2 shapes) {
        if (shapes != null) {
            System.Collections.ArrayList items = shapes.GetItems();
            if (items != null) {
                if (items.Count > 0) {
                    Names.AddRange(items, 0);
                }
            }
        }
    }
    /// <summary>
    /// The cache key is bchl + 1, so an index of -1 gives key 0 and skips the cache. For example,
    /// bchl 4 gives key 5, and a second call with the same resource returns the stored name.
    /// Missing data returns null, and that null is not cached.
    /// </summary>
    internal string ResolveString(BinaryResource resource) {
        int key = resource.bchl + 1;
        if (key > 0) {
            string cached = (string)ResolvedNames[key];
            if (cached != null) {
                return cached;
            }
        }
        byte[] data = resource.bchr();
        if (data == null || data.Length == 0) {
            return null;
        }
        ContentBase content = Context.bbcs(data, resource.bcht());
        string name = InternString(Context.bbcj.atgw(), Context.bbcf + content.GetNormalizedLabel(), (string)null);
        if (key > 0) {
            ResolvedNames[key] = name;
        }
        return name;
    }
    private ShapeCollection2 GetShapes() {
        if (Definition != null) {
            return Definition.bwqi();
        }
        return Builder.agof.orl();
    }
    /// <summary>
    /// Returns null, not an empty array, for no shapes. BuildSection still runs for reference
    /// shapes, so their resources get registered even though their sections are left out.
    /// </summary>
    private Section2[] BuildSections(ShapeCollection2 shapes) {
        if (shapes == null || shapes.Count == 0) {
            return null;
        }
        Section2[] buffer = new Section2[shapes.Count];
        int count = 0;
        int index = -1;
        foreach (CellData cell in shapes) {
            index++;
            Section2 section = BuildSection(cell, index);
            if (section != null && !cell.IsReferenceShape()) {
                buffer[count++] = section;
            }
        }
        Section2[] result = new Section2[count];
        System.Array.Copy(buffer, result, count);
        return result;
    }
    /// <summary>
    /// A renderable cell that has no chart and is not a text box is dropped, unless it is a picture
    /// with ExtraData. For example, a renderable group returns null before anything is registered,
    /// while a cell that is not renderable goes on to registration.
    /// </summary>
    private Section2 BuildSection(CellData cell, int index) {
        Package package;
        bool renderable = cell.HasRenderableContent();
        if (renderable) {
            // The cast to AnnotationField in the next test is evaluated only when the kind is
            // Picture, because of short-circuit evaluation.
            if (cell.Chart == null && cell.GetKind() != ShapeKind4.TextBox) {
                if (cell.GetKind() != ShapeKind4.Picture || ((AnnotationField)cell).ExtraData == null) {
                    return null;
                }
            }
        }
        Section2 section;
        if (cell.GetKind() == ShapeKind4.Picture && cell.Chart == null) {
            RegisterAnnotation((AnnotationField)cell);
        } else if (cell.GetKind() == ShapeKind4.OleObject && IsPrimary) {
            RegisterImage(((SlotRecord)cell).ReadCount());
        } else if (cell.GetKind() == ShapeKind4.Group) {
            RegisterShapeNames(((PropertyRow)cell).bvjo());
        } else {
            byte[] data;
            if (cell.GetKind() == ShapeKind4.Chart) {
                ChartItem chart = ((ViewBinding)cell).TargetValue();
                RegisterChart(chart);
            } else if (cell.GetKind() == ShapeKind4.SmartArt) {
                ManifestEntry entry = (ManifestEntry)cell;
                package = null;
                // The SmartArt package comes from the drawing context's bytes when they exist.
                // Otherwise it falls back to the package held on Context.bbar.apml.aqec, and the
                // entry is skipped if neither is available.
                data = cell.GetDrawingContext().agac();
                if (data != null) {
                    package = Package.bypn(new System.IO.MemoryStream(data));
                } else if (Context.bbar.apml != null && Context.bbar.apml.aqec != null) {
                    package = Context.bbar.apml.aqec.auoy;
                }
                if (package != null) {
                    entry.WriteEntries(package, Context, IsPrimary, Names, Context.bbcc.basc);
                }
            } else if (cell.GetKind() == ShapeKind4.Camera) {
                RegisterProxy((ProxyModel)cell);
            }
        }
        // Texture images inside the text frame are registered for every kind of cell, including
        // ones handled above.
        RegisterTextImages(cell.TextFrame);
        section = new Section2(this, cell, renderable);
        // The section goes into Builder.agow under the cell's position only while building from a
        // sheet, because Definition is null there.
        if (section.avys & renderable && Builder != null && Definition == null) {
            Builder.agow.Add(index, section);
        }
        return section;
    }
    /// <summary>
    /// The key is GetIndex() + 1, which matches the one-based index ResolveReference uses, so a
    /// texture and a picture that point at the same image share one cache entry. Only shape items
    /// with a texture layer are looked at.
    /// </summary>
    private void RegisterTextImages(StyledText text) {
        ShapeNode2 node = default(ShapeNode2);
        LayoutCell item = default(LayoutCell);
        if (text == null) {
            return;
        }
        BuildContext context;
        foreach (LayoutCell current in text) {
            item = current;
            if (item.GetKind() != ItemKind.Shape) {
                continue;
            }
            node = (ShapeNode2)item;
            if (node.aorr == null) {
                continue;
            }
            if (node.aorr.bwvi() == LayerKind.Texture) {
                BinaryValue2 value = (BinaryValue2)node.aorr.bwva;
                int key = value.GetIndex() + 1;
                if (key > 0 && (string)ResolvedNames[key] == null) {
                    context = Context;
                    // This reads the zero-based GetIndex() directly, whereas ResolveReference
                    // subtracts one from its one-based index.
                    CellFormat format = context.bbar.apnn().bcxu().ywr()[value.GetIndex()];
                    string label = context.bbcs(format.tvr(), format.cdbz).label;
                    FileEntry entry = Names.AddNew(context.bbcj.atgw(), context.bbcf + PathUtil.GetFileName(label), null);
                    ResolvedNames[key] = entry.Name;
                }
            }
        }
    }
    private void RegisterImage(int index) {
        ResolveReference(index, Context.bbcj.atgw(), Context, ResolvedNames, Names);
    }
    /// <summary>
    /// The index is one-based: index 3 reads the format at position 2, and indexes of 0 or below
    /// return null. File names are remembered in context.bbaw across documents, while each
    /// document's own cache maps the index to the name that was added.
    /// </summary>
    internal static string ResolveReference(int index, string folder, BuildContext context, System.Collections.Hashtable cache, NameTable2 names) {
        if (index <= 0) {
            return null;
        }
        string name = null;
        if (!context.bbaw.ContainsKey(index)) {
            if (index <= context.bbar.apnn().bcxu().ywr().Count) {
                CellFormat format = context.bbar.apnn().bcxu().ywr()[index - 1];
                byte[] data = format.tvr();
                if (data == null) {
                    // Format data is null here, so a name is added under a pooled placeholder path
                    // and cached at once. The check below then reuses that cached name.
                    name = names.AddNew(folder, StringPool.Lookup(-187854747), null).Name;
                    cache[index] = name;
                } else {
                    ContentBase content = context.bbcs(data, format.cdbz);
                    context.bbaw.Add(index, PathUtil.GetFileName(content.label));
                }
            }
        }
        if (!cache.ContainsKey(index)) {
            // bbaw stores only the file name, and the shared prefix bbcf is added here.
            string path = context.bbcf + (string)context.bbaw[index];
            name = names.AddNew(folder, path, null).Name;
            cache.Add(index, name);
        } else {
            name = (string)cache[index];
        }
        return name;
    }
    private void RegisterAnnotation(AnnotationField field) {
        string name;
        // Links are cached under their target string, wrapped by AddFileScheme and added with a
        // pooled target value, so each target is added only once.
        if (field.btrq() && !ResolvedNames.ContainsKey(field.btrm())) {
            name = InternString(Context.bbcj.atgw(), UriPathEncoder.AddFileScheme(field.btrm()), StringPool.Lookup(-187695196));
            ResolvedNames.Add(field.btrm(), name);
        }
        int imageIndex = field.btre();
        RegisterImage(imageIndex);
        RegisterShadowImage(field);
    }
    private void RegisterShadowImage(AnnotationField field) {
        if (field.Shadow == null) {
            return;
        }
        string link = field.Shadow.yja;
        if (!string.IsNullOrEmpty(link)) {
            if (!ResolvedNames.ContainsKey(link)) {
                string name = InternString(Context.bbcj.atgw(), UriPathEncoder.AddFileScheme(link), StringPool.Lookup(-187695196));
                ResolvedNames.Add(link, name);
                return;
            }
        } else {
            // yiz is zero-based, with -1 meaning no image, and it is made one-based before the
            // cache check.
            int imageIndex = field.Shadow != null ? field.Shadow.yiz : -1;
            if (imageIndex != -1) {
                imageIndex++;
                if (!ResolvedNames.ContainsKey(imageIndex)) {
                    // Records the file name for this image in bbaw when it is not there yet.
                    RegisterImage(imageIndex);
                }
            }
        }
    }
    /// <summary>
    /// Works like RegisterAnnotation, but cbkm is resolved under a folder from a pooled string
    /// instead of atgw. cbkd is zero-based, with -1 meaning no image. The proxy's nested shape
    /// names are registered last.
    /// </summary>
    private void RegisterProxy(ProxyModel proxy) {
        string name;
        if (proxy.cbkp() && !ResolvedNames.ContainsKey(proxy.cbkq())) {
            name = InternString(Context.bbcj.atgw(), UriPathEncoder.AddFileScheme(proxy.cbkq()), StringPool.Lookup(-187695196));
            ResolvedNames.Add(proxy.cbkq(), name);
        }
        int imageIndex = proxy.cbkm();
        ResolveReference(imageIndex, StringPool.Lookup(-187917116), Context, ResolvedNames, Names);
        imageIndex = proxy.cbkd;
        if (imageIndex != -1) {
            imageIndex++;
            if (!ResolvedNames.ContainsKey(imageIndex)) {
                RegisterImage(imageIndex);
            }
        }
        RegisterShapeNames(proxy.cbkh());
    }
    private void RegisterChart(ChartItem chart) {
        BuildContext context = Context;
        // The counter is raised before use, so each chart gets a fresh number: if bbbe is 2, this
        // chart uses 3 for its part, manifest and image names.
        int next = context.bbbe + 1;
        context.bbbe = next;
        string number = ColorCodec.agrl(Context.bbbe);
        ResourceEmitter emitter = new ResourceEmitter(Builder, chart);
        ContentBase writer;
        bool guarded;
        string baseName = StringPool.Lookup(-187917172) + number + StringPool.Lookup(-187721571);
        string typePath = StringPool.Lookup(-187917158) + number + StringPool.Lookup(-187721571);
        // The guard result picks both the content type and the writer, ContextGuard or
        // DefinitionWriter, and later the folder for BaseName.
        guarded = ContextGuard.alst(chart, chart.bwqk());
        string contentType;
        if (guarded) {
            contentType = StringPool.Lookup(-187916485);
        } else {
            contentType = StringPool.Lookup(-187916429);
        }
        Context.bbct(typePath, contentType);
        writer = null;
        if (guarded) {
            writer = new ContextGuard(emitter);
        } else {
            writer = new DefinitionWriter(emitter);
        }
        Context.bbcs(StringPool.Lookup(-187916305) + number + StringPool.Lookup(-187721571), writer);
        writer = new ManifestWriter(emitter.Index);
        string manifestPath = StringPool.Lookup(-187916347) + number + StringPool.Lookup(-187916327);
        Context.bbcs(manifestPath, writer);
        emitter.BaseName = InternString(guarded ? Context.bbcj.cbjn() : Context.bbcj.atgz(), baseName, (string)null);
        Emitters.Add(emitter);
        emitter.WriteImages(number);
    }
    /// <summary>
    /// Adds a new entry to Names and returns the entry's Name rather than the path that was passed
    /// in.
    /// </summary>
    internal string InternString(string folder, string path, string target) {
        return Names.AddNew(folder, path, target).Name;
    }
}
