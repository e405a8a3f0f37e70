/*
 * Represents a chunk whose body is a signature byte array. The array is made either by encoding a
 * ResourceKind's name from signatureNames or by taking a 4-byte array as it is. GetSignatureKind
 * reverses the first path: it decodes the bytes with the same encoding and matches the text
 * against the table. WriteBody writes the chunk's own header and then the raw bytes.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
sealed class FormatSignature2 : ChunkDescriptor
{
    static readonly Dictionary<ResourceKind, string> signatureNames = new Dictionary<ResourceKind, string>
    {
        { ResourceKind.Ascii, ResourceStrings2.GetString(-923788215) },
        { ResourceKind.Utf16, ResourceStrings2.GetString(-923788194) },
        { ResourceKind.Utf8, ResourceStrings2.GetString(-923788253) },
        { ResourceKind.Utf32, ResourceStrings2.GetString(-923788248) }
    };

    byte[] signature;

    public FormatSignature2(ResourceKind kind)
    {
        if (kind == ResourceKind.Invalid)
            throw new FormatException(ResourceStrings2.GetString(-923788111));

        // A kind other than Invalid that has no table entry makes the dictionary indexer throw
        // KeyNotFoundException.
        signature = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073)).GetBytes(signatureNames[kind]);
    }

    public FormatSignature2(byte[] identifier)
    {
        if (identifier.Length != 4)
            throw new System.Exception(ResourceStrings2.GetString(-923788181));

        // The caller's array is kept by reference, so later changes to it alter what is written.
        signature = identifier;
    }

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1819177842;
    }

    public byte[] GetSignature()
    {
        return this.signature;
    }

    public ResourceKind GetSignatureKind()
    {
        var s = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073)).GetString(signature, 0, signature.Length);

        foreach (var kv in signatureNames)
        {
            if (kv.Value == s)
                return kv.Key;
        }
        // Bytes whose decoded text matches no table name give Invalid.
        return ResourceKind.Invalid;
    }

    public override int GetCrc()
    {
        // Returns the signature's length, such as 4 for a 4-byte identifier, or 0 when signature
        // is null.
        var size = 0;
        if (signature != null)
            size += signature.Length;

        return size;
    }

    public override int GetFlags()
    {
        return 6;
    }

    public override void WriteBody(StreamContainer stream, int index)
    {
        this.WriteOwnHeader(stream);
        stream.Write(this.signature);
    }
}
