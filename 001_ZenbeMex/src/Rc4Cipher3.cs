/// <summary>
/// Stream cipher built on a 256-entry byte permutation. SetOptions checks the key length and the
/// wrapper's length, keeps the key and IV, and runs KeySchedule; it must run before any decoding
/// because the box starts null. DecodeBlock and DecodeByte share the box and indices, so successive
/// calls continue one keystream. Output is input XOR keystream, so the same steps encrypt and
/// decrypt, and Reset restarts the keystream from the stored key and IV.
/// </summary>
internal class Rc4Cipher3 : IDecoder
{
    protected byte streamIndexI;

    protected byte[] sBox;

    protected byte streamIndexJ;

    protected byte[] iv;

    protected byte[] key;

    public Rc4Cipher3()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual string GetName()
    {
        return StringTable2.Lookup(-2077765152);
    }

    public virtual void SetOptions(bool forEncryption, ICipherParameters parameters)
    {
        ByteWrapper2 wrapper = parameters as ByteWrapper2;
        if (wrapper == null)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077765603));
        }
        KeyParameter keyParameter = wrapper.GetInner() as KeyParameter;
        if (keyParameter == null)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077765585));
        }
        int num = keyParameter.GetBytes().Length;
        if (num < 16 || num > 64)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077765511));
        }
        int minimumKeyBytes = wrapper.GetLength();
        if (minimumKeyBytes < 16 || minimumKeyBytes > 64)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077765481));
        }
        key = keyParameter.GetBytes();
        iv = wrapper.ToArray();
        KeySchedule(key, iv);
    }

    protected virtual void KeySchedule(byte[] keyBytes, byte[] ivBytes)
    {
        streamIndexI = 0;
        streamIndexJ = 0;
        sBox = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            sBox[i] = (byte)i;
        }
        MixKey(sBox, ref streamIndexJ, keyBytes);
        MixKey(sBox, ref streamIndexJ, ivBytes);
    }

    public virtual void DecodeBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        ArgumentChecks.ValidateInput(input, inputOffset, length, StringTable2.Lookup(-2076846701));
        ArgumentChecks.ValidateOutput(output, outputOffset, length, StringTable2.Lookup(-2076847580));
        for (int i = 0; i < length; i++)
        {
            byte b = sBox[streamIndexI];
            // Precedence makes the index (j + b) & 0xFF, and j becomes the box entry at that
            // index.
            streamIndexJ = sBox[streamIndexJ + b & 0xFF];
            byte b2 = sBox[streamIndexJ];
            // The keystream byte is box[(box[box[j]] + 1) & 0xFF], and the two entries are then
            // swapped.
            output[outputOffset + i] = (byte)(input[inputOffset + i] ^ sBox[sBox[b2] + 1 & 0xFF]);
            sBox[streamIndexI] = b2;
            sBox[streamIndexJ] = b;
            // As a byte, the index wraps from 255 back to 0 without masking.
            streamIndexI++;
        }
    }

    public virtual void Reset()
    {
        KeySchedule(key, iv);
    }

    public virtual byte DecodeByte(byte input)
    {
        byte b = sBox[streamIndexI];
        streamIndexJ = sBox[streamIndexJ + b & 0xFF];
        byte b2 = sBox[streamIndexJ];
        byte result = (byte)(input ^ sBox[sBox[b2] + 1 & 0xFF]);
        sBox[streamIndexI] = b2;
        sBox[streamIndexJ] = b;
        streamIndexI++;
        return result;
    }

    internal static void MixKey(byte[] box, ref byte index, byte[] keyBytes)
    {
        byte b = index;
        int num = keyBytes.Length;
        int num2 = 0;
        // The 768 rounds pass over the box three times, starting from the index passed in, so the
        // IV mix builds on the key mix.
        for (int i = 0; i < 768; i++)
        {
            byte b2 = box[i & 0xFF];
            b = box[b + b2 + keyBytes[num2] & 0xFF];
            // Advances the key position without a modulo. With 16 bytes, position 3 gives -12, and
            // its sign mask adds 16 back to give 4, while position 15 gives 0. An empty key array
            // fails on the first read.
            int num3 = num2 + 1 - num;
            num2 = num3 + (num & (num3 >> 31));
            box[i & 0xFF] = box[b];
            box[b] = b2;
        }
        index = b;
    }
}
