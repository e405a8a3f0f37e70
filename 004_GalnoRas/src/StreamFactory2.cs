using System;
using System.Threading;

/// <summary>
/// Prefers SecureByteBuffer when it passes a write, read and clear round trip; otherwise falls back
/// to ByteListBuffer.
/// </summary>
static class StreamFactory2
{
	public static IDisposableAlt CreateStream()
	{
		return TryCreateSecureBuffer() ?? new ByteListBuffer();
	}
	
	static IDisposableAlt TryCreateSecureBuffer()
	{
		SecureByteBuffer buffer = null;
		// Any failure falls back to the list buffer, except thread abort and interrupt, which
		// propagate.
		try
		{
			buffer = new SecureByteBuffer();
			if (VerifyBuffer(buffer))
				return buffer;
			buffer.Dispose();
			return null;
		}
		catch (Exception ex) when (!IsThreadStop(ex))
		{
			buffer?.Dispose();
			return null;
		}
	}
	
	static bool IsThreadStop(Exception ex)
	{
		return ex is ThreadAbortException || ex is ThreadInterruptedException;
	}
	
	/// <summary>
	/// Writes low, middle and high byte values, checks the count and each value, then checks that
	/// Clear empties the buffer. Any mismatch rejects it.
	/// </summary>
	static bool VerifyBuffer(IDisposableAlt receiveData)
	{
		byte[] data = new byte[] {
			0,
			130,
			byte.MaxValue
		};
		for (int i = 0; i < data.Length; ++i)
		{
			byte item = data[i];
			receiveData.SetByteAt(i, ref item);
		}
		if (receiveData.Count() != data.Length)
			return false;
		for (int j = 0; j < data.Length; ++j)
		{
			byte stored;
			receiveData.ReadByteAt(j, out stored);
			if (stored != data[j])
				return false;
		}
		receiveData.Clear();
		if (receiveData.Count() != 0)
			return false;
		return true;
	}
}
