/*
 * Gives cipher failures their own exception type while taking all of its behaviour from
 * CryptoException3 through the standard four constructor shapes.
 */
using System;

[Serializable]
internal class CipherException : CryptoException3
{
    public CipherException()
    {
    }

    public CipherException(string d)
        : base(d)
    {
    }

    public CipherException(string d, Exception e)
        : base(d, e)
    {
    }

    /// <summary>
    /// This is the serialization constructor that goes with [Serializable]. It lets the exception
    /// be rebuilt when it is deserialized.
    /// </summary>
    protected CipherException(System.Runtime.Serialization.SerializationInfo d, System.Runtime.Serialization.StreamingContext e)
        : base(d, e)
    {
    }
}
