/*
 * Reads a header and then parses elements from the same stream, so the order matters. It then
 * reads one more byte and hands it to a new CharacterCommand. TryRead always reports false.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class StreamDecoder : CodecBase3
{
  [SpecialName]
  internal override bool TryRead() => false;

  public override void Serialize(BufferedStream a)
  {
    this.GetHandle().cprb().ReadHeader((Stream) a);
    this.GetHandle().cprb().ParseStream(ElementReader.CreateReader((Stream) a));
    // At end of stream ReadByte returns -1, and that value goes into the command unchanged.
    int nextByte = a.ReadByte();
    this.GetHandle().femg(new CharacterCommand(this.GetHandle(), nextByte));
  }
}
