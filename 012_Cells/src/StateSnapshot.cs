/// <summary>
/// Field holder whose CopyFrom runs the base copy first, then copies every field from another
/// StateSnapshot. Arrays are shared by reference rather than cloned, and a source of any other type
/// makes the cast throw InvalidCastException.
/// </summary>
internal sealed class StateSnapshot : CoderBase
{
	internal int Length;

	internal string[] Names;

	internal byte Flags;

	internal byte Mode;

	internal int Index;

	internal int Limit;

	internal string[] Labels;

	internal string[] Aliases;

	internal int Position;

	internal string[] Tags;

	internal int[] Offsets;

	internal string[] Keys;

	internal override void CopyFrom(CoderBase source, CopyContext context)
	{
		base.CopyFrom(source, context);
		StateSnapshot snapshot = (StateSnapshot)source;
		Length = snapshot.Length;
		Names = snapshot.Names;
		Flags = snapshot.Flags;
		Mode = snapshot.Mode;
		Index = snapshot.Index;
		Limit = snapshot.Limit;
		Labels = snapshot.Labels;
		Aliases = snapshot.Aliases;
		Position = snapshot.Position;
		Tags = snapshot.Tags;
		Offsets = snapshot.Offsets;
		Keys = snapshot.Keys;
	}
}
