/// <summary>
/// Returns the converted palette bytes on the first TryReadBytes call only, and null with false on
/// every later call. Initialize pops the top stack item only when it is a PropertyDictionary.
/// </summary>
internal sealed class OneShotByteReader : PixelDataSource
{
  private bool consumed;

  public override bool TryReadBytes(out byte[] bytes)
  {
    bytes = this.consumed ? (byte[]) null : ByteConverter2.agkx(this.GetPalette());
    this.consumed = true;
    return bytes != null;
  }

  public override void Initialize(MarkedStack stack)
  {
    if (!(stack.Peek() is PropertyDictionary))
      return;
    stack.Pop();
  }
}
