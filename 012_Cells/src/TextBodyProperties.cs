/*
 * Holds text-body layout settings for a StyledText owner, and most setters call the owner's
 * NotifyChanged. Boolean options live in FlagValues, while FlagMask records which bits were set
 * explicitly, so GetFlagState returns a per-option default until a setter runs. Enumerated options
 * are packed into the private layout integer: bits 0-2 hold horizontal alignment, 3-5 vertical
 * alignment, 6-9 text direction, 10-11 vertical overflow and 12-13 horizontal overflow. Their
 * setters clear their bit range, OR in the new code and mark a FlagMask bit. When the owner's
 * parent is CellData, SetAllowOverflow and SetAutoFit also push their value through a
 * ConfigBridge.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal sealed class TextBodyProperties
{
  internal string Label;
  [Tracked]
  internal StyledText Owner;
  internal int Rotation;
  internal int TextScale = 100000;
  internal int Flags;
  internal Scene3D Text3D;
  internal ShapeElement Warp;
  private int columnCount;
  /// <summary>
  /// Default insets, in the units the Emu accessors read and write; left and right start at twice
  /// the top and bottom value.
  /// </summary>
  private int topInset = 45720;
  private int bottomInset = 45720;
  private int leftInset = 91440;
  private int rightInset = 91440;
  private int layout;
  internal int Priority;
  /// <summary>
  /// The boolean option bits (1, 2, 128, 256, 512, 1024, 4096, 16384) and the marker bits for
  /// packed settings (4, 8, 16, 32, 64, 2048, 8192) don't overlap, and markers are only ever set in
  /// FlagMask.
  /// </summary>
  internal int FlagValues;
  internal int FlagMask;

  internal TextBodyProperties(StyledText a)
  {
    this.Owner = a;
    this.Priority = 1;
    // Records bit 2 as explicitly true, so a new instance reports GetShrinkOnOverflow as true even
    // though that getter's default is false.
    this.SetFlag(2, true);
  }

  internal Workbook3 GetHost()
  {
    return this.Owner.Workbook;
  }

  internal bool GetWrapping()
  {
    return this.GetFlagState(4096, false);
  }

  internal void SetWrapping(bool a)
  {
    this.SetFlag(4096, a);
    this.Owner.NotifyChanged();
  }

  internal bool GetUpright()
  {
    return this.GetFlagState(16384, false);
  }

  internal void SetUpright(bool a)
  {
    this.SetFlag(16384, a);
    this.Owner.NotifyChanged();
  }

  public bool GetLockText()
  {
    return this.GetFlagState(1, true);
  }

  public void SetLockText(bool a)
  {
    this.Owner.NotifyChanged();
    this.SetFlag(1, a);
  }

  public bool GetAllowOverflow()
  {
    return !this.GetForceOverflow();
  }

  public void SetAllowOverflow(bool a)
  {
    // Allow is stored inverted as the force-overflow flag, and the un-inverted value is what goes
    // to ConfigBridge.
    this.SetForceOverflow(!a);
    CellData cellData = this.Owner.Parent as CellData;
    if (cellData != null)
      new ConfigBridge(cellData).WriteFlagTwo(a);
  }

  internal bool GetForceOverflow()
  {
    return this.GetFlagState(512, false);
  }

  internal void SetForceOverflow(bool a)
  {
    this.SetFlag(512, a);
    this.Owner.NotifyChanged();
  }

  public AnchorMode GetVerticalOverflow()
  {
    // Until SetVerticalOverflow marks bit 64, the layout bits are ignored and Overflow is
    // returned; code 3 also reads as Overflow.
    if (!this.HasFlagSet(64))
      return AnchorMode.Overflow;
    switch (this.layout & 3072)
    {
      case 0:
        return AnchorMode.Overflow;
      case 1024:
        return AnchorMode.Clip;
      case 2048:
        return AnchorMode.Ellipsis;
      default:
        return AnchorMode.Overflow;
    }
  }

  public void SetVerticalOverflow(AnchorMode a)
  {
    // -3073 is the complement of 3072, so this clears bits 10-11, and Overflow leaves them at code
    // 0.
    this.layout &= -3073;
    switch (a)
    {
      case AnchorMode.Clip:
        this.layout |= 1024;
        break;
      case AnchorMode.Ellipsis:
        this.layout |= 2048;
        break;
      case AnchorMode.Overflow:
        break;
    }
    this.MarkFlagSet(64);
    this.Owner.NotifyChanged();
  }

  public AnchorMode GetHorizontalOverflow()
  {
    if (!this.HasFlagSet(32))
      return AnchorMode.Overflow;
    switch (this.layout & 12288)
    {
      case 4096:
        return AnchorMode.Clip;
      case 8192:
        return AnchorMode.Ellipsis;
      default:
        return AnchorMode.Overflow;
    }
  }

  public void SetHorizontalOverflow(AnchorMode a)
  {
    // -12289 is the complement of 12288 and clears bits 12-13; any value other than Clip or
    // Ellipsis leaves code 0, which reads as Overflow once bit 32 is marked.
    this.layout &= -12289;
    switch (a)
    {
      case AnchorMode.Clip:
        this.layout |= 4096;
        break;
      case AnchorMode.Ellipsis:
        this.layout |= 8192;
        break;
    }
    this.MarkFlagSet(32);
    this.Owner.NotifyChanged();
  }

  internal void CopyFrom(TextBodyProperties a, CopyContext b)
  {
    // A non-null label ends the copy with only the label taken. Otherwise flags, layout, columns,
    // insets, rotation, scale and Flags are copied, and Warp and Text3D are copied into new
    // objects only when the source has them, so this instance keeps its own when the source's are
    // null. Owner and Priority are never copied.
    this.Label = a.Label;
    if (this.Label != null)
      return;
    this.FlagValues = a.FlagValues;
    this.layout = a.layout;
    this.FlagMask = a.FlagMask;
    this.columnCount = a.columnCount;
    if (a.Warp != null)
    {
      this.Warp = new ShapeElement(this);
      this.Warp.CopyFrom(a.Warp, b);
    }
    if (a.Text3D != null)
    {
      this.Text3D = new Scene3D();
      this.Text3D.CopyFrom(a.Text3D);
    }
    this.bottomInset = a.bottomInset;
    this.leftInset = a.leftInset;
    this.rightInset = a.rightInset;
    this.Rotation = a.Rotation;
    this.topInset = a.topInset;
    this.TextScale = a.TextScale;
    this.Flags = a.Flags;
  }

  public double GetRotation()
  {
    // Converts the stored integer angle to degrees and rounds to three decimals, so the value read
    // back can differ slightly from what SetRotation was given.
    return Math.Round(UnitConverter3.ToDegrees(this.Rotation), 3);
  }

  public void SetRotation(double a)
  {
    this.Rotation = UnitConverter3.FromDegrees(a);
    this.Owner.NotifyChanged();
  }

  public Direction3 GetTextKind()
  {
    // The four bits 6-9 hold codes 0-6, and codes 7 to 15 fall back to Horizontal; for example
    // layout 320 gives (320 & 960) >> 6 = 5, MongolianVertical.
    switch ((this.layout & 960) >> 6)
    {
      case 0:
        return Direction3.Horizontal;
      case 1:
        return Direction3.Vertical;
      case 2:
        return Direction3.Vertical270;
      case 3:
        return Direction3.WordArtVertical;
      case 4:
        return Direction3.EastAsianVertical;
      case 5:
        return Direction3.MongolianVertical;
      case 6:
        return Direction3.WordArtVerticalRtl;
      default:
        return Direction3.Horizontal;
    }
  }

  public void SetTextKind(Direction3 a)
  {
    int num = 0;
    switch (a)
    {
      case Direction3.Horizontal:
        num = 0;
        break;
      case Direction3.Vertical:
        num = 1;
        break;
      case Direction3.Vertical270:
        num = 2;
        break;
      case Direction3.WordArtVertical:
        num = 3;
        break;
      case Direction3.EastAsianVertical:
        num = 4;
        break;
      case Direction3.MongolianVertical:
        num = 5;
        break;
      case Direction3.WordArtVerticalRtl:
        num = 6;
        break;
    }
    // -961 is the complement of 960; setting Vertical (code 1) adds 64 to the layout, and an
    // unlisted direction stores 0, Horizontal.
    this.layout &= -961;
    this.layout |= num << 6;
    this.MarkFlagSet(16);
    this.Owner.NotifyChanged();
  }

  public bool GetShrinkOnOverflow()
  {
    return this.GetFlagState(2, false);
  }

  public void SetShrinkOnOverflow(bool a)
  {
    this.SetFlag(2, a);
    this.Owner.NotifyChanged();
  }

  public bool GetAutoFit()
  {
    return this.GetResizeShape();
  }

  public void SetAutoFit(bool a)
  {
    this.SetResizeShape(a);
    CellData cellData = this.Owner.Parent as CellData;
    if (cellData != null)
      new ConfigBridge(cellData).WriteFlagOne(a);
  }

  internal bool GetResizeShape()
  {
    return this.GetFlagState(128, false);
  }

  internal void SetResizeShape(bool a)
  {
    this.SetFlag(128, a);
    this.Owner.NotifyChanged();
  }

  internal bool GetRotateWithShape()
  {
    return this.GetFlagState(256, false);
  }

  internal void SetRotateWithShape(bool a)
  {
    this.SetFlag(256, a);
    this.Owner.NotifyChanged();
  }

  public ShapeKind2 GetRotationAngle()
  {
    if (this.Text3D == null)
      return ShapeKind2.Default;
    else
      return this.GetOrCreateText3D().Kind;
  }

  public void SetRotationAngle(ShapeKind2 a)
  {
    Scene3D text3D = this.GetOrCreateText3D();
    text3D.Kind = a;
  }

  internal Scene3D GetOrCreateText3D()
  {
    if (this.Text3D == null)
    {
      this.Text3D = new Scene3D();
      this.Text3D.Kind = ShapeKind2.Default;
    }
    // Refreshes through RelationshipUpdater on every call while a Link is present, not only when
    // the scene is first created.
    if (this.Text3D.Link != null)
      RelationshipUpdater.Refresh(this.Text3D.Link, this.Text3D);
    return this.Text3D;
  }

  internal ShapeElement GetOrCreateWarp()
  {
    if (this.Warp == null)
      this.Warp = new ShapeElement(this);
    return this.Warp;
  }

  internal ShapeElement GetWarpForEdit()
  {
    if (this.Warp == null)
      this.Warp = new ShapeElement(this);
    ShapeElement warp = this.Warp;
    // Unlike GetOrCreateWarp, this refreshes the warp through ShapeRefresher when it has a Text or
    // Name.
    if (warp.Text != null || warp.Name != null)
      ShapeRefresher.Refresh(warp);
    return this.Warp;
  }

  internal int GetColumnCount()
  {
    return this.columnCount;
  }

  internal void SetColumnCount(int a)
  {
    this.MarkFlagSet(2048);
    this.columnCount = a;
    this.Owner.NotifyChanged();
  }

  internal int GetTopInsetEmu()
  {
    return this.topInset;
  }

  internal void SetTopInsetEmu(int a)
  {
    this.topInset = a;
    // Each raw inset setter also turns auto-fit text off, and the change notification comes from
    // SetAutoFitText.
    this.SetAutoFitText(false);
  }

  public double GetTopInset()
  {
    return UnitConverter3.EmuToPoints(this.GetTopInsetEmu());
  }

  public void SetTopInset(double a)
  {
    // The point-based accessors convert through UnitConverter3, so a value set in points is stored
    // as an integer and may not read back exactly.
    this.SetTopInsetEmu(UnitConverter3.PointsToEmu(a));
  }

  internal int GetBottomInsetEmu()
  {
    return this.bottomInset;
  }

  internal void SetBottomInsetEmu(int a)
  {
    this.bottomInset = a;
    this.SetAutoFitText(false);
  }

  public double GetBottomInset()
  {
    return UnitConverter3.EmuToPoints(this.GetBottomInsetEmu());
  }

  public void SetBottomInset(double a)
  {
    this.SetBottomInsetEmu(UnitConverter3.PointsToEmu(a));
  }

  internal int GetLeftInsetEmu()
  {
    return this.leftInset;
  }

  internal void SetLeftInsetEmu(int a)
  {
    this.leftInset = a;
    this.SetAutoFitText(false);
  }

  public double GetLeftInset()
  {
    return UnitConverter3.EmuToPoints(this.GetLeftInsetEmu());
  }

  public void SetLeftInset(double a)
  {
    this.SetLeftInsetEmu(UnitConverter3.PointsToEmu(a));
  }

  internal int GetRightInsetEmu()
  {
    return this.rightInset;
  }

  internal void SetRightInsetEmu(int a)
  {
    this.rightInset = a;
    this.SetAutoFitText(false);
  }

  public double GetRightInset()
  {
    return UnitConverter3.EmuToPoints(this.GetRightInsetEmu());
  }

  public void SetRightInset(double a)
  {
    this.SetRightInsetEmu(UnitConverter3.PointsToEmu(a));
  }

  public bool GetAutoFitText()
  {
    // Auto-fit text reads as true until it is explicitly set, and any inset change sets it to
    // false.
    return this.GetFlagState(1024, true);
  }

  public void SetAutoFitText(bool a)
  {
    this.SetFlag(1024, a);
    this.Owner.NotifyChanged();
  }

  internal Alignment8 GetHorizontalAlignment()
  {
    // Bits 0-2 hold the code; codes 5 to 7 read as Left.
    switch (this.layout & 7)
    {
      case 0:
        return Alignment8.Left;
      case 1:
        return Alignment8.Right;
      case 2:
        return Alignment8.Center;
      case 3:
        return Alignment8.Justify;
      case 4:
        return Alignment8.Distributed;
      default:
        return Alignment8.Left;
    }
  }

  internal void SetHorizontalAlignment(Alignment8 a)
  {
    byte num = 0;
    switch (a)
    {
      case Alignment8.Left:
        num = 0;
        break;
      case Alignment8.Right:
        num = 1;
        break;
      case Alignment8.Center:
        num = 2;
        break;
      case Alignment8.Justify:
        num = 3;
        break;
      case Alignment8.Distributed:
        num = 4;
        break;
    }
    this.MarkFlagSet(4);
    // -8 clears bits 0-2 before the new code is ORed in; an alignment outside the five listed
    // stores 0, Left.
    this.layout &= -8;
    this.layout |= num;
    this.Owner.NotifyChanged();
  }

  internal Alignment8 GetVerticalAlignment()
  {
    // Bits 3-5 use the same codes as horizontal alignment, with Top in place of Left; for example
    // Center is stored as 2 << 3 = 16.
    switch ((this.layout & 56) >> 3)
    {
      case 0:
        return Alignment8.Top;
      case 1:
        return Alignment8.Bottom;
      case 2:
        return Alignment8.Center;
      case 3:
        return Alignment8.Justify;
      case 4:
        return Alignment8.Distributed;
      default:
        return Alignment8.Top;
    }
  }

  internal void SetVerticalAlignment(Alignment8 a)
  {
    int num = 0;
    switch (a)
    {
      case Alignment8.Top:
        num = 0;
        break;
      case Alignment8.Bottom:
        num = 1;
        break;
      case Alignment8.Center:
        num = 2;
        break;
      case Alignment8.Justify:
        num = 3;
        break;
      case Alignment8.Distributed:
        num = 4;
        break;
    }
    this.MarkFlagSet(8);
    this.layout &= -57;
    this.layout |= num << 3;
    this.Owner.NotifyChanged();
  }

  /// <summary>
  /// Three vertical kinds fold into Stacked, so the mapping can't be reversed:
  /// SetVerticalText(Stacked) always writes MongolianVertical.
  /// </summary>
  internal FillStyle3 GetVerticalText()
  {
    switch (this.GetTextKind())
    {
      case Direction3.WordArtVertical:
      case Direction3.WordArtVerticalRtl:
      case Direction3.MongolianVertical:
        return FillStyle3.Stacked;
      case Direction3.EastAsianVertical:
        return FillStyle3.TopToBottom;
      case Direction3.Vertical:
      case Direction3.Vertical270:
        return FillStyle3.Rotated;
      default:
        return FillStyle3.Horizontal;
    }
  }

  internal void SetVerticalText(FillStyle3 a)
  {
    switch (a)
    {
      case FillStyle3.Stacked:
        this.SetTextKind(Direction3.MongolianVertical);
        break;
      case FillStyle3.TopToBottom:
        this.SetTextKind(Direction3.EastAsianVertical);
        break;
      case FillStyle3.Rotated:
        // An existing Vertical270 is kept so that setting Rotated doesn't discard the
        // right-to-left variant that GetReadingOrder reports.
        if (this.GetTextKind() == Direction3.Vertical270)
          break;
        this.SetTextKind(Direction3.Vertical);
        break;
      case FillStyle3.Horizontal:
        this.SetTextKind(Direction3.Horizontal);
        break;
    }
  }

  internal TextDirection2 GetReadingOrder()
  {
    if (this.GetTextKind() == Direction3.Vertical270)
      return TextDirection2.RightToLeft;
    else
      return TextDirection2.LeftToRight;
  }

  internal void SetReadingOrder(TextDirection2 a)
  {
    // Only RightToLeft changes anything; LeftToRight leaves the current text kind as it is, even
    // when that is Vertical270.
    if (a != TextDirection2.RightToLeft)
      return;
    this.SetTextKind(Direction3.Vertical270);
  }

  public int GetPriority()
  {
    return this.Priority;
  }

  public void SetPriority(int a)
  {
    this.Priority = a;
    this.MarkFlagSet(8192);
    this.Owner.NotifyChanged();
  }

  internal bool GetFlagState(int a, bool b)
  {
    // For example, with FlagMask 0 GetWrapping returns its default false; after SetWrapping(true)
    // both FlagMask and FlagValues contain 4096, and it returns true.
    if (this.HasFlagSet(a))
      return (this.FlagValues & a) != 0;
    else
      return b;
  }

  internal bool HasFlagSet(int a)
  {
    return (this.FlagMask & a) != 0;
  }

  internal void SetFlag(int a, bool b)
  {
    // The bit is always marked, so an explicit false is remembered and overrides a true default
    // such as GetLockText's.
    this.FlagMask |= a;
    if (b)
      this.FlagValues |= a;
    else
      this.FlagValues &= ~a;
  }

  internal void MarkFlagSet(int a)
  {
    this.FlagMask |= a;
  }

  public override bool Equals(object a)
  {
    TextBodyProperties other = a as TextBodyProperties;
    if (other == null)
      return false;
    // Text3D and Warp are compared by reference, while FlagValues, FlagMask, TextScale, Flags and
    // Priority play no part in equality.
    if (this.layout != other.layout || this.bottomInset != other.bottomInset || this.columnCount != other.columnCount || this.leftInset != other.leftInset || this.rightInset != other.rightInset || this.Rotation != other.Rotation || (object) this.Text3D != (object) other.Text3D || (object) this.Warp != (object) other.Warp || this.topInset != other.topInset || this.Label != other.Label)
      return false;
    else
      return true;
  }

  public override int GetHashCode()
  {
    // Combines only value fields that Equals also compares, so equal instances hash alike; the
    // arithmetic wraps on overflow in C#'s default unchecked context.
    int hash = this.layout;
    hash = hash * 31 + this.bottomInset;
    hash = hash * 31 + this.columnCount;
    hash = hash * 31 + this.leftInset;
    hash = hash * 31 + this.rightInset;
    hash = hash * 31 + this.Rotation;
    hash = hash * 31 + this.topInset;
    hash = hash * 31 + (this.Label == null ? 0 : this.Label.GetHashCode());
    return hash;
  }
}
