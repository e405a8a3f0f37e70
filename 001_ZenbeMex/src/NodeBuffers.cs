/// <summary>
/// Allocates three arrays sized from a CodecBinding: two uint arrays of Size and one byte array of
/// ByteSize.
/// </summary>
internal sealed class NodeBuffers
{
	internal readonly uint[] Primary;
	internal readonly byte[] Buffer;
	internal readonly uint[] Secondary;
	internal NodeBuffers(CodecBinding binding)
	{
		Primary = new uint[binding.Size];
		Buffer = new byte[binding.ByteSize];
		Secondary = new uint[binding.Size];
	}
}
