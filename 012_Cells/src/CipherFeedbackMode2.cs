/*
 * Runs a block engine in cipher feedback mode with segments of bitBlockSize/8 bytes; the IV, shift
 * register and keystream buffer are sized by the engine's GetPosition value. Initialize loads the
 * IV and resets the register to it. Each TransformBlock encrypts the register, XORs one segment of
 * keystream with the input and shifts the ciphertext back into the register.
 */
using Aspose.Cells.GridDesktop;
using System;

internal sealed class CipherFeedbackMode2 : IStreamTransform
{
	private byte[] initialVector;

	private byte[] register;

	private byte[] output;

	private readonly int blockSize;

	private readonly IStreamTransform cipher;

	private bool encrypting;

	public CipherFeedbackMode2(IStreamTransform engine, int bitBlockSize)
	{
		cipher = engine;
		blockSize = bitBlockSize / 8;
		initialVector = new byte[engine.GetPosition()];
		register = new byte[engine.GetPosition()];
		output = new byte[engine.GetPosition()];
	}

	public void Initialize(bool forEncryption, CipherParameters parameters)
	{
		byte[] array = null;
		bool flag = parameters is CascadeStream;
		if (flag)
		{
			CascadeStream cascade = (CascadeStream)parameters;
			array = cascade.atmi();
			// An IV shorter than the register is right-aligned after zeros, so an 8-byte IV in a
			// 16-byte register fills bytes 8-15; a longer one is cut to register length.
			bool flag2 = array.Length < initialVector.Length;
			if (flag2)
			{
				Array.Clear(initialVector, 0, initialVector.Length);
				Array.Copy(array, 0, initialVector, initialVector.Length - array.Length, array.Length);
			}
			else
			{
				Array.Copy(array, 0, initialVector, 0, initialVector.Length);
			}
			parameters = cascade.atmj();
		}
		encrypting = forEncryption;
		Reset();
		// The engine is set to encrypt in both directions, since decryption here also encrypts the
		// register and only the feedback source differs.
		cipher.Initialize(true, parameters);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetText()
	{
		return cipher.GetText() + StringPool.Lookup(-188394478) + (blockSize * 8).ToString();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsDone()
	{
		return true;
	}

	public int GetPosition()
	{
		return blockSize;
	}

	public int TransformBlock(byte[] input, int inOffset, byte[] outBuffer, int outOffset)
	{
		bool flag = inOffset + blockSize > input.Length;
		if (flag)
		{
			throw new CipherException2(StringPool.Lookup(-188386451));
		}
		bool flag2 = outOffset + blockSize > outBuffer.Length;
		if (flag2)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		cipher.TransformBlock(register, 0, output, 0);
		// Shifts the register left by one segment and appends the ciphertext segment as the next
		// feedback. With a 16-byte engine and 8-byte segment, bytes 8-15 move to 0-7.
		Array.Copy(register, blockSize, register, 0, register.Length - blockSize);
		for (int i = 0; i < blockSize; i++)
		{
			// Each input byte is read before its output byte is written, so input and output can
			// share one buffer region.
			byte inByte = input[inOffset + i];
			outBuffer[outOffset + i] = (byte)(output[i] ^ inByte);
			register[register.Length - blockSize + i] = encrypting ? outBuffer[outOffset + i] : inByte;
		}
		return blockSize;
	}

	public void Reset()
	{
		initialVector.CopyTo(register, 0);
		cipher.Reset();
	}

	public void EncryptRegister(byte[] result)
	{
		cipher.TransformBlock(register, 0, result, 0);
	}
}
