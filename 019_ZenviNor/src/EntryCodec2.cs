/*
 * Reading wraps the given block in a WrappedEntry without consuming bytes; writing emits nothing.
 */
using System.IO;

internal sealed class EntryCodec2 : RecordSerializer4 {
	public override bool Read(ref ImageWrapper2 block, BinaryReader reader, DecoderTables3 context) {
		WrappedEntry item = new WrappedEntry(block);
		block = item;
		return true;
	}

	public override void Write(ImageWrapper2 block, BinaryWriter writer, ResourceHolder7 contextWrite) {
	}
}
