/*
 * Builds a SurfaceBase from an owner and a buffer, passing null for the base's int array.
 */
#nullable enable
internal sealed class BoundsAdapter : SurfaceBase
{
  public BoundsAdapter(SurfaceOwner owner, ByteBuffer buffer)
    : base(owner, buffer, (int[]) null!)
  {
  }
}
