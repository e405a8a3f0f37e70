internal sealed class HeaderChunkWriter : ResourceBlockBase
{
	public HeaderChunkWriter(Jp2Writer options) : base(options)
	{
	}

	/// <summary>
	/// Gets the size of data block.
	/// </summary>
	public override uint ChunkSize()
	{
		// Must equal the bytes WriteHeader emits, including the size and type fields; change both
		// together.
		return (uint) 22;
	}

	/// <summary>
	/// Saves this node to the specified stream.
	/// </summary>
	/// <param name="s">The stream.</param>
	public override void WriteHeader(BinaryDataWriter s)
	{
		s.Write(ChunkSize());
		// Four-byte box type code written right after the size.
		s.Write(1768449138);
		s.Write(aewk.Height());
		s.Write(aewk.Width());
		s.Write((ushort) aewk.ComponentCount());
		s.Write((byte)aewk.ProgressionOrder());
		s.Write((byte)aewk.BitDepth());
		s.Write((byte)aewk.TransformMode());
		s.Write((byte)aewk.SubsamplingMode());
	}
}
