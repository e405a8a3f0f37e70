/// <summary>
/// Plain holder, on top of GraphicsStateBase, for one shape's drawing settings: a bounds rectangle,
/// start and end coordinates, fill, pen and text styles, weight, opacity, priority, flags, rotation
/// and a transform. Every getter returns its field unchanged, and every setter overwrites it with
/// no checks. Any range for opacity, weight or rotation, or any agreement between the points and
/// the bounds, must therefore be kept by callers.
/// </summary>
internal sealed class ShapeSettings2 : GraphicsStateBase {
  private ZenviNor.Rectangle bounds;
  /// <summary>
  /// The start and end coordinates are four independent ints; nothing here ties them to bounds or
  /// orders them.
  /// </summary>
  private int startX;
  private int startY;
  private int endX;
  private int endY;
  private PackedColor4 fillStyle;
  private int weight;
  private int opacity;
  /// <summary>
  /// penStyle holds an AffineMatrix7, textStyle a Brush2 and transform a StreamBundle, so go by the
  /// declared types rather than the field names.
  /// </summary>
  private AffineMatrix7 penStyle;
  private int priority;
  private Brush2 textStyle;
  private int flags;
  private int rotation;
  private StreamBundle transform;

  public ZenviNor.Rectangle GetBounds() {
    return bounds;
  }

  public void SetBounds(ZenviNor.Rectangle value) {
    bounds = value;
  }

  public int GetStartX() {
    return startX;
  }

  public void SetStartX(int value) {
    startX = value;
  }

  public int GetStartY() {
    return startY;
  }

  public void SetStartY(int value) {
    startY = value;
  }

  public int GetEndX() {
    return endX;
  }

  public void SetEndX(int value) {
    endX = value;
  }

  public int GetEndY() {
    return endY;
  }

  public void SetEndY(int value) {
    endY = value;
  }

  public PackedColor4 GetFillStyle() {
    return fillStyle;
  }

  public void SetFillStyle(PackedColor4 value) {
    fillStyle = value;
  }

  public int GetWeight() {
    return weight;
  }

  public void SetWeight(int value) {
    weight = value;
  }

  public int GetOpacity() {
    return opacity;
  }

  public void SetOpacity(int value) {
    opacity = value;
  }

  public AffineMatrix7 GetPenStyle() {
    return penStyle;
  }

  public void SetPenStyle(AffineMatrix7 value) {
    penStyle = value;
  }

  public int GetPriority() {
    return priority;
  }

  public void SetPriority(int value) {
    priority = value;
  }

  public Brush2 GetTextStyle() {
    return textStyle;
  }

  public void SetTextStyle(Brush2 value) {
    textStyle = value;
  }

  public int GetFlags() {
    return flags;
  }

  public void SetFlags(int value) {
    flags = value;
  }

  public int GetRotation() {
    return rotation;
  }

  public void SetRotation(int value) {
    rotation = value;
  }

  public StreamBundle GetTransform() {
    return transform;
  }

  public void SetTransform(StreamBundle value) {
    transform = value;
  }
}
