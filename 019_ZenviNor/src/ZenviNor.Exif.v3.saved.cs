/*
 * Reads variable-width codes from a stream split into sub-blocks, each a length byte followed by
 * that many data bytes. Bytes are added to a bit buffer least significant bit first. blcy()
 * supplies the code width, and UpdateCodeMask must run after that width changes so extraction uses
 * the new mask. A zero-length sub-block ends the data, and from then on the value from blcu() is
 * returned instead of an extracted code.
 */
using System;
using ZenviNor;

internal partial class LzwDecoder : DecoderBase
{
    public LzwDecoder(StreamContainer stream, int initialCodeSize)
      : this(stream, initialCodeSize, BlockFlags.None, 1)
    {
    }

    protected LzwDecoder(StreamContainer stream, int initialCodeSize, BlockFlags flags, int blockOffset)
      : base(initialCodeSize, flags)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable.GetString(-934184002));
        this.dkqg = stream;
        this.dkqf = blockOffset;
        // Leaves room for the largest sub-block of 255 bytes after blockOffset leading bytes.
        // ReadDataBlock puts the length byte at index 0 and the data from index 1.
        this.dkqh = new byte[255 + this.dkqf];
        this.dkql = (1 << this.blcy()) - 1;
        // Setting the read position equal to the end makes the first code request fetch a
        // sub-block.
        this.dkqm = this.dkqf;
        this.dkqk = this.dkqf;
    }

    protected byte[] GetBuffer() => this.dkqh;

    protected void SetBuffer(byte[] buffer) => this.dkqh = buffer;

    protected StreamContainer GetStream() => this.dkqg;

    protected override BitResult __n51544b44ffb4efce219f1bfe()
    {
        BitResult result = default(BitResult);
        result.bpwy = true;
        int code = this.blcu();
        while (this.dkqj < this.blcy())
        {
            if (this.dkqk < this.dkqm)
            {
                // New bytes go above the bits already pending. For example, with 3 pending bits
                // the byte is shifted left 3.
                this.dkqi = (int)this.dkqh[this.dkqk++] << this.dkqj | this.dkqi;
                this.dkqj += 8;
            }
            else
            {
                BitResult block = this.ReadDataBlock();
                if (!block.bpwy)
                    return block;
                this.dkqm = block.bpwz;
                // A zero length is the terminator. Breaking here leaves code at blcu()'s value.
                if (this.dkqm <= 0)
                    break;
                this.dkqm += this.dkqf;
                this.dkqk = this.dkqf;
            }
        }
        if (this.dkqm > 0)
        {
            // Takes the low blcy() bits. For example, width 9 gives mask 511.
            code = this.dkqi & this.dkql;
            this.dkqi >>= this.blcy();
            this.dkqj -= this.blcy();
        }
        result.bpwz = code;
        return result;
    }

    protected override void UpdateCodeMask() => this.dkql = (1 << this.blcy()) - 1;

    protected virtual BitResult ReadDataBlock()
    {
        BitResult result = new BitResult();
        result.bpwy = false;
        // A missing length byte and a short data read both fail with the same string-table entry.
        // A length of zero succeeds with length 0.
        if (this.dkqg.Read(this.dkqh, 0, 1) != 1)
        {
            result.bpxa = StringTable.GetString(-934184013);
        }
        else
        {
            int length = (int)this.dkqh[0];
            if (this.dkqg.Read(this.dkqh, 1, length) == length)
            {
                result.bpwy = true;
                result.bpwz = length;
            }
            else
                result.bpxa = StringTable.GetString(-934184013);
        }
        return result;
    }
}
