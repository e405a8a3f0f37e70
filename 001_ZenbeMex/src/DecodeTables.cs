/// <summary>
/// Preallocates the working buffers for a block-based decoding pass, all sized from a
/// HandlerBinding. It holds one shared header and output array, plus one BlockState per block with
/// its own input, output, word, control, tag and optional extra buffers.
/// </summary>
internal sealed class DecodeTables
{
  internal readonly byte[] Output;
  internal readonly byte[] Header;
  internal readonly DecodeTables.BlockState[] Blocks;

  internal DecodeTables(HandlerBinding binding)
  {
    Header = new byte[HandlerBinding.HeaderSize];
    // The output length comes from BlockCount * 2 passed through ToByteCount; with 4 blocks the
    // helper receives 8.
    Output = new byte[BitOperations2.ToByteCount(binding.BlockCount * 2)];
    Blocks = new BlockState[binding.BlockCount];

    for (int i = 0; i < Blocks.Length; i++)
      Blocks[i] = new BlockState(binding);
  }

  internal sealed class BlockState
  {
    internal readonly byte[] InputBuffer;
    internal readonly byte[] OutputBuffer;
    internal readonly uint[] Words;
    internal readonly byte[] ControlBytes;
    internal readonly byte[] Tags;
    internal readonly byte[] Extra;

    internal BlockState(HandlerBinding binding)
    {
      InputBuffer = new byte[binding.InputSize];

      // OutputBuffer has the same length as InputBuffer.
      OutputBuffer = new byte[binding.InputSize];
      Words = new uint[binding.WordCount];
      ControlBytes = new byte[binding.ControlSize];
      Tags = new byte[binding.TagSize];

      // Extra stays null when the binding asks for no extra space, so users must check it before
      // use.
      if (binding.ExtraSize > 0)
      {
        Extra = new byte[binding.ExtraSize];
      }
      else
      {
        Extra = null;
      }
    }
  }
}
