/// <summary>
/// Contract that applies results to Shape2 objects, copies between them with an optional scale, and
/// resets or clears them.
/// </summary>
internal interface IBorderSetter
{
  void Apply(RotatedBitmapResult result, Shape2 shape);

  void Copy(Shape2 source, Shape2 target);

  void Copy(Shape2 source, Shape2 target, float scale);

  void Reset();

  void Clear(Shape2 shape);
}
