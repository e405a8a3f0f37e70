/*
 * Mirrors a resource block with five children as editable fields and two lists. The children are a
 * name record, a dual-string caption layer, a scale record, a color group and a numeric group.
 * FromBlock reads the children into a new instance by their header labels and keeps the source
 * block. ApplyValues writes the edited values back into that same block. BuildBlock and
 * ReplaceChildren instead build a fresh five-child layout from the current values.
 * CreateDefaultBlock and CreateSampleBlock build the same layout from arguments or from fixed
 * sample values.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class HatchBlock
{
  /// <summary>
  /// ApplyValues writes into this block. The constructor sets it to a default block, and FromBlock
  /// replaces it with the loaded one.
  /// </summary>
  private PsdResourceBlock _styleCadTableEntry;
  private List<FillStyle> _linetypeStyles = new List<FillStyle>();
  private List<MeasurementModel> _segments = new List<MeasurementModel>();
  /// <summary>
  /// _size is reached through GetValue and SetValue, and _fontName through GetLabel and SetLabel.
  /// </summary>
  private string _name;
  private double _size;
  private string _fontName;

  /// <summary>
  /// The label is set first because the default block built next reads it back as its caption. That
  /// block has size 4096 and empty groups, while _name stays null.
  /// </summary>
  public HatchBlock()
  {
    this.SetLabel(ResourceStrings2.GetString(-923671199));
    this._styleCadTableEntry = (PsdResourceBlock) HatchBlock.CreateDefaultBlock(ResourceStrings2.GetString(-923791462), this.GetLabel(), 4096.0, new IPenSettings[0], new IScaleSettings[0]);
  }

  public List<FillStyle> GetColorEntries() => this._linetypeStyles;

  public void SetColorEntries(List<FillStyle> v) => this._linetypeStyles = v;

  public List<MeasurementModel> GetNumericEntries() => this._segments;

  public void SetNumericEntries(List<MeasurementModel> v) => this._segments = v;

  public string GetName() => this._name;

  public void SetName(string v) => this._name = v;

  internal double GetValue() => this._size;

  internal void SetValue(double v) => this._size = v;

  internal string GetLabel() => this._fontName;

  internal void SetLabel(string v) => this._fontName = v;

  /// <summary>
  /// Children are matched by their header label, and unknown labels are skipped. A label missing
  /// from the block leaves the constructor default for that field. A child whose type does not fit
  /// its label makes the cast throw.
  /// </summary>
  public static HatchBlock FromBlock(PsdResourceBlock block)
  {
    HatchBlock style = new HatchBlock();
    foreach (ContainerSegment child in block.GetChildren())
    {
      string label = child.GetHeader().GetString2();
      if (label == ResourceStrings2.GetString(-923670799))
      {
        NamedRecord named = (NamedRecord) child;
        style.SetName(named.GetLabel());
      }
      else if (label == ResourceStrings2.GetString(-923792712))
      {
        DualStringLayer layer = (DualStringLayer) child;
        style.SetLabel(layer.Caption.GetString2());
      }
      else if (label == ResourceStrings2.GetString(-923792755))
      {
        ScaleRecord scale = (ScaleRecord) child;
        style.SetValue(scale.GetScale());
      }
      else if (label == ResourceStrings2.GetString(-923792750))
      {
        EntityGroup3 group1 = (EntityGroup3) child;
        // The list is created anew when the group is present, so after loading a block that lacks
        // it the getter returns an empty list.
        style.SetColorEntries(new List<FillStyle>());
        foreach (ContainerSegment item in group1.GetChildren())
          style.GetColorEntries().Add(FillStyle.FromTree((PsdResourceBlock) item));
      }
      else if (label == ResourceStrings2.GetString(-923792793))
      {
        // Same rule as the color group: the list is replaced only when the group exists, and each
        // item is read with MeasurementModel.FromSerialized.
        EntityGroup3 group2 = (EntityGroup3) child;
        style.SetNumericEntries(new List<MeasurementModel>());
        foreach (ContainerSegment item in group2.GetChildren())
          style.GetNumericEntries().Add(MeasurementModel.FromSerialized((PsdResourceBlock) item));
      }
    }
    // Storing the loaded block means ApplyValues later edits the caller's block and its child
    // objects directly.
    style._styleCadTableEntry = block;
    return style;
  }

  /// <summary>
  /// Updates existing children matched by label and never adds or removes children. The caption
  /// gets a new CadName, while both groups are kept and only have their children rebuilt from the
  /// lists. It does nothing when no block is held.
  /// </summary>
  public void ApplyValues()
  {
    if (this._styleCadTableEntry == null)
      return;
    for (int index = 0; index < this._styleCadTableEntry.GetChildren().Length; ++index)
    {
      ContainerSegment child = this._styleCadTableEntry.GetChildren()[index];
      string label = child.GetHeader().GetString2();
      if (label == ResourceStrings2.GetString(-923670799))
        ((NamedRecord) child).SetLabel(this.GetName());
      else if (label == ResourceStrings2.GetString(-923792712))
        ((DualStringLayer) child).Caption = new CadName(this.GetLabel());
      else if (label == ResourceStrings2.GetString(-923792755))
        ((ScaleRecord) child).SetScale(this.GetValue());
      else if (label == ResourceStrings2.GetString(-923792750))
        this.FillColorGroup((EntityGroup3) child);
      else if (label == ResourceStrings2.GetString(-923792793))
        this.FillNumericGroup((EntityGroup3) child);
    }
  }

  /// <summary>
  /// The children are always in this order: name, caption layer, size, color group and numeric
  /// group. The caption layer uses the same resource text twice, with the font name third. Passing
  /// null groups makes the fill helpers create new ones.
  /// </summary>
  public static ContainerSegment CreateDefaultBlock(string name, string fontName, double size, IPenSettings[] colors, IScaleSettings[] numbers)
  {
    NamedRecord nameRecord = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670799)));
    nameRecord.SetLabel(name);
    ScaleRecord sizeRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923792755)));
    sizeRecord.SetScale(size);
    return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923671249)), new CadName(ResourceStrings2.GetString(-923792642)), ResourceStrings2.GetString(-923671485), new ContainerSegment[5]
    {
      nameRecord,
      new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792712)), new CadName(ResourceStrings2.GetString(-923792712)), new CadName(fontName)),
      sizeRecord,
      HatchBlock.FillColorGroup(colors, (EntityGroup3) null),
      HatchBlock.FillNumericGroup(numbers, (EntityGroup3) null)
    });
  }

  /// <summary>
  /// This throws if either entry list has been set to null through its setter.
  /// </summary>
  public ContainerSegment BuildBlock() => HatchBlock.CreateDefaultBlock(this.GetName(), this.GetLabel(), this.GetValue(), this.GetColorEntries().ToArray(), this.GetNumericEntries().ToArray());

  /// <summary>
  /// Unlike ApplyValues, this replaces the whole children array of the given block with newly built
  /// records, so any other children the block had are dropped.
  /// </summary>
  public void ReplaceChildren(PsdResourceBlock block)
  {
    NamedRecord nameRecord = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670799)));
    nameRecord.SetLabel(this.GetName());
    ScaleRecord sizeRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923792755)));
    sizeRecord.SetScale(this.GetValue());
    ContainerSegment[] children = new ContainerSegment[5]
    {
      nameRecord,
      new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792712)), new CadName(ResourceStrings2.GetString(-923792712)), new CadName(this.GetLabel())),
      sizeRecord,
      this.FillColorGroup((EntityGroup3) null),
      this.FillNumericGroup((EntityGroup3) null)
    };
    block.SetChildren(children);
  }

  /// <summary>
  /// Creates the group when none is given and then overwrites its entire child list. An empty array
  /// leaves a group with no children, and a null array throws in the foreach.
  /// </summary>
  private static EntityGroup3 FillNumericGroup(IScaleSettings[] numbers, EntityGroup3 group)
  {
    EntityGroup3 result = group ?? new EntityGroup3(new CadName(ResourceStrings2.GetString(-923792793)));
    List<ContainerSegment> children = new List<ContainerSegment>();
    foreach (IScaleSettings item in numbers)
      children.Add(MeasurementModel.CreateRecord(item.GetScale(), item.GetDpi(), item.GetQuality()));
    result.SetChildren(children.ToArray());
    return result;
  }

  private EntityGroup3 FillNumericGroup(EntityGroup3 group) => HatchBlock.FillNumericGroup(this.GetNumericEntries().ToArray(), group);

  /// <summary>
  /// Every pen setting becomes a fill tree of kind Solid, whatever the source was. The given
  /// group's existing children are replaced.
  /// </summary>
  private static EntityGroup3 FillColorGroup(IPenSettings[] colors, EntityGroup3 group)
  {
    EntityGroup3 result = group ?? new EntityGroup3(new CadName(ResourceStrings2.GetString(-923792750)));
    List<ContainerSegment> children = new List<ContainerSegment>();
    foreach (IPenSettings item in colors)
      children.Add(FillStyle.BuildTree(item.GetColor(), item.GetWidth(), item.GetDashStyle(), FillKind.Solid));
    result.SetChildren(children.ToArray());
    return result;
  }

  private EntityGroup3 FillColorGroup(EntityGroup3 group) => HatchBlock.FillColorGroup(this.GetColorEntries().ToArray(), group);

  /// <summary>
  /// A new GUID string gives each sample a distinct name, and the size is 0. The colors are black
  /// and white at widths 0 and 4096, dash style 50. The scales are 100 and 50 at dpi 0 and 4096,
  /// quality 50.
  /// </summary>
  internal static PsdResourceBlock CreateSampleBlock()
  {
    Guid guid = Guid.NewGuid();
    NamedRecord nameRecord = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670799)));
    nameRecord.SetLabel(guid.ToString());
    ScaleRecord sizeRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923792755)));
    sizeRecord.SetScale(0.0);
    EntityGroup3 colorGroup = new EntityGroup3(new CadName(ResourceStrings2.GetString(-923792750)));
    colorGroup.SetChildren(new ContainerSegment[]
    {
      FillStyle.BuildTree(ZenviNor.Color.Black, 0, 50, FillKind.Solid),
      FillStyle.BuildTree(ZenviNor.Color.White, 4096, 50, FillKind.Solid)
    });
    EntityGroup3 numericGroup = new EntityGroup3(new CadName(ResourceStrings2.GetString(-923792793)));
    numericGroup.SetChildren(new ContainerSegment[]
    {
      MeasurementModel.CreateRecord(100.0, 0, 50),
      MeasurementModel.CreateRecord(50.0, 4096, 50)
    });
    return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923671249)), new CadName(ResourceStrings2.GetString(-923792642)), ResourceStrings2.GetString(-923671485), new ContainerSegment[5]
    {
      nameRecord,
      new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792712)), new CadName(ResourceStrings2.GetString(-923792712)), new CadName(ResourceStrings2.GetString(-923671199))),
      sizeRecord,
      colorGroup,
      numericGroup
    });
  }

  /// <summary>
  /// Copies color, width and dash style of each setting into a new solid FillStyle. The list object
  /// itself is replaced, so a list obtained earlier from GetColorEntries is no longer the one in
  /// use.
  /// </summary>
  public void LoadColorEntries(IPenSettings[] v1)
  {
    List<FillStyle> fillStyleList = new List<FillStyle>(v1.Length);
    for (int index = 0; index < v1.Length; ++index)
    {
      List<FillStyle> list = fillStyleList;
      FillStyle fillStyle = new FillStyle();
      fillStyle.SetColor(v1[index].GetColor());
      fillStyle.SetWidth(v1[index].GetWidth());
      fillStyle.SetFillKind(FillKind.Solid);
      fillStyle.SetDashStyle(v1[index].GetDashStyle());
      list.Add(fillStyle);
    }
    this.SetColorEntries(fillStyleList);
  }

  /// <summary>
  /// Builds a fresh list with one MeasurementModel per setting, copying scale, dpi and quality, and
  /// replaces the stored list. A null array throws at v1.Length.
  /// </summary>
  public void LoadNumericEntries(IScaleSettings[] v1)
  {
    List<MeasurementModel> modelList = new List<MeasurementModel>(v1.Length);
    for (int index = 0; index < v1.Length; ++index)
    {
      List<MeasurementModel> list = modelList;
      MeasurementModel model = new MeasurementModel();
      model.SetScale(v1[index].GetScale());
      model.SetDpi(v1[index].GetDpi());
      model.SetQuality(v1[index].GetQuality());
      list.Add(model);
    }
    this.SetNumericEntries(modelList);
  }
}
