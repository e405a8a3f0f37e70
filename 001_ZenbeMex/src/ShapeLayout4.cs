/*
 * Holds the anchors, flags, margins, scale and wrap mode of a shape, taken either from the
 * defaults or from a record stream. Read consumes a fixed sequence of thirteen values and keeps
 * seven of them. Clone copies those seven into a new instance, and the flag tests each read a
 * single bit of flags.
 */
#nullable disable
internal sealed class ShapeLayout4
{
  private qpn horizontalAnchor;
  private qpn verticalAnchor;
  private ugy flags;
  /// <summary>
  /// These defaults apply only when the layout is created directly rather than read: margins of one
  /// sixth (0.16666667), scale 1.03 and wrap mode arys.
  /// </summary>
  private float leftMargin = 0.16666667f;
  private float topMargin = 0.16666667f;
  private float scale = 1.03f;
  private WrapType2 wrapMode = WrapType2.arys;

  public ShapeLayout4()
  {
  }

  /// <summary>
  /// The reads must keep this exact order and count because the stream is positional. Reads whose
  /// results are not assigned skip values the layout does not keep, and removing one would shift
  /// every later field.
  /// </summary>
  public static ShapeLayout4 Read(IRecordStream reader)
  {
    ShapeLayout4 layout = new ShapeLayout4();
    reader.ReadInt32();
    layout.flags = (ugy) reader.ReadUInt32();
    reader.ReadInt32();
    layout.horizontalAnchor = (qpn) reader.ReadInt32();
    layout.verticalAnchor = (qpn) reader.ReadInt32();
    reader.ReadInt32();
    reader.ReadInt32();
    reader.ReadSingle();
    reader.ReadInt32();
    layout.leftMargin = reader.ReadSingle();
    layout.topMargin = reader.ReadSingle();
    layout.scale = reader.ReadSingle();
    layout.wrapMode = (WrapType2) reader.ReadInt32();
    return layout;
  }

  public ShapeLayout4 Clone()
  {
    return new ShapeLayout4()
    {
      flags = this.GetFlags(),
      horizontalAnchor = this.GetHorizontalAnchor(),
      verticalAnchor = this.GetVerticalAnchor(),
      leftMargin = this.GetLeftMargin(),
      topMargin = this.GetTopMargin(),
      scale = this.GetScale(),
      wrapMode = this.GetWrapMode()
    };
  }

  public qpn GetHorizontalAnchor() => this.horizontalAnchor;

  public void SetHorizontalAnchor(qpn value) => this.horizontalAnchor = value;

  public qpn GetVerticalAnchor() => this.verticalAnchor;

  public void SetVerticalAnchor(qpn value) => this.verticalAnchor = value;

  public float GetLeftMargin() => this.leftMargin;

  public void SetLeftMargin(float value) => this.leftMargin = value;

  public float GetTopMargin() => this.topMargin;

  public void SetTopMargin(float value) => this.topMargin = value;

  public float GetScale() => this.scale;

  public void SetScale(float value) => this.scale = value;

  public WrapType2 GetWrapMode() => this.wrapMode;

  public void SetWrapMode(WrapType2 value) => this.wrapMode = value;

  public ugy GetFlags() => this.flags;

  public void SetFlags(ugy value) => this.flags = value;

  /// <summary>
  /// Each test masks one bit of flags. For flags 0x1801, IsFlagOneSet, IsFlag2048Set and
  /// IsFlag4096Set return true and the others return false.
  /// </summary>
  public bool IsFlagOneSet() => (this.flags & (ugy) 1L) != (ugy) 0L;

  public bool IsFlagTwoSet() => (this.flags & (ugy) 2L) != (ugy) 0L;

  public bool IsFlag2048Set() => (this.flags & (ugy) 2048L) /*0x0800*/ != (ugy) 0L;

  public bool IsFlag4096Set() => (this.flags & (ugy) 4096L /*0x1000*/) != (ugy) 0L;

  public bool IsFlag8192Set() => (this.flags & (ugy) 8192L /*0x2000*/) != (ugy) 0L;

  public bool IsFlag16384Set() => (this.flags & (ugy) 16384L /*0x4000*/) != (ugy) 0L;
}
