/*
 * Represents a layer whose pixel data lives in a DocumentStore (fmay), keyed by the identifier of
 * its primary layer block (fmaz). FindPrimaryLayer picks fmaz from the block array and records the
 * CadBlockNode index in fmba and the StyledEntity index in fmbb, with -1 meaning absent. Bounds,
 * transforms and data accessors delegate to fmaz and fmay. The Save methods put bytes or an opened
 * raster into the store and redraw pixels through WriteImage and DrawSource. ApplyEdit rewrites
 * block array slots and switches fmaz between block kinds while keeping the two indices
 * consistent.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

#nullable disable

[StringValue]
internal sealed partial class PsdImage : ImageSource
{
  /// <summary>
  /// The chained constructor runs first, so both indices are already -1 and the palette and data
  /// source are set before the blocks are handed to elsv and the inner layer is created.
  /// </summary>
  internal PsdImage(PsdHeader palette, IColorPalette colors, IdRegistry layerBlocks, ChunkDescriptor[] blocks)
    : this(palette, colors)
  {
    this.elsv(blocks);
    this.SetInnerImage(new TransformableLayer(this, layerBlocks));
  }

  /// <summary>
  /// -1 marks "no block found" for both indices. fmay is not set here; OnOwnerAttached or
  /// SetDataStore sets it, so store-backed calls need one of them to have run.
  /// </summary>
  private PsdImage(PsdHeader palette, IColorPalette colors)
  {
    this.fmba = -1;
    this.fmbb = -1;
    this.elup(palette);
    this.SetPalette(colors);
    this.SetDataSource(new PsdRasterizer(this, colors, palette));
  }

  public Rectangle GetBounds() => this.fmaz.__n18bb25ccec122b23cebc0db1();

  public void SetBounds(Rectangle value) => this.fmaz.SetBounds(value);

  /// <summary>
  /// Lookups in the store use the primary block's current identifier, so they follow any identifier
  /// change made by the Save methods.
  /// </summary>
  public ResourceBlock2 GetLayerInfo() => this.fmay.FindItem(this.fmaz.GetIdentifier());

  public void SetLayerInfo(ResourceBlock2 value) => this.fmay.StoreItem(value);

  public CompressionType2 GetCompressionType()
  {
    Guid syncID = this.fmaz.GetIdentifier();
    return this.fmay.GetItemStatus(syncID);
  }

  public byte[] GetImageData() => this.ReadImageData();

  public void SetImageData(byte[] value) => this.WriteImageData(value);

  public DocumentStore GetDataStore() => this.fmay;

  internal void SetDataStore(DocumentStore activeSynchronizer) => this.fmay = activeSynchronizer;

  /// <summary>
  /// Only a StyledEntity block carries the destination quadrilateral, as an array of doubles. Any
  /// other block kind makes both the getter and the setter throw NotSupportedException.
  /// </summary>
  internal Quadrilateral GetTransform()
  {
    switch (this.fmaz)
    {
      case StyledEntity entity:
        double[] numArray = entity.GetDoubleValues();
        return new Quadrilateral(numArray);
      default:
        throw new NotSupportedException(ResourceStrings2.GetString(-923780016));
    }
  }

  internal void SetTransform(Quadrilateral value)
  {
    if (!(this.fmaz is StyledEntity entity))
      throw new NotSupportedException(ResourceStrings2.GetString(-923780016));
    entity.SetDoubleValues(value.ToArray());
  }

  /// <summary>
  /// Unlike GetTransform, this reads offsets that every primary block kind provides.
  /// </summary>
  internal Quadrilateral GetSourceTransform()
  {
    double[] numArray = this.fmaz.GetOffsets();
    return new Quadrilateral(numArray);
  }

  internal void SetSourceTransform(Quadrilateral value) => this.fmaz.__n5321f843e8ff79facd5eab3a(value.ToArray());

  internal ImageOptionsBase3 GetSource() => this.fmaz;

  internal SelectionState2 GetCachedWrapper()
  {
    // The wrapper is created once and then reused. When elvc reports no StyledEntity, the method
    // returns null and tries again on the next call.
    if (this.fmbc == null && this.elvc<StyledEntity>(out StyledEntity entity))
      this.fmbc = new SelectionState2(entity);
    return this.fmbc;
  }

  public void SaveImageDataToFile(string fileName)
  {
    byte[] data = this.GetImageData();
    using (FileStreamContainer streamContainer = FileStreamContainer.CreateFileStream(fileName, false))
      streamContainer.Write(data);
  }

  public CadRasterImage2 CreateStore(EntityAppearance monitor)
  {
    Guid syncID = this.fmaz.GetIdentifier();
    return this.fmay.OpenImage(syncID, monitor);
  }

  public void Save7(CadRasterImage2 source) => this.Save6(source, (ResolutionSetting) null);

  /// <summary>
  /// Only Raw layers are accepted. The source is serialized into memory and stored under the
  /// current identifier. It is then drawn with clearGuid false, so resolution and size are
  /// recomputed.
  /// </summary>
  public void Save6(CadRasterImage2 source, ResolutionSetting resolutionSetting)
  {
    if (this.GetCompressionType() != CompressionType2.Raw)
      throw new PsdImageException(ResourceStrings2.GetString(-923779587));
    using (MemoryStream memoryStream = new MemoryStream())
    {
      source.Save((Stream) memoryStream);
      this.WriteImageData(memoryStream.ToArray());
    }
    this.WriteImage(source, resolutionSetting, false);
  }

  public void Save8(string fileName, ResolutionSetting resolutionSetting)
  {
    // The new identifier must be set on the block before the image is opened and redrawn, because
    // those steps look data up by identifier. ApplyEdit(false) then converts the block arrangement
    // to the linked form.
    Guid guid = this.GetDataStore().AddFile(this.fmaz, fileName);
    this.fmaz.SetIdentifier(guid);
    using (CadRasterImage2 source = this.GetDataStore().OpenImage(guid, (EntityAppearance) null))
    {
      this.WriteImage(source, resolutionSetting, false);
      this.ApplyEdit(false);
    }
  }

  public void Save9(string fileName) => this.Save8(fileName, (ResolutionSetting) null);

  public void EnsureCompressed()
  {
    // Zip, ZipWithPrediction and Raw are rejected. Any other type, such as Rle, has its bytes
    // re-stored under a fresh identifier, followed by ApplyEdit(true).
    switch (this.GetCompressionType())
    {
      case CompressionType2.Zip:
        throw new PsdImageException(ResourceStrings2.GetString(-923779762));
      case CompressionType2.ZipWithPrediction:
        throw new NotSupportedException(ResourceStrings2.GetString(-923779822));
      case CompressionType2.Raw:
        throw new NotSupportedException(ResourceStrings2.GetString(-923779409));
      default:
        byte[] data = this.ReadImageData();
        Guid guid = this.GetDataStore().ReplaceData(this.fmaz.GetIdentifier(), data);
        this.fmaz.SetIdentifier(guid);
        this.ApplyEdit(true);
        break;
    }
  }

  public void SaveAsRaw(string fileName)
  {
    // Rle, Zip and ZipWithPrediction are rejected. For the rest, the bytes are first written to
    // fileName and that file is then registered in the store, so the registered file already holds
    // the data.
    switch (this.GetCompressionType())
    {
      case CompressionType2.Rle:
      case CompressionType2.Zip:
        throw new NotSupportedException(ResourceStrings2.GetString(-923779500));
      case CompressionType2.ZipWithPrediction:
        throw new NotSupportedException(ResourceStrings2.GetString(-923779437));
      default:
        this.SaveImageDataToFile(fileName);
        Guid guid = this.GetDataStore().AddFile(this.fmaz, fileName);
        this.fmaz.SetIdentifier(guid);
        this.ApplyEdit(false);
        break;
    }
  }

  public void SaveIfSupported(string fileName)
  {
    // Saving is allowed only when the store entry for this layer is a PsdDocumentInfo.
    if (!(this.GetDataStore().FindItem(this.fmaz.GetIdentifier()) is PsdDocumentInfo))
      throw new PsdImageException(ResourceStrings2.GetString(-923779584));
    this.Save9(fileName);
  }

  public void SaveQuietly()
  {
    // Any exception from opening or drawing is discarded. clearGuid is true, so DrawSource skips
    // the resolution and size recalculation.
    try
    {
      using (CadRasterImage2 source = this.CreateStore((EntityAppearance) null))
        this.WriteImage(source, (ResolutionSetting) null, true);
    }
    catch (Exception ex)
    {
    }
  }

  public PsdImage Duplicate() => this.GetDataStore().ClonePage(this);

  public PsdImage CreateCopy()
  {
    // The cast throws InvalidCastException if the owner is another type. A null owner fails on the
    // next line.
    PsdImage2 owner = (PsdImage2) this.GetOwner();
    IdRegistry layerBlocks = owner.GetLayerCollection().dynl();
    PsdHeader palette = this.eluo().Clone();
    IndexedPalette empty = IndexedPalette.CreateFrom(this.GetPalette());
    ChunkDescriptor[] blocks = PsdLayerLoader.CloneRecords(this.elsu());
    PsdImage copy = new PsdImage(palette, (IColorPalette) empty, layerBlocks, blocks);
    copy.elun(this.elum());
    copy.ItemType(this.__ndeab3e5ce9ddae224664f6d2());
    copy.eltu(this.eltt());
    copy.eltw(this.eltv());
    copy.elty(this.eltx());
    copy.elua(this.eltz());
    copy.eltr(PsdChannelInfo.CloneAll(this.eltq()));
    copy.elue(PlotItemBase.FindRoot(this.elud()));
    copy.elug(SegmentTable.Clone(this.eluf()));
    // Both names of the copy get the same resource suffix. Caching is then disabled before the
    // copy is inserted right after this layer.
    copy.elsx($"{this.elsw()}{ResourceStrings2.GetString(-923779116)}");
    copy.elta($"{this.elsz()}{ResourceStrings2.GetString(-923779116)}");
    copy.SetCacheEnabled(false);
    owner.InsertLayerAfter(this, copy);
    return copy;
  }

  public override void AdjustBrightness(float sourceSize, bool updateBounds, Color backgroundColor)
  {
    // Work goes to the inner image when one exists. Otherwise the internal implementation runs
    // with its flag false.
    if (this.GetInnerImage() != null)
      this.GetInnerImage().Fill(sourceSize, updateBounds, backgroundColor);
    else
      this.DrawStrokeInternal(sourceSize, updateBounds, backgroundColor, false);
  }

  public override void FillRect(Rectangle size)
  {
    if (this.GetInnerImage() != null)
      this.GetInnerImage().Crop(size);
    else
      this.CropInternal(size, false);
  }

  /// <summary>
  /// Blocks that are not ImageOptionsBase3 are skipped. Other ImageOptionsBase3 blocks that are not
  /// StyledEntity are cast to CadBlockNode, and the cast throws if they are another type. A later
  /// block of the same kind overwrites an earlier one until both kinds are found. For [other,
  /// label, entity], the label index is 1, the entity index is 2 and the entity is returned.
  /// </summary>
  internal static ImageOptionsBase3 FindPrimaryLayer(ChunkDescriptor[] blocks, out int labelBlockIndex, out int realBitsBlockIndex)
  {
    labelBlockIndex = -1;
    realBitsBlockIndex = -1;
    CadBlockNode labelBlock = null;
    StyledEntity realBitsBlock = null;
    for (int index = 0; index < blocks.Length; ++index)
    {
      if (!(blocks[index] is ImageOptionsBase3 layerBlock))
        continue;
      if (layerBlock is StyledEntity entity)
      {
        realBitsBlock = entity;
        realBitsBlockIndex = index;
      }
      else
      {
        labelBlock = (CadBlockNode) layerBlock;
        labelBlockIndex = index;
      }
      if (labelBlock != null && realBitsBlock != null)
        break;
    }
    // Validation throws when neither block exists, or when both exist and the entity is a
    // MarkerRecord2. The StyledEntity is preferred as the result.
    PsdImage.ValidateLayerBlocks(realBitsBlock, labelBlock);
    return (ImageOptionsBase3) realBitsBlock ?? labelBlock;
  }

  internal void WriteImage(CadRasterImage2 source, ResolutionSetting resolutionSetting, bool clearGuid)
  {
    ColorKind layout = this.fmaz.GetLayout();
    // A source that is not a RasterCanvas only updates the layout and is never drawn. Fixed
    // layouts are left unchanged; SizedElementBase sources get TrackerTransparency and others get
    // OptionalTransparency.
    if (!(source is RasterCanvas canvas))
    {
      if (layout != ColorKind.Fixed)
        this.fmaz.SetLayout(source is SizedElementBase ? ColorKind.TrackerTransparency : ColorKind.OptionalTransparency);
      return;
    }
    // Drawing raster pixels replaces either transparency layout with GraphicsFormat.
    if (layout == ColorKind.OptionalTransparency || layout == ColorKind.TrackerTransparency)
      this.fmaz.SetLayout(ColorKind.GraphicsFormat);
    this.DrawSource(canvas, resolutionSetting, clearGuid);
  }

  internal override void OnOwnerAttached()
  {
    base.OnOwnerAttached();
    // The store resolves to null unless the owner is a PsdImage2.
    this.fmay = this.FindDataStore();
  }

  internal override void InitializeSource()
  {
    base.InitializeSource();
    // The block array is rescanned after base initialization, which resets fmaz, fmba and fmbb
    // together.
    this.UpdateLayerBlock();
  }

  internal void SetLayerId(Guid value) => this.fmaz.SetIdentifier(value);

  internal void ApplyEdit(bool storageState)
  {
    bool flag1 = this.fmaz is MarkerRecord2;
    bool flag2 = this.fmaz is CadBlockNode;
    // Consistency rules: a CadBlockNode primary needs a label index and no entity index, and a
    // MarkerRecord2 primary needs an entity index and no label index. Breaking either rule throws.
    if (flag2 && (this.fmbb >= 0 || this.fmba < 0) || flag1 && (this.fmbb < 0 || this.fmba >= 0))
      throw new PsdImageException(ResourceStrings2.GetString(-923779112));
    // For a MarkerRecord2, a non-storage edit does nothing.
    if (flag1 && !storageState)
      return;
    DocumentWrapper2 wrapper = new DocumentWrapper2(this.fmaz);
    if (flag2)
      this.ApplyPlacedEdit(storageState, wrapper);
    else if (flag1)
    {
      FormatCodeProvider provider = wrapper.CreateDrr();
      CadBlockNode node = wrapper.CreateTyx();
      // The new provider takes the entity slot and becomes the primary block, while the new node
      // is passed to elvt.
      this.elsu()[this.fmbb] = (ChunkDescriptor) provider;
      this.elvt(node);
      this.fmaz = (ImageOptionsBase3) provider;
    }
    else
      this.ApplyLinkedEdit(storageState, wrapper);
  }

  private static void ValidateLayerBlocks(StyledEntity realBitsBlock, CadBlockNode labelBlock)
  {
    switch (realBitsBlock)
    {
      case null:
        if (labelBlock == null)
          throw new PsdImageException(ResourceStrings2.GetString(-923779199));
        break;
      default:
        if (labelBlock != null && (object) realBitsBlock is MarkerRecord2)
          throw new PsdImageException(ResourceStrings2.GetString(-923779202));
        break;
    }
  }

  private static ResolutionSetting CreateResolutionSetting(RasterCanvas source)
  {
    // The canvas DPI is used by default. GIF sources, and PNGs whose bigp or bigz value is below
    // the smallest positive single-precision number (effectively zero), fall back to 72 on that
    // axis.
    ResolutionSetting resolution = new ResolutionSetting();
    resolution.HorizontalResolution = source.GetHorizontalResolution();
    resolution.VerticalResolution = source.GetVerticalResolution();
    bool flag = source.__n2c018b80fd3d4adcca372099() == ImageFormat5.Gif;
    PngImage png = source as PngImage;
    if (flag || png != null && Math.Abs(png.GetPngInfo().bigp()) < 1.401298464324817E-45)
      resolution.HorizontalResolution = 72.0;
    if (flag || png != null && Math.Abs(png.GetPngInfo().bigz()) < 1.401298464324817E-45)
      resolution.VerticalResolution = 72.0;
    return resolution;
  }

  private void DrawSource(RasterCanvas source, ResolutionSetting resolutionSetting, bool clearGuid)
  {
    if (!clearGuid)
    {
      // With clearGuid false, a missing resolution is derived from the source, and the layer is
      // rescaled before pixels are copied.
      if (resolutionSetting == null)
        resolutionSetting = PsdImage.CreateResolutionSetting(source);
      PointD scale = this.GetResolutionScale(resolutionSetting);
      this.ApplySize(source.GetSize(), scale);
    }
    int[] sourceBuffer = source.ReadPixels(source.__n18bb25ccec122b23cebc0db1());
    // Subtracting the layer location makes the transform relative to the layer, so pixels land in
    // layer-local coordinates. The destination buffer holds GetDpiX() * GetDpiY() ints.
    Quadrilateral offset = this.GetTransform() - (PointF) this.elum().Location;
    int[] destinationBuffer = new int[this.GetDpiX() * this.GetDpiY()];
    new PixelBuffer2(sourceBuffer, source.GetSize(), offset).CopyPixels(destinationBuffer, this.GetSize());
    this.Layout(this.__n18bb25ccec122b23cebc0db1(), destinationBuffer);
  }

  private void ApplySize(Size newSize, PointD newResolution)
  {
    // The ratios compare the old bounds with the new size. For example, bounds 200 wide, new width
    // 100 and resolution scale 1.5 give an x scale of 1.5 * 2 = 3.
    double widthRatio = (double) this.GetBounds().Width / (double) newSize.Width;
    double heightRatio = (double) this.GetBounds().Height / (double) newSize.Height;
    PointD scale = newResolution * new PointD(widthRatio, heightRatio);
    // The center is taken once, before either quadrilateral changes, so both are scaled about the
    // same point.
    PointD center = this.GetTransform().ComputeIntersection();
    RotateFlipTransform transform = new RotateFlipTransform(center.GetX(), center.GetY());
    transform.SetCurrentPoints(this.GetSourceTransform());
    transform.Transform(scale.GetX(), scale.GetY(), ImageTransform.None);
    this.SetSourceTransform(transform.GetPendingPoints());
    transform.SetCurrentPoints(this.GetTransform());
    transform.Transform(scale.GetX(), scale.GetY(), ImageTransform.None);
    this.SetTransform(transform.GetPendingPoints());
    double minX = this.GetTransform().GetMinX();
    double minY = this.GetTransform().GetMinY();
    int width = (int) Math.Round(this.GetTransform().Width());
    int height = (int) Math.Round(this.GetTransform().Height());
    // The layer rectangle is rebuilt from the scaled transform's rounded extents, while the bounds
    // reset to the new size at the origin.
    this.elun(new Rectangle((int) Math.Round(minX), (int) Math.Round(minY), width, height));
    this.SetBounds(new Rectangle(0, 0, newSize.Width, newSize.Height));
    if (this.fmaz is StyledEntity entity)
    {
      entity.SetWidth(newSize.Width);
      entity.SetHeight(newSize.Height);
    }
  }

  private PointD GetResolutionScale(ResolutionSetting resolutionSetting)
  {
    // A block that is not a StyledEntity is never rescaled. Units other than Density throw
    // NotSupportedException.
    if (!(this.fmaz is StyledEntity entity))
      return new PointD(1.0, 1.0);
    if (entity.GetPointUnit() != MeasureUnit.Density)
      throw new NotSupportedException($"{entity.GetPointUnit().ToString()}{ResourceStrings2.GetString(-923690997)}");
    double f = entity.GetPointScale();
    // The scale is the target resolution divided by the block's point scale, rounded to six
    // decimals. For example, 144 / 72 gives 2.
    return new PointD(Math.Round((double) resolutionSetting.HorizontalResolution / f, 6), Math.Round((double) resolutionSetting.VerticalResolution / f, 6));
  }

  private void ApplyLinkedEdit(bool storageState, DocumentWrapper2 layerBlockData)
  {
    if (storageState)
    {
      // A storage edit needs both indices and a FormatCodeProvider primary. It replaces the label
      // slot with a new node.
      if (this.fmbb < 0 || this.fmba < 0 || !(this.fmaz is FormatCodeProvider))
        throw new PsdImageException(ResourceStrings2.GetString(-923779112));
      this.elsu()[this.fmba] = layerBlockData.CreateTyx();
    }
    else
    {
      // A non-storage edit puts a new marker in the entity slot, passes the old label block to
      // elvu and clears the label index. This leaves the state that ApplyEdit expects of a
      // MarkerRecord2 primary.
      MarkerRecord2 marker = layerBlockData.CreateLwt();
      this.elsu()[this.fmbb] = marker;
      this.elvu(this.elsu()[this.fmba]);
      this.fmaz = marker;
      this.fmba = -1;
    }
  }

  private void ApplyPlacedEdit(bool storageState, DocumentWrapper2 layerBlockData)
  {
    if (storageState)
    {
      // The storage case creates a provider for elvt and leaves the primary block unchanged.
      FormatCodeProvider provider = layerBlockData.CreateDrr();
      this.elvt(provider);
    }
    else
    {
      // The marker replaces the label block in its slot. That slot then becomes the entity index
      // and the label index is cleared, matching ApplyEdit's marker rule.
      MarkerRecord2 marker = layerBlockData.CreateLwt();
      this.elsu()[this.fmba] = marker;
      this.fmaz = marker;
      this.fmbb = this.fmba;
      this.fmba = -1;
    }
  }

  private byte[] ReadImageData()
  {
    Guid syncID = this.fmaz.GetIdentifier();
    return this.fmay.ReadData(syncID);
  }

  private void WriteImageData(byte[] value)
  {
    // Null data is rejected before any store call. Reads and writes both go through the primary
    // block's current identifier.
    if (value == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923779266), ResourceStrings2.GetString(-923779325));
    Guid syncID = this.fmaz.GetIdentifier();
    this.fmay.WriteData(syncID, value);
  }

  private DocumentStore FindDataStore() => !(this.GetOwner() is PsdImage2 owner) ? (DocumentStore) null : owner.GetRenderCache();

  private void UpdateLayerBlock() => this.fmaz = PsdImage.FindPrimaryLayer(this.elsu(), out this.fmba, out this.fmbb);
}
