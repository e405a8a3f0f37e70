/*
 * Builds a fill style whose parts are read only when their bits are set in the flags given at
 * construction.
 */
using System;
using System.IO;
internal sealed class FlagGatedReader : RecordParserBase {
	private readonly CustomLineCapDataFlags flags;
	internal FlagGatedReader(CustomLineCapDataFlags value) {
		this.flags = value;
	}
	internal override KindedBase ReadPayload(System.IO.BinaryReader reader) {
		FillStyle4 style = new FillStyle4();
		// Bit 1 is tested first, so with flags 3 the color bytes must come before the pattern
		// bytes.
		if( ((System.Int32)this.flags & 1) > 0) {
			style.SetColor((ChainedItem)(System.Object)(new CollectionReader()).ReadPayload(reader));
		}
		if( ((System.Int32)this.flags & 2) > 0) {
			style.SetPattern((ValueNode3)(System.Object)(new EntryListReader()).ReadPayload(reader));
		}
		return  style;
	}
}
