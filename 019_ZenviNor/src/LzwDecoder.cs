/// <summary>
/// The lzw decoder class.
/// </summary>
internal partial class LzwDecoder : LzwDecoder2
{
    /// <summary>
    /// The buffer holds up to 255 block bytes after an offset of crif, and crim and crik both start
    /// at crif, so the first ReadCode2 call finds no bytes left and reads a block.
    /// </summary>
    protected LzwDecoder(ZenviNor.StreamContainer input, int size, BitWriter3 red, int bufferSize)
        : base(size, red)
    {
        if (input == null) throw new System.ArgumentNullException(ResourceStrings2.GetString(-923323084));
        this.crig = input;
        this.crif = bufferSize;
        this.crih = new byte[255 + this.crif];
        // Mask for the low GetCodeSize() bits; a code size of 9 gives 511.
        this.cril = (1 << GetCodeSize()) - 1;
        this.crim = this.crif;
        this.crik = this.crif;
    }

    /// <summary>
    /// Gets the buffer.
    /// </summary>
    /// <returns>The buffer.</returns>
    protected byte[] GetBuffer() => crih;

    /// <summary>
    /// Sets the buffer.
    /// </summary>
    protected void SetBuffer(byte[] value) => crih = value;

    protected ZenviNor.StreamContainer GetStream() => crig;

    protected override BlockResult2 ReadCode2()
    {
        BlockResult2 nextValue = default(BlockResult2);
        nextValue.degb = true;
        // Stays the end code if a zero-length block ends the data before a full code is gathered.
        int code = GetEndCode();
        while (crij < GetCodeSize())
        {
            // Bytes are packed least significant first: with 3 bits already held, the next byte
            // lands at bit 3 and crij becomes 11.
            if (crik < crim)
            {
                crii += crih[crik++] << crij;
                crij += 8;
            }
            else
            {
                BlockResult2 result = ReadBlock();
                // A failed block read is returned as is, carrying its message.
                if (!result.degb) return result;
                crim = result.degc;
                if (crim <= 0) break;
                crim += crif;
                crik = crif;
            }
        }

        if (crim > 0)
        {
            // With size 9 and 12 bits held, this takes the low 9 bits and leaves 3 for the next
            // call.
            code = crii & cril;
            crii >>= GetCodeSize();
            crij -= GetCodeSize();
        }

        nextValue.degc = code;
        return nextValue;
    }

    /// <summary>
    /// Called when the code size changes.
    /// </summary>
    protected override void OnCodeSizeChanged()
    {
        // Keeps the mask in step with the new code size.
        cril = (1 << GetCodeSize()) - 1;
    }

    /// <summary>
    /// Reads the next data block into the buffer.
    /// </summary>
    protected virtual BlockResult2 ReadBlock()
    {
        BlockResult2 nextValue = default(BlockResult2);
        nextValue.degb = false;
        // Expects a length byte followed by that many bytes; a short read gives degb false with a
        // message in degd.
        if (crig.Read(crih, 0, 1) != 1)
        {
            nextValue.degd = ResourceStrings2.GetString(-923323079);
        }
        else
        {
            int b = crih[0];
            if (crig.Read(crih, 1, b) == b)
            {
                nextValue.degb = true;
                nextValue.degc = b;
            }
            else
            {
                nextValue.degd = ResourceStrings2.GetString(-923323079);
            }
        }

        return nextValue;
    }
}
