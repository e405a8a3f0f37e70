/*
 * Holds a sun-study CAD object as a set of typed attribute holders plus two lists, all created
 * once in the constructor and then read or replaced through get/set pairs. Every holder comes from
 * CadAttributeFactory.aseg, keyed by its own attribute code, with this object passed as the owning
 * document and the same string-table entry for each call. A visitor reaches this type through
 * AcceptPrimary, which dispatches to VisitEntity14.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System.Collections.Generic;

[Label]
internal sealed partial class CadSunStudy : CadEntity8
{
  /// <summary>
  /// Starts as an empty list in the constructor, so GetEntries does not return null unless
  /// SetEntries is handed null.
  /// </summary>
  private List<CadEntityDefaults> entries;

  public CadSunStudy()
  {
    // The object type name is assigned before any attribute holder is built, so it is already set
    // when the factory receives this object as owner.
    this.SetObjectType(CadConsts.CadObjectTypeName.SUNSTUDY);
    // Each holder is built from an attribute code and cast to the concrete holder type its getter
    // returns (int, string, short, bool or double). If the factory yields another type for a code,
    // the cast throws InvalidCastException here, so a code and its cast must change together.
    this.version = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad090, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.primaryText = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad001, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.name = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad002, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.flags = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad070, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.secondaryText = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad003, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.isEnabled = (CadBoolEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad290, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.tertiaryText = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad004, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.isVisible = (CadBoolEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad291, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.count = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad091, (CadDocumentBase) this, StringTable.GetString(1522673659));
    // The two lists are created directly rather than through the factory, so they carry no
    // attribute code; both start empty.
    this.entries = new List<CadEntityDefaults>();
    this.isLocked = (CadBoolEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad292, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.weight = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad093, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.height = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad094, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.depth = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad095, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.mode = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad073, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.items = new List<CadBoolEntry>();
    this.handle = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad340, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.ownerHandle = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad341, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.reactorHandle = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad342, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.kind = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad074, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.style = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad075, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.layer = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad076, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.priority = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad077, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.scale = (CadDoubleProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad040, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.isPlotted = (CadBoolEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad293, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.isDefault = (CadBoolEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad294, (CadDocumentBase) this, StringTable.GetString(1522673659));
    this.owner = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad343, (CadDocumentBase) this, StringTable.GetString(1522673659));
  }

  /// <summary>
  /// Returns the live list, not a copy, so items a caller adds or removes change this object's
  /// state directly.
  /// </summary>
  public List<CadEntityDefaults> GetEntries() => this.entries;

  /// <summary>
  /// Replaces the list reference, so a list obtained earlier from GetEntries is no longer the one
  /// this object holds.
  /// </summary>
  public void SetEntries(List<CadEntityDefaults> value) => this.entries = value;

  /// <summary>
  /// Each getter returns the holder object itself and each setter swaps the reference, so edits
  /// made through a returned holder show up here until a setter installs a different one.
  /// </summary>
  public CadStringEntry GetPrimaryText() => this.primaryText;

  public void SetPrimaryText(CadStringEntry value) => this.primaryText = value;

  public CadStringEntry GetName() => this.name;

  public void SetName(CadStringEntry value) => this.name = value;

  public CadShortEntry GetFlags() => this.flags;

  public void SetFlags(CadShortEntry value) => this.flags = value;

  public CadStringEntry GetSecondaryText() => this.secondaryText;

  public void SetSecondaryText(CadStringEntry value) => this.secondaryText = value;

  public CadBoolEntry GetIsEnabled() => this.isEnabled;

  public void SetIsEnabled(CadBoolEntry value) => this.isEnabled = value;

  public CadStringEntry GetTertiaryText() => this.tertiaryText;

  public void SetTertiaryText(CadStringEntry value) => this.tertiaryText = value;

  public CadBoolEntry GetIsVisible() => this.isVisible;

  public void SetIsVisible(CadBoolEntry value) => this.isVisible = value;

  public CadInt32EntityProperty GetCount() => this.count;

  public void SetCount(CadInt32EntityProperty value) => this.count = value;

  public CadBoolEntry GetIsLocked() => this.isLocked;

  public void SetIsLocked(CadBoolEntry value) => this.isLocked = value;

  public CadInt32EntityProperty GetWeight() => this.weight;

  public void SetWeight(CadInt32EntityProperty value) => this.weight = value;

  public CadInt32EntityProperty GetHeight() => this.height;

  public void SetHeight(CadInt32EntityProperty value) => this.height = value;

  public CadInt32EntityProperty GetDepth() => this.depth;

  public void SetDepth(CadInt32EntityProperty value) => this.depth = value;

  public CadShortEntry GetMode() => this.mode;

  public void SetMode(CadShortEntry value) => this.mode = value;

  /// <summary>
  /// Same live-list behaviour as GetEntries: callers mutate the held list in place.
  /// </summary>
  public List<CadBoolEntry> GetItems() => this.items;

  public void SetItems(List<CadBoolEntry> value) => this.items = value;

  public CadStringEntry GetHandle() => this.handle;

  public void SetHandle(CadStringEntry value) => this.handle = value;

  public CadStringEntry GetOwnerHandle() => this.ownerHandle;

  public void SetOwnerHandle(CadStringEntry value) => this.ownerHandle = value;

  public CadStringEntry GetReactorHandle() => this.reactorHandle;

  public void SetReactorHandle(CadStringEntry value) => this.reactorHandle = value;

  public CadShortEntry GetKind() => this.kind;

  public void SetKind(CadShortEntry value) => this.kind = value;

  public CadShortEntry GetStyle() => this.style;

  public void SetStyle(CadShortEntry value) => this.style = value;

  public CadShortEntry GetLayer() => this.layer;

  public void SetLayer(CadShortEntry value) => this.layer = value;

  public CadShortEntry GetPriority() => this.priority;

  public void SetPriority(CadShortEntry value) => this.priority = value;

  public CadDoubleProperty GetScale() => this.scale;

  public void SetScale(CadDoubleProperty value) => this.scale = value;

  public CadBoolEntry GetIsPlotted() => this.isPlotted;

  public void SetIsPlotted(CadBoolEntry value) => this.isPlotted = value;

  public CadBoolEntry GetIsDefault() => this.isDefault;

  public void SetIsDefault(CadBoolEntry value) => this.isDefault = value;

  public CadStringEntry GetOwner() => this.owner;

  public void SetOwner(CadStringEntry value) => this.owner = value;

  public CadInt32EntityProperty GetVersion() => this.version;

  public void SetVersion(CadInt32EntityProperty value) => this.version = value;

  /// <summary>
  /// Double dispatch: the visitor learns the concrete type from the overload it is called on, so
  /// changing VisitEntity14 here routes this object to a different visitor method.
  /// </summary>
  internal override void AcceptPrimary(CadEntityVisitor visitor) => visitor.VisitEntity14(this);
}
