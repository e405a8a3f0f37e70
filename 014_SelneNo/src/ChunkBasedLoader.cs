/// <summary>
/// Reads one length-prefixed chunk. It reads an Int32 length, steps over four bytes, lets LoadCore
/// read the body, then moves to the chunk end and checks a four-byte trailer. In recovery mode a
/// short stream yields a SignatureHeader or the partial block instead of an ImageLoadException, and
/// the trailer check is skipped.
/// </summary>
internal abstract class ChunkBasedLoader : ImageLoaderBase2
{
    public abstract ChunkType GetChunkType();

    public override int GetSignatureLength()
    {
        // The signature length is the numeric value of the chunk type.
        return (int)GetChunkType();
    }

    public override ChecksummedBlock Load(BigEndianStream stream, SelneNo.LoadOptions loadOptions)
    {
        // && binds tighter than ||, so either a recovery mode other than NoRecovery or non-strict
        // PngLoadOptions enables recovery.
        bool recover = loadOptions != null && loadOptions.DataRecoveryMode != SelneNo.DataRecoveryMode.NoRecovery || loadOptions is SelneNo.ImageLoadOptions.PngLoadOptions && !(loadOptions as SelneNo.ImageLoadOptions.PngLoadOptions).StrictMode;
        int length = stream.ReadInt32();
        long streamLength = stream.Length;
        // If four bytes do not remain after the length, nothing is skipped and the chunk counts as
        // truncated.
        bool truncated = stream.Position + 4L >= streamLength;
        stream.Position += truncated ? 0 : 4;
        long end = stream.Position + length;
        if (truncated || end >= streamLength)
        {
            if (recover)
            {
                return new SignatureHeader();
            }

            throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522903076));
        }

        ChecksummedBlock block = LoadCore(stream, length);
        // The position is reset to the computed end however much LoadCore actually read.
        stream.Position = end;
        if (stream.Position + 4L > stream.Length)
        {
            if (recover)
            {
                return block;
            }

            throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522903076));
        }

        if (!recover)
        {
            if (!ImageLoaderBase2.CheckSignatureAt(stream, length))
            {
                throw new SelneNo.CoreExceptions.ImageLoadException(string.Format(StringTable.GetString(1522903270), GetChunkType()));
            }
        }
        else
        {
            // In recovery mode the four trailer bytes are stepped over without being checked.
            stream.Seek(4L, SelneNo.SeekOrigin.Current);
        }

        return block;
    }
}
