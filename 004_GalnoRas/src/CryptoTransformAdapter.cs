using System.Diagnostics;
using System.Security.Cryptography;

/// <summary>
/// Implements the block transform adapter for the system types.
/// </summary>
internal sealed class CryptoTransformAdapter : BlockTransformBase
{
	/// <summary>
	/// Inner ICryptoTransform object.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICryptoTransform transform;

	/// <summary>
	/// Initializes a new instance of the <see cref="CryptoTransformAdapter"/> class.
	/// </summary>
	/// <param name="transform">Cryptographical transformation.</param>
	public CryptoTransformAdapter(ICryptoTransform transform)
	{
		// The adapter keeps no state of its own, so every member forwards to this transform.
		this.transform = transform;
	}

	/// <summary>
	/// Disposes the inner transformation.
	/// </summary>
	public override void Dispose()
	{
		// Disposing the adapter disposes the wrapped transform, so the caller must not use that
		// transform afterwards.
		this.transform.Dispose();
	}

	/// <summary>
	/// Gets a value indicating whether reuse of the transform is supported.
	/// </summary>
	public override bool CanReuseTransform
	{
		get
		{
			// Reuse support is whatever the wrapped transform reports.
			return this.transform.CanReuseTransform;
		}
	}

	/// <summary>
	/// Gets input block size.
	/// </summary>
	public override int GetInputBlockSize
	{
		get
		{
			// Only the input block size is exposed; output sizes come from the transform results.
			return this.transform.InputBlockSize;
		}
	}

	/// <summary>
	/// Transforms a portion of a specified byte array and places the result at the specified offset in the output array.
	/// </summary>
	/// <param name="inputBuffer">The input byte array.</param>
	/// <param name="inputOffset">The input offset.</param>
	/// <param name="inputCount">Count of the bytes to transform.</param>
	/// <param name="outputBuffer">The output array.</param>
	/// <param name="outputOffset">The output offset.</param>
	/// <returns>A count of the transformed bytes.</returns>
	public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
	{
		// Arguments pass through unchanged; the result counts bytes written to outputBuffer, not
		// bytes read.
		return this.transform.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
	}

	/// <summary>
	/// Transforms a portion of a specified byte array.
	/// </summary>
	/// <param name="inputBuffer">The input byte array.</param>
	/// <param name="inputOffset">The input offset.</param>
	/// <param name="inputCount">Count of the bytes to transform.</param>
	/// <returns>Transformed data.</returns>
	public override byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
	{
		// This must be the last call for a stream, since it processes the remaining bytes and
		// finishes the transform.
		return this.transform.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
	}
}
