/*
 * Compresses row bytes in a PackBits-style format. A header of 0..127 introduces that many plus
 * one literal bytes, and a negated header introduces one byte repeated up to 128 times. Encode may
 * receive a row in pieces, because the open segment, previous byte and row position persist in
 * fields between calls. When a row completes, its encoded size goes big-endian into countBuffer.
 * That buffer goes to pixelProcessor when full or after the last row. outputBuffer goes to
 * outputProcessor every rowsPerFlush rows, and whenever a write runs out of space.
 */
using SelneNo;
using SelneNo.Multithreading;

internal sealed class RunLengthEncoder {
	
	private readonly byte[] outputBuffer;
	
	private readonly byte[] countBuffer;
	
	private readonly int countBufferSize;
	
	private readonly int rowsPerFlush;
	
	private readonly IBufferProcessor pixelProcessor;
	
	private readonly IBufferProcessor outputProcessor;
	
	private readonly int rowLength;
	
	private readonly int countSize;
	
	private readonly bool useInt32Counts;
	
	private int outputPosition;
	
	private byte previousByte;
	
	private int repeatCount;
	
	private bool hasPreviousByte;
	
	private bool hasSegmentStart;
	
	private RleState state;
	
	private int rowPosition;
	
	private int rowsSinceFlush;
	
	private int segmentStart;
	
	/// <summary>
	/// Bytes emitted for the current row, headers included. This is the size stored in countBuffer.
	/// </summary>
	private int encodedRowLength;
	
	private int countPosition;
	
	private int remainingRows;
	
	/// <summary>
	/// Index in outputBuffer of the latest header, which a following run or literal may extend. It
	/// is -1 after a flush or at the start of a row.
	/// </summary>
	private int lastHeaderIndex = -1;
	
	public IBufferProcessor GetOutputProcessor() {
		return this.outputProcessor;
	}
	
	public IBufferProcessor GetPixelProcessor() {
		return this.pixelProcessor;
	}
	
	public static int GetBufferSize(int width, int height) {
		// For example, a width of 10 and a height of 4 give 80.
		return (((width * 2) * height));
	}
	
