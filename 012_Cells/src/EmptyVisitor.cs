/// <summary>
/// Content whose Accept writes nothing to the archive writer.
/// </summary>
internal sealed class EmptyVisitor : ContentBase
{
	internal sealed override void Accept(ArchiveWriter writer)
	{
	}
}
