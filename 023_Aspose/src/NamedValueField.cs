/// <summary>
/// Chunk whose display name is "Guides". ApplyValue writes offset + 2 as a long, but only when the
/// writer's position differs from that value.
/// </summary>
internal sealed class NamedValueField : Chunk
{
	/// <summary>
	/// Creates an instance of <see cref="NamedValueField"/>
	/// </summary>
	internal NamedValueField(long actualSize, int fullSize) : base(actualSize, fullSize)
	{
	}

	internal override string DisplayName()
	{
		return "Guides";
	}

	internal override void ApplyValue(RecordWriter6 writer)
	{
		if (writer.Position != offset + 2u)
		{
			writer.Write((long)(offset + 2u));
		}
	}
}
