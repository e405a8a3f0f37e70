/*
 * Copies the rest of source, from its position to its end, into target starting at target's
 * position.
 */
using SelneNo;

internal sealed partial class StreamCopier
{
	public static void Copy(StreamContainer source, StreamContainer target)
	{
		StreamCopier.Copy(source, source.Position, source.Length - source.Position, target, target.Position);
	}
}
