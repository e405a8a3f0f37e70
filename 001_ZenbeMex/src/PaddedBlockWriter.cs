/*
 * Buffers bytes into blocks of GetHashSize length and runs each full block in place through a
 * CipherFeedbackTransform. On ReadBytes it pads and transforms the final block, copies the block's
 * first _macSize bytes out and calls Flush. A full block is transformed only when more data
 * arrives, so the last block stays buffered for padding. Attach flushes first, then initialises
 * the engine with the given parameters.
 */
using System;

internal sealed class PaddedBlockWriter : ITextStream
{
    private byte[] _cV;
    private int _cVPos;
    private IReadableCursor _engine;
    private IPayloadWriter _paddingScheme;
    private int _macSize;                         // macsize in bytes

    /// <summary>
    /// The default output size is half the block: a GetHashSize of 16 gives 64 bits, so ReadBytes
    /// writes 8 bytes.
    /// </summary>
    public PaddedBlockWriter(IHashSource cipher) : this(cipher, cipher.GetHashSize() * 8 / 2, null)
    {
    }

    public PaddedBlockWriter(IHashSource cipher, IPayloadWriter paddingScheme) : this(cipher, cipher.GetHashSize() * 8 / 2, paddingScheme)
    {
    }

    public PaddedBlockWriter(IHashSource cipher, int macSizeInBits) : this(cipher, macSizeInBits, null)
    {
    }

    public PaddedBlockWriter(IHashSource cipher, int macSizeInBits, IPayloadWriter paddingScheme)
    {
        if ((macSizeInBits % 8) != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077769341));
        }

        this._engine = new CipherFeedbackTransform(cipher);
        this._paddingScheme = paddingScheme;
        this._macSize = macSizeInBits / 8;

        this._cV = new byte[cipher.GetHashSize()];
        this._cVPos = 0;
    }

    public string ReadText()
    {
        return ((IHashSource)_engine).GetAlgorithmName();
    }

    public void Attach(ICipherParameters parameters)
    {
        Flush();

        ((IHashSource)this._engine).Initialize(true, parameters);
    }

    public int GetPosition()
    {
        return (this._macSize);
    }

    public void WriteByte(byte b)
    {
        // A full buffer is transformed only when another byte arrives, so a just-completed block
        // waits for ReadBytes.
        if (_cVPos == _cV.Length)
        {
            ((IHashSource)_engine).Transform(_cV, 0, _cV, 0);
            _cVPos = 0;
        }
        _cV[_cVPos++] = b;
    }

    public void WriteBytes(byte[] input, int inOff, int length)
    {
        if (length < 0)
            throw new ArgumentException(StringTable2.Lookup(-2076847602));

        int blockSize = _engine.GetHashSize();
        int gapLength = blockSize - _cVPos;

        // Example with block size 8, 3 bytes pending and 20 new bytes: 5 bytes fill the buffer,
        // which is transformed. One more whole block is transformed straight from input, and the
        // last 7 bytes stay buffered.
        if (length > gapLength)
        {
            Array.Copy(input, inOff, _cV, _cVPos, gapLength);

            ((IHashSource)this._engine).Transform(_cV, 0, _cV, 0);

            this._cVPos = 0;
            length -= gapLength;
            inOff += gapLength;

            while (length > blockSize)
            {
                ((IHashSource)this._engine).Transform(input, inOff, _cV, 0);

                length -= blockSize;
                inOff += blockSize;
            }
        }

        Array.Copy(input, inOff, _cV, _cVPos, length);

        this._cVPos += length;
    }

    public int ReadBytes(byte[] output, int outOff)
    {
        int blockSize = _engine.GetHashSize();

        // Without a scheme the block is zero-filled. A buffer that is already full gets no padding
        // and is transformed as it is.
        if (this._paddingScheme == null)
        {
            // pad with zeros
            while (this._cVPos < blockSize)
            {
                this._cV[this._cVPos++] = (byte)0;
            }
        }
        else
        {
            // With a scheme, a full buffer is transformed first, so the padding starts inside an
            // empty block.
            if (this._cVPos == blockSize)
            {
                ((IHashSource)this._engine).Transform(_cV, 0, _cV, 0);
                this._cVPos = 0;
            }
            this._paddingScheme.FillZeros(_cV, _cVPos);
        }

        ((IHashSource)this._engine).Transform(_cV, 0, _cV, 0);

        Array.Copy(this._cV, 0, output, outOff, this._macSize);

        this.Flush();

        return this._macSize;
    }

    public void Flush()
    {
        /*
         * clean the buffer.
         */
        Array.Clear(_cV, 0, _cV.Length);

        this._cVPos = 0;
        this._engine.ResetBuffers();
    }
}
