/// <summary>
/// Builds a 24-byte key for the xha base from 16 or 24 input bytes. It rejects any other length and
/// any key in which an 8-byte block is flagged by ezdz. The other static helpers test 8-byte blocks
/// for that flag or compare a key's 8-byte parts with each other.
/// </summary>
internal sealed class TripleDesKey : xha {
	public TripleDesKey(byte[] key) : base(CreateKeyBytes(key, 0, key.Length)) {
	}

	public TripleDesKey(byte[] key, int offset, int length) : base(CreateKeyBytes(key, offset, length)) {
	}

	private static byte[] CreateKeyBytes(byte[] key, int offset, int length) {
		byte[] result = new byte[24];
		switch (length) {
			case 16: {
				System.Array.Copy(key, offset, result, 0, 16);
				// A 16-byte key is extended by repeating its first 8 bytes, giving blocks A, B, A.
				System.Array.Copy(key, offset, result, 16, 8);
				break;
			}

			case 24: {
				System.Array.Copy(key, offset, result, 0, 24);
				break;
			}

			default: {
				throw new System.ArgumentException(StringTable.cgza(1246149462) + length.ToString(), StringTable.cgza(1246149428));
			}
		}

		if (IsWeakKey(result)) {
			throw new System.ArgumentException(StringTable.cgza(1246149409));
		}

		return result;
	}

	public static bool ContainsWeakBlock(byte[] key, int offset, int length) {
		for (int i = offset; i < offset + length; i += 8) {
			if (ezdz(key, i)) {
				return true;
			}
		}

		return false;
	}

	public static bool ContainsWeakBlockFrom(byte[] key, int offset) {
		return ContainsWeakBlock(key, offset, key.Length - offset);
	}

	public static bool IsWeakKey(byte[] key) {
		return ContainsWeakBlock(key, 0, key.Length);
	}

	public static bool HasWeakKeyPattern(byte[] key, int offset) {
		// Only an array of exactly 16 bytes, whatever the offset, compares two halves; any other
		// length compares three 8-byte parts and needs offset+24 bytes.
		if (key.Length != 16) {
			return AllPartsDiffer(key, offset);
		}

		return HalvesDiffer(key, offset);
	}

	public static bool HalvesDiffer(byte[] key, int offset) {
		bool differ = false;
		for (int i = offset; i != offset + 8; i++) {
			differ |= key[i] != key[i + 8];
		}

		return differ;
	}

	public static bool AllPartsDiffer(byte[] key, int offset) {
		bool firstSecondDiffer = false;
		bool firstThirdDiffer = false;
		bool secondThirdDiffer = false;
		for (int i = offset; i != offset + 8; i++) {
			firstSecondDiffer |= key[i] != key[i + 8];
			firstThirdDiffer |= key[i] != key[i + 16];
			secondThirdDiffer |= key[i + 8] != key[i + 16];
		}

		// True only when all three parts differ pairwise; a single matching pair gives false.
		return firstSecondDiffer & firstThirdDiffer & secondThirdDiffer;
	}
}
