/*
 * Puts a BufferedStream between the given stream and the base wrapper, sized by the caller or by
 * Guard.CheckBuffer().
 */
using System.IO;

internal sealed class BufferedStreamWrapper : StreamWrapperBase {
	internal BufferedStreamWrapper(Stream stream)
		: this(stream, Guard.CheckBuffer()) {
	}

	internal BufferedStreamWrapper(Stream stream, int bufferSize)
		: base(new BufferedStream(stream, bufferSize)) {
	}
}
