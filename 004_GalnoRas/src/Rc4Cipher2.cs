/*
 * Implements the RC4 stream cipher over a 256-byte permutation with two indices, x and y. Set
 * copies the key from a KeyParameter and runs the key schedule; each Transform call then advances
 * the shared state and XORs one keystream byte into each data byte, so both overloads continue the
 * same keystream. Encryption and decryption are the same operation, so the direction flag is not
 * used, and Reset reruns the schedule to restart the keystream.
 */
using System;

#nullable enable
/// <summary>
/// The Rivest Cipher 4 algorithm (RC4 for short).
/// </summary>
internal sealed class Rc4Cipher2 : IDataBlock
{
    private byte[] engineState;

    private int x;
    private int y;

    private byte[]? workingKey;

    private static readonly int StateLength = 256;

    public void Set(bool forEncryption_, ICipherParameters keyParam_)
    {
        if(keyParam_ is KeyParameter)
        {
            workingKey = ((KeyParameter) keyParam_).GetKeyCopy();

            SetKey(workingKey!);
        }
        else
        {
            throw new ArgumentException("invalid parameter passed to RC4 init - " + keyParam_.GetType().ToString());
        }
    }

    /// <summary>
    /// The standard name of this algorithm.
    /// </summary>
    public string Text()
    {
        return "RC4";
    }

    public byte Transform(byte data_)
    {
        x = (x + 1) & 0xff;
        y = (engineState[x] + y) & 0xff;

        // Do the byte-swap
        byte tmp_ = engineState[x];
        engineState[x] = engineState[y];
        engineState[y] = tmp_;

        // Xor the byte
        return (byte) (data_ ^ engineState[(engineState[x] + engineState[y]) & 0xff]);
    }

    public void Transform(
        byte[] inBytes_,
        int inOff_,
        int length_,
        byte[] outBytes_,
        int outOff_)
    {
        // Both bounds are checked before any byte is processed, so a rejected call leaves the
        // keystream position unchanged.
        if((inOff_ + length_) > inBytes_.Length)
        {
            throw new DataLengthException("input buffer too short");
        }

        if((outOff_ + length_) > outBytes_.Length)
        {
            throw new DataLengthException("output buffer too short");
        }

        for(int i_ = 0; i_ < length_; ++i_)
        {
            x = (x + 1) & 0xff;
            y = (engineState[x] + y) & 0xff;

            // Do the byte-swap
            byte tmp_ = engineState[x];
            engineState[x] = engineState[y];
            engineState[y] = tmp_;

            // Xor the byte
            outBytes_[i_ + outOff_] = (byte) (inBytes_[i_ + inOff_] ^ engineState[(engineState[x] + engineState[y]) & 0xff]);
        }
    }

    public void Reset()
    {
        SetKey(workingKey!);
    }

    private void SetKey(byte[] key_)
    {
        workingKey = key_;
        // Clearing x and y along with refilling the state makes the keystream start over from its
        // first byte.
        x = y = 0;

        if(engineState == null)
        {
            engineState = new byte[StateLength];
        }

        int i_;

        for(i_ = 0; i_ < StateLength; i_++)
        {
            engineState[i_] = (byte) i_;
        }

        int i1_ = 0;
        int i2_ = 0;

        for(i_ = 0; i_ < StateLength; i_++)
        {
            i2_ = ((key_[i1_] & 0xff) + engineState[i_] + i2_) & 0xff;

            // Do the byte-swap
            byte tmp_ = engineState[i_];
            engineState[i_] = engineState[i2_];
            engineState[i2_] = tmp_;

            // The key repeats cyclically across the 256 steps: a 5-byte key is used 51 full times
            // plus its first byte once more.
            i1_ = (i1_ + 1) % key_.Length;
        }
    }
}
