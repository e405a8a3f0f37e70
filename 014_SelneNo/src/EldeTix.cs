/*
 * Keeps the contents of a loaded DWG/DXF drawing (entities, objects, block records, section
 * headers, header variables and tables) in fields exposed through paired getters and setters.
 * Several public getters return a Clone of the field, while internal Direct variants hand out the
 * field itself. Setters for entities, header and prototype check the new value against the current
 * entities and throw on a mismatch, and setting objects reorders layout records. Bounds come from
 * header extents in RecalculateBounds, falling back to UpdateBounds, which measures an image built
 * from this instance. BuildLayoutList orders block records into layouts with the model first and
 * feeds GetPlacements and SortLayouts. Entities stays null until SetEntities runs, so callers that
 * enumerate it depend on that call coming first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad;

/// <summary>
/// Holds data of DWG / DXF image
/// </summary>
[Tag]
internal class EldeTix : ImageBase2
{
    /// <summary>
    /// Maps layout/block names to SettingsStore block records; GetBlockRecords, BuildLayoutList,
    /// RemoveFromBlocks and SortEntities all walk it.
    /// </summary>
    private ItemDictionary blockDictionary;
    protected CloneableList StyleTable;
    private CadTableEntryList sections;
    private NamedItemDictionary prototype;
    private HatchDefinitionBlock preferences;
    private CadDocumentInfo headerVariables;
    private DxfCodeList plot;
    private PropertyDictionary2 layouts;
    private SymbolTableCollection cadOptions;
    private CadObjectList viewports;
    private CadGroupCodeList colorTable;
    private ColorList lineweights;
    private EntryDictionary materials;
    /// <summary>
    /// When this equals DxfVersion.Linked, removing an entity also strips it from every block in
    /// blockDictionary.
    /// </summary>
    private DxfVersion importMode;
    /// <summary>
    /// Pixel size returned by Height and Width, written only by UpdateBounds and RecalculateBounds.
    /// </summary>
    private int imageHeight;
    private int imageWidth;
    /// <summary>
    /// Drawing extents; RecalculateBounds reads them from the EXTMIN/EXTMAX header variables,
    /// UpdateBounds from the measured image (X and Y only).
    /// </summary>
    private Vector3D minPoint;
    private Vector3D maxPoint;
    /// <summary>
    /// Passed to the loader on save together with writeOptions.
    /// </summary>
    internal string fileName;
    private string description;
    private SurfaceState preview;
    private CodePage readOptions;
    private CodePage writeOptions;
    private CharsetCode displayOptions;
    /// <summary>
    /// Starts at 0.25 from the constructor and is otherwise only stored and returned.
    /// </summary>
    private float scaleFactor;
    /// <summary>
    /// Left null by the constructor and by ResetData; SetEntities creates it on first use.
    /// </summary>
    internal ClonableKykList Entities;
    internal ObjectList Objects;
    internal NamedItemList Header;
    internal IChildContainer[] Viewports2;

    /// <summary>
    /// Creates empty containers for most tables so the cloning getters work on a fresh instance;
    /// Entities, materials, viewports, colorTable, lineweights and preferences remain null.
    /// </summary>
    public EldeTix()
    {
        headerVariables = new CadDocumentInfo();
        Header = new NamedItemList();
        plot = new DxfCodeList();
        SetCadOptions(new SymbolTableCollection());
        layouts = new PropertyDictionary2();
        Objects = new ObjectList();
        prototype = new NamedItemDictionary();
        sections = new CadTableEntryList();
        blockDictionary = new ItemDictionary();
        StyleTable = new CloneableList();
        scaleFactor = 0.25f;
    }

    internal DxfVersion GetImportMode() => importMode;

    internal void SetImportMode(DxfVersion value)
    {
        importMode = value;
    }

    /// <summary>
    /// Returns the block records whose names DetectVersion classifies as Model, Paper or
    /// IndexedPaper, in the dictionary's key order; all other blocks are left out.
    /// </summary>
    internal SettingsStore[] GetBlockRecords()
    {
        var records = new List<SettingsStore>();
        foreach (string key in GetBlockDictionaryDirect().GetKeys())
        {
            if (DetectVersion(key) == TextAttachment.Other)
            {
                continue;
            }

            // Reads the live dictionary instead of a Clone, so the returned array holds the stored
            // SettingsStore objects.
            records.Add(GetBlockDictionaryDirect()[key]);
        }

        return records.ToArray();
    }

    public float GetScaleFactor() => scaleFactor;

    public void SetScaleFactor(float value)
    {
        scaleFactor = value;
    }

    public string GetDescription() => description;

    public void SetDescription(string value)
    {
        description = value;
    }

    internal SurfaceState GetPreview() => preview;

    internal void SetPreview(SurfaceState value)
    {
        preview = value;
    }

    public CodePage GetReadOptions() => readOptions;

    public void SetReadOptions(CodePage value)
    {
        readOptions = value;
    }

    public CodePage GetWriteOptions() => writeOptions;

    public void SetWriteOptions(CodePage value)
    {
        writeOptions = value;
    }

    public CharsetCode GetDisplayOptions() => displayOptions;

    public void SetDisplayOptions(CharsetCode value)
    {
        displayOptions = value;
    }

    /// <summary>
    /// Callers get whatever Clone produces, while GetLayoutsDirect returns the field itself; the
    /// same split holds for the block dictionary and header.
    /// </summary>
    public PropertyDictionary2 GetLayouts() => (PropertyDictionary2)layouts.Clone();

    public void SetLayouts(PropertyDictionary2 value)
    {
        layouts = value;
    }

    internal PropertyDictionary2 GetLayoutsDirect() => layouts;

    public ItemDictionary GetBlockDictionary() => (ItemDictionary)blockDictionary.Clone();

    public void SetBlockDictionary(ItemDictionary value)
    {
        blockDictionary = value;
    }

    internal ItemDictionary GetBlockDictionaryDirect() => blockDictionary;

    public CloneableList GetStyleTable() => (CloneableList)StyleTable.Clone();

    public void SetStyleTable(CloneableList value)
    {
        StyleTable = value;
    }

    public HatchDefinitionBlock GetPreferences() => preferences;

    public void SetPreferences(HatchDefinitionBlock value)
    {
        preferences = value;
    }

    public CadTableEntryList GetSections() => sections;

    public void SetSections(CadTableEntryList value)
    {
        sections = value;
    }

    public NamedItemDictionary GetPrototype() => (NamedItemDictionary)prototype.Clone();

    /// <summary>
    /// Accepts the dictionary only if every labelled ImageMetadata2 entity finds its label there; a
    /// null or non-matching value throws DecodeException and leaves the old prototype in place.
    /// </summary>
    public void SetPrototype(NamedItemDictionary value)
    {
        if (ValidatePrototype(value))
        {
            prototype = value;
            return;
        }

        throw new DecodeException(StringDecoder.DecodeString(312961377));
    }

    public ITextStyleNode[] GetEntities() => ((ClonableKykList)Entities.Clone()).ToArray();

    /// <summary>
    /// Replaces the entity list with the given array; a null array throws DecodeException.
    /// </summary>
    public void SetEntities(ITextStyleNode[] entities)
    {
        if (entities != null)
        {
            if (Entities == null)
            {
                Entities = new ClonableKykList();
            }

            // Entities missing from the new array go through RemoveEntityAt so that in Linked mode
            // they also leave every block; i is stepped back because removal shifts the next item
            // into slot i.
            if (Entities.Count > 0)
            {
                for (int i = 0; i < Entities.Count; i++)
                {
                    if (Array.IndexOf(entities, Entities[i]) < 0)
                    {
                        RemoveEntityAt(i);
                        i--;
                    }
                }
            }

            // Entities still present are removed and re-added, so the final order is exactly the
            // order of the given array.
            Entities.Clear();
            Entities.AddRange(entities);
            return;
        }

        throw new DecodeException(StringDecoder.DecodeString(312961287));
    }

    public EntityWithChildren[] GetObjects() => ((ObjectList)Objects.Clone()).ToArray();

    /// <summary>
    /// Replaces the object list, throwing DecodeException on null, then keeps layout records in
    /// count order.
    /// </summary>
    public void SetObjects(EntityWithChildren[] objects)
    {
        if (objects == null)
        {
            throw new DecodeException(StringDecoder.DecodeString(312961316));
        }

        if (Objects == null)
        {
            Objects = new ObjectList();
        }

        Objects.Clear();
        Objects.AddRange(objects);
        // GetPlacements rebuilds the layout list from the new objects; sorting only happens when
        // it yields two or more entries.
        if (GetPlacements() != null && GetPlacements().Count > 1)
        {
            SortLayouts();
        }
    }

    /// <summary>
    /// Gets Image height
    /// </summary>
    public override int Height
    {
        get
        {
            int result = imageHeight;
            return result;
        }
    }

    /// <summary>
    /// Indicates that image data are cached. always returns true for DXF images
    /// </summary>
    public sealed override bool IsCached
    {
        get
        {
            return true;
        }
    }

    public NamedItemList GetHeader() => (NamedItemList)Header.Clone();

    public void SetHeader(NamedItemList value)
    {
        if (ValidateHeader(value))
        {
            Header = value;
            return;
        }

        throw new DecodeException(StringDecoder.DecodeString(312961220));
    }

    internal NamedItemList GetHeaderDirect() => Header;

    public Vector3D GetMaxPoint() => maxPoint;

    public Vector3D GetMinPoint() => minPoint;

    public DxfCodeList GetPlot() => (DxfCodeList)plot.Clone();

    public void SetPlot(DxfCodeList value)
    {
        plot = value;
    }

    /// <summary>
    /// Gets Image width
    /// </summary>
    public override int Width
    {
        get
        {
            int result = imageWidth;
            return result;
        }
    }

    /// <summary>
    /// Pairs each layout title from BuildLayoutList with its DwgLayoutRecord, which is null for
    /// layouts built without a linked record.
    /// </summary>
    public StringKeyedDictionary GetPlacements()
    {
        TextRunState[] layoutList = BuildLayoutList();
        var placements = new StringKeyedDictionary();
        foreach (TextRunState item in layoutList)
        {
            placements.AddEntry(item.Text, item.Layout);
        }

        return placements;
    }

    public CadDocumentInfo GetHeaderVariables() => headerVariables;

    public void SetHeaderVariables(CadDocumentInfo value)
    {
        headerVariables = value;
    }

    public SymbolTableCollection GetCadOptions() => cadOptions;

    public void SetCadOptions(SymbolTableCollection value)
    {
        cadOptions = value;
    }

    public CadObjectList GetViewports() => viewports;

    public void SetViewports(CadObjectList value)
    {
        viewports = value;
    }

    public CadGroupCodeList GetColorTable() => colorTable;

    public void SetColorTable(CadGroupCodeList value)
    {
        colorTable = value;
    }

    public ColorList GetLineweights() => lineweights;

    public void SetLineweights(ColorList value)
    {
        lineweights = value;
    }

    public EntryDictionary GetMaterials() => materials;

    public void SetMaterials(EntryDictionary value)
    {
        materials = value;
    }

    /// <summary>
    /// In Linked mode the entity is removed from every block before it leaves the top-level list,
    /// keeping blocks and entities in step.
    /// </summary>
    public void RemoveEntityAt(int index)
    {
        ITextStyleNode entity = Entities[index];
        if (GetImportMode() == DxfVersion.Linked)
        {
            RemoveFromBlocks(entity);
        }

        Entities.RemoveAt(index);
    }

    /// <summary>
    /// Same block cleanup as RemoveEntityAt, but locates the entity by value instead of by index.
    /// </summary>
    public virtual void RemoveEntity(ITextStyleNode entity)
    {
        if (GetImportMode() == DxfVersion.Linked)
        {
            RemoveFromBlocks(entity);
        }

        Entities.Remove(entity);
    }

    /// <summary>
    /// Caches the cad data.
    /// </summary>
    public sealed override void CacheData()
    {
        //No instance code
    }

    /// <summary>
    /// Gets selected dependencies in EldeTix
    /// </summary>
    public override string[] GetDependencies()
    {
        var list = new List<string>(base.GetDependencies());
        // The helper is constructed over the same list that is returned, starting from the base
        // class dependencies.
        var dependenciesHelper = new LineCollector(list);
        foreach (ITextStyleNode entity in GetEntities())
        {
            var dxfObject = entity as DxfObject;
            dxfObject?.GetDependencies(dependenciesHelper);
        }

        // Block entries are scanned too; each dictionary value is cast to SettingsStore, and
        // entries that are not DxfObject contribute nothing.
        foreach (object block in GetBlockDictionary().Values)
        {
            foreach (ITextStyleNode entry in ((SettingsStore)block).GetEntryArray())
            {
                var dxfObject = entry as DxfObject;
                if (dxfObject is null)
                    continue;
                dxfObject.GetDependencies(dependenciesHelper);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Builds an image from this instance through ImageFormatRegistry2; if none is returned the
    /// previous bounds stay.
    /// </summary>
    public void UpdateBounds()
    {
        IMeasureSource source = ImageFormatRegistry2.CreateImage(this, 0);
        if (source != null)
        {
            minPoint = new Vector3D(source.GetMin().GetX(), source.GetMin().GetY());
            maxPoint = new Vector3D(source.GetMax().GetX(), source.GetMax().GetY());
            // Sizes are truncated differences, e.g. min (10, 5) and max (110.7, 55.2) give width
            // 100 and height 50.
            imageWidth = (int)(maxPoint.X - minPoint.X);
            imageHeight = (int)(maxPoint.Y - minPoint.Y);
        }
    }

    /// <summary>
    /// Saves image to stream
    /// </summary>
    /// <param name="stream">Stream to save image to</param>
    protected override void SaveData(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        // Output is produced by the runner from EldeTixLoader; if the loader returns null nothing
        // is written.
        IRunnable runner = EldeTixLoader.LoadEldeTix(stream, DataStreamContainer, this, writeOptions, fileName);
        runner?.Execute();
    }

    /// <summary>
    /// Sets the unit type according to $INSUNITS
    /// </summary>
    internal void UpdateUnits()
    {
        // A missing or empty header, a missing INSUNITS entry and any value outside 1 to 20 all
        // leave the image Unitless.
        if (GetHeaderVariables() == null || GetHeaderVariables().GetProperties().Count == 0)
        {
            unitType = ImageOptions.UnitType.Unitless;
            return;
        }
        if (GetHeaderVariables().GetProperties().ContainsKey(DwgHeaderVariable.INSUNITS))
        {
            // The first property of INSUNITS is cast to ShortProperty and its value picks the
            // unit, e.g. 4 gives Millimeter and 6 gives Meter.
            switch (((ShortProperty)GetHeaderVariables().GetProperties()[DwgHeaderVariable.INSUNITS][0]).Value)
            {
                case 0:
                default:
                    unitType = ImageOptions.UnitType.Unitless;
                    break;
                case 1:
                    unitType = ImageOptions.UnitType.Inch;
                    break;
                case 2:
                    unitType = ImageOptions.UnitType.Foot;
                    break;
                case 3:
                    unitType = ImageOptions.UnitType.Mile;
                    break;
                case 4:
                    unitType = ImageOptions.UnitType.Millimeter;
                    break;
                case 5:
                    unitType = ImageOptions.UnitType.Centimenter;
                    break;
                case 6:
                    unitType = ImageOptions.UnitType.Meter;
                    break;
                case 7:
                    unitType = ImageOptions.UnitType.Kilometer;
                    break;
                case 8:
                    unitType = ImageOptions.UnitType.MicroInch;
                    break;
                case 9:
                    unitType = ImageOptions.UnitType.Mil;
                    break;
                case 10:
                    unitType = ImageOptions.UnitType.Yard;
                    break;
                case 11:
                    unitType = ImageOptions.UnitType.Angstrom;
                    break;
                case 12:
                    unitType = ImageOptions.UnitType.Nanometer;
                    break;
                case 13:
                    unitType = ImageOptions.UnitType.Micrometer;
                    break;
                case 14:
                    unitType = ImageOptions.UnitType.Decimeter;
                    break;
                case 15:
                    unitType = ImageOptions.UnitType.Decameter;
                    break;
                case 16:
                    unitType = ImageOptions.UnitType.Hectometer;
                    break;
                case 17:
                    unitType = ImageOptions.UnitType.Gigameter;
                    break;
                case 18:
                    unitType = ImageOptions.UnitType.AstronomicalUnit;
                    break;
                case 19:
                    unitType = ImageOptions.UnitType.LightYear;
                    break;
                case 20:
                    unitType = ImageOptions.UnitType.Parsec;
                    break;
            }
        }
        else
        {
            unitType = ImageOptions.UnitType.Unitless;
        }
    }

    /// <summary>
    /// Calculates the image height and width from ExtMin, ExtMax, LimMin and LimMax points.
    /// </summary>
    internal void RecalculateBounds()
    {
        // Set by any failed header lookup, unusable extents or a missing or questioning image
        // source; when set, UpdateBounds overrides the header-derived bounds at the end.
        bool recalculate = false;
        double sizeY = 0;
        IMeasureSource source = ImageFormatRegistry2.CreateImage(this, 0);
        try
        {
            // Index 1 of EXTMAX/EXTMIN holds the Y component; index 0 holds X and index 2 holds Z,
            // as the reads below show.
            double maxY = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMAX][1]).Value;
            double minY = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMIN][1]).Value;

            // The flag is raised when there is no image source or when IsScaleValid returns true
            // for either coordinate.
            if (source == null || source.IsScaleValid(maxY) || source.IsScaleValid(minY))
            {
                recalculate = true;
            }

            sizeY = maxY - minY;
            // A negative extent height falls back to the LIMMAX/LIMMIN limits instead.
            if (sizeY < 0)
            {
                maxY = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.LIMMAX][1]).Value;
                minY = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.LIMMIN][1]).Value;
                sizeY = maxY - minY;
            }
        }
        catch (Exception)
        {
            recalculate = true;
        }
        // Height is rounded to nearest and clamped below int.MaxValue, e.g. EXTMAX Y 200.6 and
        // EXTMIN Y 0 give 201.
        if (sizeY + 0.5 > int.MaxValue)
        {
            imageHeight = int.MaxValue - 1;
        }
        else
        {
            imageHeight = (int)(sizeY + 0.5);
        }

        double widht = 0;
        try
        {
            var v1 = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMAX][0]).Value;
            var v2 = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMIN][0]).Value;

            if (source == null || source.IsScaleValid(v1) || source.IsScaleValid(v2))
            {
                recalculate = true;
            }

            widht = v1 - v2;

            if (widht < 0)
            {
                v1 = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.LIMMAX][0]).Value;
                v2 = ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.LIMMIN][0]).Value;
                widht = v1 - v2;
            }
        }
        catch (Exception)
        {
            recalculate = true;
        }
        // Unlike height, width is truncated rather than rounded: X extents 300.9 and 0 give 300.
        if (widht > int.MaxValue)
        {
            imageWidth = int.MaxValue - 1;
        }
        else
        {
            imageWidth = (int)widht;
        }
        try
        {
            // Points take all three extent components; if any lookup throws, the earlier points
            // are kept and the flag is raised.
            maxPoint = new Vector3D(((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMAX][0]).Value, ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMAX][1]).Value, ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMAX][2]).Value);
            minPoint = new Vector3D(((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMIN][0]).Value, ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMIN][1]).Value, ((DoubleProperty)headerVariables.GetProperties()[DwgHeaderVariable.EXTMIN][2]).Value);
        }
        catch (Exception)
        {
            recalculate = true;
        }

        try
        {
            // Inverted or infinite extents are still stored, but they trigger the measured
            // recalculation below.
            if (minPoint.X > maxPoint.X || minPoint.Y > maxPoint.Y)
            {
                recalculate = true;
            }
            if (double.IsInfinity(minPoint.X) || double.IsInfinity(minPoint.Y) || double.IsInfinity(maxPoint.X) || double.IsInfinity(maxPoint.Y))
            {
                recalculate = true;
            }
        }
        catch (Exception)
        {
            recalculate = true;
        }

        if (recalculate)
        {
            UpdateBounds();
        }
    }

    /// <summary>
    /// Fails on null and on any ImageMetadata2 entity whose non-null label is not a key of the
    /// candidate; entities of other types and null entries are not checked.
    /// </summary>
    private bool ValidatePrototype(NamedItemDictionary value)
    {
        if (value == null)
        {
            return false;
        }

        foreach (ITextStyleNode item in Entities ?? new ClonableKykList())
        {
            if (item == null)
            {
                continue;
            }

            if (item is ImageMetadata2 metadata)
            {
                if (metadata.GetLabel() == null || value.HasKey(metadata.GetLabel()))
                {
                    continue;
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Every non-null entity's style name must be found by name in the candidate list, otherwise
    /// false; a null style name raises an unknown-format error for DXF and DWG instead.
    /// </summary>
    private bool ValidateHeader(NamedItemList value)
    {
        if (value == null)
        {
            return false;
        }

        foreach (ITextStyleNode item in Entities ?? new ClonableKykList())
        {
            if (item == null)
            {
                continue;
            }

            if (item.GetStyleName() == null)
            {
                throw new FormatErrorFactory().CreateUnknownFormatError(CadFormat.Dxf | CadFormat.Dwg);
            }

            if (value.FindByName(item.GetStyleName()) == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sorts the layout records from GetPlacements by ascending GetCount and writes them back into
    /// the Objects slots that already hold DwgLayoutRecord items, so other objects keep their
    /// positions.
    /// </summary>
    private void SortLayouts()
    {
        var records = new List<KeyValuePair<string, DwgLayoutRecord>>();
        foreach (DwgLayoutRecord record in GetPlacements().GetValues())
        {
            if (record == null)
            {
                continue;
            }

            records.Add(new KeyValuePair<string, DwgLayoutRecord>(record.GetTitle(), record));
        }

        records.Sort((left, right) => left.Value.GetCount().CompareTo(right.Value.GetCount()));

        int next = 0;
        // The number of slots filled is bounded by records.Count, so extra DwgLayoutRecord slots
        // keep their current records.
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i] is DwgLayoutRecord && records.Count > next)
            {
                Objects[i] = (EntityWithChildren)records[next].Value;
                next++;
            }
        }
    }

    /// <summary>
    /// Removes the entity from each block in the live dictionary.
    /// </summary>
    private void RemoveFromBlocks(ITextStyleNode entity)
    {
        foreach (SettingsStore block in blockDictionary.Values)
        {
            block.RemoveEntry(entity);
        }
    }

    /// <summary>
    /// Orders entities and block entries with HandleComparer; with no entity list, or no
    /// NamedComponent that has outputs, nothing changes.
    /// </summary>
    internal void SortEntities()
    {
        if (Entities == null)
        {
            return;
        }

        // Only the first NamedComponent with outputs sets the top-level entity order.
        EntityWithChildren owner = Objects.Find(item => item is NamedComponent component && component.GetOutputs().Count > 0);
        if (owner == null)
        {
            return;
        }

        Entities.Sort(new HandleComparer((NamedComponent)owner));

        foreach (EntityWithChildren item in Objects)
        {
            var component = item as NamedComponent;
            if (component != null && component.GetInputs().Count != 0)
            {
                // Input handle values are gathered as dictionary keys, so duplicates count once.
                var handles = new Dictionary<string, string>();
                foreach (StringProperty input in component.GetInputs())
                {
                    if (!handles.ContainsKey(input.Value))
                    {
                        handles.Add(input.Value, null);
                    }
                }

                foreach (object value in blockDictionary.Values)
                {
                    var block = value as SettingsStore;
                    if (block != null)
                    {
                        foreach (ITextStyleNode entry in block.GetEntryArray())
                        {
                            // One entry with a listed handle is enough to sort the whole block by
                            // this component; the break keeps it to a single sort per block per
                            // component.
                            if (handles.ContainsKey(entry.ObjectHandle))
                            {
                                block.Entries.Sort(new HandleComparer(component));
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets all data of current instance
    /// </summary>
    protected override void ResetData()
    {
        base.ResetData();
        // Only the listed collections are cleared; plot, options, scale factor, file name,
        // description, preview and bounds keep their values.
        Entities = null;
        Objects = null;
        materials = null;
        blockDictionary = null;
        sections = null;
        prototype = null;
        layouts = null;
        StyleTable = null;
        preferences = null;
        headerVariables = null;
        lineweights = null;
        Header = null;
        cadOptions = null;
        viewports = null;
        colorTable = null;
    }

    /// <summary>
    /// Chooses one of two prefixes depending on whether the header version, as an int, is at least
    /// 3; DetectVersion builds its name patterns from it.
    /// </summary>
    internal string GetVersionTag() => (int)GetHeaderVariables().GetVersion() >= 3 ? StringDecoder.DecodeString(312690867) : StringDecoder.DecodeString(312957639);

    /// <summary>
    /// Compares the upper-cased name with two patterns: an exact match with the model pattern gives
    /// Model, and a name starting with the paper pattern gives Paper when no longer, IndexedPaper
    /// when longer; anything else is Other.
    /// </summary>
    internal TextAttachment DetectVersion(string layoutName)
    {
        string modelName = GetVersionTag() + StringDecoder.DecodeString(312961253);
        if (layoutName.ToUpperInvariant() == modelName)
        {
            return TextAttachment.Model;
        }

        string paperPrefix = GetVersionTag() + StringDecoder.DecodeString(312961267);
        if (layoutName.ToUpperInvariant().StartsWith(paperPrefix))
        {
            if (layoutName.Length == paperPrefix.Length)
            {
                return TextAttachment.Paper;
            }

            return TextAttachment.IndexedPaper;
        }

        return TextAttachment.Other;
    }

    /// <summary>
    /// Turns a block name into a display title; indexed paper names with a parsable suffix get a
    /// numbered title, and all unparsed or unrecognised names share one fallback.
    /// </summary>
    internal string GetVersionLabel(string layoutName)
    {
        TextAttachment layoutKind = DetectVersion(layoutName);
        switch (layoutKind)
        {
            case TextAttachment.Model:
                return StringDecoder.DecodeString(312961153);
            case TextAttachment.Paper:
                return StringDecoder.DecodeString(312961173);
            case TextAttachment.IndexedPaper:
                int layoutIndex;
                if (TryGetLayoutIndex(layoutName, out layoutIndex))
                {
                    return StringDecoder.DecodeString(312961191) + layoutIndex.ToString();
                }

                return StringDecoder.DecodeString(312961208);

            default:
                return StringDecoder.DecodeString(312961208);
        }
    }

    /// <summary>
    /// Succeeds only for names longer than 12 characters whose remainder after the first 12 parses
    /// as an int; the result is that number plus 2, so a suffix of 3 gives 5.
    /// </summary>
    private bool TryGetLayoutIndex(string layoutName, out int layoutIndex)
    {
        if (layoutName.Length <= 12 || !int.TryParse(layoutName.Substring(12), out int parsed))
        {
            layoutIndex = 0;
            return false;
        }
        else
        {
            layoutIndex = parsed + 2;
            return true;
        }
    }

    /// <summary>
    /// Creates the list of layouts to render.
    /// </summary>
    internal TextRunState[] BuildLayoutList()
    {
        // Block records named Other are already excluded here, so every block entry added below is
        // model or paper space.
        var blocks = new List<SettingsStore>(GetBlockRecords());
        var layoutList = new List<TextRunState>();
        bool hasModel = false;
        bool hasPaper = false;
        foreach (SettingsStore block in blocks)
        {
            TextAttachment layoutKind = DetectVersion(block.GetCaption());
            if (layoutKind == TextAttachment.Model)
            {
                hasModel = true;
            }

            if (layoutKind == TextAttachment.Paper)
            {
                hasPaper = true;
            }
        }

        // A Model entry is synthesized when no block is Model; it has no block, header or layout
        // attached.
        if (!hasModel)
        {
            var model = new TextRunState();
            model.Text = StringDecoder.DecodeString(312961153);
            model.Attachment = TextAttachment.Model;
            layoutList.Add(model);
        }

        // A synthesized Paper entry appears only if some entity is visible in paper space.
        if (!hasPaper)
        {
            bool hasPaperEntities = false;
            foreach (ITextStyleNode entity in Entities)
            {
                if (entity.GetVisibility() == VisibilityState.Paper)
                {
                    hasPaperEntities = true;
                    break;
                }
            }

            if (hasPaperEntities)
            {
                var paper = new TextRunState();
                paper.Text = StringDecoder.DecodeString(312961173);
                paper.Attachment = TextAttachment.Paper;
                layoutList.Add(paper);
            }
        }

        // Layout records are collected once so each block's lookup below scans only them.
        var records = new List<DwgLayoutRecord>();
        if (Objects != null)
        {
            foreach (EntityWithChildren item in Objects)
            {
                if (item is DwgLayoutRecord record)
                {
                    records.Add(record);
                }
            }
        }

        foreach (SettingsStore block in blocks)
        {
            BlockHeaderObject blockHeader = null;
            DwgLayoutRecord layout = null;
            // The first section whose BlockName equals the block's caption supplies the header;
            // only its layout record is searched for.
            foreach (BlockHeaderObject section in GetSections())
            {
                if (section.BlockName == block.GetCaption())
                {
                    blockHeader = section;
                    foreach (DwgLayoutRecord record in records)
                    {
                        // A record matches either by the handle the section points to or by a
                        // label equal to the section's own handle.
                        if (string.Equals(section.HardPointerToLayout.Value, record.ObjectHandle) || record.GetLabel() == section.ObjectHandle)
                        {
                            layout = record;
                            break;
                        }
                    }

                    break;
                }
            }

            TextAttachment layoutKind = DetectVersion(block.GetCaption());
            var entry = new TextRunState();
            string title = string.Empty;
            // A linked layout supplies its own title; otherwise one is derived from the block
            // name.
            if (layout != null)
            {
                title = layout.GetTitle();
            }
            else
            {
                title = GetVersionLabel(block.GetCaption());
            }

            entry.Text = title;
            entry.Attachment = layoutKind;
            entry.BlockHeader = blockHeader;
            entry.Layout = layout;
            entry.Color = block;
            layoutList.Add(entry);
        }

        // Moves the Model entry to index 0 by swapping, so the other entries can be reordered from
        // index 1 on.
        if (layoutList[0].Attachment != TextAttachment.Model)
        {
            for (int i = 0; i < layoutList.Count; i++)
            {
                if (layoutList[i].Attachment == TextAttachment.Model)
                {
                    TextRunState first = layoutList[0];
                    layoutList[0] = layoutList[i];
                    layoutList[i] = first;
                }
            }
        }

        var others = new List<TextRunState>();
        for (int i = 1; i < layoutList.Count; i++)
        {
            others.Add(layoutList[i]);
        }

        // Entries with a layout come first in ascending GetCount, and unlinked entries compare
        // equal; e.g. A (count 2), B (none), C (count 1) become C, A, B.
        others.Sort((left, right) =>
        {
            if (left == right)
            {
                return 0;
            }

            if (left.Layout == null && right.Layout == null)
            {
                return 0;
            }

            if (left.Layout != null && right.Layout == null)
            {
                return -1;
            }

            if (right.Layout != null && left.Layout == null)
            {
                return 1;
            }

            return left.Layout.GetCount().CompareTo(right.Layout.GetCount());
        });

        for (int i = 1; i < layoutList.Count; i++)
        {
            layoutList[i] = others[i - 1];
        }

        // Because List.Sort is not stable, unlinked entries are ordered again explicitly: the
        // first unlinked Paper entry moves into the first unlinked slot, and the rest are sorted
        // by layout index.
        var unlinked = new List<TextRunState>();
        int firstUnlinked = -1;
        int paperIndex = -1;
        for (int i = 1; i < layoutList.Count; i++)
        {
            bool isPaper = false;
            if (layoutList[i].Layout == null)
            {
                if (firstUnlinked == -1)
                {
                    firstUnlinked = i;
                }

                if (layoutList[i].Attachment == TextAttachment.Paper && paperIndex == -1)
                {
                    paperIndex = i;
                    isPaper = true;
                }

                if (!isPaper)
                {
                    unlinked.Add(layoutList[i]);
                }
            }
        }

        if (firstUnlinked != -1)
        {
            if (paperIndex != -1)
            {
                TextRunState swap = layoutList[firstUnlinked];
                layoutList[firstUnlinked] = layoutList[paperIndex];
                layoutList[paperIndex] = swap;
            }

            // The remaining unlinked non-Paper slots are refilled in sorted order, so linked
            // entries and the Paper entry stay where they are.
            unlinked.Sort(CompareLayoutIndices);
            int next = 0;
            for (int i = 1; i < layoutList.Count; i++)
            {
                if (layoutList[i].Layout == null && layoutList[i].Attachment != TextAttachment.Paper)
                {
                    layoutList[i] = unlinked[next];
                    next++;
                }
            }
        }

        return layoutList.ToArray();
    }

    /// <summary>
    /// Entries whose block name yields an index sort before those that do not, and two indexed
    /// entries sort ascending, e.g. suffixes 4 and 1 give indices 6 and 3, so the suffix-1 entry
    /// comes first.
    /// </summary>
    private int CompareLayoutIndices(TextRunState left, TextRunState right)
    {
        int leftIndex;
        bool hasLeft = TryGetLayoutIndex(left.Color.GetCaption(), out leftIndex);
        int rightIndex;
        bool hasRight = TryGetLayoutIndex(right.Color.GetCaption(), out rightIndex);
        if (left == right)
        {
            return 0;
        }

        if (!hasLeft && !hasRight)
        {
            return 0;
        }

        if (!hasLeft)
        {
            return 1;
        }

        if (!hasRight)
        {
            return -1;
        }

        return leftIndex.CompareTo(rightIndex);
    }
}
