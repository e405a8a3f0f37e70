using System.IO;

/// <summary>
///     Reads and writes the location of a <see cref="LocatedItem" />.
/// </summary>
internal sealed class ShapeSerializer7 : RecordSerializer4
{
	#region public methods

	/// <summary>
	///     Reads the location and wraps the item.
	/// </summary>
	/// <param name="_bne">The item to wrap; receives the located item.</param>
	/// <param name="reader">The BinaryReader.</param>
	/// <param name="ownerContext">The decoder tables.</param>
	/// <returns>
	///     Always <c>true</c>.
	/// </returns>
	public override bool Read(ref ImageWrapper2 _bne, BinaryReader reader, DecoderTables3 ownerContext)
	{
		// Read replaces the caller's reference with a wrapper that holds the original item and the
		// location read from the stream.
		var cx = new LocatedItem(_bne);
		cx.SetLocation(ArrayIo2.dpue(reader));
		_bne = cx;
		return true;
	}

	/// <summary>
	///     Writes the location of the item.
	/// </summary>
	/// <param name="_bne">The item to write.</param>
	/// <param name="writer">The stream to write data to.</param>
	/// <param name="cache">The resources.</param>
	public override void Write(ImageWrapper2 _bne, BinaryWriter writer, ResourceHolder7 cache)
	{
		// Write assumes the item is a LocatedItem; any other type gives null here and fails when
		// the location is read.
		var cx = _bne as LocatedItem;

		ArrayIo2.dpuf(writer, cx.GetLocation());
	}
	#endregion
}
