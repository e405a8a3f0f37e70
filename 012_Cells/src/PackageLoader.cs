/*
 * Loads a workbook's contents out of a package in a fixed sequence of stages that RunLoadPipeline
 * drives. Concrete readers here handle package-level parts, relationship tables, per-sheet parts
 * and cross-sheet linking, and abstract Toggle-marked steps let subclasses supply format-specific
 * work at set points. All stages share the host workbook, the package and a ParserContext2 that
 * holds flags, relationship tables, sheet contexts, the processed-part set and the error flag.
 * Order matters: LoadRootRelationships sets WorkbookPath and basePath before anything resolves
 * paths, and workbook relationships must be loaded before tables, parts and sheets use them. Each
 * of three stage blocks catches InvalidPackageException and FormulaException, logs them and sets
 * HasError, so later blocks still run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>
/// Subclasses implement Dispose and every abstract step. The constructor only wires host, context
/// and package. All loading happens through RunLoadPipeline, which calls the concrete and abstract
/// steps in a fixed order under the context's flags.
/// </summary>
internal abstract class PackageLoader : IDisposable
{
    #region Fields

    /// <summary>
    /// Created lazily in LoadSheets, and only when it is still null and context.PreserveSource is
    /// set. Otherwise the shown code leaves it null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TokenStreamParser tokenParser;

    /// <summary>
    /// Workbook being populated. Every stage logs its failures to this workbook's settings error
    /// log.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal Workbook host;

    /// <summary>
    /// Built in the constructor from the workbook and control properties. It carries the Flags and
    /// LoadAll switches, HasError, the workbook relationship table, ProcessedParts and the sheet
    /// contexts that every stage reads and updates.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ParserContext2 context;

    /// <summary>
    /// Package that all parts are read from. It is null when the workbook has no ExternalLinks or
    /// that object has no project.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal Package package;

    /// <summary>
    /// Directory of context.WorkbookPath with every backslash turned into a forward slash, so a
    /// directory of "a\b" becomes "a/b". LoadRootRelationships sets it, so path resolution against
    /// it must run after that step.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string basePath;
    #endregion

    /// <summary>
    /// Disposes the instance
    /// </summary>
    public abstract void Dispose();

    #region Abstract steps

    /// <summary>
    /// Called by the pipeline right after LoadElements, and only when the Elements flag is set.
    /// </summary>
    [Toggle(true)]
    internal abstract void ReadHeaders();

    /// <summary>
    /// Runs in the first stage block after PrepareTables and before ApplyOptions.
    /// </summary>
    [Toggle(true)]
    internal abstract void ReadSections();

    /// <summary>
    /// Runs after LoadWorkbookParts, so any parts that step read are already in the context.
    /// </summary>
    [Toggle(true)]
    internal abstract void ResolveImports();

    /// <summary>
    /// Runs after LoadWorkbookRelationships, so the workbook relationship table is in the context
    /// when this step starts.
    /// </summary>
    [Toggle(true)]
    internal abstract void PrepareTables();

    /// <summary>
    /// Runs right after LoadProjectPart when LoadAll or the Project flag is set.
    /// </summary>
    [Toggle(true)]
    internal abstract void LoadSubobjects();

    /// <summary>
    /// Runs after ReadSections and before the workbook parts are read.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyOptions();

    /// <summary>
    /// First call in FinishLoad, before the fallback sheet is added.
    /// </summary>
    [Toggle(true)]
    internal abstract void InitializeOutput();

    /// <summary>
    /// Runs only when LoadAll or the Symbols flag is set, after the project part is loaded.
    /// </summary>
    [Toggle(true)]
    internal abstract void BindSymbols();

    /// <summary>
    /// Runs in the Graphics block between LinkSheetGraphics and LinkSheetGroups.
    /// </summary>
    [Toggle(true)]
    internal abstract void LinkReferences();

    /// <summary>
    /// Runs after LinkSheetGroups and before LinkReports in the Graphics block.
    /// </summary>
    [Toggle(true)]
    internal abstract void FinalizeBindings();

    /// <summary>
    /// DispatchSheetRelationships calls this for one pair of relationship types on worksheet-state
    /// sheets, and only under the Graphics flag.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyRecord(ConversionContext sheet, FileEntry entry);

    /// <summary>
    /// Called by DispatchSheetRelationships for its first pair of relationship types, under the
    /// Objects flag.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyEntry(ConversionContext sheet, FileEntry entry);

    /// <summary>
    /// Called by DispatchSheetRelationships for its third pair of relationship types, under the
    /// Objects flag.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyValue(ConversionContext sheet, FileEntry entry);

    /// <summary>
    /// DispatchSheetRelationships always passes the sheet's worksheet as data, under the Objects
    /// flag.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyValueWithData(ConversionContext sheet, FileEntry entry, object data);

    /// <summary>
    /// Called once per non-chart sheet by LoadSheet, before a control binder is attached.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyValue(ConversionContext sheet);

    /// <summary>
    /// Called per sheet by LoadSheet under the Graphics flag, before the sheet's headers are read.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyFilter(ConversionContext sheet);

    /// <summary>
    /// Called per sheet by LoadSheet after ApplyFilter, under the Graphics flag.
    /// </summary>
    [Toggle(true)]
    internal abstract void ReadHeaders(ConversionContext sheet);

    /// <summary>
    /// LoadSheet calls this instead of ApplyValue for sheets whose state is Chart.
    /// </summary>
    [Toggle(true)]
    internal abstract void ReadSections(ConversionContext sheet);

    /// <summary>
    /// DispatchSheetRelationships calls this for one pair of relationship types, under the Drawings
    /// flag.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyFilter(ConversionContext sheet, FileEntry entry);

    /// <summary>
    /// First step of the Graphics block, run before sheet graphics are linked.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyDefaults();

    /// <summary>
    /// Runs in every pass through the third stage block, after unused files are removed and before
    /// ApplyLayout, whatever the flags are.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyStyles();

    /// <summary>
    /// Follows ApplyStyles with no flag check.
    /// </summary>
    [Toggle(true)]
    internal abstract void ApplyLayout();

    /// <summary>
    /// FinishLoad calls this after the one-sheet fallback, under the Objects flag.
    /// </summary>
    internal abstract void ApplyFinalState();
    #endregion

    /// <summary>
    /// Reads ExternalLinks twice and treats a missing links object or project as "no package".
    /// basePath and tokenParser stay unset until the pipeline runs.
    /// </summary>
    internal PackageLoader(Workbook workbook, ControlProperties controls)
    {
        this.host = workbook;
        this.context = new ParserContext2(workbook, controls);
        this.package = workbook.ExternalLinks == null || workbook.ExternalLinks.project == null ? null : workbook.ExternalLinks.project.Package;
    }

    /// <summary>
    /// Runs all load steps over the package.
    /// </summary>
    internal void RunLoadPipeline()
    {
        // Reports the start of the load. The matching completion report is either the early return
        // for a settings-only load or the last line of this method.
        this.host.Progress.Report(HandleToken.Any, ParseMode2.Load);
        try
        {
            // The structural stage is skipped only when LoadAll is off and the flags equal
            // GlobalSettings exactly. Any other combination, including GlobalSettings together
            // with other flags, reads the structure.
            if (this.context.LoadAll || this.context.Flags != RecordFlags.GlobalSettings)
            {
                // The order is required. LoadRootRelationships may replace WorkbookPath and sets
                // basePath, and LoadWorkbookRelationships derives its part path from WorkbookPath.
                // The relationship table it stores is then read by PrepareTables,
                // LoadWorkbookParts and LoadCalcContext.
                LoadContentTypes();
                LoadRootRelationships();
                LoadResourceMaps();
                LoadWorkbookRelationships();
                PrepareTables();
                ReadSections();
                ApplyOptions();
                LoadWorkbookParts();
                ResolveImports();
                // The calc context is read only when the CalcChain bit is set, after the imports
                // have been resolved.
                if ((this.context.Flags & RecordFlags.CalcChain) != 0)
                {
                    LoadCalcContext();
                }
            }
        }
        catch (InvalidPackageException)
        {
            // Fails the whole first block. The remaining steps are skipped, the error is logged
            // and HasError is set, which triggers sheet recovery just below.
            ErrorRecord error = new ErrorRecord(ErrorKind2.Load, StringPool.Lookup(-187747682));
            this.host.GetSettings().GetErrorLog().Add(error);
            this.context.HasError = true;
        }
        catch (FormulaException ex)
        {
            this.host.GetSettings().GetErrorLog().Add(ErrorRecord.FromException(ex));
            this.context.HasError = true;
        }
        // HasError may come from either catch or from LoadWorkbookRelationships, which sets it
        // when the relationship part is missing even if its fallback read succeeds.
        if (this.context.HasError)
        {
            RecoverSheetEntries();
        }
        try
        {
            // Defined-name parts and the password part load together. The password path comes from
            // the root relationships read earlier.
            if ((this.context.Flags & RecordFlags.DefinedNames) != 0)
            {
                LoadNamedItemParts();
                LoadPasswordPart();
            }
            if ((this.context.Flags & RecordFlags.GlobalSettings) != 0)
            {
                LoadSettingsPart();
                LoadSharedDataPart();
                LoadExtensionPart();
                // Exact equality means settings are the only requested data. The method then
                // reports completion and returns, so FinishLoad is not run, even when LoadAll
                // forced the first block to run.
                if (this.context.Flags == RecordFlags.GlobalSettings)
                {
                    this.host.Progress.Report(HandleToken.Any, true);
                    return;
                }
            }
            // The project part is read before subobjects, so LoadSubobjects sees the palette state
            // and file buffers that LoadProjectPart sets up.
            if (this.context.LoadAll || (this.context.Flags & RecordFlags.Project) != 0)
            {
                LoadProjectPart(this.package, this.context);
                LoadSubobjects();
            }
            if (this.context.LoadAll || (this.context.Flags & RecordFlags.Symbols) != 0)
            {
                BindSymbols();
            }
        }
        catch (InvalidPackageException)
        {
            ErrorRecord error = new ErrorRecord(ErrorKind2.Load, StringPool.Lookup(-187747682));
            this.host.GetSettings().GetErrorLog().Add(error);
            this.context.HasError = true;
        }
        catch (FormulaException ex)
        {
            this.host.GetSettings().GetErrorLog().Add(ErrorRecord.FromException(ex));
            this.context.HasError = true;
        }
        // Third stage block. Elements, standalone parts and sheets are loaded, then styles, layout
        // and the flag-gated linking steps.
        try
        {
            if ((this.context.Flags & RecordFlags.Elements) != 0)
            {
                LoadElements();
                ReadHeaders();
            }
            if (this.context.LoadAll || (this.context.Flags & RecordFlags.SheetData) != 0)
            {
                LoadStandaloneParts();
                LoadSheets();
            }
            // Runs before styles and layout in every pass through this block, after the sheets
            // have been loaded.
            this.host.ExternalLinks.RemoveUnusedFiles(this.host);
            ApplyStyles();
            ApplyLayout();
            // Linking order: defaults, then sheet graphics bound to their sources, then
            // references, groups, bindings and finally reports.
            if ((this.context.Flags & RecordFlags.Graphics) != 0)
            {
                ApplyDefaults();
                LinkSheetGraphics();
                LinkReferences();
                LinkSheetGroups();
                FinalizeBindings();
                LinkReports();
            }
            if ((this.context.Flags & RecordFlags.Metadata) != 0)
            {
                StoreMetadata();
            }
        }
        catch (InvalidPackageException)
        {
            ErrorRecord error = new ErrorRecord(ErrorKind2.Load, StringPool.Lookup(-187747682));
            this.host.GetSettings().GetErrorLog().Add(error);
            this.context.HasError = true;
        }
        catch (FormulaException ex)
        {
            this.host.GetSettings().GetErrorLog().Add(ErrorRecord.FromException(ex));
            this.context.HasError = true;
        }
        // Runs after all three blocks whatever HasError holds. Only the settings-only early return
        // skips it.
        FinishLoad();
        this.host.Progress.Report(HandleToken.Any, true);
    }

    #region Workbook parts

    /// <summary>
    /// Packs the context's metadata fields into a new descriptor on ExternalLinks.metadata, where
    /// ApplyResourceLinks later reads and clears it. Nothing is stored when MetadataName is null,
    /// and a null MetadataValue is stored as it is.
    /// </summary>
    private void StoreMetadata()
    {
        string name = this.context.MetadataName;
        string value = this.context.MetadataValue;
        if (name == null)
            return;
        ItemDescriptor2 descriptor = new ItemDescriptor2();
        descriptor.Name = name;
        descriptor.Value = value;
        descriptor.Kind = this.context.MetadataKind;
        descriptor.Items = this.context.GetMetadataItems();
        descriptor.Options = this.context.MetadataOptions;
        this.host.ExternalLinks.metadata = descriptor;
        descriptor.PreserveSource = this.context.PreserveSource;
    }

    /// <summary>
    /// The icon resource is read first when IconPath is set. A new Hashtable is put into
    /// context.ResourceMap before any loader runs, so every ResourceLoader, one per listed file,
    /// and the map loader all add to the same table. Each call replaces any earlier map.
    /// </summary>
    private void LoadResourceMaps()
    {
        if (this.context.IconPath != null)
        {
            LoadIconResource();
        }
        Hashtable resources = new Hashtable();
        this.context.ResourceMap = resources;
        if (this.context.ResourceFiles != null)
        {
            foreach (string file in this.context.ResourceFiles)
            {
                ResourceLoader loader = new ResourceLoader(this.host.GetWorksheets());
                loader.Load(this.package, file, resources);
            }
        }
        if (this.context.ResourceMapPath != null)
        {
            ResourceMapLoader mapLoader = new ResourceMapLoader(this.host.GetWorksheets(), resources);
            mapLoader.LoadDocument(this.package, this.context.ResourceMapPath);
        }
    }

    /// <summary>
    /// Reads the password from the part that the root relationships named in
    /// ExternalLinks.description. A missing path or part leaves the password unchanged.
    /// </summary>
    private void LoadPasswordPart()
    {
        string path = this.host.ExternalLinks.description;
        if (string.IsNullOrEmpty(path))
            return;
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        if (reader == null)
            return;
        // First tries the part as a token stream and uses its string content when MoveToContent
        // returns nonzero. Any exception from that attempt closes the reader and rereads the whole
        // entry as UTF-8 text, which becomes the password.
        try
        {
            reader.Read();
            if (reader.MoveToContent() != 0)
            {
                this.host.SetPassword(reader.ReadString());
            }
            reader.Close();
        }
        catch
        {
            reader.Close();
            PackageEntry entry = this.package.GetEntry(path);
            using (Stream stream = this.package.OpenStream(entry))
            {
                StreamReader textReader = new StreamReader(stream, Encoding.UTF8);
                this.host.SetPassword(textReader.ReadToEnd());
            }
        }
    }

    /// <summary>
    /// Reads one fixed part with an ElementParser. A missing part is skipped without error.
    /// </summary>
    [Toggle(true)]
    private void LoadElements()
    {
        TokenReader reader = StreamFactory.OpenPart(this.package, StringPool.Lookup(-187910317), true);
        if (reader != null)
        {
            ElementParser parser = new ElementParser(this.context, false);
            parser.ReadElements(reader);
            reader.Close();
        }
    }

    /// <summary>
    /// Reads the workbook-level parts that the relationship table names. Nothing happens when the
    /// table is null or has fewer than four entries.
    /// </summary>
    private void LoadWorkbookParts()
    {
        if (this.context.GetRelationships() == null || this.context.GetRelationships().Count < 4)
            return;
        string mainPath = null;
        string trailingPath = null;
        string extraPath = null;
        string leadingPath = null;
        string secondExtraPath = null;
        // Sorts relationships into five slots by their type string, kept in Directory. If two
        // entries share a type, the one enumerated last wins.
        IEnumerator entries = this.context.GetRelationships().Values.GetEnumerator();
        while (entries.MoveNext())
        {
            FileEntry entry = (FileEntry)entries.Current;
            string type = entry.Directory;
            if (type == StringPool.Lookup(-187910354))
                mainPath = entry.FullPath;
            else if (type == StringPool.Lookup(-187910203))
                trailingPath = entry.FullPath;
            else if (type == StringPool.Lookup(-187910263))
                extraPath = entry.FullPath;
            else if (type == StringPool.Lookup(-187910564))
                leadingPath = entry.FullPath;
            else if (type == StringPool.Lookup(-187910417))
                secondExtraPath = entry.FullPath;
        }
        // Three of the five slots are required, and the two extra slots are optional.
        if (mainPath == null || trailingPath == null || leadingPath == null)
            return;
        // Each path is resolved against basePath and only the first resolved element is opened.
        // The same WorkbookPartReader reads the leading, main and trailing parts in that order, so
        // later reads can use state from earlier ones. A missing part stops the method, leaving
        // later parts unread.
        string[] paths = ColorCodec.ResolvePartPaths(this.basePath, leadingPath, false);
        TokenReader reader = StreamFactory.OpenPart(this.package, paths[0], true);
        if (reader == null)
            return;
        WorkbookPartReader partReader = new WorkbookPartReader(this.context);
        partReader.ReadLeadingPart(reader);
        reader.Close();
        // Each part read is recorded in ProcessedParts under its resolved path, with an empty
        // string as the value.
        this.context.ProcessedParts[paths[0]] = string.Empty;
        paths = ColorCodec.ResolvePartPaths(this.basePath, mainPath, false);
        reader = StreamFactory.OpenPart(this.package, paths[0], true);
        if (reader == null)
            return;
        partReader.ReadPart(reader);
        reader.Close();
        this.context.ProcessedParts[paths[0]] = string.Empty;
        paths = ColorCodec.ResolvePartPaths(this.basePath, trailingPath, false);
        reader = StreamFactory.OpenPart(this.package, paths[0], true);
        if (reader == null)
            return;
        partReader.ReadTrailingPart(reader);
        reader.Close();
        this.context.ProcessedParts[paths[0]] = string.Empty;
        if (extraPath != null)
        {
            // The extra parts go through an overload that resolves the path itself and is told
            // which slot, 0 or 1, the part came from.
            partReader.ReadPart(this.package, this.basePath, extraPath, 0);
        }
        if (secondExtraPath != null)
        {
            partReader.ReadPart(this.package, this.basePath, secondExtraPath, 1);
        }
    }

    /// <summary>
    /// Normalizes context.IconPath and hands the part to an IconReader bound to the worksheets. A
    /// missing part is ignored.
    /// </summary>
    internal void LoadIconResource()
    {
        string path = ColorCodec.NormalizePath(this.context.IconPath);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        if (reader != null)
        {
            IconReader iconReader = new IconReader(this.host.GetWorksheets());
            iconReader.Read(reader);
            reader.Close();
        }
    }

    /// <summary>
    /// Static consumer of the descriptor that StoreMetadata saved. It expects both
    /// ExternalLinks.metadata and project to be set. PreserveSource selects ProjectLoader or
    /// PageLoader3, and the descriptor is then cleared so it is applied once.
    /// </summary>
    internal static void ApplyResourceLinks(Workbook workbook)
    {
        ItemDescriptor2 descriptor = workbook.ExternalLinks.metadata;
        Package package = workbook.ExternalLinks.project.Package;
        if (descriptor.PreserveSource)
            ProjectLoader.ApplyResourceLinks(workbook, package, descriptor);
        else
            PageLoader3.ApplyLinks(workbook, package, descriptor);
        workbook.ExternalLinks.metadata = null;
    }

    /// <summary>
    /// Unlike the sibling readers, this opens its fixed part with false as the last argument. The
    /// part is marked processed before being read, and only when it was found.
    /// </summary>
    private void LoadSettingsPart()
    {
        string path = StringPool.Lookup(-187921183);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, false);
        if (reader != null)
        {
            this.context.ProcessedParts[path] = string.Empty;
            SettingsReader settingsReader = new SettingsReader(this.context);
            settingsReader.Read(reader);
            reader.Close();
        }
    }

    /// <summary>
    /// Reads one fixed part with a SharedDataReader. It is marked processed just before reading,
    /// and a missing part is skipped.
    /// </summary>
    private void LoadSharedDataPart()
    {
        string path = StringPool.Lookup(-187921159);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        if (reader != null)
        {
            SharedDataReader dataReader = new SharedDataReader(this.context);
            this.context.ProcessedParts[path] = string.Empty;
            dataReader.Read(reader);
            reader.Close();
        }
    }

    /// <summary>
    /// Reads one fixed part with an ExtensionReader after marking it processed. A missing part is
    /// skipped.
    /// </summary>
    private void LoadExtensionPart()
    {
        string path = StringPool.Lookup(-187921194);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        if (reader != null)
        {
            this.context.ProcessedParts[path] = string.Empty;
            ExtensionReader extensionReader = new ExtensionReader(this.context);
            extensionReader.Read(reader);
            reader.Close();
        }
    }

    /// <summary>
    /// Static, so it needs only a package and a context. With no matching relationship it marks the
    /// links not dirty and stops. Otherwise it records the part's path as processed and as
    /// projectPath even when no bytes are found. A successful palette load marks the links dirty.
    /// </summary>
    internal static void LoadProjectPart(Package package, ParserContext2 context)
    {
        try
        {
            FileEntry entry = EntryCollection8.TakeByName(context.GetRelationships(), StringPool.Lookup(-187921240), true);
            if (entry == null)
            {
                context.Workbook.ExternalLinks.isDirty = false;
                return;
            }
            string path = StringPool.Lookup(-187920520) + PathUtil.GetFileName(entry.FullPath);
            context.ProcessedParts[path] = string.Empty;
            context.Workbook.ExternalLinks.projectPath = path;
            byte[] data = Compressor.ReadBytes(package, path, false);
            if (data != null)
            {
                PaletteReader paletteReader = new PaletteReader(context.Workbook.GetPaletteState());
                if (paletteReader.Load(data, true))
                {
                    context.Workbook.ExternalLinks.isDirty = true;
                }
            }
            // The relationship table for the project part lives under a separate prefix plus its
            // file name plus the suffix also used for other relationship paths. The whole table
            // goes onto the palette state, and entries of two types also get their bytes loaded
            // and their file names recorded.
            string relsPath = StringPool.Lookup(-187920568) + PathUtil.GetFileName(entry.FullPath) + StringPool.Lookup(-187695607);
            TokenReader reader = StreamFactory.OpenPart(package, relsPath, true);
            if (reader != null)
            {
                Hashtable entries = EntryCollection8.ReadEntryTable(reader);
                context.Workbook.GetPaletteState().Entries = entries;
                reader.Close();
                if (entries != null)
                {
                    foreach (FileEntry item in entries.Values)
                    {
                        string type = item.Directory;
                        if (type == StringPool.Lookup(-187706089) || type == StringPool.Lookup(-187705945))
                        {
                            item.Buffer = Compressor.ReadBytes(package, item.FullPath, true);
                            context.Workbook.ExternalLinks.filePaths.Add(Path.GetFileName(item.FullPath));
                        }
                    }
                }
            }
        }
        catch (FormulaException ex)
        {
            // Logs a FormulaException and leaves the palette as it is. Any other exception is
            // logged by message and replaces the palette with a new CalcPolicy(true).
            context.Workbook.GetSettings().GetErrorLog().Add(ErrorRecord.FromException(ex));
        }
        catch (Exception ex)
        {
            context.Workbook.GetSettings().GetErrorLog().Add(new ErrorRecord(ErrorKind2.Load, ex.Message));
            context.Workbook.Palette = new CalcPolicy(true);
        }
    }

    /// <summary>
    /// Runs only under the CalcChain flag. A CalcContext is created and registered only when the
    /// derived path exists in the package, so a missing part leaves nothing to fill.
    /// </summary>
    private void LoadCalcContext()
    {
        FileEntry entry = EntryCollection8.TakeByName(this.context.GetRelationships(), StringPool.Lookup(-187920602), true);
        if (entry == null)
            return;
        string fileName = Path.GetFileName(entry.FullPath);
        string path = StringPool.Lookup(-187695587) + fileName;
        CalcContext calc = null;
        if (this.package.IndexOf(path, true) != -1)
        {
            calc = new CalcContext(this.host, (ResourceFolder)null, path);
            this.host.GetWorksheets().AddCalcContext(calc);
        }
        if (calc == null)
            return;
        // Two named entries from this relationship table supply the context's data and its extra
        // bytes. Both paths are built from a fixed prefix plus the entry's file name, not from the
        // entry's directory.
        string relsPath = StringPool.Lookup(-187920402) + fileName + StringPool.Lookup(-187695607);
        TokenReader reader = StreamFactory.OpenPart(this.package, relsPath, true);
        if (reader != null)
        {
            Hashtable entries = EntryCollection8.ReadEntryTable(reader);
            reader.Close();
            entry = EntryCollection8.TakeByName(entries, StringPool.Lookup(-187920386), true);
            if (entry != null)
            {
                string dataPath = StringPool.Lookup(-187695587) + Path.GetFileName(entry.FullPath);
                calc.LoadData(Compressor.ReadBytes(this.package, dataPath, false));
            }
            entry = EntryCollection8.TakeByName(entries, StringPool.Lookup(-187920503), true);
            if (entry != null)
            {
                string extraPath = StringPool.Lookup(-187695587) + Path.GetFileName(entry.FullPath);
                calc.ExtraData = Compressor.ReadBytes(this.package, extraPath, false);
            }
            // Keeps the table on the calc context only when entries remain after the two lookups.
            if (entries.Count > 0)
            {
                calc.Entries = entries;
            }
        }
        // The calc context is reset unless control properties exist and ask to keep the calc
        // chain. Without control properties it is kept.
        if (this.context.Controls != null && !this.context.Controls.KeepCalcChain)
        {
            calc.Reset();
        }
    }

    /// <summary>
    /// Imports defined names from parts of two relationship types. Paths are stripped of a leading
    /// prefix, dropping three characters for one prefix and one character for the other. They are
    /// then keyed by file name in a SortedList, so duplicates by file name keep the first path seen
    /// and parts are processed in file-name order. For example "y/a.bin" comes before "x/b.bin".
    /// </summary>
    private void LoadNamedItemParts()
    {
        Hashtable relationships = this.context.GetRelationships();
        if (relationships == null)
            return;
        IEnumerator values = relationships.Values.GetEnumerator();
        SortedList paths = new SortedList();
        while (values.MoveNext())
        {
            FileEntry entry = (FileEntry)values.Current;
            if (entry.Directory != null)
            {
                string type = entry.Directory;
                if (type == StringPool.Lookup(-187710647) || type == StringPool.Lookup(-187920857))
                {
                    string path = entry.FullPath;
                    if (path.StartsWith(StringPool.Lookup(-187815485)))
                        path = path.Substring(3);
                    else if (path.StartsWith(StringPool.Lookup(-187744852)))
                        path = path.Substring(1);
                    string key = PathUtil.GetFileName(path);
                    if (!paths.ContainsKey(key))
                    {
                        paths.Add(key, path);
                    }
                }
            }
        }
        // For each part, its own relationship table is looked up in a fixed subfolder of the
        // part's folder. The first entry of either of two types supplies the related bytes, read
        // relative to the part's folder. Import runs when at least one of the two byte arrays was
        // read.
        values = paths.Values.GetEnumerator();
        while (values.MoveNext())
        {
            string path = (string)values.Current;
            byte[] data = Compressor.ReadBytes(this.package, path, false);
            byte[] related = null;
            string fileName = PathUtil.GetFileName(path);
            string folder = path.Substring(0, path.Length - fileName.Length);
            string relsPath = folder + StringPool.Lookup(-187695493) + fileName + StringPool.Lookup(-187695607);
            TokenReader reader = StreamFactory.OpenPart(this.package, relsPath, true);
            if (reader != null)
            {
                foreach (FileEntry item in EntryCollection8.ReadEntryList(reader))
                {
                    if (item.Directory.Equals(StringPool.Lookup(-187920657)) || item.Directory.Equals(StringPool.Lookup(-187920762)))
                    {
                        related = Compressor.ReadBytes(this.package, folder + item.FullPath, false);
                        break;
                    }
                }
                reader.Close();
            }
            if (data != null || related != null)
            {
                this.host.GetDefinedNames().Import(data, related);
            }
        }
    }

    /// <summary>
    /// Reads the directive part and marks it and a second fixed part processed. A missing directive
    /// part returns quietly. A failed read throws, with the IO kind when HasError is already set
    /// and the FileFormat kind otherwise. The pipeline's first catch then stops the structural
    /// stage.
    /// </summary>
    private void LoadContentTypes()
    {
        string path = StringPool.Lookup(-187701697);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        if (reader == null)
            return;
        this.context.ProcessedParts[path] = string.Empty;
        this.context.ProcessedParts[StringPool.Lookup(-187924139)] = string.Empty;
        ConfigDirectiveReader directives = new ConfigDirectiveReader(this.context);
        if (!directives.ReadDirectives(reader))
        {
            reader.Close();
            if (this.context.HasError)
                throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187812380));
            throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187747633));
        }
        reader.Close();
    }

    /// <summary>
    /// Without this part, basePath is derived from the current WorkbookPath. With it, entries of
    /// two types set title to the type string and description to the target path. Two other types
    /// are queued in pendingItems, and two more replace WorkbookPath when their path is non-empty.
    /// Later entries of the same kind win.
    /// </summary>
    private void LoadRootRelationships()
    {
        string path = StringPool.Lookup(-187699074);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        if (reader == null)
        {
            this.basePath = PathUtil.GetDirectory(this.context.WorkbookPath).Replace('\\', '/');
            return;
        }
        this.context.ProcessedParts[path] = string.Empty;
        Hashtable entries = EntryCollection8.ReadEntryTable(reader);
        reader.Close();
        if (entries != null)
        {
            foreach (FileEntry entry in entries.Values)
            {
                string type = entry.Directory;
                if (type == StringPool.Lookup(-187924190) || type == StringPool.Lookup(-187923984))
                {
                    this.host.ExternalLinks.title = entry.Directory;
                    this.host.ExternalLinks.description = entry.FullPath;
                }
                else if (type == StringPool.Lookup(-187924090) || type == StringPool.Lookup(-187699128))
                {
                    this.host.ExternalLinks.pendingItems.Add(entry);
                }
                else if (type == StringPool.Lookup(-187924400) || type == StringPool.Lookup(-187924245))
                {
                    if (!string.IsNullOrEmpty(entry.FullPath))
                    {
                        this.context.WorkbookPath = entry.FullPath;
                    }
                }
            }
        }
        // Computed after the loop so that it reflects any WorkbookPath replacement above.
        this.basePath = PathUtil.GetDirectory(this.context.WorkbookPath).Replace('\\', '/');
    }

    /// <summary>
    /// Loads the workbook relationship table from the path derived from WorkbookPath and stores it
    /// in the context for all later stages.
    /// </summary>
    private void LoadWorkbookRelationships()
    {
        string path = ColorCodec.GetRelationshipsPath(this.context.WorkbookPath);
        TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
        // A missing part is logged and sets HasError, which forces sheet recovery later. The first
        // entry found in the same folder is then opened as a substitute, and the method returns
        // only when no reader can be had.
        if (reader == null)
        {
            this.context.HasError = true;
            ErrorRecord error = new ErrorRecord(ErrorKind2.Load, StringPool.Lookup(-187747682));
            this.host.GetSettings().GetErrorLog().Add(error);
            int slash = path.LastIndexOf('/');
            List<PackageEntry> candidates = Compressor.FindEntries(this.package, path.Substring(0, slash));
            if (candidates.Count > 0)
            {
                reader = StreamFactory.OpenReader(this.package.OpenStream(candidates[0]));
            }
            if (reader == null)
                return;
        }
        // The expected path is marked processed even when a substitute entry supplied the table.
        this.context.ProcessedParts[path] = string.Empty;
        Hashtable entries = EntryCollection8.ReadEntryTable(reader);
        this.context.SetRelationships(entries);
        reader.Close();
    }

    /// <summary>
    /// Walks every file entry in the package and skips names that end with the relationship-path
    /// suffix. A file whose title matches either of two titles is registered as a referenced file
    /// under that title.
    /// </summary>
    private void LoadStandaloneParts()
    {
        IEnumerator entries = this.package.GetEnumerator();
        while (entries.MoveNext())
        {
            PackageEntry entry = (PackageEntry)entries.Current;
            if (!entry.IsDirectory())
            {
                string name = entry.GetName();
                string title = ColorCodec.GetFileTitle(name);
                if (!name.EndsWith(StringPool.Lookup(-187695607)))
                {
                    if (title.Equals(StringPool.Lookup(-187943567)) || title.Equals(StringPool.Lookup(-187924290)))
                    {
                        RegisterReferencedFile(name, title, this.package, this.host);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only after an error. It returns at once when sheets exist and the relationship table is
    /// present. Otherwise it rebuilds sheet paths from package entry names that have a given prefix
    /// and lack a given substring.
    /// </summary>
    private void RecoverSheetEntries()
    {
        if (this.context.Sheets.Count > 0 && this.context.GetRelationships() != null)
            return;
        bool noSheets = this.context.Sheets.Count == 0;
        int nextIndex = this.package.GetEntryCount();
        foreach (PackageEntry entry in this.package)
        {
            if (!entry.IsDirectory() && entry.GetName().StartsWith(StringPool.Lookup(-187812331)) && entry.GetName().IndexOf(StringPool.Lookup(-187923753)) == -1)
            {
                // The parsed number is one-based. Names that give no number below one get indexes
                // counting up from the package entry count, which places them after any real
                // index. With 12 entries, two unnumbered names get 12 and 13.
                int index = ColorCodec.ParseSheetIndex(entry.GetName()) - 1;
                if (index < 0)
                {
                    index = nextIndex++;
                }
                // With no sheets yet, each path is added. Otherwise it replaces the path at that
                // index of an existing sheet context.
                if (noSheets)
                    this.context.AddSheetPath(index, entry.GetName());
                else
                    this.context.SetSheetPath(index, entry.GetName());
            }
        }
        // Gives every sheet context a worksheet, so later stages can call sheet.Sheet without a
        // null check.
        foreach (ConversionContext sheet in this.context.Sheets)
        {
            if (sheet.Sheet == null)
            {
                Worksheet3 worksheet = this.host.GetWorksheets()[this.host.GetWorksheets().AddSheet()];
                sheet.Sheet = worksheet;
            }
        }
    }
    #endregion

    #region Sheets

    /// <summary>
    /// Works in two passes. The first pass loads each sheet's relationship table, sets its state,
    /// and dispatches relationships for worksheets. The second pass loads sheet contents.
    /// Cancellation is checked per sheet in both passes.
    /// </summary>
    private void LoadSheets()
    {
        if (this.tokenParser == null && this.context.PreserveSource)
        {
            this.tokenParser = new TokenStreamParser(this.context);
        }
        Hashtable relationships = this.context.GetRelationships();
        IEnumerator sheets = this.context.Sheets.GetEnumerator();
        while (sheets.MoveNext())
        {
            ConversionContext sheet = (ConversionContext)sheets.Current;
            if (this.host.CancellationChecker.IsCancelled())
                return;
            LoadSheetRelationshipTable(sheet);
            // The state comes from the workbook relationship type. If no type matches, it falls
            // back to substrings of the target path, and a sheet with no match keeps its existing
            // state.
            if (sheet.RelationshipId != null && relationships != null)
            {
                FileEntry entry = (FileEntry)relationships[sheet.RelationshipId];
                if (entry != null)
                {
                    string type = entry.Directory;
                    if (type == StringPool.Lookup(-187922090) || type == StringPool.Lookup(-187910469))
                        sheet.Sheet.SetState(SheetState.Chart);
                    else if (type == StringPool.Lookup(-187921995) || type == StringPool.Lookup(-187922151))
                        sheet.Sheet.SetState(SheetState.Worksheet);
                    else if (type == StringPool.Lookup(-187922307) || type == StringPool.Lookup(-187922421))
                        sheet.Sheet.SetState(SheetState.MacroInternational);
                    else if (type == StringPool.Lookup(-187922211))
                        sheet.Sheet.SetState(SheetState.Dialog);
                    else if (type == StringPool.Lookup(-187921561))
                        sheet.Sheet.SetState(SheetState.Macro);
                    else if (entry.FullPath.IndexOf(StringPool.Lookup(-187921611)) != -1)
                        sheet.Sheet.SetState(SheetState.Worksheet);
                    else if (entry.FullPath.IndexOf(StringPool.Lookup(-187921657)) != -1)
                        sheet.Sheet.SetState(SheetState.Chart);
                }
            }
            // Only worksheet-state sheets get their relationships dispatched, so chart, dialog and
            // macro sheets skip those handlers.
            if (sheet.Sheet.GetState() == SheetState.Worksheet)
            {
                DispatchSheetRelationships(sheet);
            }
        }
        // A sheet order from the control properties loads only the listed indexes below the sheet
        // count, in that order, and then returns. Exceptions in this branch are not caught per
        // sheet and end the stage block.
        if (this.context.Controls != null)
        {
            int[] order = this.context.Controls.GetCollection().GetSheetOrder();
            if (order != null)
            {
                int count = this.context.Sheets.Count;
                foreach (int index in order)
                {
                    if (index < count)
                    {
                        LoadSheet((ConversionContext)this.context.Sheets[index]);
                    }
                }
                return;
            }
        }
        // Default order. A FormulaException is logged per sheet so the next sheet still loads, and
        // only the IO kind sets HasError.
        sheets = this.context.Sheets.GetEnumerator();
        while (sheets.MoveNext())
        {
            try
            {
                LoadSheet((ConversionContext)sheets.Current);
                if (this.host.CancellationChecker.IsCancelled())
                    break;
            }
            catch (FormulaException ex)
            {
                this.host.GetSettings().GetErrorLog().Add(ErrorRecord.FromException(ex));
                if (ex.GetKind() == ErrorKind.IO)
                {
                    this.context.HasError = true;
                }
            }
        }
    }

    /// <summary>
    /// Loads one sheet's content and its attached parts. Cancellation is checked on entry, after
    /// the header step and after drawings, and a cancel skips the remaining work.
    /// </summary>
    private void LoadSheet(ConversionContext sheet)
    {
        if (this.host.CancellationChecker.IsCancelled())
            return;
        if (sheet.Sheet.GetState() == SheetState.Chart)
        {
            ReadSections(sheet);
        }
        else
        {
            ApplyValue(sheet);
            if (this.context.Controls != null && this.context.Controls.GetBinder() != null)
            {
                sheet.Sheet.Attach(this.context.Controls.GetBinder());
            }
        }
        if ((this.context.Flags & RecordFlags.Graphics) != 0)
        {
            ApplyFilter(sheet);
        }
        if ((this.context.Flags & RecordFlags.Graphics) != 0)
        {
            ReadHeaders(sheet);
        }
        if (this.host.CancellationChecker.IsCancelled())
            return;
        if ((this.context.Flags & RecordFlags.Drawings) != 0)
        {
            IStatisticsProvider columnMap = null;
            string legacyPath = sheet.ResolveTarget(sheet.LegacyDrawingId);
            if (legacyPath != null)
            {
                legacyPath = ColorCodec.NormalizePath(legacyPath);
            }
            if (legacyPath != null)
            {
                DrawingImporter importer = new DrawingImporter(this.package, legacyPath);
                // Reserves shape ids from the id pool up to the legacy drawing's next id. It
                // subtracts ids already held and one more when the sheet has no drawing yet. With
                // a next id of 10, 3 pooled items and no drawing, it reserves 10 - 3 - 1 = 6.
                int nextId = importer.ReadNextId();
                bool hasDrawing = sheet.Sheet.GetDrawing() != null;
                this.host.GetWorksheets().GetShapeRegistry().GetIdPool().Reserve(0, nextId - this.host.GetWorksheets().GetShapeRegistry().GetIdPool().GetItems().Count - (hasDrawing ? 0 : 1));
                this.context.ProcessedParts[legacyPath] = string.Empty;
            }
            // A ColumnMap becomes the layer's statistics and the shape collection starts an update
            // before the drawing is read. The legacy branch below creates them only when this
            // branch did not, so one update spans both drawings.
            if (sheet.ResolveTarget(sheet.DrawingId) != null)
            {
                Worksheet2 layer = sheet.Sheet.GetDrawingLayer();
                columnMap = new ColumnMap(layer, 16383);
                layer.Statistics = columnMap;
                layer.GetShapeCollection().BeginUpdate(ColorValue.Default);
                _ = layer.GetShapeCollection().IsUpdating;
                LoadDrawing(sheet, null, false);
            }
            if (this.host.CancellationChecker.IsCancelled())
                return;
            if (legacyPath != null)
            {
                if (columnMap == null)
                {
                    Worksheet2 layer = sheet.Sheet.GetDrawingLayer();
                    columnMap = new ColumnMap(layer, 16383);
                    layer.Statistics = columnMap;
                    layer.GetShapeCollection().BeginUpdate(ColorValue.Default);
                    _ = layer.GetShapeCollection().IsUpdating;
                }
                LoadLegacyDrawing(sheet, legacyPath);
            }
            // Refreshes shapes and ends the update once for whichever branch started it.
            if (columnMap != null)
            {
                Worksheet2 layer = sheet.Sheet.GetDrawingLayer();
                layer.RefreshShapes();
                layer.GetShapeCollection().EndUpdate();
            }
        }
        // Annotations, binary data, images and text parts follow the drawings, and cell links are
        // built last, after all parts are attached.
        LoadSheetAnnotations(sheet);
        LoadSheetBinary(sheet);
        LoadSheetImages(sheet);
        if (sheet.TextPartIds != null)
        {
            LoadSheetTextParts(sheet);
        }
        CellLinker.Link(sheet.Sheet, true);
    }

    /// <summary>
    /// Maps each key to a relationship id, reads the target's bytes, decodes them as UTF-16
    /// little-endian (Encoding.Unicode), and stores the text under the key. Ids that do not resolve
    /// are skipped.
    /// </summary>
    private void LoadSheetTextParts(ConversionContext sheet)
    {
        IDictionaryEnumerator parts = sheet.TextPartIds.GetEnumerator();
        while (parts.MoveNext())
        {
            string key = (string)parts.Key;
            string id = (string)parts.Value;
            string target = sheet.ResolveTarget(id);
            if (target != null)
            {
                byte[] data = Compressor.ReadBytes(this.package, target, true);
                string text = Encoding.Unicode.GetString(data);
                sheet.Sheet.GetTextParts().Set(key, text);
            }
        }
    }

    /// <summary>
    /// Copies the sheet's relationships into a list and sorts them with entryComparer, so handlers
    /// run in the comparer's order rather than hash order. Each pair of type strings goes to one
    /// handler, gated by the Objects, Graphics or Drawings flag. Entries with a null type are
    /// skipped.
    /// </summary>
    private void DispatchSheetRelationships(ConversionContext sheet)
    {
        if (sheet.Relationships == null || sheet.Relationships.Count == 0)
            return;
        ArrayList entries = new ArrayList();
        IEnumerator values = sheet.Relationships.Values.GetEnumerator();
        while (values.MoveNext())
        {
            entries.Add(values.Current);
        }
        entries.Sort(EntryCollection8.entryComparer);
        foreach (FileEntry entry in entries)
        {
            string type = entry.Directory;
            if (type == null)
                continue;
            if (type == StringPool.Lookup(-187921648) || type == StringPool.Lookup(-187921483))
            {
                if ((this.context.Flags & RecordFlags.Objects) != 0)
                    ApplyEntry(sheet, entry);
            }
            else if (type == StringPool.Lookup(-187911275) || type == StringPool.Lookup(-187921903))
            {
                if ((this.context.Flags & RecordFlags.Objects) != 0)
                    ApplyValueWithData(sheet, entry, sheet.Sheet);
            }
            else if (type == StringPool.Lookup(-187920957) || type == StringPool.Lookup(-187921053))
            {
                if ((this.context.Flags & RecordFlags.Objects) != 0)
                    ApplyValue(sheet, entry);
            }
            else if (type == StringPool.Lookup(-187921798) || type == StringPool.Lookup(-187921704))
            {
                if ((this.context.Flags & RecordFlags.Graphics) != 0)
                    ApplyRecord(sheet, entry);
            }
            else if (type == StringPool.Lookup(-187921320) || type == StringPool.Lookup(-187921009))
            {
                if ((this.context.Flags & RecordFlags.Drawings) != 0)
                    ApplyFilter(sheet, entry);
            }
            else if (type == StringPool.Lookup(-187921101))
            {
                if ((this.context.Flags & RecordFlags.Drawings) != 0)
                    LoadTimelines(sheet, entry);
            }
        }
    }

    /// <summary>
    /// Resolves the target against the third element of sheet.PartPaths, which
    /// LoadSheetRelationshipTable stores, and reads timelines into the sheet. An empty path or a
    /// missing part is ignored.
    /// </summary>
    internal void LoadTimelines(ConversionContext sheet, FileEntry entry)
    {
        string path = ColorCodec.ResolvePartPaths(sheet.PartPaths[2], entry.FullPath, false)[0];
        if (!string.IsNullOrEmpty(path))
        {
            TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
            if (reader == null)
                return;
            TimelineReader timelineReader = new TimelineReader(sheet.Sheet);
            timelineReader.ReadTimelines(reader);
            reader.Close();
        }
    }

    /// <summary>
    /// Needs both a binary id and a resolvable target. The bytes are attached to the sheet and the
    /// file name is recorded in ExternalLinks.filePaths.
    /// </summary>
    private void LoadSheetBinary(ConversionContext sheet)
    {
        if (string.IsNullOrEmpty(sheet.BinaryId))
            return;
        string target = sheet.ResolveTarget(sheet.BinaryId);
        if (string.IsNullOrEmpty(target))
            return;
        string path = ColorCodec.NormalizePath(target);
        sheet.Sheet.Attach(Compressor.ReadBytes(this.package, path, false));
        this.host.ExternalLinks.filePaths.Add(Path.GetFileName(path));
    }

    /// <summary>
    /// Adds the background image and marks it processed. Each metadata item with a relationship id
    /// gets its image bytes, and its id is cleared so it is not resolved again.
    /// </summary>
    private void LoadSheetImages(ConversionContext sheet)
    {
        if (sheet.BackgroundId != null)
        {
            string target = sheet.ResolveTarget(sheet.BackgroundId);
            if (target != null)
            {
                string path = ColorCodec.NormalizePath(target);
                sheet.Sheet.GetImages().Add(Compressor.ReadBytes(this.package, path, false));
                this.context.ProcessedParts[path] = string.Empty;
            }
        }
        if (sheet.Sheet.metadata != null && sheet.Sheet.metadata.Count > 0)
        {
            for (int i = 0; i < sheet.Sheet.metadata.Count; i++)
            {
                EntryItem item = sheet.Sheet.metadata[i];
                if (item.RelationshipId != null)
                {
                    string target = sheet.ResolveTarget(item.RelationshipId);
                    if (target != null)
                    {
                        string path = ColorCodec.NormalizePath(target);
                        item.GetImages().Add(Compressor.ReadBytes(this.package, path, false));
                        item.RelationshipId = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The folder is the sheet's third part path, or a pooled default when PartPaths is null. A
    /// null target means the sheet's own drawing id. Resolving with true yields the drawing path,
    /// its relationship path and a folder handed to the index resolver and ElementBuilder.
    /// </summary>
    internal void LoadDrawing(ConversionContext sheet, string target, bool readAll)
    {
        string folder = sheet.PartPaths != null ? sheet.PartPaths[2] : StringPool.Lookup(-187923967);
        string resolvedTarget = target == null ? sheet.ResolveTarget(sheet.DrawingId) : target;
        string[] paths = ColorCodec.ResolvePartPaths(folder, resolvedTarget, true);
        string drawingPath = paths[0];
        string relsPath = paths[1];
        Hashtable relationships = null;
        TokenReader reader = StreamFactory.OpenPart(this.package, relsPath, true);
        if (reader != null)
        {
            relationships = EntryCollection8.ResolveEntryIndexes(reader, this.context, this.host, this.package, paths[2]);
            reader.Close();
            this.context.ProcessedParts[relsPath] = string.Empty;
        }
        // The drawing path is marked processed even if the part turns out to be missing.
        this.context.ProcessedParts[drawingPath] = string.Empty;
        reader = StreamFactory.OpenPart(this.package, drawingPath, true);
        if (reader != null)
        {
            ElementBuilder builder = new ElementBuilder(sheet, null, relationships, this.package, paths[2], reader);
            builder.ReadAll(readAll);
            reader.Close();
            // Collected items are appended to the sheet's drawing only when there are some.
            if (builder.GetCollectedItems().Count > 0)
            {
                sheet.Sheet.GetDrawing().AddRange(builder.GetCollectedItems());
            }
        }
    }

    /// <summary>
    /// The relationship table sits under a fixed prefix plus the drawing's file name, not the
    /// drawing's own folder. It may be null, and the importer still runs with it.
    /// </summary>
    private void LoadLegacyDrawing(ConversionContext sheet, string path)
    {
        TokenReader reader = null;
        string relsPath = StringPool.Lookup(-187923940) + Path.GetFileName(path) + StringPool.Lookup(-187695607);
        Hashtable relationships = null;
        reader = StreamFactory.OpenPart(this.package, relsPath, true);
        if (reader != null)
        {
            relationships = EntryCollection8.ReadEntryTable(reader);
            reader.Close();
        }
        DrawingImporter importer = new DrawingImporter(sheet, relationships, this.package, path);
        importer.ReadDrawingBody();
    }

    /// <summary>
    /// Reads annotation records, then binds images from the annotations' relationship table. It
    /// returns quietly when the part, the records, the table or its entries are missing.
    /// </summary>
    private void LoadSheetAnnotations(ConversionContext sheet)
    {
        string target = sheet.ResolveTarget(sheet.CommentsId);
        if (target != null)
        {
            target = ColorCodec.NormalizePath(target);
            TokenReader reader = StreamFactory.OpenPart(this.package, target, true);
            if (reader == null)
                return;
            AnnotationListReader listReader = new AnnotationListReader();
            ArrayList records = listReader.Read(reader);
            reader.Close();
            string relsPath = StringPool.Lookup(-187923940) + Path.GetFileName(target) + StringPool.Lookup(-187695607);
            if (records == null)
                return;
            if (this.package.IndexOf(relsPath, true) == -1)
                return;
            reader = StreamFactory.OpenPart(this.package, relsPath, true);
            Hashtable relationships = EntryCollection8.ReadEntryTable(reader);
            reader.Close();
            if (relationships == null || relationships.Count == 0)
                return;
            for (int i = 0; i < records.Count; i++)
            {
                AnnotationRecord record = (AnnotationRecord)records[i];
                if (record.ImageId != null)
                {
                    // An image id absent from the table throws InvalidData naming the relationship
                    // path and the id. In LoadSheets' default loop this is logged and the next
                    // sheet loads, without setting HasError.
                    if (!relationships.ContainsKey(record.ImageId))
                        throw new FormulaException(ErrorKind.InvalidData, relsPath + StringPool.Lookup(-187923721) + record.ImageId);
                    string path = ColorCodec.NormalizePath(((FileEntry)relationships[record.ImageId]).FullPath);
                    byte[] data = Compressor.ReadBytes(this.package, path, false);
                    // The image is added at the record's index, bound with the default unit
                    // converter, and its file name is recorded.
                    AnnotationField field = sheet.Sheet.GetImages().Add(record.Index, data);
                    record.Bind(field, UnitConverter3.GetDefault());
                    this.host.ExternalLinks.filePaths.Add(Path.GetFileName(path));
                }
            }
        }
    }

    /// <summary>
    /// With a relationship id and a workbook table, the sheet's paths are resolved against basePath
    /// and stored in PartPaths for later drawing and timeline lookups. An id with no entry stops
    /// here. Otherwise a PartPaths value set earlier supplies the relationship path.
    /// </summary>
    private void LoadSheetRelationshipTable(ConversionContext sheet)
    {
        string relsPath = null;
        if (!string.IsNullOrEmpty(sheet.RelationshipId) && this.context.GetRelationships() != null)
        {
            FileEntry entry = (FileEntry)this.context.GetRelationships()[sheet.RelationshipId];
            if (entry == null)
                return;
            string[] paths = ColorCodec.ResolvePartPaths(this.basePath, entry.FullPath, true);
            sheet.PartPaths = paths;
            relsPath = paths[1];
        }
        else if (sheet.PartPaths != null && sheet.PartPaths[1] != null)
        {
            relsPath = sheet.PartPaths[1];
        }
        if (string.IsNullOrEmpty(relsPath))
            return;
        TokenReader reader = StreamFactory.OpenPart(this.package, relsPath, true);
        if (reader != null)
        {
            this.context.ProcessedParts[relsPath] = string.Empty;
            sheet.Relationships = EntryCollection8.ReadEntryTable(reader);
            reader.Close();
        }
    }
    #endregion

    #region Linking

    /// <summary>
    /// Pairs each group item with every group whose key equals the item's group key. An item
    /// matching several groups joins each, and its Group ends up as the last match. Cost is items
    /// times groups.
    /// </summary>
    private void LinkSheetGroups()
    {
        Workbook3 worksheets = this.host.GetWorksheets();
        int groupCount = worksheets.GetGroups().Count;
        foreach (Worksheet3 sheet in worksheets)
        {
            int itemCount = sheet.GetGroupItems().Count;
            for (int i = 0; i < itemCount; i++)
            {
                GroupItem item = sheet.GetGroupItems()[i];
                for (int j = 0; j < groupCount; j++)
                {
                    HeaderSource2 group = worksheets.GetGroups()[j];
                    if (item.GetGroupKey().Equals(group.GetKey()))
                    {
                        group.GetMembers().Add(item);
                        item.Group = group;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pairing as LinkSheetGroups, for report links and reports matched by key. The last
    /// matching report becomes the link's Report.
    /// </summary>
    private void LinkReports()
    {
        Workbook3 worksheets = this.host.GetWorksheets();
        int reportCount = worksheets.GetReports().Count;
        foreach (Worksheet3 sheet in worksheets)
        {
            int itemCount = sheet.GetReportItems().Count;
            for (int i = 0; i < itemCount; i++)
            {
                ReportLink link = sheet.GetReportItems()[i];
                for (int j = 0; j < reportCount; j++)
                {
                    ReportModel report = worksheets.GetReports()[j];
                    if (link.GetReportKey().Equals(report.Key))
                    {
                        report.GetLinks().Add(link);
                        link.Report = report;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds each sheet graphic to the source with its revision. Field j of the graphic takes field
    /// j of the source, which needs the graphic to have at least as many fields, and formulas are
    /// compiled only for graphics whose source has fields.
    /// </summary>
    private void LinkSheetGraphics()
    {
        foreach (Worksheet3 sheet in this.host.GetWorksheets())
        {
            if (sheet.images == null)
                continue;
            if (sheet.images.Count > 0)
            {
                for (int i = 0; i < sheet.images.Count; i++)
                {
                    SheetGraphic graphic = sheet.images[i];
                    graphic.Source = this.context.Workbook.GetWorksheets().GetSources().FindByRevision(graphic.Revision);
                    if (graphic.Source != null && graphic.Source.Fields != null)
                    {
                        for (int j = 0; j < graphic.Source.Fields.Count; j++)
                        {
                            graphic.AllFields()[j].Field = (PivotField)graphic.Source.Fields[j];
                        }
                        CompileGraphicFormulas(graphic);
                    }
                }
            }
        }
    }

    /// <summary>
    /// When a parser exists, its cache is reset and boolean mode begun once per graphic. Otherwise
    /// a parser is created on the first non-empty formula text.
    /// </summary>
    private void CompileGraphicFormulas(SheetGraphic graphic)
    {
        if (this.context.FormulaParser != null)
        {
            this.context.FormulaParser.ResetCache();
            this.context.FormulaParser.BeginBoolean();
        }
        for (int i = 0; i < graphic.AllFields().GetCount(); i++)
        {
            ColumnInfo5 field = graphic.AllFields()[i];
            if (field.HasFormula())
            {
                if (graphic.Source.Formulas != null)
                {
                    FilterList formulas = graphic.Source.Formulas;
                    // For a field with a formula, every source formula whose first reference value
                    // has an index equal to the field key gets a mode from the field layout:
                    // Compact 2, Outline 4, Tabular 8. Other layouts leave Mode unchanged.
                    for (int j = 0; j < formulas.Count; j++)
                    {
                        CellFormula formula = formulas[j];
                        CellValue4 value = formula.Reference.Values[0];
                        if (value.GetIndex() == field.Key)
                        {
                            switch (field.Layout)
                            {
                                case LayoutMode.Compact:
                                    value.Mode = 2;
                                    break;
                                case LayoutMode.Outline:
                                    value.Mode = 4;
                                    break;
                                case LayoutMode.Tabular:
                                    value.Mode = 8;
                                    break;
                            }
                            string text = formula.GetFormulaText();
                            if (!string.IsNullOrEmpty(text))
                            {
                                if (this.context.FormulaParser == null)
                                {
                                    this.context.CreateFormulaParser();
                                    this.context.FormulaParser.BeginBoolean();
                                }
                                // The parser's current formula is set before each compile, and the
                                // compiled result is stored back on the formula.
                                this.context.FormulaParser.CurrentFormula = formula;
                                formula.Compiled = this.context.FormulaParser.CompileString(text, true);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Completes the load after all parts were read.
    /// </summary>
    protected virtual void FinishLoad()
    {
        // Guarantees at least one worksheet, adding one and activating index 0 when none was
        // loaded. A FormulaException here is logged without setting HasError.
        try
        {
            InitializeOutput();
            if (this.host.GetWorksheets().Count == 0)
            {
                this.host.GetWorksheets().AddSheet();
                this.host.GetWorksheets().SetActive(0);
            }
            if ((this.context.Flags & RecordFlags.Objects) != 0)
            {
                ApplyFinalState();
            }
            if ((this.context.Flags & RecordFlags.Graphics) != 0)
            {
                // Sources are rebuilt only when some sheet has images, a vbaProject or controls,
                // and cleared otherwise. An existing parser is switched to number mode and reused.
                // Otherwise the parser that Rebuild returns is kept but disabled.
                bool hasObjects = false;
                foreach (Worksheet3 sheet in this.host.GetWorksheets())
                {
                    if (sheet.images != null && sheet.images.Count > 0)
                    {
                        hasObjects = true;
                        break;
                    }
                    if (sheet.vbaProject != null && sheet.vbaProject.Count > 0)
                    {
                        hasObjects = true;
                        break;
                    }
                    if (sheet.controls != null && sheet.controls.Count > 0)
                    {
                        hasObjects = true;
                        break;
                    }
                }
                if (hasObjects)
                {
                    if (this.context.FormulaParser != null)
                    {
                        this.context.FormulaParser.BeginNumber();
                        this.host.GetWorksheets().GetSources().Rebuild(this.context.FormulaParser, ParseMode2.Load);
                    }
                    else
                    {
                        this.context.FormulaParser = this.host.GetWorksheets().GetSources().Rebuild(null, ParseMode2.Load);
                        if (this.context.FormulaParser != null)
                        {
                            this.context.FormulaParser.Enabled = false;
                        }
                    }
                }
                else
                {
                    this.host.GetWorksheets().GetSources().Clear();
                }
            }
            // Relationship entries of selected types go into the owner's item list as the last
            // step.
            CollectPendingEntries(this.host.ExternalLinks.owner.Items);
        }
        catch (FormulaException ex)
        {
            this.host.GetSettings().GetErrorLog().Add(ErrorRecord.FromException(ex));
        }
    }

    /// <summary>
    /// Four types are added to the item list unchanged. Two types are path-prefixed when needed,
    /// then added and registered as referenced files. Two more are handled the same way but only
    /// when the entry is not dirty. Nothing happens without a relationship table.
    /// </summary>
    private void CollectPendingEntries(ArrayList items)
    {
        if (this.context.GetRelationships() == null)
            return;
        IEnumerator values = this.context.GetRelationships().Values.GetEnumerator();
        while (values.MoveNext())
        {
            FileEntry entry = (FileEntry)values.Current;
            string type = entry.Directory;
            if (type == null)
                continue;
            if (type == StringPool.Lookup(-187924343) || type == StringPool.Lookup(-187923620) || type == StringPool.Lookup(-187923579) || type == StringPool.Lookup(-187923486))
            {
                items.Add(entry);
            }
            else if (type == StringPool.Lookup(-187921798) || type == StringPool.Lookup(-187921704))
            {
                string path = entry.FullPath;
                if (path.StartsWith(StringPool.Lookup(-187923878)))
                {
                    path = StringPool.Lookup(-187695587) + path;
                }
                items.Add(entry);
                RegisterReferencedFile(path, null, this.package, this.host);
            }
            else if (type == StringPool.Lookup(-187908535) || type == StringPool.Lookup(-187908370))
            {
                string path = entry.FullPath;
                if (!entry.IsDirty)
                {
                    if (path.StartsWith(StringPool.Lookup(-187923913)))
                    {
                        path = StringPool.Lookup(-187695587) + path;
                    }
                    items.Add(entry);
                    RegisterReferencedFile(path, null, this.package, this.host);
                }
            }
        }
    }

    /// <summary>
    /// The record's Description is the path and its Name is the given name or the file title. It
    /// reads the path's relationship list when that part exists in the package, then appends the
    /// record to ExternalLinks.referencedFiles.
    /// </summary>
    private static ParsedRecord RegisterReferencedFile(string path, string name, Package package, Workbook workbook)
    {
        ParsedRecord record = new ParsedRecord();
        record.Description = path;
        if (name == null)
        {
            name = ColorCodec.GetFileTitle(path);
        }
        record.Name = name;
        string relsPath = ColorCodec.GetRelationshipsPath(path);
        if (package.IndexOf(relsPath, true) != -1)
        {
            TokenReader reader = StreamFactory.OpenPart(package, relsPath, true);
            record.Items = EntryCollection8.ReadEntryList(reader);
            reader.Close();
        }
        workbook.ExternalLinks.referencedFiles.Add(record);
        return record;
    }

    /// <summary>
    /// Uses the first relationship of the given kind, passing remove through, and falls back to
    /// fallbackPath. The result is resolved against basePath, so it is valid only after
    /// LoadRootRelationships.
    /// </summary>
    internal string[] ResolvePartPaths(EntryKind2 kind, string fallbackPath, bool remove)
    {
        FileEntry entry = EntryCollection8.FindByNameKind(this.context.GetRelationships(), kind, remove);
        return ColorCodec.ResolvePartPaths(this.basePath, entry == null ? fallbackPath : entry.FullPath, false);
    }
}
