/// <summary>
/// Implements the RC4 stream cipher. SetKey runs the key schedule that permutes a 256-byte state
/// from the key, and TransformByte and TransformBlock draw keystream from that same state and
/// indices, so mixing the two continues one stream. Encryption and decryption are the same XOR, so
/// the direction flag is ignored. Reset reruns the schedule with the stored key to restart the
/// stream, so Describe must have supplied a key first.
/// </summary>
internal sealed class Rc4Cipher2 : IBlockTransform {
	private byte[] state;
	private int indexI;
	private int indexJ;
	private byte[] key;
	private static readonly int StateSize = 256;
	public void Describe(bool forEncryption, ICipherParameters2 parameters) {
		KeyMaterial6 keyMaterial = parameters as KeyMaterial6;
		if (keyMaterial == null) {
			throw new System.ArgumentException(StringTable.Get(1246166337) + StringUtil.GetTypeName(parameters));
		}
		this.key = keyMaterial.GetKey();
		this.SetKey(this.key);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string Describe() {
		return StringTable.Get(1247470900);
	}
	public byte TransformByte(byte input) {
		indexI = (indexI + 1) & 255;
		indexJ = (state[indexI] + indexJ) & 255;
		byte swap = state[indexI];
		state[indexI] = state[indexJ];
		state[indexJ] = swap;
		return (byte)(input ^ state[(state[indexI] + state[indexJ]) & 255]);
	}
	public void TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset) {
		// Each byte's input is read before its output is written, so the same array with equal
		// offsets can be transformed in place.
		ArgumentChecker.CheckInputRange(input, inputOffset, length, StringTable.Get(1247082355));
		ArgumentChecker.CheckOutputRange(output, outputOffset, length, StringTable.Get(1247080644));
		for (int i = 0; i < length; i++) {
			indexI = (indexI + 1) & 255;
			indexJ = (state[indexI] + indexJ) & 255;
			byte first = state[indexI];
			byte second = state[indexJ];
			state[indexI] = second;
			state[indexJ] = first;
			output[i + outputOffset] = (byte)(input[i + inputOffset] ^ state[(first + second) & 255]);
		}
	}
	public void Reset() {
		SetKey(key);
	}
	private void SetKey(byte[] keyBytes) {
		this.key = keyBytes;
		indexI = 0;
		indexJ = 0;
		if (state == null) {
			state = new byte[StateSize];
		}
		for (int i = 0; i < StateSize; i++) {
			state[i] = (byte)i;
		}
		int keyIndex = 0;
		int j = 0;
		for (int i = 0; i < StateSize; i++) {
			j = (((keyBytes[keyIndex] & 255) + state[i]) + j) & 255;
			byte swap = state[i];
			state[i] = state[j];
			state[j] = swap;
			// The key repeats cyclically over the 256 steps; for example, a 5-byte key is cycled
			// through about 51 times.
			keyIndex = (keyIndex + 1) % keyBytes.Length;
		}
	}
}
