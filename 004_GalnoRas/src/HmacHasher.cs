/*
 * Computes an HMAC over the HashEngine digest, and SetKey must be called first. SetKey builds the
 * inner and outer padded-key states once. TransformBlock then feeds message bytes, and ComputeHash
 * finishes the inner hash, runs it through the outer state and rewinds to the inner state so the
 * same key serves the next message.
 */
using System;

internal sealed class HmacHasher
{
	private const byte InnerPad = 54;
	private const byte OuterPad = 92;

	private readonly int _digestSize;
	private readonly int _blockLength;
	private HashEngine _innerState;
	private HashEngine _outerState;
	private readonly byte[] _inputPad;
	private readonly byte[] _outputBuffer;
	private readonly HashEngine _digest = new HashEngine();

	public HmacHasher()
	{
		_digestSize = _digest.GetDigestSize();
		_blockLength = _digest.GetByteLength();
		_inputPad = new byte[_blockLength];
		_outputBuffer = new byte[_blockLength + _digestSize];
	}

	public void SetKey(byte[] key)
	{
		_digest.Reset();
		int keyLength = key.Length;
		// A key longer than one block is hashed first, and that digest is used as the key; shorter
		// keys are zero-padded. For example, with a 64-byte block and a 32-byte digest, a 100-byte
		// key becomes 32 digest bytes followed by 32 zeros.
		if (keyLength > _blockLength)
		{
			_digest.BlockUpdate(key, 0, keyLength);
			_digest.DoFinal(_inputPad, 0);
			keyLength = _digestSize;
		}
		else
		{
			Array.Copy(key, 0, _inputPad, 0, keyLength);
		}
		Array.Clear(_inputPad, keyLength, _blockLength - keyLength);
		Array.Copy(_inputPad, 0, _outputBuffer, 0, _blockLength);
		XorPad(_inputPad, _blockLength, InnerPad);
		XorPad(_outputBuffer, _blockLength, OuterPad);
		_outerState = _digest.Copy();
		_outerState.BlockUpdate(_outputBuffer, 0, _blockLength);
		_digest.BlockUpdate(_inputPad, 0, _inputPad.Length);
		_innerState = _digest.Copy();
	}

	public int GetHashSize()
	{
		return _digestSize;
	}

	public void TransformBlock(byte[] input, int offset, int length)
	{
		_digest.BlockUpdate(input, offset, length);
	}

	/// <summary>
	/// The part of _outputBuffer past the block length briefly holds the inner digest and is
	/// cleared once the outer hash has been written.
	/// </summary>
	public int ComputeHash(byte[] output, int offset)
	{
		_digest.DoFinal(_outputBuffer, _blockLength);
		_digest.Reset(_outerState);
		_digest.BlockUpdate(_outputBuffer, _blockLength, _digest.GetDigestSize());
		int length = _digest.DoFinal(output, offset);
		Array.Clear(_outputBuffer, _blockLength, _digestSize);
		_digest.Reset(_innerState);
		return length;
	}

	private static void XorPad(byte[] pad, int length, byte value)
	{
		for (int i = 0; i < length; i++)
		{
			pad[i] ^= value;
		}
	}
}
