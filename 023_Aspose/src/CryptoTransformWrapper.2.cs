/*
 * Adapts a platform ICryptoTransform to CryptoTransformBase by forwarding disposal, reuse and
 * block-size queries, and both transform calls, unchanged to the instance given at construction.
 */
using System.Security.Cryptography;

internal sealed class CryptoTransformWrapper : CryptoTransformBase {
	private ICryptoTransform d;
	
	public CryptoTransformWrapper(ICryptoTransform d) {
		this.d = d;
	}
	
	/// <summary>
	/// Disposing the wrapper disposes the wrapped transform, so neither should be used afterwards.
	/// </summary>
	public override void Dispose() {
		d.Dispose();
	}
	
	public override bool CanReuseTransform {
		get { return d.CanReuseTransform; }
	}
	
	public override int InputBlockSize {
		get { return d.InputBlockSize; }
	}
	
	public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset) {
		return d.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
	}
	
	public override byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount) {
		return d.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
	}
}
