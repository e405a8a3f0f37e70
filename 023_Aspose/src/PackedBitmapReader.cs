/*
 * Decodes packed samples of bitsPerPixel bits, with every row padded to a whole byte, from data
 * that arrives in chunks of any size through ReadInto. bitPosition tracks the bit offset into the
 * whole image, and row and column are recomputed from it. Rows before region.B() are skipped byte
 * by byte through bytesToSkip, and with a non-empty region AdvanceToRegion jumps over the bits
 * outside it. Bits at a chunk's end that are too few for one sample are copied into pendingData
 * and joined with the next chunk. When the destination fills, the rest of the chunk is kept by
 * reference and must be drained with FlushPending before the next ReadInto. Subclasses write
 * samples in UnpackSamples and may also act in BeginRow and UnpackRowBytes.
 */
using System;
using System.Collections.Generic;

internal abstract class PackedBitmapReader : BitmapReaderBase {
    private readonly int bitsPerPixel;
    private readonly int width;
    private readonly int height;
    private readonly long rowStrideBits;
    private readonly long rowPaddingBits;
    private IList<byte> pendingData;
    private int pendingLength;
    private int pendingOffset;
    private int pendingBitOffset;
    private long pendingBits;
    private int bytesToSkip;
    private long nextStop;
    private ImageRegion region;
    private int bytesRead;
    private long bitPosition;
    private int rowFill;
    private uint controlWord;

    protected PackedBitmapReader(int bitsPerPixel, int width, int height, ImageRegion region) {
        this.width = width;
        this.height = height;
        long rowBits = (long)this.width * (long)bitsPerPixel;
        // Rows are padded to a byte boundary: a width of 5 at 3 bits gives 15 row bits, 1 padding
        // bit and a 16-bit stride.
        this.rowPaddingBits = (8L - rowBits % 8L) % 8L;
        this.rowStrideBits = (rowBits + 7) / 8 * 8;
        this.bitsPerPixel = bitsPerPixel;
        this.region = region;
        // Whole rows before region.B() are skipped as bytes before any sample is decoded.
        this.bytesToSkip = (int)(this.region.B() * this.rowStrideBits / 8);
    }

    public Extent CurrentPosition {
        get {
            // With a 16-bit stride and 3 bits per sample, bitPosition 22 gives row 1 and column 2.
            int row = (int)(this.bitPosition / this.rowStrideBits);
            return new Extent((int)((this.bitPosition % this.rowStrideBits) / this.bitsPerPixel), row);
        }
    }

    public int BytesRead {
        get {
            return this.bytesRead;
        }
    }

    public bool HasPendingData {
        get {
            return this.pendingData != null;
        }
    }

    public int RowFill {
        get {
            return this.rowFill;
        }
        set {
            this.rowFill = value;
        }
    }

    public uint ControlWord {
        get {
            return this.controlWord;
        }
        set {
            this.controlWord = value;
        }
    }

    protected int GetBitDepth() {
        return this.bitsPerPixel;
    }

    public void FlushPending(object destination, int destinationLength, ref int destinationIndex) {
        // Only a pending tail holding at least one whole sample is decoded here; a shorter tail
        // waits for ReadInto to append bytes to it.
        if (this.pendingData != null && this.pendingBits >= this.bitsPerPixel) {
            this.ProcessBuffer(destination, destinationLength, ref destinationIndex, this.pendingData, this.pendingOffset, this.pendingLength);
        }
    }

    public void SeekSample(int column, int row) {
        this.bitPosition = row * this.rowStrideBits + (long)column * (long)this.bitsPerPixel;
        this.bytesToSkip = 0;
    }

    public void SeekRow(int row) {
        this.bitPosition = row * this.rowStrideBits;
        this.nextStop = this.bitPosition;
        // The skip count becomes zero or negative once row reaches region.B(), and ReadInto only
        // skips while it is positive.
        this.bytesToSkip = (int)(((long)this.region.B() - row) * this.rowStrideBits / 8);
    }

