/*
 * Models a shape element that stores a set of string properties, reports itself as the Shape
 * content category and exposes itself through many interfaces to two kinds of visitor.
 * ApplyRotation reads the root element of the surface's inner stream, swaps its width, height and
 * bounds for quarter turns, and folds a rotate-and-flip matrix into the matrix text held in the
 * label. CanRegister and Traverse visit the object through each of its interfaces and then hand
 * the visitor to the item and entity collections created in the constructor.
 */
using System;
using System.Globalization;

internal class RotatableShape : NamedElement2, ILabelled, IMessage, ILineVisitor, ITagHolder, ITitled3, ITextValue2, ICaptioned, IConfigValue, INamedItem2, IPaddingNode, IIdentifiable
{
  private IItemList items;
  private IEntityList entities;
  private string label;
  private string message;
  private string bounds;
  private string tag;
  private string title;
  private string text3;
  private string caption;
  private string value;
  private string itemLabel;
  private string text;
  private string identifier;

  internal RotatableShape(IStreamStore store)
    : base(store)
  {
    this.items = (IItemList) new MtkCollection();
    this.entities = (IEntityList) new ItemCollection();
  }

  /// <summary>
  /// Counts as loaded when the base says so or when the label, which ApplyRotation treats as matrix
  /// text, is null or empty.
  /// </summary>
  public override bool GetIsLoaded() => base.GetIsLoaded() || string.IsNullOrEmpty(this.GetLabel4());

  public override ContentCategory GetTables() => ContentCategory.Shape;

  public string GetLabel4() => this.label;

  public void SetLabel4(string value) => this.label = value;

  public string GetMessage() => this.message;

  public void SetMessage(string value) => this.message = value;

  public string get_Bounds() => this.bounds;

  public void set_Bounds(string value) => this.bounds = value;

  public string GetTag() => this.tag;

  public void SetTag(string value) => this.tag = value;

  public string GetTitle3() => this.title;

  public void SetTitle4(string value) => this.title = value;

  public string GetText3() => this.text3;

  public void SetText3(string value) => this.text3 = value;

  public string GetCaption2() => this.caption;

  public void SetCaption2(string value) => this.caption = value;

  public string GetValue34() => this.value;

  public void SetValue10(string value) => this.value = value;

  public string GetLabel() => this.itemLabel;

  public void SetLabel(string value) => this.itemLabel = value;

  public string GetText() => this.text;

  public void SetText(string value) => this.text = value;

  public string GetIdentifier() => this.identifier;

  public void SetIdentifier(string value) => this.identifier = value;

