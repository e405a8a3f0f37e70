/*
 * A DecoderBase3 that does nothing. It reports no direct access and has no target, SetTarget
 * ignores its argument, and OpenStream returns null for any stream.
 */
using System.IO;

internal sealed class EmptyStreamSource : DecoderBase3
{
	internal EmptyStreamSource(EntryKind kind, DocumentLoader loader)
		: base(kind, loader)
	{
	}

	internal override bool IsDirectAccess()
	{
		return false;
	}

	internal override NamedItemCollection GetTarget()
	{
		return null;
	}

	internal override BitmapSourceBase OpenStream(Stream stream)
	{
		return null;
	}

	internal override void SetTarget(NamedItemCollection target)
	{
	}
}
