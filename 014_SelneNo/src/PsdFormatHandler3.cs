/*
 * Base class for PSD format detectors and block loaders. Its helpers read big-endian 4-byte values
 * from the stream. ReadSection accepts either the signature immediately or a length-prefixed block
 * followed by the signature, and throws if neither layout matches. IsSignatureValid tests the same
 * two layouts but returns a boolean instead of throwing.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using System;

/// <summary>
/// Block reader.
/// </summary>
[Tag]
internal abstract class PsdFormatHandler3 : IFormatDetector
{
    public abstract bool IsValidStream(StreamContainer stream);
    public abstract KeyedStreamBlock LoadImage(StreamContainer stream);
    protected internal static ClassIdentifier ReadSection(StreamContainer stream, System.Type type, int signature)
    {
        // If the first 4 bytes equal the signature, a default identifier is returned and the
        // stream stays just past those bytes.
        byte[] buffer = PsdIoHelpers.ReadBytes(stream, 4);
        ClassIdentifier identifier;
        if (ByteOrderConverter.ReadInt32BigEndian(buffer, 0) == signature)
            identifier = ClassIdentifier.CreateDefault();
        else
        {
            // Otherwise the 4 bytes are rewound so the block reader sees them as its length
            // prefix, and the signature must follow that block.
            stream.Seek(-buffer.Length, SeekOrigin.Current);
            bool flag;
            identifier = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream, out flag), flag);
            buffer = PsdIoHelpers.ReadBytes(stream, 4);
            if (ByteOrderConverter.ReadInt32BigEndian(buffer, 0) != signature)
                throw new PsdImageException(StringDecoder.DecodeString(312887108) + type.Name);
        }
        return identifier;
    }
    
    /// <summary>
    /// Skips one length-prefixed block. Returns false on a short read, a negative length or a
    /// length past the end of the stream. A zero length is followed by 4 more bytes. Example:
    /// length 0 consumes 8 bytes in total; length 10 consumes 14.
    /// </summary>
    protected static bool ReadLengthPrefixedBlock(StreamContainer stream)
    {
        bool result = false;
        byte[] buffer = new byte[4];
        if (stream.Read(buffer) == buffer.Length)
        {
            int length = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
            if (length == 0)
            {
                buffer = new byte[4];
                if (stream.Read(buffer) == buffer.Length)
                    result = true;
            }
            else
            {
                if (length < 0 || stream.Position + length > stream.Length)
                    return false;
                buffer = new byte[length];
                if (stream.Read(buffer) == buffer.Length)
                    result = true;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns 0 when fewer than 4 bytes can be read, so a short stream cannot match a nonzero
    /// signature.
    /// </summary>
    protected static int ReadLengthValue(StreamContainer stream)
    {
        int value = 0;
        byte[] buffer = new byte[4];
        if (stream.Read(buffer) == 4)
            value = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
        return value;
    }
    
    protected static bool IsSignatureValid(StreamContainer stream, int signature)
    {
        // If no block can be skipped, the position is restored and the signature is expected right
        // at the starting point.
        long position = stream.Position;
        if (ReadLengthPrefixedBlock(stream))
            return ReadLengthValue(stream) == signature;
        stream.Seek(position, SeekOrigin.Begin);
        return ReadLengthValue(stream) == signature;
    }
}