  internal void ApplyRotation(ZenviNor.ImageOptions.ImageOptionsBase options, IDrawingSurface2 surface)
  {
    // Does nothing unless options, surface, a StreamAdapter transform, its inner stream and its
    // root element all exist and a rotation other than RotateNoneFlipNone is requested; enum
    // values not listed below also return before any change.
    if (options == null || surface == null || !(surface.GetTransform() is StreamAdapter) || ((StreamAdapter) surface.GetTransform()).GetInnerStream() == null || ((StreamAdapter) surface.GetTransform()).GetInnerStream().GetRootElement() == null || options.Rotation == ZenviNor.RotateFlipType.RotateNoneFlipNone)
      return;
    var root = ((StreamAdapter) surface.GetTransform()).GetInnerStream().GetRootElement();
    double width = root.GetWidth();
    double height = root.GetHeight();
    // Both matrices are built from half the root's size, positive and negative; e.g. a 200 by 100
    // root gives (100, 50) and (-100, -50). The product below places rotation and flip between
    // them.
    Matrix4 toCenter = Matrix4.Scaling(width / 2.0, height / 2.0, 0.0);
    Matrix4 fromCenter = Matrix4.Scaling(-width / 2.0, -height / 2.0, 0.0);
    // Cases without a flip keep this default-constructed matrix in the product.
    Matrix4 flip = new Matrix4();
    // Bounds are split on single spaces and reused only when exactly four parts result; otherwise
    // the bounds stay as they are.
    string[] boundsParts = (string[]) null;
    if (!string.IsNullOrEmpty(root.get_Bounds()))
      boundsParts = root.get_Bounds().Split(' ');
    Matrix4 rotation;
    switch (options.Rotation)
    {
      // Quarter turns (90 and 270 degrees, with or without flips) swap width and height, written
      // with the invariant culture so decimals keep a point, and reorder four bounds parts as 1,
      // 0, 3, 2; e.g. "0 0 200 100" passes 0, 0, 100, 200. Half turns and flip-only cases leave
      // size and bounds unchanged.
      case ZenviNor.RotateFlipType.Rotate90FlipNone:
        rotation = Matrix4.RotationZ(90.0);
        // Width takes the old height read before the switch, so the swap does not depend on the
        // order of these two calls.
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      case ZenviNor.RotateFlipType.Rotate180FlipNone:
        rotation = Matrix4.RotationZ(180.0);
        break;
      case ZenviNor.RotateFlipType.Rotate270FlipNone:
        rotation = Matrix4.RotationZ(270.0);
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      // Flip-only cases use a default-constructed Matrix4 as the rotation and set only the flip.
      case ZenviNor.RotateFlipType.RotateNoneFlipX:
        rotation = new Matrix4();
        // The FlipX, FlipY and FlipXY groups each use one fixed flip matrix string, repeated in
        // every case of the group.
        flip = new Matrix43("@1 0 0 -1 0 0");
        break;
      case ZenviNor.RotateFlipType.Rotate90FlipX:
        rotation = Matrix4.RotationZ(90.0);
        flip = new Matrix43("@1 0 0 -1 0 0");
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      case ZenviNor.RotateFlipType.Rotate180FlipX:
        rotation = Matrix4.RotationZ(180.0);
        flip = new Matrix43("@1 0 0 -1 0 0");
        break;
      case ZenviNor.RotateFlipType.Rotate270FlipX:
        rotation = Matrix4.RotationZ(270.0);
        flip = new Matrix43("@1 0 0 -1 0 0");
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      case ZenviNor.RotateFlipType.RotateNoneFlipY:
        rotation = new Matrix4();
        flip = new Matrix43("@-1 0 0 1 0 0");
        break;
      case ZenviNor.RotateFlipType.Rotate90FlipY:
        rotation = Matrix4.RotationZ(90.0);
        flip = new Matrix43("@-1 0 0 1 0 0");
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      case ZenviNor.RotateFlipType.Rotate180FlipY:
        rotation = Matrix4.RotationZ(180.0);
        flip = new Matrix43("@-1 0 0 1 0 0");
        break;
      case ZenviNor.RotateFlipType.Rotate270FlipY:
        rotation = Matrix4.RotationZ(270.0);
        flip = new Matrix43("@-1 0 0 1 0 0");
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      case ZenviNor.RotateFlipType.RotateNoneFlipXY:
        rotation = new Matrix4();
        flip = new Matrix43("@-1 0 0 -1 0 0");
        break;
      case ZenviNor.RotateFlipType.Rotate90FlipXY:
        rotation = Matrix4.RotationZ(90.0);
        flip = new Matrix43("@-1 0 0 -1 0 0");
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      case ZenviNor.RotateFlipType.Rotate180FlipXY:
        rotation = Matrix4.RotationZ(180.0);
        flip = new Matrix43("@-1 0 0 -1 0 0");
        break;
      case ZenviNor.RotateFlipType.Rotate270FlipXY:
        rotation = Matrix4.RotationZ(270.0);
        flip = new Matrix43("@-1 0 0 -1 0 0");
        root.SetWidth(height.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        root.SetHeight(width.ToString((IFormatProvider) CultureInfo.InvariantCulture));
        if (boundsParts != null && boundsParts.Length == 4)
          root.set_Bounds(string.Format(ResourceStrings2.GetString(-923304387), boundsParts[1], boundsParts[0], boundsParts[3], boundsParts[2]));
        break;
      default:
        return;
    }
    // An empty label starts from a default-constructed matrix; otherwise the existing label text
    // is parsed, so repeated calls build on earlier results.
    Matrix43 matrix = string.IsNullOrEmpty(this.GetLabel4()) ? new Matrix43() : new Matrix43(this.GetLabel4());
    // The product multiplies toCenter, rotation, flip and fromCenter in that order with the
    // existing matrix last, and its elements are rebuilt into a Matrix43.
    matrix = new Matrix43((toCenter * rotation * flip * fromCenter * (Matrix4) matrix).GetElements());
    // Each of the four columns is formatted, stripped of single and double quotes, and has its
    // commas turned into points before the joined text replaces the label, which the next call
    // parses again.
    this.SetLabel4(string.Format(ResourceStrings2.GetString(-923304387), matrix.FormatColumn(0).Replace("'", string.Empty).Replace("\"", string.Empty).Replace(',', '.'), matrix.FormatColumn(1).Replace("'", string.Empty).Replace("\"", string.Empty).Replace(',', '.'), matrix.FormatColumn(2).Replace("'", string.Empty).Replace("\"", string.Empty).Replace(',', '.'), matrix.FormatColumn(3).Replace("'", string.Empty).Replace("\"", string.Empty).Replace(',', '.')));
  }

  protected override bool CanRegister(IVisitor2 visitor)
  {
    // Every interface visit runs whatever the base result is; only the ILabelled visit is skipped
    // when the base returns false, and the result is true only if both the base and that visit
    // succeed.
    bool flag = base.CanRegister(visitor);
    visitor.Visit((IMessage) this);
    visitor.Visit((ILineVisitor) this);
    visitor.Visit((ITagHolder) this);
    visitor.Visit((ITitled3) this);
    visitor.Visit((ITextValue2) this);
    visitor.Visit((ICaptioned) this);
    visitor.Visit((IConfigValue) this);
    visitor.Visit((INamedItem2) this);
    visitor.Visit((IPaddingNode) this);
    visitor.Visit((IIdentifiable) this);
    bool flag2 = flag && visitor.Visit((ILabelled) this);
    // The item and entity collections always receive the visitor, and their results do not affect
    // the return value.
    this.items.AcceptVisitor(visitor);
    this.entities.Add7(visitor);
    return flag2;
  }

  protected override void Traverse(IEntityVisitor3 visitor)
  {
    // Base traversal runs first, then one typed visit per interface in a fixed order.
    base.Traverse(visitor);
    visitor.Visit7((IMessage) this);
    visitor.Visit38((ILineVisitor) this);
    visitor.Visit9((ITagHolder) this);
    visitor.Visit36((ITitled3) this);
    visitor.Visit25((ITextValue2) this);
    visitor.Visit40((ICaptioned) this);
    visitor.Visit33((IConfigValue) this);
    visitor.Visit15((INamedItem2) this);
    visitor.Visit16((IPaddingNode) this);
    visitor.Visit20((IIdentifiable) this);
    visitor.Visit42((ILabelled) this);
    // The item collection is visited only when it is not empty, and the entity collection only
    // when IsReadOnly3 is false.
    if (!this.items.IsEmpty())
      this.items.VisitEach(visitor);
    if (!this.entities.IsReadOnly3())
      this.entities.Add6(visitor);
  }
}
