/// <summary>
/// Reads codes of GetCodeSize bits, most significant bit first, from byte chunks that the entity
/// provider supplies one after another. It asks the provider for the next chunk only when the
/// current one is used up.
/// </summary>
internal sealed class ChunkedLzwDecoder : LzwDecoder2 {
	public ChunkedLzwDecoder(IEntityProvider reader, int initBitOffset)
		: base(initBitOffset, BitWriter3.MsbFirst) {
		ceoc = 8;
		if (reader == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923318132));
		}

		ceny = reader;
		// The mask keeps the low code-size bits. OnCodeSizeChanged rebuilds it whenever the width
		// changes.
		ceoe = (1 << GetCodeSize()) - 1;
	}

	protected override int ComputeCodeMask(int code) {
		int result = code - 1;
		return result;
	}

	protected override BlockResult2 ReadSymbol() {
		ceoc += GetCodeSize();
		BlockResult2 znodestruct = default(BlockResult2);
		znodestruct.degb = true;
		// ceoc starts at 8, which means no bits are pending. For example, with a 9-bit code ceoc
		// becomes 17, two bytes are loaded and ceoc drops to 1. Shifting right by 7 then leaves
		// the top 9 of those 16 bits.
		while (ceoc > 8) {
			if (ceod < ceoa) {
				ceob = ceob << 8;
				ceob |= cenz[ceod++];
				ceoc -= 8;
				continue;
			}

			ChunkEntry2 result = ceny.GetVersion();
			// A chunk that carries a non-default eeld ends reading: degb is cleared and eele is
			// passed back in degd.
			if (result.eeld != default(vtf)) {
				znodestruct.degb = false;
				znodestruct.degd = result.eele;
				break;
			}

			cenz = result.Data;
			ceoa = result.Length;
			ceod = 0;
		}

		znodestruct.degc = (ceob >> (8 - ceoc)) & ceoe;
		return znodestruct;
	}

	protected override void OnCodeSizeChanged() {
		ceoe = (1 << GetCodeSize()) - 1;
	}
}
