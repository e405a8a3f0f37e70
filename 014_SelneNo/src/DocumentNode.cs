/*
 * Builds a node with children whose constructor sets the SUNSTUDY object type and creates 25
 * columns, one per CAD group code, through ColumnFactory, storing each result in a typed slot
 * field. The children and extraNodes lists are plain new lists that are not registered with the
 * factory. Get/set pairs expose every slot and both lists. __nd0648ff5de115ffec6462e08 hands the
 * node to a RecordVisitor through VisitRecord29.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class DocumentNode : EntityWithChildren
{
  private List<TextPairHolder> children;

  public DocumentNode()
  {
    // The object type is set before any column is created, so it is already in place when
    // CreateAndRegisterColumn first receives this node.
    this.SetStyleRef(ObjectType.SUNSTUDY);
    // Each column call passes its group code, this node as a DxfObject and the same decoded
    // string. The cast on each result must match the type the factory returns for that code, or it
    // throws InvalidCastException. The calls run in the order written, which is not sorted by
    // group code: 090 comes first, then 001 and 002, then 070, 003 and 290.
    this.ownerSlot = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.headerSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.footerSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.styleSlot = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.bodySlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.leftSlot = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.rightSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad004, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.topSlot = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.bottomSlot = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject) this, StringDecoder.DecodeString(312964699));
    // The children list is created between the 091 and 292 columns but is a plain empty list, not
    // a registered column.
    this.children = new List<TextPairHolder>();
    this.marginSlot = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.paddingSlot = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.borderSlot = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.shadowSlot = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.fontSlot = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, (DxfObject) this, StringDecoder.DecodeString(312964699));
    // Like children, extraNodes starts as an empty list of BoolProperty that is not registered
    // with the factory.
    this.extraNodes = new List<BoolProperty>();
    // Codes 340 to 343 fill StringProperty slots, 073 to 077 fill ShortProperty slots, and 040
    // gives the only DoubleProperty slot.
    this.captionSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.titleSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad341, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.subtitleSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad342, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.highlightSlot = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad074, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.accentSlot = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.hintSlot = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.noteSlot = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad077, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.anchorSlot = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.refSlot = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.altRefSlot = (BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, (DxfObject) this, StringDecoder.DecodeString(312964699));
    this.tailSlot = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad343, (DxfObject) this, StringDecoder.DecodeString(312964699));
  }

  /// <summary>
  /// Returns the list itself rather than a copy, so adding or removing items through it changes
  /// this node.
  /// </summary>
  public List<TextPairHolder> GetChildren() => this.children;

  /// <summary>
  /// Only replaces the reference; passing null makes GetChildren return null afterwards.
  /// </summary>
  public void SetChildren(List<TextPairHolder> value) => this.children = value;

  public StringProperty GetHeaderSlot() => this.headerSlot;

  /// <summary>
  /// Slot setters only assign the field and make no ColumnFactory call, so a replacement column is
  /// used exactly as the caller built it.
  /// </summary>
  public void SetHeaderSlot(StringProperty value) => this.headerSlot = value;

  public StringProperty GetFooterSlot() => this.footerSlot;

  public void SetFooterSlot(StringProperty value) => this.footerSlot = value;

  public ShortProperty GetStyleSlot() => this.styleSlot;

  public void SetStyleSlot(ShortProperty value) => this.styleSlot = value;

  public StringProperty GetBodySlot() => this.bodySlot;

  public void SetBodySlot(StringProperty value) => this.bodySlot = value;

  public BoolProperty GetLeftSlot() => this.leftSlot;

  public void SetLeftSlot(BoolProperty value) => this.leftSlot = value;

  public StringProperty GetRightSlot() => this.rightSlot;

  public void SetRightSlot(StringProperty value) => this.rightSlot = value;

  public BoolProperty GetTopSlot() => this.topSlot;

  public void SetTopSlot(BoolProperty value) => this.topSlot = value;

  public IntProperty GetBottomSlot() => this.bottomSlot;

  public void SetBottomSlot(IntProperty value) => this.bottomSlot = value;

  public BoolProperty GetMarginSlot() => this.marginSlot;

  public void SetMarginSlot(BoolProperty value) => this.marginSlot = value;

  public IntProperty GetPaddingSlot() => this.paddingSlot;

  public void SetPaddingSlot(IntProperty value) => this.paddingSlot = value;

  public IntProperty GetBorderSlot() => this.borderSlot;

  public void SetBorderSlot(IntProperty value) => this.borderSlot = value;

  public IntProperty GetShadowSlot() => this.shadowSlot;

  public void SetShadowSlot(IntProperty value) => this.shadowSlot = value;

  public ShortProperty GetFontSlot() => this.fontSlot;

  public void SetFontSlot(ShortProperty value) => this.fontSlot = value;

  /// <summary>
  /// Like GetChildren, returns the list itself, so changes made through it change this node.
  /// </summary>
  public List<BoolProperty> GetExtraNodes() => this.extraNodes;

  public void SetExtraNodes(List<BoolProperty> value) => this.extraNodes = value;

  public StringProperty GetCaptionSlot() => this.captionSlot;

  public void SetCaptionSlot(StringProperty value) => this.captionSlot = value;

  public StringProperty GetTitleSlot() => this.titleSlot;

  public void SetTitleSlot(StringProperty value) => this.titleSlot = value;

  public StringProperty GetSubtitleSlot() => this.subtitleSlot;

  public void SetSubtitleSlot(StringProperty value) => this.subtitleSlot = value;

  public ShortProperty GetHighlightSlot() => this.highlightSlot;

  public void SetHighlightSlot(ShortProperty value) => this.highlightSlot = value;

  public ShortProperty GetAccentSlot() => this.accentSlot;

  public void SetAccentSlot(ShortProperty value) => this.accentSlot = value;

  public ShortProperty GetHintSlot() => this.hintSlot;

  public void SetHintSlot(ShortProperty value) => this.hintSlot = value;

  public ShortProperty GetNoteSlot() => this.noteSlot;

  public void SetNoteSlot(ShortProperty value) => this.noteSlot = value;

  public DoubleProperty GetAnchorSlot() => this.anchorSlot;

  public void SetAnchorSlot(DoubleProperty value) => this.anchorSlot = value;

  public BoolProperty GetRefSlot() => this.refSlot;

  public void SetRefSlot(BoolProperty value) => this.refSlot = value;

  public BoolProperty GetAltRefSlot() => this.altRefSlot;

  public void SetAltRefSlot(BoolProperty value) => this.altRefSlot = value;

  public StringProperty GetTailSlot() => this.tailSlot;

  public void SetTailSlot(StringProperty value) => this.tailSlot = value;

  /// <summary>
  /// The owner slot holds the Cad090 column, the first one the constructor creates.
  /// </summary>
  public IntProperty GetOwnerSlot() => this.ownerSlot;

  public void SetOwnerSlot(IntProperty value) => this.ownerSlot = value;

  /// <summary>
  /// Double dispatch: the visitor's VisitRecord29 overload receives this node, so handling for this
  /// node type goes there.
  /// </summary>
  internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor) => visitor.VisitRecord29(this);
}
