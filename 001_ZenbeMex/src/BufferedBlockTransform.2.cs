/// <summary>
/// Drives a block cipher engine in one direction, fixed at construction. Callers must call
/// WriteBytes to store the key before WriteBytesPair, which initialises the engine with that key,
/// the MAC size times 8 (in bits), the nonce and the associated text. WriteBlock processes the
/// input, then finishes into the output right after the bytes already written. Any CipherException2
/// from that final step becomes a CodecException2 with code 20.
/// </summary>
internal class BufferedBlockTransform : IByteWriter {
	private readonly bool forEncryption;
	internal readonly IBlockStream engine;
	private KeyParameter key;

	internal BufferedBlockTransform(IBlockStream engine, bool forEncryption) {
		this.engine = engine;
		this.forEncryption = forEncryption;
	}

	public void WriteBytes(byte[] keyBytes, int offset, int length) {
		key = new KeyParameter(keyBytes, offset, length);
	}

	public void WriteBytesPair(byte[] nonce, int macSize, byte[] associatedText) {
		engine.Process(forEncryption, new BinaryResourceSource(key, macSize * 8, nonce, associatedText));
	}

	public int WriteInt(int length) {
		return engine.Buffer(length);
	}

	public virtual int WriteBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset) {
		int written = engine.Process(input, inputOffset, length, output, outputOffset);
		try {
			written += engine.Process(output, outputOffset + written);
		} catch (CipherException2 ex) {
			throw new CodecException2((short)20, ex);
		}
		return written;
	}

	public virtual int WriteComposite(byte[] associatedData, byte[] input, int inputOffset, int length, byte[] output, int outputOffset) {
		if (!ByteArrayHelper.acib(associatedData)) {
			engine.Process(associatedData, 0, associatedData.Length);
		}
		return WriteBlock(input, inputOffset, length, output, outputOffset);
	}

	public void Flush() {
	}
}
