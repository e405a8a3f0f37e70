/// <summary>
/// Wraps and unwraps data with a block cipher. Wrap appends one zero block, splits the buffer into
/// half blocks and mixes them through six passes of cipher calls keyed by a round counter.
/// ProcessBlock runs the same rounds backwards and checks the zero block. Wrap requires Init(true,
/// ...), and ProcessBlock refuses a transform initialised for encryption.
/// </summary>
internal sealed class KeyWrapTransform : IStreamCodec2
{
    private KeyParameter _key;
    private BlockCipherEngine _encryptor;
    private bool _initializedForEncryption;
    private int _blockSize;

    public KeyWrapTransform(int blockSize)
    {
        _encryptor = new BlockCipherEngine(blockSize);
        _key = null;
        // The constructor takes bits while _blockSize holds bytes: 128 gives 16, so a half block
        // is 8 bytes.
        _blockSize = blockSize / 8;
    }

    public string AlgorithmName
    {
        get { return "AES_CBC_IV"; }
    }

    public void Init(bool value, ICipherParameters parameters)
    {
        _initializedForEncryption = value;
        // Only a KeyParameter is accepted. Any other parameter object throws, but the direction
        // flag has already been stored.
        if (parameters is KeyParameter)
        {
            _key = (KeyParameter)parameters;
            _encryptor.Init(value, _key);
            return;

        }
        throw new System.ArgumentException("Unknown Encryption provider");
    }

    public byte[] Wrap(byte[] data, int offs, int size)
    {
        if (!_initializedForEncryption)
            throw new System.InvalidOperationException("Cannot encrypt without setting up IsEncryption to true");

        if ((size % _blockSize) != 0)
            throw new System.ArgumentException("Size must be multiple of BlockSize");

        byte[] encryptedData;
        // blockTimesTwo counts the half blocks of the output. For 16 input bytes and a 16-byte
        // block it is 2*(1+1)=4, giving 32 output bytes, and maxCounter is 3*6=18 rounds.
        int blockTimesTwo = 2 * (1 + size / _blockSize);
        System.Collections.Generic.List<byte[]> encryptedB;
        int i, j, pos;
        byte[] outBytes;
        int maxCounter = (blockTimesTwo - 1) * 6;
        byte[] finalArr;
        // The extra block stays zero, and it is what ProcessBlock checks after unwrapping.
        encryptedData = new byte[size + _blockSize];
        System.Array.Copy(data, offs, encryptedData, 0, size);

        encryptedB = new System.Collections.Generic.List<byte[]>();
        // finalArr holds the running first half block, and the loop below puts the remaining half
        // blocks into encryptedB (three of them for 32 bytes).
        finalArr = new byte[_blockSize / 2];

        System.Array.Copy(encryptedData, 0, finalArr, 0, _blockSize / 2);

        pos = (encryptedData.Length - _blockSize / 2);

        int minusPos = _blockSize / 2;
        while (pos != 0)
        {
            byte[] A = new byte[_blockSize / 2];

            System.Array.Copy(encryptedData, minusPos, A, 0, _blockSize / 2);
            encryptedB.Add(A);
            pos -= _blockSize / 2;
            minusPos += _blockSize / 2;
        }

        for (pos = 0; pos < maxCounter; pos++)
        {
            // Each round encrypts [finalArr | first stored half] and XORs the counter bytes (1 up
            // to maxCounter) into the right half. It keeps that right half as finalArr, shifts
            // encryptedB down by one and stores the left half last.
            System.Array.Copy(finalArr, 0, encryptedData, 0, _blockSize / 2);
            System.Array.Copy(encryptedB[0], 0, encryptedData, _blockSize / 2, _blockSize / 2);
            _encryptor.ProcessBlock(encryptedData, 0, encryptedData, 0);
            outBytes = EndianBitConverter.GetUInt32LittleEndianBytes((uint)(pos + 1));
            for (i = 0; i < outBytes.Length; i++)
                encryptedData[i + _blockSize / 2] ^= outBytes[i];
            System.Array.Copy(encryptedData, _blockSize / 2, finalArr, 0, _blockSize / 2);
            for (j = 2; j < blockTimesTwo; j++)
                System.Array.Copy(encryptedB[j-1], 0, encryptedB[j-2], 0, _blockSize / 2);
            System.Array.Copy(encryptedData, 0, encryptedB[blockTimesTwo - 2], 0, _blockSize / 2);
        }

        // The output is finalArr followed by every stored half, filling all size + _blockSize
        // bytes.
        System.Array.Copy(finalArr, 0, encryptedData, 0, _blockSize / 2);

        minusPos = _blockSize / 2;
        for (pos = 0; pos < blockTimesTwo - 1; pos++)
        {
            System.Array.Copy(encryptedB[pos], 0, encryptedData, minusPos, _blockSize / 2);
            minusPos += _blockSize / 2;
        }

        return encryptedData;
    }

