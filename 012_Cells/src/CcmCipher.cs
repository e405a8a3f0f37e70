/*
 * Computes a truncated authentication tag over a record header and a data span, using one MAC
 * object set up in the constructor. The constructor keys that MAC from a KeyBytes span and picks
 * CbcMac or HmacAlgorithm by context. It also sets the block size, the tag length and a cap on
 * output length. EncryptAndPad calls EncryptBlock, then feeds extra padding into the same Mac and
 * resets it.
 */
using System;

internal sealed class CcmCipher
{
    #region Constructors
    public CcmCipher(BaseMessage context, BlockCipher cipher, byte[] keyData, int offset, int length)
    {
        Context = context;
        KeyBytes k = new KeyBytes(keyData, offset, length);
        Key = ByteUtil.mhb(k.GetKey());

        // Sha512Digest gets a block size of 128 and a tag length of 16; any other cipher gets 64
        // and 8, or a tag of 4 under CbcMac when its Length() is 20.
        if (cipher is Sha512Digest)
        {
            BlockSize = 128;
            TagLength = 16;
        }
        else
        {
            BlockSize = 64;
            TagLength = 8;
        }

        if (StreamIO.azdz(context))
        {
            Mac = new CbcMac(cipher);
            if (cipher.Length() == 20)
            {
                TagLength = 4;
            }
        }
        else
        {
            Mac = new HmacAlgorithm(cipher);
        }
        Mac.InitializeKey(k);

        MaxLength = Mac.HashSize();
        // MaxLength is the MAC's HashSize, capped at 10 when the context's yki flag is set.
        if (context.Keys().yki)
        {
            MaxLength = System.Math.Min(MaxLength, 10);
        }
    }
    #endregion
    #region Public Methods
    public byte[] GetKey()
    {
        return Key;
    }
     
    public int GetMaxLength()
    {
         return MaxLength;
    }
     
    public byte[] EncryptBlock(long sequence, byte type, byte[] data, int offset, int length)
    {
        Channel channel = Context.Inbound();
        bool shortHeader = channel.nyp();
        // Sequence goes at offset 0 and type at 8; the channel goes at 9 only in the 13-byte form,
        // and the length always fills the last two bytes.
        byte[] header = new byte[shortHeader ? 11 : 13];

        StreamIO.azeb(sequence, header, 0);
        StreamIO.azdz(type, header, 8);
        if (!shortHeader)
        {
            StreamIO.azdz(channel, header, 9);
        }
        StreamIO.azdz(length, header, header.Length - 2);
        Mac.Write(header, 0, header.Length);
        Mac.Write(data, offset, length);
        return TruncateToMax(CryptoFactory.byfe(Mac));
    }
     public byte[] EncryptAndPad(long sequence, byte type, byte[] data, int offset, int length, int fullLength, byte[] padding){
        
        byte[] result = EncryptBlock(sequence, type, data, offset, length);
        int lc_headerSize = (StreamIO.azdz(Context)) ? 11 : 13;
        // Example: header 13, TagLength 8, BlockSize 64, fullLength 100 and length 40 give
        // 121/64=1 minus 61/64=0, so one BlockSize chunk of padding is written.
        int _requiredPackets = BlockCount(lc_headerSize + fullLength) - BlockCount(lc_headerSize + length);
        while (--_requiredPackets >= 0)
        {
            Mac.Write(padding, 0, BlockSize);
        }
        
        Mac.WriteByte(padding[0]);
        Mac.Reset();
        return result;
    }
    #endregion
    #region Protected Methods
    protected int BlockCount(int a)
    {
        return (a + TagLength) / BlockSize;
    }
    protected byte[] TruncateToMax(byte[] c)
    {
        int lsp_bufferLength = c.Length;
        // Arrays within MaxLength are returned unchanged; longer ones go to ByteUtil.mha with
        // MaxLength.
        if (lsp_bufferLength > MaxLength)
        {
            return ByteUtil.mha(c, MaxLength);
        }
        else
            return c;
    }
    #endregion
    #region Fields
    protected readonly BaseMessage Context;
    protected readonly byte[] Key;
    
    protected readonly BlockCipher3 Mac;
    
    protected readonly int BlockSize;
    protected readonly int TagLength;
    protected readonly int MaxLength;

    #endregion
}
