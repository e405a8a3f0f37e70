internal sealed class TransformFactory4 : IVectorFactory
{
  /// <summary>
  /// The arguments are passed to ToleranceValue as y first, then x.
  /// </summary>
  public ToleranceValue CreateVector(float x, float y) => new ToleranceValue(y, x);

  public Transform2 GetBounds()
  {
    // Starts from the identity matrix and returns it after Transform2.Rotate(270.0).
    Transform2 identity = new Transform2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
    identity.Rotate(270.0);
    return identity;
  }
}
