/*
 * Converts a loaded drawing image into a collection of writable CAD objects, and adds a small
 * entity that carries one elevation value. Build runs five phases in a fixed order: collect, link,
 * commit, post-process and write. Collecting adds symbol-table headers, then block begin/end
 * objects, then every owned object, each converted through one shared conversion context and
 * tagged with its handle parsed from hex. Linking, post-processing and writing each walk the whole
 * collection and swallow per-object exceptions, so a failing object is only skipped in that phase.
 * Writing hands each object that wrote to the owner collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

#region ElevationEntity
/// <summary>
/// Entity that holds a single elevation value.
/// </summary>
internal sealed class ElevationEntity : CadEntityBase
{
	/// <summary>
	/// Defines the elevation.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly double elevation;

	/// <summary>
	/// Initializes a new instance of the <see cref="ElevationEntity"/> class.
	/// </summary>
	/// <param name="elevation">Elevation value.</param>
	public ElevationEntity(double elevation)
		: base(-1, -1)
	{
		// Both base arguments are -1 here, the same pair EnumerateEntities passes to the record it
		// creates.
		this.elevation = elevation;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ElevationEntity"/> class from <see cref="ElevationRecord"/>.
	/// </summary>
	/// <param name="record">Source record</param>
	public ElevationEntity(ElevationRecord record)
		: base(record.bexv(), record.bexw())
	{
		elevation = record.azxt();
	}

	/// <summary>
	/// Reports the elevation kind, whichever constructor built the entity.
	/// </summary>
	public override CadObjectKind GetKind()
	{
		return CadObjectKind.Elevation;
	}

	/// <summary>
	/// Gets the elevation.
	/// </summary>
	/// <returns>Elevation value.</returns>
	public double GetElevation()
	{
		return elevation;
	}

	/// <summary>
	/// Yields exactly one record. Its trailing arguments are always -1, not the two values a
	/// record-built entity passed to its base, so only the elevation carries over.
	/// </summary>
	public override IEnumerable<CadObjectItem> EnumerateEntities()
	{
		yield return new ElevationRecord(GetElevation(), -1, -1);
	}
}

#endregion

internal class CadObjectCollectionBuilder
{
  /// <summary>
  /// Receives each object that writes without throwing, in WriteObjects.
  /// </summary>
  private CadEntityCollection owner;
  /// <summary>
  /// Drawing image that supplies the symbol tables, block entities, objects and entities to
  /// convert.
  /// </summary>
  private EldeTix eldeTix;
  private CadEntityFilter tableSource;
  /// <summary>
  /// Passed to every conversion call and used by CreateContext, so it must be set before Build.
  /// </summary>
  private CadOwnerReference options;

  /// <summary>
  /// The context is used at once for two calls, so it must not be null. The image and config are
  /// only stored and are read when Build runs.
  /// </summary>
  public CadObjectCollectionBuilder(
    CadLoadContext context,
    EldeTix image,
    CadOwnerReference config)
  {
    this.eldeTix = image;
    this.owner = context.bsuj();
    this.tableSource = context.bsuk();
    this.options = config;
  }

  /// <summary>
  /// Leaves every field null. A derived class must set at least the image and options through the
  /// setters before Build, unless it overrides the phases that read them.
  /// </summary>
  protected CadObjectCollectionBuilder()
  {
  }

  protected CadEntityCollection GetOwner() => this.owner;

  protected void SetOwner(CadEntityCollection value)
  {
    this.owner = value;
  }

  protected EldeTix GetEldeTix() => this.eldeTix;

  protected void SetEldeTix(EldeTix image)
  {
    this.eldeTix = image;
  }

  protected CadEntityFilter GetTableSource() => this.tableSource;

  protected void SetTableSource(CadEntityFilter value)
  {
    this.tableSource = value;
  }

  protected CadOwnerReference GetOptions() => this.options;

  protected void SetOptions(CadOwnerReference drawingOptions)
  {
    this.options = drawingOptions;
  }

  /// <summary>
  /// Linking starts only once collecting has finished, so each object is handed the complete
  /// collection. Writing comes last, after commit and post-processing have run on every object.
  /// </summary>
  public CadObjectCollection Build()
  {
    CadObjectCollection dxfFile = new CadObjectCollection();
    this.CollectObjects(dxfFile);
    this.LinkObjects(dxfFile);
    this.CommitDocument(dxfFile);
    this.PostProcess(dxfFile);
    this.WriteObjects(dxfFile);
    return dxfFile;
  }

  /// <summary>
  /// Adds symbol-table headers first, then block objects, then the owned objects. Exceptions from
  /// the first two steps are not caught and end Build.
  /// </summary>
  protected virtual void CollectObjects(CadObjectCollection dxfFile)
  {
    ConversionContext handlesFactory = this.CreateContext();
    this.AddSymbolTables(dxfFile, handlesFactory);
    this.AddBlockEntities(dxfFile, handlesFactory);
    foreach (CadBaseOwned objectsToExportInDwg in this.EnumerateOwnedObjects())
    {
      try
      {
        // A null result means the object has no writable form, and it is skipped. Any exception in
        // this block drops just this object.
        CadWritableObject exportObject = handlesFactory.aklr(objectsToExportInDwg.__n26ea15c653a96819624af0b9(), objectsToExportInDwg, new ReadContext(), this.options);
        if (exportObject == null)
          continue;
        // Handles are hex strings, so "1A" becomes 26. A handle that is not hex throws, and the
        // catch drops the object.
        exportObject.asuk(Convert.ToInt64(objectsToExportInDwg.ObjectHandle, 16));
        dxfFile.aiiu(exportObject);
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// Only dictionary values that are CadBlockEntity are used. Each adds its begin object and, when
  /// present, its end object, each under its own handle. There is no catch, so one bad handle stops
  /// the whole build.
  /// </summary>
  private void AddBlockEntities(CadObjectCollection dxfFile, ConversionContext handlesFactory)
  {
    foreach (DictionaryEntry blockEntity in this.eldeTix.BlockEntities)
    {
      if (!(blockEntity.Value is CadBlockEntity cadBlockEntity))
        continue;
      CadWritableObject dxfEntity1 = handlesFactory.__n71b3506c742a588ee4a01e84(new ReadContext(), cadBlockEntity, this.options);
      dxfEntity1.asuk(Convert.ToInt64(cadBlockEntity.BlockHandle, 16));
      dxfFile.aiiu(dxfEntity1);
      if (cadBlockEntity.CadEndBlockNameEntity == null)
        continue;
      CadWritableObject dxfEntity2 = handlesFactory.__n1cacb438eae5660344c351ae(new ReadContext(), (CadBlockNameEntity) cadBlockEntity.CadEndBlockNameEntity, this.options);
      dxfEntity2.asuk(Convert.ToInt64(cadBlockEntity.CadEndBlockNameEntity.ObjectHandle, 16));
      dxfFile.aiiu(dxfEntity2);
    }
  }

  /// <summary>
  /// Checks nine tables in a fixed order and adds a header only when that table's group codes
  /// report IsInit. Each header gets a fresh ReadContext and its handle parsed from hex.
  /// </summary>
  private void AddSymbolTables(CadObjectCollection dxfFile, ConversionContext handlesFactory)
  {
    if (this.eldeTix.BlocksTables.CadSymbolTableGroupCodes.IsInit)
    {
      CadBlockTableObject blockTableObject = new CadBlockTableObject()
      {
        ObjectHandle = this.eldeTix.BlocksTables.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__n2e5100aa598ccf3dc7377574(new ReadContext(), blockTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(blockTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.Layers.CadSymbolTableGroupCodes.IsInit)
    {
      // Unlike the other headers, the layer table also copies its hard and soft owner from the
      // source group codes.
      CadLayerTable cadLayerTable = new CadLayerTable()
      {
        ObjectHandle = this.eldeTix.Layers.CadSymbolTableGroupCodes.ObjectHandle,
        HardOwner = this.eldeTix.Layers.CadSymbolTableGroupCodes.HardOwner,
        SoftOwner = this.eldeTix.Layers.CadSymbolTableGroupCodes.SoftOwner
      };
      CadWritableObject exportObject = handlesFactory.__n3119eedc77866947057824d3(new ReadContext(), cadLayerTable, this.options);
      exportObject.asuk(Convert.ToInt64(cadLayerTable.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.Styles.CadSymbolTableGroupCodes.IsInit)
    {
      CadStyleTableObject styleTableObject = new CadStyleTableObject()
      {
        ObjectHandle = this.eldeTix.Styles.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__n1d4c62661b83084f1d5343b0(new ReadContext(), styleTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(styleTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.LineTypes.CadSymbolTableGroupCodes.IsInit)
    {
      CadLineTypeTableObject lineTypeTableObject = new CadLineTypeTableObject()
      {
        ObjectHandle = this.eldeTix.LineTypes.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__ncdf802411c0bd1d1e368689e(new ReadContext(), lineTypeTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(lineTypeTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.Views.CadSymbolTableGroupCodes.IsInit)
    {
      CadViewTableObject cadViewTableObject = new CadViewTableObject()
      {
        ObjectHandle = this.eldeTix.Views.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__n8db262db2d59e8fa18381da1(new ReadContext(), cadViewTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(cadViewTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.UCSs.CadSymbolTableGroupCodes.IsInit)
    {
      CadUcsTableObject ucsTableObject = new CadUcsTableObject()
      {
        ObjectHandle = this.eldeTix.UCSs.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__n0b0e86cdb58f95bf50881806(new ReadContext(), ucsTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(ucsTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.ViewPorts.CadSymbolTableGroupCodes.IsInit)
    {
      CadVportTableObject cadVportTableObject = new CadVportTableObject()
      {
        ObjectHandle = this.eldeTix.ViewPorts.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__nd3b6e5c202932bb64d444a41(new ReadContext(), cadVportTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(cadVportTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    if (this.eldeTix.AppIdTables.CadSymbolTableGroupCodes.IsInit)
    {
      CadAppIdTableObject appIdTableObject = new CadAppIdTableObject()
      {
        ObjectHandle = this.eldeTix.AppIdTables.CadSymbolTableGroupCodes.ObjectHandle
      };
      CadWritableObject exportObject = handlesFactory.__naa3ec781203146fea3e09f9d(new ReadContext(), appIdTableObject, this.options);
      exportObject.asuk(Convert.ToInt64(appIdTableObject.ObjectHandle, 16));
      dxfFile.aiiu(exportObject);
    }
    // The dimension-style table is handled last with an early return, so any table added after it
    // would be skipped whenever this one is not initialised.
    if (!this.eldeTix.DimensionStyles.CadSymbolTableGroupCodes.IsInit)
      return;
    CadDimensionStyleTable dimensionStyleTable = new CadDimensionStyleTable()
    {
      ObjectHandle = this.eldeTix.DimensionStyles.CadSymbolTableGroupCodes.ObjectHandle
    };
    CadWritableObject exportObject1 = handlesFactory.__nf35ee5baabbfd4ef1a6eb58d(new ReadContext(), dimensionStyleTable, this.options);
    exportObject1.asuk(Convert.ToInt64(dimensionStyleTable.ObjectHandle, 16));
    dxfFile.aiiu(exportObject1);
  }

  /// <summary>
  /// Each object receives the full collection. A throw skips only that object's linking.
  /// </summary>
  protected virtual void LinkObjects(CadObjectCollection dxfFile)
  {
    foreach (CadWritableObject skipEntity in dxfFile)
    {
      try
      {
        skipEntity.__nbff3fb1e37815f59f2e93d70(dxfFile);
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// Write runs before the object is added to the owner, so an object whose Write throws is never
  /// added.
  /// </summary>
  protected virtual void WriteObjects(CadObjectCollection dxfFile)
  {
    foreach (CadWritableObject dxfEntity in dxfFile)
    {
      try
      {
        dxfEntity.Write();
        this.owner.cawb(dxfEntity);
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// A single call on the whole collection with no catch, so an exception here ends Build before
  /// post-processing.
  /// </summary>
  protected virtual void CommitDocument(CadObjectCollection dxfFile)
  {
    dxfFile.aiiy();
  }

  /// <summary>
  /// Runs once per object after commit. Failures are ignored per object.
  /// </summary>
  protected virtual void PostProcess(CadObjectCollection dxfFile)
  {
    foreach (CadWritableObject dxfEntity in dxfFile)
    {
      try
      {
        dxfEntity.__nc201f6b914e4fe5a23b60b03();
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// Built from the stored options, so null options fail here, at the start of collecting.
  /// </summary>
  protected virtual ConversionContext CreateContext()
  {
    return ConversionContext.aklp(this.options.afqu());
  }

  /// <summary>
  /// Yields top-level objects, then, in a second pass, the children of block containers, then app
  /// IDs, entities, block records, viewports, layers, styles, dimension styles, UCSs and line
  /// types.
  /// </summary>
  private IEnumerable<CadBaseOwned> EnumerateOwnedObjects()
  {
    foreach (CadBaseObject objectsToExportInDwg in this.eldeTix.Objects)
    {
      yield return objectsToExportInDwg;
    }
    foreach (CadBaseObject cadBaseObject in this.eldeTix.Objects)
    {
      if (cadBaseObject is CadBlockContainer && cadBaseObject.ChildObjects.Count > 0)
      {
        foreach (CadBase current in cadBaseObject.ChildObjects)
        {
          // The cast throws for a child that is not a CadBaseObject. It surfaces in the caller's
          // foreach, outside its try, and ends Build.
          yield return (CadBaseObject) current;
        }
      }
    }
    foreach (DictionaryEntry appIdTable in this.eldeTix.AppIdTables)
    {
      // The 'as' cast yields null for a value of another type. The caller's call on it then throws
      // inside its try, and the item is skipped.
      yield return appIdTable.Value as CadAppIdTableObject;
    }
    foreach (CadBaseEntity objectsToExportInDwg in this.eldeTix.Entities)
    {
      yield return objectsToExportInDwg;
    }
    foreach (CadBlockTableObject cadBlockTableObject in this.eldeTix.BlocksTables)
    {
      yield return cadBlockTableObject;
    }
    foreach (CadVportTableObject cadVportTableObject in this.eldeTix.ViewPorts)
    {
      yield return cadVportTableObject;
    }
    foreach (CadLayerTable objectsToExportInDwg in this.eldeTix.Layers)
    {
      yield return objectsToExportInDwg;
    }
    foreach (CadStyleTableObject objectsToExportInDwg in this.eldeTix.Styles)
    {
      yield return objectsToExportInDwg;
    }
    foreach (DictionaryEntry dimensionStyle in this.eldeTix.DimensionStyles)
    {
      yield return dimensionStyle.Value as CadDimensionStyleTable;
    }
    foreach (CadUcsTableObject cadUcsTableObject in this.eldeTix.UCSs)
    {
      yield return cadUcsTableObject;
    }
    foreach (DictionaryEntry lineType in this.eldeTix.LineTypes)
    {
      yield return lineType.Value as CadLineTypeTableObject;
    }
  }

  /// <summary>
  /// Hands the stored options to the given target.
  /// </summary>
  protected virtual void ApplyOptions(OptionsTarget dictionary)
  {
    dictionary.clzp(this.options);
  }

  /// <summary>
  /// Returns its argument unchanged unless a derived class overrides it.
  /// </summary>
  protected virtual CadWritableObject SelectEntry(CadWritableObject group) => group;
}
