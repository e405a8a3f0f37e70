/*
 * Reads variable-width codes from a shared stream made of length-prefixed blocks. ReadNextCode
 * gathers bytes, least significant first, into the bit buffer amrr and pulls a new block through
 * ReadBlock when the current block runs out. ReadBlock seeks back to the saved position under the
 * stream's lock and saves the new position afterwards, so other users of the stream may move it
 * between calls.
 */
using System;
using SelneNo;

internal partial class LzwDecoder : aut
{
    protected LzwDecoder(StreamContainer source, int initialValue, brn context, int minCodeSize)
        : base(initialValue, context)
    {
        this.streamStartPosition = 0L;
        bool flag = source == null;
        if (flag)
        {
            throw new ArgumentNullException(NameLookup.aiyd(342405350));
        }
        lock (source.SyncRoot)
        {
            this.stream = source;
            this.streamStartPosition = this.stream.Position;
        }
        this.minCodeSize = minCodeSize;
        this.amru = new byte[255 + this.minCodeSize];
        // A read index equal to the limit means no bytes are left, so the first ReadNextCode call
        // loads a block.
        this.blockBytesAvailable = this.minCodeSize;
        this.amrt = this.minCodeSize;
    }

    protected byte[] GetBuffer()
    {
        byte[] bytesBuffer = this.amru;
        return bytesBuffer;
    }

    protected void SetBuffer(byte[] buffer)
    {
        this.amru = buffer;
    }

    protected StreamContainer GetStream()
    {
        StreamContainer result = this.stream;
        return result;
    }

    protected override CodeResult ReadNextCode()
    {
        CodeResult result = default(CodeResult);
        result.bkhs = true;
        int code = EoiCode;
        while (this.amrs < this.amse())
        {
            bool flag = this.amrt < this.blockBytesAvailable;
            if (flag)
            {
                // Each new byte goes above the bits already held: starting with none, bytes 0x34
                // then 0x12 give 0x1234 and 16 bits.
                this.amrr = (int)this.amru[this.amrt++] << this.amrs | this.amrr;
                this.amrs += 8;
                continue;
            }
            CodeResult block = this.ReadBlock();
            bool flag2 = !block.bkhs;
            if (flag2)
            {
                return block;
            }
            this.blockBytesAvailable = block.bkht;
            // A zero-length block ends the data; the loop stops and EoiCode is returned with bkhs
            // still true.
            bool flag3 = this.blockBytesAvailable <= 0;
            if (flag3)
            {
                break;
            }
            this.blockBytesAvailable += this.minCodeSize;
            this.amrt = this.minCodeSize;
        }
        bool flag4 = this.blockBytesAvailable > 0;
        if (flag4)
        {
            // Takes the low bits as the code and shifts them out. If amse() is 9 and amsg() is
            // 0x1FF, 0x1234 yields code 0x34 and leaves 0x09 with 7 bits.
            code = (this.amrr & this.amsg());
            this.amrr >>= this.amse();
            this.amrs -= this.amse();
        }
        result.bkht = code;
        return result;
    }

    protected virtual CodeResult ReadBlock()
    {
        CodeResult result = default(CodeResult);
        result.bkhs = false;
        lock (this.stream.SyncRoot)
        {
            try
            {
                this.stream.Position = this.streamStartPosition;
                // A short read of either the length byte or the block data returns bkhs false with
                // a message in bkhu.
                bool flag = this.stream.Read(this.amru, 0, 1) != 1;
                if (flag)
                {
                    result.bkhu = NameLookup.aiyd(342405355);
                }
                else
                {
                    int count = (int)this.amru[0];
                    bool flag2 = this.stream.Read(this.amru, 1, count) == count;
                    if (flag2)
                    {
                        result.bkhs = true;
                        result.bkht = count;
                    }
                    else
                    {
                        result.bkhu = NameLookup.aiyd(342405355);
                    }
                }
            }
            finally
            {
                // The position is saved even after a short read, so the next block read resumes
                // where this one stopped.
                this.streamStartPosition = this.stream.Position;
            }
        }
        return result;
    }
}