    public byte[] ProcessBlock(byte[] data, int offs, int size)
    {
        if (_initializedForEncryption)
            throw new System.InvalidOperationException("Cannot decrypt without setting up IsEncryption to false");

        if ((size % _blockSize) != 0)
            throw new System.ArgumentException("Size must be multiple of BlockSize");

        byte[] encryptedData;
        // Here size already includes the extra block, so 32 bytes with a 16-byte block give 4 half
        // blocks and 18 rounds, matching Wrap.
        int blockTimesTwo = 2 * size / _blockSize;
        System.Collections.Generic.List<byte[]> encryptedB;
        int i, j, pos;
        byte[] outBytes;
        int maxCounter = (blockTimesTwo - 1) * 6;
        byte[] finalArr;
        encryptedData = new byte[size];
        System.Array.Copy(data, offs, encryptedData, 0, size);
        finalArr = new byte[_blockSize / 2];
        System.Array.Copy(encryptedData, 0, finalArr, 0, _blockSize / 2);
        encryptedB = new System.Collections.Generic.List<byte[]>();

        pos = (encryptedData.Length - _blockSize / 2);

        int stepPos = _blockSize / 2;
        while (pos != 0)
        {
            byte[] A = new byte[_blockSize / 2];
            System.Array.Copy(encryptedData, stepPos, A, 0, _blockSize / 2);
            encryptedB.Add(A);
            pos -= _blockSize / 2;
            stepPos += _blockSize / 2;
        }

        for (pos = 0; pos < maxCounter; pos++)
        {
            // Undoes one Wrap round. The last stored half and finalArr form the block, and the
            // counter runs from maxCounter down to 1 and is XORed in before decrypting. The left
            // half becomes finalArr, encryptedB shifts up, and the right half goes first.
            System.Array.Copy(encryptedB[blockTimesTwo - 2], 0, encryptedData, 0, _blockSize / 2);
            System.Array.Copy(finalArr, 0, encryptedData, _blockSize / 2, _blockSize / 2);
            outBytes = EndianBitConverter.GetUInt32LittleEndianBytes((uint)(maxCounter - pos));
            for (i = 0; i < outBytes.Length; i++)
                encryptedData[i + _blockSize / 2] ^= outBytes[i];

            _encryptor.ProcessBlock(encryptedData, 0, encryptedData, 0);
            System.Array.Copy(encryptedData, 0, finalArr, 0, _blockSize / 2);
            for (j = 2; j < blockTimesTwo; j++)
                System.Array.Copy(encryptedB[blockTimesTwo - j - 1], 0, encryptedB[blockTimesTwo - j], 0, _blockSize / 2);
            System.Array.Copy(encryptedData, _blockSize / 2, encryptedB[0], 0, _blockSize / 2);
        }

        System.Array.Copy(finalArr, 0, encryptedData, 0, _blockSize / 2);

        stepPos = _blockSize / 2;
        for (i = 0; i < blockTimesTwo - 1; i++)
        {
            System.Array.Copy(encryptedB[i], 0, encryptedData, stepPos, _blockSize / 2);
            stepPos += _blockSize / 2;
        }

        // The trailing block must come back all zero, as Wrap appended it. Any set bit throws;
        // otherwise that block is cut off.
        byte finalOR = 0x00;
        for (i = encryptedData.Length - _blockSize; i < encryptedData.Length; i++)
            finalOR |= encryptedData[i];

        if (finalOR != 0)
            throw new CipherException2("Unable to decrypt data");

        return ByteArrayHelper.SubArray(encryptedData, 0, encryptedData.Length - _blockSize);
    }
}
