/*
 * Holds one CAD object's values as twenty typed columns, eighteen properties plus two
 * three-component vectors, each bound to a group code, and writes them back out in a fixed
 * sequence. The constructor creates every property through ColumnFactory.CreateAndRegisterColumn
 * with this object as owner and registers both vectors through SaveTo, so the columns exist before
 * any accessor runs. The scalar accessors read and write Value on those property objects, while
 * WriteContent emits the base fields, then each column by group code, then extended data.
 */
using SelneNo;

[Tag]
internal sealed class CmxAttributeSet : StyledElement
{
  private IntProperty identifier;
  private StringProperty name;
  private ShortProperty opacity;
  private BoolProperty isVisible;
  /// <summary>
  /// Unlike the other properties, this one and intValueHolder are exposed as property objects
  /// rather than plain values, and WriteContent writes them through WriteOptional instead of
  /// WriteProperty.
  /// </summary>
  private ShortProperty shortValueHolder;
  private IntProperty intValueHolder;
  private BoolProperty isLocked;
  private DoubleProperty rotation;
  /// <summary>
  /// Position and size map their X, Y and Z to Cad010/Cad020/Cad030 and Cad011/Cad021/Cad031;
  /// WriteContent writes each component under those same codes, so changing a code in one place
  /// means changing it in the other.
  /// </summary>
  private Vector3D position;
  private Vector3D size;
  private ShortProperty priority;
  private BoolProperty isHidden;
  private DoubleProperty scaleX;
  private DoubleProperty scaleY;
  private DoubleProperty skewX;
  private DoubleProperty skewY;
  private BoolProperty isEnabled;
  private ShortProperty level;
  private IntProperty colorIndex;
  private ShortProperty mode;

  /// <summary>
  /// Every column is registered with the same decoded string as its third argument, and the
  /// assignment order here matches the order in which WriteContent emits the columns.
  /// </summary>
  public CmxAttributeSet()
  {
    this.identifier = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.name = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.opacity = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.isVisible = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.shortValueHolder = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad063, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.intValueHolder = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad421, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.isLocked = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.rotation = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
    // SaveTo receives this object, binding the vector's components to it alongside the registered
    // columns.
    this.position.SaveTo(StringDecoder.DecodeString(312963221), this);
    this.size = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
    this.size.SaveTo(StringDecoder.DecodeString(312963221), this);
    this.priority = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.isHidden = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.scaleX = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.scaleY = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.skewX = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.skewY = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.isEnabled = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.level = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.colorIndex = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject) this, StringDecoder.DecodeString(312963221));
    this.mode = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject) this, StringDecoder.DecodeString(312963221));
    // The mode column starts out holding DxfEntityType.LIGHT; this call relies on mode having been
    // created just above.
    this.SetMode(DxfEntityType.LIGHT);
  }

  /// <summary>
  /// Returns the property object itself, so callers can change it in place; the setter replaces the
  /// object that WriteContent later hands to WriteOptional.
  /// </summary>
  public ShortProperty GetShortValueHolder() => this.shortValueHolder;

  public void SetShortValueHolder(ShortProperty value) => this.shortValueHolder = value;

  public IntProperty GetIntValueHolder() => this.intValueHolder;

  public void SetIntValueHolder(IntProperty value) => this.intValueHolder = value;

  /// <summary>
  /// The scalar setters change the value held by a column rather than replacing the column, so the
  /// registration made in the constructor stays in place.
  /// </summary>
  public int GetIdentifier() => this.identifier.Value;

  public void SetIdentifier(int value) => this.identifier.Value = value;

  public string GetName() => this.name.Value;

  public void SetName(string value) => this.name.Value = value;

  public short GetOpacity() => this.opacity.Value;

  public void SetOpacity(short value) => this.opacity.Value = value;

  public bool GetIsVisible() => this.isVisible.Value;

  public void SetIsVisible(bool value) => this.isVisible.Value = value;

  public bool GetIsLocked() => this.isLocked.Value;

  public void SetIsLocked(bool value) => this.isLocked.Value = value;

  public double GetRotation() => this.rotation.Value;

  public void SetRotation(double value) => this.rotation.Value = value;

  /// <summary>
  /// The vector accessors hand out and replace the vector itself; WriteContent reads X, Y and Z
  /// from whichever vector is current at write time.
  /// </summary>
  public Vector3D GetPositionVector() => this.position;

  public void SetPositionVector(Vector3D value) => this.position = value;

  public Vector3D GetSizeVector() => this.size;

  public void SetSizeVector(Vector3D value) => this.size = value;

  public short GetPriority() => this.priority.Value;

  public void SetPriority(short value) => this.priority.Value = value;

  public bool GetIsHidden() => this.isHidden.Value;

  public void SetIsHidden(bool value) => this.isHidden.Value = value;

  public double GetScaleX() => this.scaleX.Value;

  public void SetScaleX(double value) => this.scaleX.Value = value;

  public double GetScaleY() => this.scaleY.Value;

  public void SetScaleY(double value) => this.scaleY.Value = value;

  public double GetSkewX() => this.skewX.Value;

  public void SetSkewX(double value) => this.skewX.Value = value;

  public double GetSkewY() => this.skewY.Value;

  public void SetSkewY(double value) => this.skewY.Value = value;

  public bool GetIsEnabled() => this.isEnabled.Value;

  public void SetIsEnabled(bool value) => this.isEnabled.Value = value;

  public short GetLevel() => this.level.Value;

  public void SetLevel(short value) => this.level.Value = value;

  public int GetColorIndex() => this.colorIndex.Value;

  public void SetColorIndex(int value) => this.colorIndex.Value = value;

  public short GetMode() => this.mode.Value;

  public void SetMode(short value) => this.mode.Value = value;

  /// <summary>
  /// Writes the base fields first through SaveFields with an empty prefix, then one field named by
  /// a decoded string with version NONE, then every column in constructor order, and extended data
  /// last; this sequence is the output layout, so reordering lines changes the written record.
  /// </summary>
  internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
  {
    this.SaveFields(writer, stream, string.Empty, false);
    writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963221), AutoCadVersion.NONE, 3, 1);
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad090, this.GetIdentifier(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad001, this.GetName(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad070, this.GetOpacity(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad290, this.GetIsVisible(), StringDecoder.DecodeString(312963221));
    // The two holders go to WriteOptional as bare property objects, with no group code or handle
    // table, unlike the neighbouring WriteProperty calls.
    writer.WriteOptional(stream, this.GetShortValueHolder());
    writer.WriteOptional(stream, this.GetIntValueHolder());
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad291, this.GetIsLocked(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad040, this.GetRotation(), StringDecoder.DecodeString(312963221));
    // Vectors are written one component at a time, matching the codes used when they were
    // constructed.
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad010, this.GetPositionVector().X, StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad020, this.GetPositionVector().Y, StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad030, this.GetPositionVector().Z, StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad011, this.GetSizeVector().X, StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad021, this.GetSizeVector().Y, StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad031, this.GetSizeVector().Z, StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad072, this.GetPriority(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad292, this.GetIsHidden(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad041, this.GetScaleX(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad042, this.GetScaleY(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad050, this.GetSkewX(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad051, this.GetSkewY(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad293, this.GetIsEnabled(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad073, this.GetLevel(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad091, this.GetColorIndex(), StringDecoder.DecodeString(312963221));
    writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad280, this.GetMode(), StringDecoder.DecodeString(312963221));
    // Extended data follows every group-coded property.
    writer.WriteXdata(stream, this.XdataContainer);
  }
}
