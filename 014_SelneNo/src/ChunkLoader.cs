/*
 * Reads one length-prefixed block: an Int32 body size, 4 more bytes, the body parsed by
 * LoadImageBody, then a trailing 4-byte signature. In recovery mode, structural errors cause an
 * early return instead of an exception.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.ImageLoadOptions;

internal abstract class ChunkLoader : ImageLoaderBase
{
    public abstract AnimationFormat GetBlockId();

    public override int GetSignature()
    {
        return (int)this.GetBlockId();
    }

    public override SerializableBlock LoadImage(PngStream stream, LoadOptions options)
    {
        // Recovery is on when the options ask for any data recovery mode, or when they are
        // PngLoadOptions with StrictMode off.
        bool allowDataRecovery = options != null && options.DataRecoveryMode != DataRecoveryMode.None || ((options as PngLoadOptions) != null && !(options as PngLoadOptions).StrictMode);
        int id;
        long length;
        id = stream.ReadInt32();

        length = stream.Length;
        bool eof = stream.Position + 4 >= length;

        stream.Position += eof ? 0 : 4;
        // The first Int32 is the body size: if the position is 100 after the skip, a value of 20
        // puts the body end at 120.
        long startPosition = stream.Position + id;
        if (eof || startPosition >= length)
        {
            if (!allowDataRecovery)
            {
                throw new ImageLoadException("Incorrect Additional Info layer records reading.");
            }
            else
            {
                // A body end past the stream yields a new SignatureProvider instead of reading the
                // body.
                return new SignatureProvider();
            }
        }

        var result = LoadImageBody(stream, id);
        // Seeking to the computed end keeps the stream aligned, whatever LoadImageBody consumed.
        stream.Position = startPosition;

        if (stream.Position + 4 > stream.Length)
        {
            if (!allowDataRecovery)
            {
                throw new ImageLoadException("Incorrect Additional Info layer records reading.");
            }
            else
            {
                return result;
            }
        }
        else if (!allowDataRecovery)
        {
            if (!ImageLoaderBase.MatchesSignatureAt(stream, id))
            {
                throw new ImageLoadException(string.Format("Incorrect additional info block signature \"{0}\".", this.GetBlockId()));
            }
        }
        else
        {
            // Recovery skips the trailing 4 bytes without checking them.
            stream.Seek(4, SeekOrigin.Current);
        }

        return result;
    }
}
