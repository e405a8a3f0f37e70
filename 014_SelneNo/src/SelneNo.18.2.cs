/*
 * Holds a loaded CAD drawing: its header, symbol tables, cached drawing objects and viewport
 * objects, and the size derived from the header extents. Layer names are sorted into model space,
 * paper space and numbered paper space, and BuildHeaderEntries turns the visible layers into an
 * ordered list of tab entries with model space first. BuildHeaderMap, SetViewportObjects and
 * ReorderLayouts all rely on that ordering. Object removal keeps the layer tables in step when the
 * load mode is Full. A small static helper reads and writes EMF+ custom arrow line cap data in one
 * fixed field order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

[LabelAttribute]
internal class EldeTix : ImageBase
{
  /// <summary>
  /// Keyed by layer name. GetVisibleObjects, GetExtensions, RemoveFromLayers and
  /// SortObjectsByPriority all walk it.
  /// </summary>
  private NameIndexedDictionary layerTable;
  protected DbnList blockTable;
  private NamedItemCollection styleTable;
  private ObjectDictionary lineTypeTable;
  private CadThumbnailSection viewTable;
  private CadHeader headerData;
  private ItemCollection4 plotSettings;
  private NamedValueDictionary dimStyleTable;
  private PropertyList ucsTable;
  private ItemList5 vportTable;
  private ItemCollection7 appIdTable;
  private ObjectList2 blockRecordTable;
  private NamedTableDictionary objectIdTable;
  /// <summary>
  /// Decides whether removing a cached object also strips it from every layer; only
  /// CadVersionKind.Full does.
  /// </summary>
  private CadVersionKind loadMode;
  /// <summary>
  /// Set only by RefreshBounds and RecalculateExtents, like width and the two corner points.
  /// </summary>
  private int height;
  private int width;
  private CadPoint minPoint;
  private CadPoint maxPoint;
  internal string sourceName;
  private string displayName;
  private ChannelSettings sourceInfo;
  private CodePage2 previewOptions;
  private CodePage2 outputOptions;
  private CharsetId exportOptions;
  private float scaleFactor;
  /// <summary>
  /// Null until SetCachedObjects first runs, because the constructor does not create it.
  /// </summary>
  internal OgList cachedObjects;
  /// <summary>
  /// Mixed list of viewport-level objects; Layout items in it are matched to layers and reordered,
  /// and sort tables in it drive SortObjectsByPriority.
  /// </summary>
  internal EntityList2 viewportObjects;
  internal NamedItemList styleFilter;
  internal IDocumentSettings[] subImages;

  /// <summary>
  /// Creates empty tables for most fields. The view, vport, app id, block record and object id
  /// tables and the cached object list stay null until they are set. The scale factor starts at
  /// 0.25.
  /// </summary>
  public EldeTix()
  {
    this.headerData = new CadHeader();
    this.styleFilter = new NamedItemList();
    this.plotSettings = new ItemCollection4();
    this.SetUcsTable(new PropertyList());
    this.dimStyleTable = new NamedValueDictionary();
    this.viewportObjects = new EntityList2();
    this.lineTypeTable = new ObjectDictionary();
    this.styleTable = new NamedItemCollection();
    this.layerTable = new NameIndexedDictionary();
    this.blockTable = new DbnList();
    this.scaleFactor = 0.25f;
  }

  internal CadVersionKind GetLoadMode() => this.loadMode;

  internal void SetLoadMode(CadVersionKind value) => this.loadMode = value;

  /// <summary>
  /// Keeps only layers whose key ClassifyName places in a model or paper space category, in key
  /// enumeration order.
  /// </summary>
  internal CadEntityProperties[] GetVisibleObjects()
  {
    List<CadEntityProperties> layers = new List<CadEntityProperties>();
    foreach (string key in this.GetLayerTableRef().GetKeys())
    {
      if (this.ClassifyName(key) != NameCategory.Other)
        layers.Add(this.GetLayerTableRef()[key]);
    }
    return layers.ToArray();
  }

  public float GetScaleFactor() => this.scaleFactor;

  public void SetScaleFactor(float value)
  {
    this.scaleFactor = value;
  }

  public string GetDisplayName() => this.displayName;

  public void SetDisplayName(string value)
  {
    this.displayName = value;
  }

  internal ChannelSettings GetSourceInfo() => this.sourceInfo;

  internal void SetSourceInfo(ChannelSettings value) => this.sourceInfo = value;

  public CodePage2 GetPreviewOptions() => this.previewOptions;

  public void SetPreviewOptions(CodePage2 value)
  {
    this.previewOptions = value;
  }

  public CodePage2 GetOutputOptions() => this.outputOptions;

  public void SetOutputOptions(CodePage2 value)
  {
    this.outputOptions = value;
  }

  public CharsetId GetExportOptions() => this.exportOptions;

  public void SetExportOptions(CharsetId value)
  {
    this.exportOptions = value;
  }

  /// <summary>
  /// The Clone* getters return the result of Clone rather than the stored instance. The *Ref
  /// getters hand out the live instance for internal callers.
  /// </summary>
  public NamedValueDictionary CloneDimStyleTable() => (NamedValueDictionary) this.dimStyleTable.Clone();

  public void SetDimStyleTable(NamedValueDictionary value)
  {
    this.dimStyleTable = value;
  }

  internal NamedValueDictionary GetDimStyleTableRef() => this.dimStyleTable;

  public NameIndexedDictionary CloneLayerTable() => (NameIndexedDictionary) this.layerTable.Clone();

  public void SetLayerTable(NameIndexedDictionary value)
  {
    this.layerTable = value;
  }

  internal NameIndexedDictionary GetLayerTableRef() => this.layerTable;

  public DbnList CloneBlockTable() => (DbnList) this.blockTable.Clone();

  public void SetBlockTable(DbnList value)
  {
    this.blockTable = value;
  }

  public CadThumbnailSection GetViewTable() => this.viewTable;

  public void SetViewTable(CadThumbnailSection value)
  {
    this.viewTable = value;
  }

  public NamedItemCollection GetStyleTable() => this.styleTable;

  public void SetStyleTable(NamedItemCollection value)
  {
    this.styleTable = value;
  }

  public ObjectDictionary CloneLineTypeTable() => (ObjectDictionary) this.lineTypeTable.Clone();

  /// <summary>
  /// The new table must hold an entry for the style name of every cached dimension entity that
  /// names one. A null table is rejected and the stored table is left unchanged.
  /// </summary>
  public void SetLineTypeTable(ObjectDictionary value)
  {
    if (!this.ContainsAllDimensionStyles(value))
      throw new DxfImageException(StringTable.GetString(1522677469));
    this.lineTypeTable = value;
  }

  public INodeBase[] GetCachedObjects() => ((OgList) this.cachedObjects.Clone()).ToArray();

  /// <summary>
  /// Objects missing from the new array are first removed one by one through RemoveCachedObjectAt,
  /// so in Full mode they also leave the layers. The list is then rebuilt from the array in its
  /// given order.
  /// </summary>
  public void SetCachedObjects(INodeBase[] value)
  {
    if (value == null)
      throw new DxfImageException(StringTable.GetString(1522677431));
    if (this.cachedObjects == null)
      this.cachedObjects = new OgList();
    if (this.cachedObjects.Count > 0)
    {
      for (int index = 0; index < this.cachedObjects.Count; ++index)
      {
        if (Array.IndexOf<INodeBase>(value, this.cachedObjects[index]) < 0)
        {
          // Removing shifts later items down one place, so the index steps back to recheck the
          // same slot.
          this.RemoveCachedObjectAt(index);
          --index;
        }
      }
    }
    this.cachedObjects.Clear();
    this.cachedObjects.AddRange((IEnumerable<INodeBase>) value);
  }

  public CadEntity8[] GetViewportObjects() => ((EntityList2) this.viewportObjects.Clone()).ToArray();

  public void SetViewportObjects(CadEntity8[] value)
  {
    if (value == null)
      throw new DxfImageException(StringTable.GetString(1522677398));
    if (this.viewportObjects == null)
      this.viewportObjects = new EntityList2();
    this.viewportObjects.Clear();
    this.viewportObjects.AddRange((IEnumerable<CadEntity8>) value);
    // BuildHeaderMap is rebuilt from the new list. Layout tabs are reordered only when the map has
    // two or more entries.
    if (this.BuildHeaderMap() == null || this.BuildHeaderMap().Count <= 1)
      return;
    this.ReorderLayouts();
  }

  public override int Height => this.height;

  /// <summary>
  /// Reports the image as always cached, and CacheData below does nothing, since the content is
  /// already held in memory.
  /// </summary>
  public sealed override bool IsCached => true;

  public NamedItemList CloneStyleFilter() => (NamedItemList) this.styleFilter.Clone();

  public void SetStyleFilter(NamedItemList value)
  {
    // Every non-null cached object's name must be found in the filter. An object with a null name
    // raises an unsupported format error for DXF and DWG instead of returning false.
    if (!this.ContainsAllStyleNames(value))
      throw new DxfImageException(StringTable.GetString(1522676086));
    this.styleFilter = value;
  }

  internal NamedItemList GetStyleFilterRef() => this.styleFilter;

  public CadPoint GetMaxPoint() => this.maxPoint;

  public CadPoint GetMinPoint() => this.minPoint;

  public ItemCollection4 ClonePlotSettings() => (ItemCollection4) this.plotSettings.Clone();

  public void SetPlotSettings(ItemCollection4 value)
  {
    this.plotSettings = value;
  }

  public override int Width => this.width;

  /// <summary>
  /// Maps each tab label from BuildHeaderEntries to its Layout. Entries without a matching layout
  /// map to null.
  /// </summary>
  public NamedItemDictionary BuildHeaderMap()
  {
    ConversionContext[] entries = this.BuildHeaderEntries();
    NamedItemDictionary map = new NamedItemDictionary();
    foreach (ConversionContext entry in entries)
      map.AddItem(entry.label, entry.owner);
    return map;
  }

  public CadHeader GetHeaderData() => this.headerData;

  public void SetHeaderData(CadHeader value)
  {
    this.headerData = value;
  }

  public PropertyList GetUcsTable() => this.ucsTable;

  public void SetUcsTable(PropertyList value)
  {
    this.ucsTable = value;
  }

  public ItemList5 GetVportTable() => this.vportTable;

  public void SetVportTable(ItemList5 value)
  {
    this.vportTable = value;
  }

  public ItemCollection7 GetAppIdTable() => this.appIdTable;

  public void SetAppIdTable(ItemCollection7 value)
  {
    this.appIdTable = value;
  }

  public ObjectList2 GetBlockRecordTable() => this.blockRecordTable;

  public void SetBlockRecordTable(ObjectList2 value)
  {
    this.blockRecordTable = value;
  }

  public NamedTableDictionary GetObjectIdTable() => this.objectIdTable;

  public void SetObjectIdTable(NamedTableDictionary value)
  {
    this.objectIdTable = value;
  }

  /// <summary>
  /// Layer removal must happen before RemoveAt, while the node can still be read from the list.
  /// </summary>
  public void RemoveCachedObjectAt(int index)
  {
    INodeBase node = this.cachedObjects[index];
    if (this.GetLoadMode() == CadVersionKind.Full)
      this.RemoveFromLayers(node);
    this.cachedObjects.RemoveAt(index);
  }

  public virtual void RemoveCachedObject(INodeBase node)
  {
    if (this.GetLoadMode() == CadVersionKind.Full)
      this.RemoveFromLayers(node);
    this.cachedObjects.Remove(node);
  }

  public sealed override void CacheData()
  {
  }

  /// <summary>
  /// The collector wraps the same list that already holds the base extensions, so whatever it
  /// appends while visiting cached objects and every layer's entities ends up in the returned
  /// array. Layers are read through a cloned table.
  /// </summary>
  public override string[] GetExtensions()
  {
    List<string> extensions = new List<string>((IEnumerable<string>) base.GetExtensions());
    TextCollector2 collector = new TextCollector2(extensions);
    foreach (INodeBase node in this.GetCachedObjects())
    {
      if (node is CadDocumentBase document)
        document.AcceptPrimary(collector);
    }
    foreach (CadEntityProperties layer in this.CloneLayerTable().Values)
    {
      foreach (INodeBase node in layer.GetEntities())
      {
        if (node is CadDocumentBase document)
          document.AcceptPrimary(collector);
      }
    }
    return extensions.ToArray();
  }

  /// <summary>
  /// Takes min and max from the bounds computed by ImageFormatRegistry2, using x and y only. If no
  /// bounds come back, all four fields keep their values. Width and height are truncated
  /// differences: min (1.5, 2) and max (11.9, 7) give width 10 and height 5.
  /// </summary>
  public void RefreshBounds()
  {
    IBoundsInfo bounds = ImageFormatRegistry2.CreateImage((ImageBase) this, 0);
    if (bounds == null)
      return;
    this.minPoint = new CadPoint(bounds.GetMin().GetX(), bounds.GetMin().GetY());
    this.maxPoint = new CadPoint(bounds.GetMax().GetX(), bounds.GetMax().GetY());
    this.width = (int) (this.maxPoint.GetX() - this.minPoint.GetX());
    this.height = (int) (this.maxPoint.GetY() - this.minPoint.GetY());
  }

  /// <summary>
  /// A null stream throws. If the factory returns no writer, the method returns without calling
  /// Finish.
  /// </summary>
  protected override void SaveData(Stream stream)
  {
    if (stream == null)
      throw new ArgumentNullException(StringTable.GetString(1522676076));
    IFinalizable writer = CadReaderFactory.Load(stream, this.DataStreamContainer, this, this.outputOptions, this.sourceName);
    if (writer == null)
      return;
    writer.Finish();
  }

  /// <summary>
  /// Reads the first value of the INSUNITS header variable and maps codes 1 to 20 to a unit type;
  /// for example, 4 gives Millimeter. A missing header, an empty variable set, a missing INSUNITS
  /// entry or any other code leaves the drawing Unitless.
  /// </summary>
  internal void ApplyUnitsFromHeader()
  {
    if (this.GetHeaderData() == null || this.GetHeaderData().GetHeaderVariables().Count == 0)
    {
      this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Unitless;
    }
    else
    {
      if (this.GetHeaderData().GetHeaderVariables().ContainsKey(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.INSUNITS))
      {
        // Only a case match returns early. Codes outside 1 to 20 fall through to the Unitless
        // assignment after the switch.
        switch ((int) ((CadShortEntry) this.GetHeaderData().GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.INSUNITS][0]).GetValue52())
        {
          case 1:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Inch;
            return;
          case 2:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Foot;
            return;
          case 3:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Mile;
            return;
          case 4:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Millimeter;
            return;
          case 5:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Centimenter;
            return;
          case 6:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Meter;
            return;
          case 7:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Kilometer;
            return;
          case 8:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.MicroInch;
            return;
          case 9:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Mil;
            return;
          case 10:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Yard;
            return;
          case 11:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Angstrom;
            return;
          case 12:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Nanometer;
            return;
          case 13:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Micrometer;
            return;
          case 14:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Decimeter;
            return;
          case 15:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Decameter;
            return;
          case 16:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Hectometer;
            return;
          case 17:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Gigameter;
            return;
          case 18:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.AstronomicalUnit;
            return;
          case 19:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.LightYear;
            return;
          case 20:
            this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Parsec;
            return;
        }
      }
      this.unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Unitless;
    }
  }

  /// <summary>
  /// Derives height, width and the corner points from the header variables. Index 0 is x, 1 is y
  /// and 2 is z in the EXTMAX, EXTMIN, LIMMAX and LIMMIN entries. Any failed read, missing computed
  /// bounds, inverted corners or infinite coordinate sets needsRefresh. In that case RefreshBounds
  /// overwrites everything with computed bounds.
  /// </summary>
  internal void RecalculateExtents()
  {
    bool needsRefresh = false;
    IBoundsInfo bounds = ImageFormatRegistry2.CreateImage((ImageBase) this, 0);
    double heightSpan = 0.0;
    // Each read sits in its own try, so a failure in one axis still lets the later steps run. The
    // caught exception only sets the refresh flag.
    try
    {
      double maxY = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMAX][1])?.GetValue52();
      double minY = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMIN][1])?.GetValue52();
      if (bounds == null || bounds.Contains(maxY) || bounds.Contains(minY))
        needsRefresh = true;
      heightSpan = maxY - minY;
      // When the extents are inverted, the drawing limits supply the span instead.
      if (heightSpan < 0.0)
      {
        double limitMaxY = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.LIMMAX][1])?.GetValue52();
        double limitMinY = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.LIMMIN][1])?.GetValue52();
        heightSpan = limitMaxY - limitMinY;
      }
    }
    catch (Exception ex)
    {
      needsRefresh = true;
    }
    // Height is rounded to the nearest integer, so a y span of 100.6 gives 101. Spans that would
    // overflow are clamped to int.MaxValue - 1.
    if (heightSpan + 0.5 > (double) int.MaxValue)
      this.height = int.MaxValue - 1;
    else
      this.height = (int) (heightSpan + 0.5);
    double widthSpan = 0.0;
    try
    {
      double maxX = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMAX][0])?.GetValue52();
      double minX = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMIN][0])?.GetValue52();
      if (bounds == null || bounds.Contains(maxX) || bounds.Contains(minX))
        needsRefresh = true;
      widthSpan = maxX - minX;
      if (widthSpan < 0.0)
      {
        double limitMaxX = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.LIMMAX][0])?.GetValue52();
        double limitMinX = (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.LIMMIN][0])?.GetValue52();
        widthSpan = limitMaxX - limitMinX;
      }
    }
    catch (Exception ex)
    {
      needsRefresh = true;
    }
    // Width is truncated rather than rounded, so an x span of 100.6 gives 100. The same clamp
    // applies.
    if (widthSpan > (double) int.MaxValue)
      this.width = int.MaxValue - 1;
    else
      this.width = (int) widthSpan;
    try
    {
      // The corners keep all three coordinates here, while RefreshBounds builds them from x and y
      // only.
      this.maxPoint = new CadPoint((double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMAX][0])?.GetValue52(), (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMAX][1])?.GetValue52(), (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMAX][2])?.GetValue52());
      this.minPoint = new CadPoint((double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMIN][0])?.GetValue52(), (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMIN][1])?.GetValue52(), (double) ((CadDoubleProperty) this.headerData.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMIN][2])?.GetValue52());
    }
    catch (Exception ex)
    {
      needsRefresh = true;
    }
    try
    {
      if ((double) this.minPoint.GetX() > (double) this.maxPoint.GetX() || (double) this.minPoint.GetY() > (double) this.maxPoint.GetY())
        needsRefresh = true;
      if (double.IsInfinity((double) this.minPoint.GetX()) || double.IsInfinity((double) this.minPoint.GetY()) || (double.IsInfinity((double) this.maxPoint.GetX()) || double.IsInfinity((double) this.maxPoint.GetY())))
        needsRefresh = true;
    }
    catch (Exception ex)
    {
      needsRefresh = true;
    }
    if (!needsRefresh)
      return;
    this.RefreshBounds();
  }

  /// <summary>
  /// Returns false only for a null table or a dimension whose non-null style name is absent.
  /// Dimensions without a style name are not checked.
  /// </summary>
  private bool ContainsAllDimensionStyles(ObjectDictionary table)
  {
    if (table == null)
      return false;
    foreach (INodeBase node in this.cachedObjects)
    {
      if (node != null && node is CadDimensionEntity3 dimension)
      {
        if (dimension.GetStyleName() != null && !table.ContainsEntry(dimension.GetStyleName()))
          return false;
      }
    }
    return true;
  }

  private bool ContainsAllStyleNames(NamedItemList filter)
  {
    if (filter == null)
      return false;
    foreach (INodeBase node in this.cachedObjects)
    {
      if (node != null)
      {
        if (node.GetName2() == null)
          throw new CadFormatErrorFactory().CreateUnsupportedFormatsError(SelneNo.FileFormats.Dxf.Cad.FileFormats.EldeTixFormat.Dxf | SelneNo.FileFormats.Dxf.Cad.FileFormats.EldeTixFormat.Dwg);
        if (filter.FindFirstByName(node.GetName2()) == null)
          return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Collects the non-null layouts from the header map and sorts them by tab order. It then writes
  /// them into the Layout slots of viewportObjects from left to right, leaving other objects in
  /// place. For example, [A(tab 2), X, B(tab 1)] becomes [B, X, A]. List.Sort is not stable, so
  /// layouts with equal tab order may come out in either order.
  /// </summary>
  private void ReorderLayouts()
  {
    List<KeyValuePair<string, Layout>> layouts = new List<KeyValuePair<string, Layout>>();
    foreach (Layout layout in this.BuildHeaderMap().GetValues())
    {
      if (layout != null)
        layouts.Add(new KeyValuePair<string, Layout>(layout.GetLayoutName(), layout));
    }
    layouts.Sort((Comparison<KeyValuePair<string, Layout>>) ((a, b) => a.Value.GetTabOrder().CompareTo(b.Value.GetTabOrder())));
    int layoutIndex = 0;
    for (int index = 0; index < this.viewportObjects.Count; ++index)
    {
      // If there are more Layout slots than sorted layouts, the extra slots keep their current
      // objects.
      if (this.viewportObjects[index] is Layout && layouts.Count > layoutIndex)
      {
        this.viewportObjects[index] = (CadEntity8) layouts[layoutIndex].Value;
        ++layoutIndex;
      }
    }
  }

  private void RemoveFromLayers(INodeBase node)
  {
    foreach (CadEntityProperties layer in this.layerTable.Values)
      layer.RemoveEntity(node);
  }

  /// <summary>
  /// Uses the first sort table that has pending items to order the whole cached object list. If
  /// there is no such table, nothing is sorted, including layers.
  /// </summary>
  internal void SortObjectsByPriority()
  {
    if (this.cachedObjects == null)
      return;
    CadEntity8 sortEntity = this.viewportObjects.Find((Predicate<CadEntity8>) (a => a is CadSortEntitiesTable && ((CadSortEntitiesTable) a).GetPendingItems().Count > 0));
    if (sortEntity == null)
      return;
    HexValueComparer objectComparer = new HexValueComparer((CadSortEntitiesTable) sortEntity);
    this.cachedObjects.Sort((IComparer<INodeBase>) objectComparer);
    foreach (CadEntity8 entity in this.viewportObjects)
    {
      if (entity is CadSortEntitiesTable sortTable && sortTable.GetItems().Count != 0)
      {
        // Used as a set of the table's item values; duplicates are skipped and the stored values
        // are null.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (CadStringEntry item in sortTable.GetItems())
        {
          if (!dictionary.ContainsKey(item.GetValue52()))
            dictionary.Add(item.GetValue52(), (string) null);
        }
        foreach (object obj in this.layerTable.Values)
        {
          if (obj is CadEntityProperties layer)
          {
            foreach (INodeBase node in layer.GetEntities())
            {
              // One entity on a listed layer is enough to sort that layer's entities, so the scan
              // of that layer stops at the first match.
              if (dictionary.ContainsKey(node.GetLayerName()))
              {
                HexValueComparer layerComparer = new HexValueComparer(sortTable);
                layer.Entities.Sort((IComparer<INodeBase>) layerComparer);
                break;
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Drops every table and list reference. Methods that dereference these fields, such as the
  /// Clone* getters, need them set again before use.
  /// </summary>
  protected override void ReleaseCache()
  {
    base.ReleaseCache();
    this.cachedObjects = (OgList) null;
    this.viewportObjects = (EntityList2) null;
    this.objectIdTable = (NamedTableDictionary) null;
    this.layerTable = (NameIndexedDictionary) null;
    this.styleTable = (NamedItemCollection) null;
    this.lineTypeTable = (ObjectDictionary) null;
    this.dimStyleTable = (NamedValueDictionary) null;
    this.blockTable = (DbnList) null;
    this.viewTable = (CadThumbnailSection) null;
    this.headerData = (CadHeader) null;
    this.blockRecordTable = (ObjectList2) null;
    this.styleFilter = (NamedItemList) null;
    this.ucsTable = (PropertyList) null;
    this.vportTable = (ItemList5) null;
    this.appIdTable = (ItemCollection7) null;
  }

  /// <summary>
  /// Header versions below 3 select one prefix string and all others select a second. ClassifyName
  /// and BuildHeaderEntries depend on this choice.
  /// </summary>
  internal string GetVersionPrefix()
  {
    return (int) this.GetHeaderData().GetAcadVersion() < 3 ? StringTable.GetString(1522664311) : StringTable.GetString(1522930764);
  }

  /// <summary>
  /// The name is upper-cased before comparing. An exact match with the prefix plus the model suffix
  /// gives ModelSpace. A name that starts with the prefix plus the paper suffix gives PaperSpace if
  /// it is exactly that long and NumberedPaperSpace if it is longer. Anything else is Other.
  /// </summary>
  internal NameCategory ClassifyName(string name)
  {
    return name.ToUpperInvariant() == this.GetVersionPrefix() + StringTable.GetString(1522676049) ? NameCategory.ModelSpace : (name.ToUpperInvariant().StartsWith(this.GetVersionPrefix() + StringTable.GetString(1522676035)) ? (name.Length != (this.GetVersionPrefix() + StringTable.GetString(1522676035)).Length ? NameCategory.NumberedPaperSpace : NameCategory.PaperSpace) : NameCategory.Other);
  }

  /// <summary>
  /// Numbered paper space names get a fixed text followed by the index from TryParseLayoutIndex. If
  /// the index cannot be parsed, the same fallback text as the Other case is used.
  /// </summary>
  internal string ResolveDisplayName(string name)
  {
    switch (this.ClassifyName(name))
    {
      case NameCategory.ModelSpace:
        return StringTable.GetString(1522676029);
      case NameCategory.PaperSpace:
        return StringTable.GetString(1522676001);
      case NameCategory.NumberedPaperSpace:
        return this.TryParseLayoutIndex(name, out int index) ? StringTable.GetString(1522675991) + index.ToString() : StringTable.GetString(1522675994);
      default:
        return StringTable.GetString(1522675994);
    }
  }

  /// <summary>
  /// Parses everything after the first 12 characters as an integer and adds 2. A suffix of "3"
  /// therefore yields 5. Names of 12 characters or fewer, or with a non-numeric suffix, give false
  /// and 0.
  /// </summary>
  private bool TryParseLayoutIndex(string name, out int index)
  {
    int result;
    if (name.Length > 12 && int.TryParse(name.Substring(12), out result))
    {
      index = result + 2;
      return true;
    }
    index = 0;
    return false;
  }

  /// <summary>
  /// Builds one entry per visible layer, labelled by its matched Layout name or by
  /// ResolveDisplayName. It adds a synthetic model entry when no layer is model space. It adds a
  /// synthetic paper entry when no layer is paper space but some cached object is. The model entry
  /// goes to index 0, layout-owned entries follow in tab order, and unowned entries come last,
  /// ordered by the numbered suffix in their layer names.
  /// </summary>
  internal ConversionContext[] BuildHeaderEntries()
  {
    List<CadEntityProperties> layers = new List<CadEntityProperties>((IEnumerable<CadEntityProperties>) this.GetVisibleObjects());
    List<ConversionContext> entries = new List<ConversionContext>();
    bool hasModelSpace = false;
    bool hasPaperSpace = false;
    foreach (CadEntityProperties layer in layers)
    {
      NameCategory category = this.ClassifyName(layer.GetName());
      if (category == NameCategory.ModelSpace)
        hasModelSpace = true;
      if (category == NameCategory.PaperSpace)
        hasPaperSpace = true;
    }
    // Because this synthetic entry is added when no model-space layer exists, the list is never
    // empty when entries[0] is read below.
    if (!hasModelSpace)
    {
      ConversionContext entry = new ConversionContext();
      entry.label = StringTable.GetString(1522676029);
      entry.mode = NameCategory.ModelSpace;
      entries.Add(entry);
    }
    if (!hasPaperSpace)
    {
      bool hasPaperObjects = false;
      foreach (INodeBase node in this.cachedObjects)
      {
        if (node.GetMode() == ObjectKind.PaperSpace)
        {
          hasPaperObjects = true;
          break;
        }
      }
      if (hasPaperObjects)
      {
        ConversionContext entry = new ConversionContext();
        entry.label = StringTable.GetString(1522676001);
        entry.mode = NameCategory.PaperSpace;
        entries.Add(entry);
      }
    }
    List<Layout> layoutList = new List<Layout>();
    if (this.viewportObjects != null)
    {
      foreach (CadEntity8 entity in this.viewportObjects)
      {
        if (entity is Layout)
          layoutList.Add((Layout) entity);
      }
    }
    foreach (CadEntityProperties layer in layers)
    {
      TableRecord record = (TableRecord) null;
      Layout layout = (Layout) null;
      // The first style table record named like the layer is chosen. A layout then matches if its
      // layer name equals the record's owner handle value or its block name equals the record's
      // layer name.
      foreach (TableRecord candidate in this.GetStyleTable())
      {
        if (candidate.GetRecordName() == layer.GetName())
        {
          record = candidate;
          foreach (Layout item in layoutList)
          {
            if (string.Equals(candidate.GetOwnerHandle().GetValue52(), item.GetLayerName()) || item.GetBlockName() == candidate.GetLayerName())
            {
              layout = item;
              break;
            }
          }
          break;
        }
      }
      NameCategory category = this.ClassifyName(layer.GetName());
      ConversionContext context = new ConversionContext();
      string label;
      if (layout != null)
        label = layout.GetLayoutName();
      else
        label = this.ResolveDisplayName(layer.GetName());
      context.label = label;
      context.mode = category;
      context.source = record;
      context.owner = layout;
      context.target = layer;
      entries.Add(context);
    }
    // Swaps each ModelSpace entry into index 0. When several exist, each later swap pushes the
    // previous one out, so the last one found ends up first.
    if (entries[0].mode != NameCategory.ModelSpace)
    {
      for (int index = 0; index < entries.Count; ++index)
      {
        if (entries[index].mode == NameCategory.ModelSpace)
        {
          ConversionContext swap = entries[0];
          entries[0] = entries[index];
          entries[index] = swap;
        }
      }
    }
    List<ConversionContext> ordered = new List<ConversionContext>();
    for (int index = 1; index < entries.Count; ++index)
      ordered.Add(entries[index]);
    // Owned entries sort before unowned ones and among themselves by tab order. Unowned entries
    // compare equal, and since List.Sort is not stable their relative order is settled by the
    // steps that follow.
    ordered.Sort((Comparison<ConversionContext>) ((a, b) =>
    {
      if (a == b || a.owner == null && b.owner == null)
        return 0;
      if (a.owner != null && b.owner == null)
        return -1;
      return b.owner == null || a.owner == null ? 1 : a.owner.GetTabOrder().CompareTo(b.owner.GetTabOrder());
    }));
    for (int index = 1; index < entries.Count; ++index)
      entries[index] = ordered[index - 1];
    List<ConversionContext> unowned = new List<ConversionContext>();
    int firstUnowned = -1;
    int firstPaper = -1;
    // Records the first unowned slot and the first unowned PaperSpace entry. All other unowned
    // entries are gathered for sorting.
    for (int index = 1; index < entries.Count; ++index)
    {
      bool isFirstPaper = false;
      if (entries[index].owner == null)
      {
        if (firstUnowned == -1)
          firstUnowned = index;
        if (entries[index].mode == NameCategory.PaperSpace && firstPaper == -1)
        {
          firstPaper = index;
          isFirstPaper = true;
        }
        if (!isFirstPaper)
          unowned.Add(entries[index]);
      }
    }
    // Example: [Model, L1(owned), Ua(suffix 3), P(paper), Ub(suffix 1)] swaps P into slot 2 to
    // give [Model, L1, P, Ua, Ub]. It then sorts Ub (index 3) before Ua (index 5) and refills the
    // non-paper unowned slots to give [Model, L1, P, Ub, Ua].
    if (firstUnowned != -1)
    {
      if (firstPaper != -1)
      {
        ConversionContext swap = entries[firstUnowned];
        entries[firstUnowned] = entries[firstPaper];
        entries[firstPaper] = swap;
      }
      // Names with a parsable suffix sort ascending by parsed index; names without one go after
      // them.
      unowned.Sort((Comparison<ConversionContext>) ((a, b) =>
      {
        bool hasFirst = this.TryParseLayoutIndex(a.target.GetName(), out int first);
        bool hasSecond = this.TryParseLayoutIndex(b.target.GetName(), out int second);
        if (a == b || !hasFirst && !hasSecond)
          return 0;
        if (!hasFirst)
          return 1;
        return !hasSecond ? -1 : first.CompareTo(second);
      }));
      int unownedIndex = 0;
      for (int index = 1; index < entries.Count; ++index)
      {
        if (entries[index].owner == null && entries[index].mode != NameCategory.PaperSpace)
        {
          entries[index] = unowned[unownedIndex];
          ++unownedIndex;
        }
      }
    }
    return entries.ToArray();
  }
}


internal sealed class CadPlaceholder
{
  public CadPlaceholder()
  {
  }
}


/// <summary>
/// Reads and writes custom arrow line cap data. WriteArrowData emits the fields in exactly the
/// order ReadArrowData consumes them, so both must change together.
/// </summary>
internal static class EmfPlusArrowCapSerializer
{
  public static EmfPlusCustomLineCapArrowData ReadArrowData(BinaryReader reader)
  {
    float width = reader.ReadSingle();
    float height = reader.ReadSingle();
    float middleInset = reader.ReadSingle();
    // Any positive integer means the cap is filled, while zero or a negative value means unfilled.
    // On write, true is stored as 1 and false as 0.
    int fillState = reader.ReadInt32() > 0 ? 1 : 0;
    EmfPlusLineCapType startCap = (EmfPlusLineCapType) reader.ReadInt32();
    EmfPlusLineCapType endCap = (EmfPlusLineCapType) reader.ReadInt32();
    EmfPlusLineJoinType lineJoin = (EmfPlusLineJoinType) reader.ReadInt32();
    // Widening to double and narrowing back to float leaves the value unchanged.
    double miterLimit = (double) reader.ReadSingle();
    double widthScale = (double) reader.ReadSingle();
    // The fill hot spot is read before the line hot spot, matching the order WriteArrowData uses.
    PointF fillHotSpot = PointFSerializer.ReadPointF(reader);
    PointF lineHotSpot = PointFSerializer.ReadPointF(reader);
    return new EmfPlusCustomLineCapArrowData()
    {
      Width = width,
      Height = height,
      MiddleInset = middleInset,
      FillState = fillState != 0,
      LineStartCap = startCap,
      LineEndCap = endCap,
      LineJoin = lineJoin,
      LineMiterLimit = (float) miterLimit,
      WidthScale = (float) widthScale,
      FillHotSpot = fillHotSpot,
      LineHotSpot = lineHotSpot
    };
  }

  public static void WriteArrowData(EmfPlusCustomLineCapArrowData data, BinaryWriter writer)
  {
    writer.Write((float) data.Width);
    writer.Write((float) data.Height);
    writer.Write((float) data.MiddleInset);
    writer.Write(data.FillState ? 1 : 0);
    writer.Write((int) data.LineStartCap);
    writer.Write((int) data.LineEndCap);
    writer.Write((int) data.LineJoin);
    writer.Write((float) data.LineMiterLimit);
    writer.Write((float) data.WidthScale);
    PointFSerializer.WritePointF(data.FillHotSpot, writer);
    PointFSerializer.WritePointF(data.LineHotSpot, writer);
  }
}
