/*
 * Opens an encrypted archive entry as a readable stream. OpenStream returns the source's context
 * stream unchanged. The three Decrypt entry points turn characters or raw bytes into key material
 * and call DecryptWithKey. That method derives a key and, if a stored payload exists, decrypts it
 * to get the real algorithm and key. It then layers a cipher stream, and a deflate stream for bma
 * sources, over the source context. Finally it checks two bytes after the cipher header before
 * returning the stream. Failures other than ArchiveWriteException are wrapped in one.
 */
using System;
using System.IO;

internal sealed class DecryptionStream : CompressedEntry
{
    private readonly EncryptionInfo4 encryptionInfo;

    internal DecryptionStream(EncryptionInfo4 d, BinaryRecord2 e) : base(e)
    {
        encryptionInfo = d;
    }

    public override Stream OpenStream()
    {
        return source.GetContext();
    }

    /// <summary>
    /// The second cror argument is false for this path and true for DecryptAsciiText. DecryptBytes
    /// passes its bytes through as they are, with the derive flag false.
    /// </summary>
    public Stream DecryptText(char[] d)
    {
        return DecryptWithKey(ChunkFactory.cror(d, false), true);
    }

    public Stream DecryptAsciiText(char[] d)
    {
        return DecryptWithKey(ChunkFactory.cror(d, true), true);
    }

    public Stream DecryptBytes(byte[] d)
    {
        return DecryptWithKey(d, false);
    }

    internal Stream DecryptWithKey(byte[] d, bool e)
    {
        try
        {
            KeyAlgorithm algorithm = encryptionInfo.GetAlgorithm();
            KeyParameter key = ChunkFactory.cror(algorithm, encryptionInfo.GetParameters(), d, e);

            byte[] payload = encryptionInfo.GetPayload();
            // The payload decrypts to one algorithm byte followed by key bytes. For example, 33
            // decrypted bytes give an algorithm from byte 0 and a 32-byte key.
            if (payload != null && payload.Length != 0)
            {
                string keyCipherName = ChunkFactory.cror(algorithm) + StringTable2.Lookup(-2077981049);
                IStreamCodec keyCodec = ExportFactory.bltt(keyCipherName);
                keyCodec.Process(false, new ByteWrapper2(key, new byte[keyCodec.Count()]));
                byte[] array = keyCodec.Process2(payload);
                algorithm = (KeyAlgorithm)array[0];
                key = ByteDecoder.dbyj(ChunkFactory.cror(algorithm), array, 1, array.Length - 1);
            }

            IStreamCodec cipher = CreateCipher(algorithm);
            byte[] header = new byte[cipher.Count()];
            cipher.Process(false, new ByteWrapper2(key, header));
            stream = PeekableStream.Wrap(new CipherOutputStream(source.GetContext(), cipher, null));

            // For bma sources, decompression is layered on top of decryption, so the header and
            // check bytes below are read from inflated data.
            if (source is bma)
            {
                var reader = new CompressedEntry.BackwardBufferedStream(stream);
                IByteStream inflater = ChunkFactory.cros(BlockKind.Deflate);
                stream = new ovb(reader, inflater, null);
            }

            // The header length equals the cipher's Count(). A short read raises
            // EndOfStreamException, which the general catch wraps in ArchiveWriteException.
            if (Guard.CheckBuffer(stream, header, 0, header.Length) < header.Length)
                throw new EndOfStreamException(StringTable2.Lookup(-2077967405));

            int num = stream.ReadByte();
            int num2 = stream.ReadByte();

            if (num < 0 || num2 < 0)
                throw new EndOfStreamException(StringTable2.Lookup(-2077967405));

            // The stream is accepted when the two bytes after the header repeat the header's last
            // two bytes, or when both are zero.
            bool flag = header[header.Length - 2] == (byte) num && header[header.Length - 1] == (byte) num2;
            bool flag2 = num == 0 && num2 == 0;
            
            if (!flag && !flag2)
                throw new PageCacheException(StringTable2.Lookup(-2077967373));

            return stream;
        }
        catch (ArchiveWriteException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077968275), ex);
        }
    }

    /// <summary>
    /// The cipher name is built from the algorithm's name plus table strings, and the middle part
    /// depends on whether the source is bma.
    /// </summary>
    private IStreamCodec CreateCipher(KeyAlgorithm d)
    {
        string str = source is bma ? StringTable2.Lookup(-2077967864) : StringTable2.Lookup(-2077967847);
        string text = ChunkFactory.cror(d) + StringTable2.Lookup(-2076934812) + str + StringTable2.Lookup(-2077967866);

        return ExportFactory.bltt(text);
    }
}
