/*
 * Converts between the five ChunkTag values 0 to 4 and their text names in both directions, with
 * Encode and TryParse comparing against the same decoded strings. Any value or text outside those
 * five throws ArgumentException instead of reporting a failure.
 */
using SelneNo.FileFormats.Djvu;

internal sealed class ChunkTagConverter : ValueConverter<ChunkTag> {
	public override global::System.String Encode(ChunkTag value) {
		ChunkTag tag = value;
		switch (tag) {
		default:
			throw new global::System.ArgumentException(StringDecoder.DecodeString(312690325));
		case (ChunkTag)0:
			return StringDecoder.DecodeString(312695121);
		case (ChunkTag)1:
			return StringDecoder.DecodeString(312701265);
		case (ChunkTag)2:
			return StringDecoder.DecodeString(312696338);
		case (ChunkTag)3:
			return StringDecoder.DecodeString(312701287);
		case (ChunkTag)4:
			return StringDecoder.DecodeString(312701302);
		}
	}

	public override global::System.Boolean TryParse(global::System.String text, out ChunkTag tag) {
		// The text is lower-cased with the current culture before comparing, so matching ignores
		// case; a null text throws here.
		System.String lowered = text.ToLower();
		if (lowered == StringDecoder.DecodeString(312695121)) {
			tag = (ChunkTag)0;
			return true;
		} else if (lowered == StringDecoder.DecodeString(312701265)) {
			tag = (ChunkTag)1;
			return true;
		} else if (lowered == StringDecoder.DecodeString(312696338)) {
			tag = (ChunkTag)2;
			return true;
		} else if (lowered == StringDecoder.DecodeString(312701287)) {
			tag = (ChunkTag)3;
			return true;
		} else if (lowered == StringDecoder.DecodeString(312701302)) {
			tag = (ChunkTag)4;
			return true;
		}
		// TryParse never returns false, because unmatched text always ends in this exception.
		throw new global::System.ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
