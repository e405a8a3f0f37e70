/// <summary>
/// Exposes an IBufferedCipher through the BlockTransformBase interface. The block size comes from
/// the cipher, intermediate blocks go to TransformIntoRange, which writes into the caller's output
/// buffer, and the final block goes to ReadBytesRange, which returns the result array; Dispose only
/// resets the cipher.
/// </summary>
internal sealed class BlockTransformAdapter : BlockTransformBase {
	private readonly IBufferedCipher cipher;

	public BlockTransformAdapter( IBufferedCipher cipher ) {
		this.cipher = cipher;
	}

	public override void Dispose() {
		cipher.Reset();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanReuseTransform() {
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetInputBlockSize() {
		return cipher.BlockSize();
	}

	public override int TransformBlock( byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset ) {
		return cipher.TransformIntoRange( inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset );
	}

	public override byte[] TransformFinalBlock( byte[] inputBuffer, int inputOffset, int inputCount ) {
		return cipher.ReadBytesRange( inputBuffer, inputOffset, inputCount );
	}
}
