/*
 * Passes the given byte stream to DecoderBase2 with a fixed first argument of 1.
 */
using System.Runtime.CompilerServices;

internal sealed class SingleChannelWrapper : DecoderBase2 {
	public SingleChannelWrapper(IByteStream stream)
		: base(1, stream) {
	}
}
