/*
 * Presents the streams handed out one at a time by a BufferedStream as one continuous read-only
 * stream. Read and ReadByte share the current stream and the isFirst flag: the first call fetches
 * the first source, each drained stream is replaced by the next source, and a null source ends the
 * chain.
 */
using System.Diagnostics;

internal sealed class ChainedStream : ReadOnlyStreamBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BufferedStream sources;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.IO.Stream current;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isFirst = true;
	internal ChainedStream(BufferedStream sources) {
		this.sources = sources;
	}
	public override int Read(byte[] buffer, int offset, int count) {
		if(count == 0) {
			return 0;
		}
		// A null current means either nothing has been read yet or the chain is used up; isFirst
		// tells these apart, so a used-up chain keeps returning 0.
		if(current == null) {
			if(!isFirst) {
				return 0;
			}
			IStreamSource2 source = (IStreamSource2)sources.__n6978a90d42441d96528f5a31();
			if(source == null) {
				return 0;
			}
			isFirst = false;
			current = source.__n260eadd7d85e3e68faea7a3f();
		}
		int total = 0;
		while(true) {
			// Short reads continue into the next stream until count is met; with count 10 and 4
			// bytes then 6 bytes available, one call returns 10.
			int read = current.Read(buffer, offset + total, count - total);
			if(read > 0) {
				total += read;
				if(total != count) {
					continue;
				}
				return total;
			}
			IStreamSource2 next = (IStreamSource2)sources.__n6978a90d42441d96528f5a31();
			if(next == null) {
				current = null;
				return total;
			}
			current = next.__n260eadd7d85e3e68faea7a3f();
		}
	}
	public override int ReadByte() {
		if(current == null) {
			if(!isFirst) {
				return -1;
			}
			IStreamSource2 source = (IStreamSource2)sources.__n6978a90d42441d96528f5a31();
			if(source == null) {
				return -1;
			}
			isFirst = false;
			current = source.__n260eadd7d85e3e68faea7a3f();
		}
		while(true) {
			int value = current.ReadByte();
			if(value >= 0) {
				return value;
			}
			IStreamSource2 next = (IStreamSource2)sources.__n6978a90d42441d96528f5a31();
			if(next == null) {
				current = null;
				return -1;
			}
			current = next.__n260eadd7d85e3e68faea7a3f();
		}
	}
}