    public void ReadInto(IList<byte> data, int count, object destination, int destinationLength, ref int destinationIndex) {
        if (destination == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405851309));
        }

        if (destinationLength - destinationIndex <= 0) {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405851290), ResourceStrings.GetString(-1405851283));
        }

        if (count < 0) {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405850983), ResourceStrings.GetString(-1405851223));
        }

        int samples;
        int consumed = 0;
        // Skipping consumes at most this chunk; any bytes left over go on to ProcessBuffer below.
        if (this.bytesToSkip > 0) {
            int skipped = Math.Min(count, this.bytesToSkip);
            consumed += skipped;
            this.bitPosition += skipped * 8;
            this.bytesToSkip -= skipped;
        } else if (this.pendingData != null) {
            // Only a tail shorter than one sample can be joined with new bytes. A tail holding a
            // whole sample has to be drained by FlushPending first; otherwise the else branch
            // throws.
            if (this.pendingBits < this.bitsPerPixel) {
                long takenBytes;
                int row;
                // Borrows just enough bytes to complete one sample: with 12-bit samples and 4
                // pending bits, (12 - 4 + 7) / 8 gives 1 byte.
                long neededBytes = (this.bitsPerPixel - this.pendingBits + 7) / 8;
                takenBytes = Math.Min((long)count - consumed, neededBytes);
                long combinedLength = this.pendingLength + takenBytes;
                byte[] combined = new byte[combinedLength];
                int index;
                for (index = 0; index < this.pendingLength; index++) {
                    combined[index] = this.pendingData[index];
                }

                for (; index < combinedLength; index++) {
                    combined[index] = data[consumed++];
                    this.pendingLength++;
                }

                this.pendingData = combined;
                this.pendingBits += takenBytes * 8L;
                // If the chunk ran out before the sample was complete, the borrowed bytes stay
                // pending and consumed equals count, so nothing else runs.
                if (takenBytes == neededBytes) {
                    row = (int)(this.bitPosition / this.rowStrideBits);
                    int column = (int)((this.bitPosition % this.rowStrideBits) / this.bitsPerPixel);
                    samples = (int)(this.pendingBits / this.bitsPerPixel);
                    if (this.region.IsEmpty) {
                        samples = Math.Min(this.width - column, samples);
                    } else {
                        samples = Math.Min(this.region.b() - column, samples);
                    }

                    if (column == 0) {
                        this.BeginRow();
                    }

                    // Samples to the left of region.n() go to UnpackRowBytes instead of the
                    // destination.
                    if (column < this.region.n()) {
                        int skippedSamples = Math.Min(this.region.n() - column, samples);
                        this.UnpackRowBytes(combined, this.pendingOffset, this.pendingBitOffset, skippedSamples);
                        this.bitPosition += (long)skippedSamples * (long)this.bitsPerPixel;
                    } else {
                        samples = Math.Min(samples, destinationLength - destinationIndex);
                        this.UnpackSamples(destination, ref destinationIndex, combined, this.pendingOffset, this.pendingBitOffset, samples);
                        column += samples;
                        if (column == this.width) {
                            row++;
                            this.bitPosition = row * this.rowStrideBits;
                        } else {
                            this.bitPosition += (long)samples * (long)this.bitsPerPixel;
                        }
                    }

                    // When the position ends mid-byte, the last borrowed byte still holds unread
                    // bits, so stepping consumed back one hands that byte to ProcessBuffer again.
                    if (this.bitPosition % 8 > 0) {
                        consumed--;
                    }

                    this.pendingData = null;
                    this.pendingOffset = 0;
                    this.pendingLength = 0;
                    this.pendingBitOffset = 0;
                    this.pendingBits = 0;
                }
            } else {
                throw new DataException3(ResourceStrings.GetString(-1405851178));
            }
        }

        if (consumed < count) {
            this.ProcessBuffer(destination, destinationLength, ref destinationIndex, data, consumed, count);
        }

        this.bytesRead += count;
    }

    protected virtual void BeginRow() {
    }

    protected virtual void UnpackRowBytes(IList<byte> source, int offset, int bitOffset, int count) {
    }

    protected abstract void UnpackSamples(object destination, ref int destinationIndex, IList<byte> source, int offset, int bitOffset, int count);

    /// <summary>
    /// Decodes source from offset to end until the bits run short, the destination fills or the
    /// last row is done.
    /// </summary>
    private void ProcessBuffer(object destination, int destinationLength, ref int destinationIndex, IList<byte> source, int offset, int end) {
        int bitDepth = this.GetBitDepth();
        int row = (int)(this.bitPosition / this.rowStrideBits);
        int column = (int)((this.bitPosition % this.rowStrideBits) / bitDepth);
        // A position already past the image reads nothing and leaves the pending state as it was.
        if (row >= this.height || column >= this.width) {
            return;
        }

        int bitOffset = (int)(this.bitPosition % 8);
        long availableBits = ((long)end - offset) * 8 - bitOffset;
        while (availableBits >= bitDepth && destinationIndex < destinationLength && row < this.height) {
            int samples = 0;
            if (this.region.IsEmpty) {
                samples = Math.Min(this.width - column, (int)(availableBits / bitDepth));
            } else {
                this.AdvanceToRegion(source, ref offset, availableBits, ref column, ref row);
                // Samples are taken only once AdvanceToRegion has stopped exactly at nextStop;
                // otherwise this pass only moves the position.
                if (this.bitPosition == this.nextStop) {
                    bitOffset = (int)(this.bitPosition % 8);
                    samples = this.CountSamples((long)offset, (long)end, bitOffset, column);
                }
            }

            samples = Math.Min(samples, destinationLength - destinationIndex);
            if (samples > 0) {
                if (column == 0) {
                    this.BeginRow();
                }

                this.UnpackSamples(destination, ref destinationIndex, source, offset, bitOffset, samples);
                // Only fully used bytes advance offset: 3 samples of 4 bits starting 4 bits into a
                // byte cover 16 bits, so offset moves 2 bytes and bitOffset returns to 0.
                int consumedBytes = (int)(((long)samples * (long)bitDepth + bitOffset) / 8);
                offset += consumedBytes;
                column += samples;
                this.bitPosition += (long)samples * (long)bitDepth;
                if (column == this.width) {
                    column = 0;
                    row++;
                    // At row end, the padding bits sit in the byte where the last sample ended.
                    // Skipping that byte and the padding bits puts the next row on a byte
                    // boundary; for example, 15 row bits plus 1 padding bit reach 16.
                    if (this.rowPaddingBits > 0) {
                        offset++;
                        this.bitPosition += this.rowPaddingBits;
                    }
                }
            }

            bitOffset = (int)(this.bitPosition % 8);
            availableBits = ((long)end - offset) * 8 - bitOffset;
        }

        // Whatever is left inside the image, too short for a pixel or cut off by the destination,
        // is saved or dropped by StorePending.
        if (row < this.height) {
            this.StorePending(source, offset, end, bitOffset, availableBits, column, row);
        } else {
            this.pendingData = null;
        }
    }

    /// <summary>
    /// Moves bitPosition as far toward the next stop as the buffered bits allow: first in whole
    /// rows, then to the row end, then in whole samples. It then updates offset, column and row to
    /// match.
    /// </summary>
    private void AdvanceToRegion(IList<byte> source, ref int offset, long availableBits, ref int column, ref int row) {
        // When region.d(column, row) holds, the current position becomes the stop, so
        // ProcessBuffer's equality test passes and samples are read right away.
        if (this.region.d(column, row)) {
            this.nextStop = this.bitPosition;
            return;
        }

        // A new stop is chosen only after the old one is reached. Above region.B() it is column
        // region.n() of row region.B(). At or past region.m(), or on the row before it, it is the
        // image end. Otherwise it is column region.n() of the same row or of the next row.
        if (this.bitPosition >= this.nextStop) {
            if (row < this.region.B()) {
                this.nextStop = this.region.B() * this.rowStrideBits + this.region.n() * this.bitsPerPixel;
            } else if (row >= this.region.m()) {
                this.nextStop = this.height * this.rowStrideBits;
            } else if (column < this.region.n()) {
                this.nextStop = row * this.rowStrideBits + this.region.n() * this.bitsPerPixel;
            } else if (row + 1 == this.region.m()) {
                this.nextStop = this.height * this.rowStrideBits;
            } else {
                this.nextStop = (row + 1) * this.rowStrideBits + this.region.n() * this.bitsPerPixel;
            }
        }

        long target = Math.Min(this.bitPosition + (availableBits / this.rowStrideBits) * this.rowStrideBits, this.nextStop);
        availableBits -= target - this.bitPosition;
        // If the bits left after the whole rows reach the end of the target's row, the position
        // moves to that row end first, so the sample step below starts at a row start.
        if ((target % this.rowStrideBits) + availableBits >= this.rowStrideBits) {
            long toRowEnd = this.rowStrideBits - (target % this.rowStrideBits);
            long rowEnd = Math.Min(target + toRowEnd, this.nextStop);
            availableBits -= rowEnd - target;
            target = rowEnd;
        }

        target = Math.Min(target + (availableBits / this.bitsPerPixel) * this.bitsPerPixel, this.nextStop);
        int targetRow = (int)(target / this.rowStrideBits);
        int targetColumn = (int)((target % this.rowStrideBits) / this.bitsPerPixel);
        // Computed from the byte indices of both positions, so a sample that straddles a byte does
        // not move offset past that byte.
        int skippedBytes = (int)(target / 8 - this.bitPosition / 8);
        offset = offset + skippedBytes;
        // The stop can land partway into a row that lies from region.B() up to region.m() and
        // before region.b(). In that case the bytes of the row up to the stop go to
        // UnpackRowBytes, read from the row start if the row changed and from the old position if
        // not.
        if (targetRow >= this.region.B() && targetRow < this.region.m() && targetColumn < this.region.b() && targetColumn > 0) {
            if (row < targetRow) {
                int rowOffset = (int)((target - targetRow * this.rowStrideBits) / 8);
                this.BeginRow();
                this.UnpackRowBytes(source, offset - rowOffset, 0, targetColumn);
            } else {
                if (column == 0) {
                    this.BeginRow();
                }

                this.UnpackRowBytes(source, offset - skippedBytes, (int)(this.bitPosition % 8), targetColumn - column);
            }
        }

        column = targetColumn;
        row = targetRow;
        this.bitPosition = target;
    }

    private int CountSamples(long offset, long end, long bitOffset, int column) {
        // Counts the whole samples in the buffer, capped by the samples left before region.b().
        // For example, 5 bytes from bit 0 at 4 bits give 10, and column 7 with region.b() at 12
        // caps that at 5.
        int available = (int)((((end - offset) * 8 - bitOffset) / this.bitsPerPixel));
        int remaining = this.region.b() - column;
        return Math.Min(available, remaining);
    }

    private void StorePending(IList<byte> source, int offset, int end, int bitOffset, long availableBits, int column, int row) {
        if (end == offset) {
            this.pendingData = null;
            this.pendingLength = 0;
            this.pendingOffset = 0;
            this.pendingBitOffset = 0;
            this.pendingBits = 0;
            return;
        }

        if (availableBits < this.bitsPerPixel) {
            // Leftover bits in the area being read are copied into a new array, and ReadInto joins
            // them with the next chunk.
            if (this.region.IsEmpty || this.region.d(column, row) || (row >= this.region.B() && row < this.region.m() && column < this.region.b())) {
                this.pendingLength = (int)((long)end - offset);
                this.pendingData = new byte[this.pendingLength];
                for (int i = 0; i < this.pendingLength; i++) {
                    this.pendingData[i] = source[offset++];
                }

                this.pendingOffset = 0;
                this.pendingBitOffset = bitOffset;
                this.pendingBits = availableBits;
            } else {
                // Otherwise the leftover bits are passed over, and the rest of the row is skipped
                // as bytes in the next ReadInto.
                this.bitPosition += availableBits;
                this.bytesToSkip = (int)((this.rowStrideBits - (this.bitPosition % this.rowStrideBits)) / 8);
                this.pendingData = null;
                this.pendingLength = 0;
                this.pendingOffset = 0;
                this.pendingBitOffset = 0;
                this.pendingBits = 0;
            }
        } else {
            if (availableBits >= this.bitsPerPixel) {
                // Reached when the destination filled. Source is kept by reference, with
                // pendingLength as the end index, so FlushPending resumes from offset without
                // copying, and the caller's buffer has to stay unchanged until then.
                this.pendingLength = end;
                this.pendingData = source;
                this.pendingOffset = offset;
                this.pendingBitOffset = bitOffset;
                this.pendingBits = availableBits;
            }
        }
    }
}