	public void Encode(byte[] data, int start, int end) {
		if ((data == null)) {
			throw new System.ArgumentNullException(StringTable.GetString(1522894814));
		}
		if ((((end - start) <= 0))) {
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522894787), StringTable.GetString(1522894772));
		}
		if (((start 
					>= data.Length) 
					|| (start < 0))) {
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522894422), StringTable.GetString(1522894427));
		}
		if ((end > data.Length)) {
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522894368), StringTable.GetString(1522894357));
		}
		IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
		// Input bytes of this call not yet written to an output segment.
		int remaining = (end - start);
		while (((end - start) > 0)) {
			if (((monitor != null) 
						&& (monitor.IsInterrupted == true))) {
				throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1522894518));
			}
			// segmentStart is the input index where the unwritten literal or run begins.
			if ((this.hasSegmentStart == false)) {
				this.segmentStart = start;
				this.hasSegmentStart = true;
			}
			// The first byte of a row becomes previousByte before any comparison.
			if ((this.hasPreviousByte == false)) {
				this.previousByte = data[start++];
				this.hasPreviousByte = true;
				this.rowPosition++;
			}
			// Stops at the row boundary, so a row always closes its own last segment.
			int available = System.Math.Min((end - start), (this.rowLength - this.rowPosition));
			int i;
			for (i = 0; (i < available); i++) {
				byte current = data[start++];
				if ((this.previousByte == current)) {
					this.repeatCount++;
					// The third equal byte starts a run. For A B C C C, the literal A B C (through
					// start-3) is written, and the run begins at the second C.
					if ((this.repeatCount >= 2)) {
						if ((this.state == RleState.Literal)) {
							int literalLength = this.WriteLiteral(data, this.segmentStart, (start - 3));
							this.encodedRowLength = (this.encodedRowLength + literalLength);
							remaining = (remaining - ((start - this.segmentStart) - 2));
							this.segmentStart = (start - 2);
						}
						this.state = RleState.Run;
					}
				}
				else {
					this.repeatCount = 0;
					// A different byte ends a run covering segmentStart through start-2, and the
					// new byte starts the next segment.
					if ((this.state == RleState.Run)) {
						int runLength = this.WriteRun(data[(start - 2)], ((start - this.segmentStart) - 1));
						this.encodedRowLength = (this.encodedRowLength + runLength);
						remaining = (remaining - ((start - this.segmentStart) - 1));
						this.segmentStart = (start - 1);
						this.state = RleState.None;
					}
					else {
						this.state = RleState.Literal;
					}
				}
				this.previousByte = current;
			}
			this.rowPosition = (this.rowPosition + available);
			// Flushes at the end of a row, or when this call's input ends with bytes still
			// pending.
			if (((this.rowPosition == this.rowLength) 
						|| ((start == end) 
						&& (remaining > 0)))) {
				int segmentLength;
				if (((this.state == RleState.None) 
							|| (this.state == RleState.Literal))) {
					segmentLength = this.WriteLiteral(data, this.segmentStart, (start - 1));
				}
				else {
					segmentLength = this.WriteRun(data[(start - 1)], (start - this.segmentStart));
				}
				this.state = RleState.None;
				remaining = (remaining - (start - this.segmentStart));
				this.encodedRowLength = (this.encodedRowLength + segmentLength);
				this.hasSegmentStart = false;
				// Clearing lastHeaderIndex here stops the next row from merging into this row's
				// last header.
				if ((this.rowPosition == this.rowLength)) {
					this.repeatCount = 0;
					this.lastHeaderIndex = -1;
					this.hasPreviousByte = false;
					this.rowPosition = 0;
					if (this.useInt32Counts) {
						BigEndianConverter.WriteBytesBigEndianInt32(this.encodedRowLength, this.countBuffer, this.countPosition);
					}
					else {
						BigEndianConverter.WriteBytesBigEndianInt16(((short)(this.encodedRowLength)), this.countBuffer, this.countPosition);
					}
					this.countPosition = (this.countPosition + this.countSize);
					this.remainingRows--;
					this.encodedRowLength = 0;
					if (((this.countPosition == this.countBufferSize) 
								|| (this.remainingRows == 0))) {
						this.pixelProcessor.ProcessBuffer(this.countBuffer, this.countPosition);
						this.countPosition = 0;
					}
					this.rowsSinceFlush++;
					if ((this.rowsSinceFlush == this.rowsPerFlush)) {
						this.rowsSinceFlush = 0;
						this.outputProcessor.ProcessBuffer(this.outputBuffer, this.outputPosition);
						this.outputPosition = 0;
					}
				}
			}
		}
	}
	
	private int WriteRun(byte value, int count) {
		int capacity;
		byte previousCount;
		int written;
		int i;
		int merged;
		// A run right after a run of the same byte has its header extended, up to 128 repeats
		// in all, instead of writing a new pair.
		if (((this.lastHeaderIndex >= 0) 
					&& (this.outputBuffer[(this.lastHeaderIndex + 1)] == value))) {
			// A literal header (0..127) inverts to 128 or more, so only run headers pass the test
			// below.
			previousCount = ((byte)(~this.outputBuffer[this.lastHeaderIndex]));
			if ((previousCount < 126)) {
				merged = System.Math.Min((previousCount + count), 126);
				count = (count - (merged - previousCount));
				this.outputBuffer[this.lastHeaderIndex] = ((byte)(~merged));
			}
		}
		// Reserves two bytes per 128-byte run. A count of 300 needs 6 bytes, for runs of 128, 128
		// and 44.
		capacity = (((count + 127) / 128) * 2);
		written = 0;
		int chunkSize = System.Math.Min((this.outputBuffer.Length - this.outputPosition), capacity);
		while ((count > 0)) {
			int pairs = (chunkSize / 2);
			int runLength;
			for (i = 0; (i < pairs); i++) {
				runLength = System.Math.Min(128, count);
				this.lastHeaderIndex = this.outputPosition;
				this.outputBuffer[this.outputPosition++] = ((byte)((-(runLength - 1))));
				this.outputBuffer[this.outputPosition++] = value;
				count = (count - runLength);
			}
			int pairBytes = (pairs * 2);
			written = (written + pairBytes);
			// When the buffer fills, it is passed on and writing resumes at the start with no
			// header to extend.
			if ((count > 0)) {
				capacity = (capacity - pairBytes);
				this.outputProcessor.ProcessBuffer(this.outputBuffer, this.outputPosition);
				this.outputPosition = 0;
				this.lastHeaderIndex = -1;
				chunkSize = System.Math.Min(this.outputBuffer.Length, capacity);
			}
		}
		// Counts only new bytes, because extending an existing header adds none.
		return written;
	}
	
	private int WriteLiteral(byte[] data, int start, int end) {
		int remaining;
		int written = 0;
		remaining = ((end - start) + 1);
		// Only a literal holding fewer than 128 bytes, whose data ends the buffer, is extended.
		// The run headers written here are 129 or more as bytes.
		if (((this.lastHeaderIndex >= 0) 
					&& (this.outputBuffer[this.lastHeaderIndex] < 127))) {
			byte previousCount;
			int i;
			previousCount = this.outputBuffer[this.lastHeaderIndex];
			int freeSpace = (this.outputBuffer.Length - this.outputPosition);
			byte mergedCount = ((byte)(System.Math.Min((previousCount + remaining), 127)));
			// If the extra bytes do not fit, everything before the open literal is passed on. The
			// header and its previousCount+1 data bytes are then moved to the start of the buffer.
			if ((freeSpace < (mergedCount - previousCount))) {
				this.outputProcessor.ProcessBuffer(this.outputBuffer, this.lastHeaderIndex);
				for (i = 0; (i <= (previousCount + 1)); i++) {
					this.outputBuffer[i] = this.outputBuffer[(this.lastHeaderIndex + i)];
				}
				this.outputPosition = (previousCount + 2);
				this.lastHeaderIndex = 0;
			}
			// New bytes fill the literal up to 128, after which its header is rewritten.
			int added = (mergedCount - previousCount);
			for (i = 0; (i < added); i++) {
				this.outputBuffer[this.outputPosition++] = data[start++];
			}
			written = (written + added);
			this.outputBuffer[this.lastHeaderIndex] = mergedCount;
			remaining = ((end - start) + 1);
		}
		while ((remaining > 0)) {
			int j;
			byte chunkLength = ((byte)(System.Math.Min(128, remaining)));
			// A chunk is written only when the header and all its bytes fit. Otherwise the buffer
			// is passed on and the same chunk is retried.
			if (((chunkLength + 1) 
						<= (this.outputBuffer.Length - this.outputPosition))) {
				this.lastHeaderIndex = this.outputPosition;
				this.outputBuffer[this.outputPosition++] = ((byte)((chunkLength - 1)));
				for (j = 0; (j < chunkLength); j++) {
					this.outputBuffer[this.outputPosition++] = data[start++];
				}
				remaining = (remaining - chunkLength);
				written = (written + (chunkLength + 1));
			}
			else {
				this.outputProcessor.ProcessBuffer(this.outputBuffer, this.outputPosition);
				this.outputPosition = 0;
				this.lastHeaderIndex = -1;
			}
		}
		return written;
	}
}
