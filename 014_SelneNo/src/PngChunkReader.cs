/*
 * Reads one PNG chunk: the length field, the four-byte type, the body through LoadImageBody, then
 * the four bytes after the body. Subclasses supply the chunk type. IHDR, IDAT, PLTE and IEND count
 * as required chunks, and faults in them are treated more strictly.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.ImageLoadOptions;

internal abstract class PngChunkReader : ImageLoaderBase
{
    public abstract ChunkType GetChunkType();

    public bool HasRequiredChunks()
    {
        switch (GetChunkType())
        {
            case ChunkType.IHDR:
            case ChunkType.IDAT:
            case ChunkType.PLTE:
            case ChunkType.IEND:
                return true;

            default:
                return false;
        }
    }

    public override int GetSignature()
    {
        return (int)GetChunkType();
    }

    public override SerializableBlock LoadImage(PngStream stream, LoadOptions options)
    {
        // Strict mode is false with no options and true when data recovery is disabled; otherwise
        // it holds only for PngLoadOptions whose StrictMode is set.
        PngLoadOptions pngOptions = null;
        var strict = false;
        if (options != null)
        {
            if (options.DataRecoveryMode != DataRecoveryMode.Disabled)
            {
                pngOptions = options as PngLoadOptions;
                strict = pngOptions != null && pngOptions.StrictMode;
            }
            else
            {
                strict = true;
            }
        }

        var length = stream.ReadInt32();
        stream.Seek(4, SeekOrigin.Current);
        // End of the body: with the length read at offset 0 and a length of 13, the type ends at
        // 8, the body ends at 21, and the trailing four bytes sit at 21–24.
        var position = stream.Position + length;
        if (position >= stream.Length)
        {
            if (HasRequiredChunks() && strict)
            {
                ImageLoaderBase.CreateLoadException();
            }

            // A chunk that reaches the stream end is still read. Any failure yields a new
            // SignatureProvider, and either way the stream is left past the trailing four bytes.
            SerializableBlock var;
            try
            {
                var = LoadImageBody(stream, length);
            }
            catch
            {
                var = new SignatureProvider();
            }
            finally
            {
                stream.Seek(position + 4, SeekOrigin.Begin);
            }

            return var;
        }

        var basicChunk = LoadImageBody(stream, length);
        position = stream.Seek(position, SeekOrigin.Begin);
        if (position + 4 > stream.Length)
        {
            if (strict)
            {
                ImageLoaderBase.CreateLoadException();
            }

            return basicChunk;
        }

        if (strict)
        {
            // In strict mode, a failed check throws for a required chunk and drops any other chunk
            // by returning null. Lenient mode skips the four bytes without checking them.
            if (!ImageLoaderBase.MatchesSignatureAt(stream, length))
            {
                if (HasRequiredChunks())
                {
                    throw new ImageLoadException(string.Format(
                        StringDecoder.DecodeString(312968924),
                        GetChunkType()));
                }

                return null;
            }
        }
        else
        {
            stream.Seek(4, SeekOrigin.Current);
        }

        return basicChunk;
    }
}
