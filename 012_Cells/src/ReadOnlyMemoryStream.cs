/*
 * A MemoryStream that reports CanWrite as false.
 */
using System.IO;

internal sealed class ReadOnlyMemoryStream : MemoryStream
{
	public sealed override bool CanWrite => false;
}
