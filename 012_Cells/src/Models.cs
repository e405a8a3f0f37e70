/*
 * ProtocolHeader2 is a record of type 0x47a whose 20-byte body holds a 16-byte id starting at
 * offset 4. KeyedCipher is an abstract base in which each key-only operation forwards to its
 * WithKey form with a null BytePair. Write stores a message for subclasses to use.
 */
using System;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal sealed class ProtocolHeader2 : RecordBase3
{
    internal ProtocolHeader2(byte[] id)
    {
        this.typeCode = 0x47a;
        // Bytes 0 to 3 stay zero. Array.Copy throws ArgumentException if id holds fewer than 16
        // bytes.
        this.bodyBytes = new byte[20];
        Array.Copy(id, 0, this.bodyBytes, 4, 0x10);
    }
}

internal abstract class KeyedCipher : IDataTransform
{
    protected BaseMessage message;
    /// <summary>
    /// Subclasses must accept a null pair, because every shorter overload below passes null for it.
    /// </summary>
    public abstract byte[] ApplyWithKey(BytePair pair, FlaggedEquatable key, byte[] input);
    public virtual byte[] Apply(FlaggedEquatable key, byte[] input)
    {
        return this.ApplyWithKey(null, key, input);
    }

    public abstract bool VerifyWithKey(BytePair pair, byte[] signature, FlaggedEquatable key, byte[] input);
    public virtual bool Verify(byte[] signature, FlaggedEquatable key, byte[] input)
    {
        return this.VerifyWithKey(null, signature, key, input);
    }

    public abstract ByteSink EncodeWithKey(BytePair pair, FlaggedEquatable key);
    public virtual ByteSink Encode(FlaggedEquatable key)
    {
        return this.EncodeWithKey(null, key);
    }

    public abstract ByteSink DecodeWithKey(BytePair pair, FlaggedEquatable key);
    public virtual ByteSink Decode(FlaggedEquatable key)
    {
        return this.DecodeWithKey(null, key);
    }

    public abstract bool IsValid(FlaggedEquatable key);
    /// <summary>
    /// The message is only stored in the protected field here. Nothing in this class reads it.
    /// </summary>
    public virtual void Write(BaseMessage message)
    {
        this.message = message;
    }
}
