/*
 * Wraps a source and a counter-mode cipher as a RandomSource3. FillBytes draws through NextBytes,
 * while GetBytes asks RandomBytes.buuv for count bytes from the cipher's key provider.
 */
using System;
using System.Diagnostics;

internal sealed class SecureRandomSource : RandomSource3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool predictionResistant;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly RandomSource3 baseSource;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CounterModeCipher cipher;

	internal SecureRandomSource(RandomSource3 source, CounterModeCipher counterCipher, bool resistant) : base((HeaderBlock4)null)
	{
		baseSource = source;
		cipher = counterCipher;
		predictionResistant = resistant;
	}

	public override void FillBytes(byte[] buffer, int offset, int count)
	{
		// NextBytes fills a whole temporary array, which is then copied into the caller's range
		// starting at offset.
		byte[] array = new byte[count];
		NextBytes(array);
		Array.Copy(array, 0, buffer, offset, count);
	}

	public override byte[] GetBytes(int count)
	{
		return RandomBytes.buuv(cipher.GetKeyProvider(), count);
	}
}
