/*
 * Writes the bytes of the held image to the codec's output stream through a BigEndianWriter. When
 * the image is a WrappedNodeProxy, LoadContent first makes sure the family info holds the default
 * key. It then reads a leading block and a cached range from the source and runs a table and frame
 * pass, and finally copies the whole source stream. Other images have their source stream copied
 * directly. ApplyLayer instead flushes a table writer built over the primary font of a CffFont
 * image.
 */
using System;
using System.IO;

internal sealed class ImageSerializer : ImageCodec
{
    public override void LoadContent()
    {
        WrappedNodeProxy proxy = this.image as WrappedNodeProxy;
        if (proxy != null)
        {
            BigEndianWriter writer = new BigEndianWriter(this.stream, false);
            try
            {
                // The cast throws InvalidCastException if the proxy's style info is not a CffFont.
                CffFont font = (CffFont)proxy.GetStyleInfo();
                // Adds the default key only when the check reports it missing, so repeated calls
                // do not add it twice.
                if (!proxy.GetFamilyInfo().bggh(StringKey.GetDefault()))
                {
                    proxy.GetFamilyInfo().bgge(StringKey.GetDefault());
                }

                MemoryStream buffer = new MemoryStream();
                try
                {
                    BinaryStreamReader2 reader = new BinaryStreamReader2(this.image.GetSource().apdn()[0].aczg(), 0L);
                    try
                    {
                        Animation animation = new Animation();
                        // The reader starts at offset 0, so this first read takes a leading block
                        // whose length comes from the font cache.
                        byte[] data = reader.ReadBytes(font.GetCache().cgne().awmt().bhqz());
                        buffer.Write(data, 0, data.Length);
                        // Reads the inclusive range between the two cached positions, cast from
                        // long to int: for positions 10 and 25 it reads 25 - 10 + 1 = 16 bytes.
                        data = reader.ReadBytes((int)(font.GetCache().cgnf().bpig() - font.GetCache().cgnf().bpie() + 1L));
                        buffer.Write(data, 0, data.Length);
                        TableWriter tableWriter = new TableWriter(reader);
                        Corner corner = new Corner();
                        tableWriter.WriteTable(corner);
                        FrameEncoder encoder = new FrameEncoder();
                        encoder.EncodeFrames(animation, corner);
                    }
                    finally
                    {
                        ((IDisposable)reader).Dispose();
                    }
                }
                finally
                {
                    if (buffer != null)
                    {
                        ((IDisposable)buffer).Dispose();
                    }
                }

                // The byte count is the stream Length cast to int.
                BinaryReader sourceReader = new BinaryReader(this.image.GetSource().apdn()[0].aczg().__n4a44c312f3270ae4422e5fd5());
                byte[] sourceBytes;
                try
                {
                    sourceBytes = sourceReader.ReadBytes((int)sourceReader.BaseStream.Length);
                }
                finally
                {
                    ((IDisposable)sourceReader).Dispose();
                }
                // Written after the source reader is disposed; the writer itself is disposed in
                // the outer finally, after these bytes.
                writer.WriteBytes(sourceBytes);
            }
            finally
            {
                ((IDisposable)writer).Dispose();
            }
        }
        else
        {
            // Non-proxy images skip the key check and table pass and copy the source bytes
            // unchanged.
            BigEndianWriter writer = new BigEndianWriter(this.stream, false);
            try
            {
                Stream source = this.image.GetSource().apdn()[0].aczg().__n4a44c312f3270ae4422e5fd5();
                BinaryReader sourceReader = new BinaryReader(source);
                byte[] sourceBytes;
                try
                {
                    sourceBytes = sourceReader.ReadBytes((int)source.Length);
                }
                finally
                {
                    ((IDisposable)sourceReader).Dispose();
                }
                writer.WriteBytes(sourceBytes);
            }
            finally
            {
                ((IDisposable)writer).Dispose();
            }
        }
    }

    /// <summary>
    /// Assumes the image is a CffFont: the as-cast yields null otherwise, and the GetPrimaryFont
    /// call then throws NullReferenceException.
    /// </summary>
    internal void ApplyLayer()
    {
        CffFont font = this.image as CffFont;
        BigEndianWriter writer = new BigEndianWriter(this.stream);
        try
        {
            TableWriter2 tableWriter = new TableWriter2(font.GetPrimaryFont().cjsr(), writer);
            tableWriter.Flush();
        }
        finally
        {
            ((IDisposable)writer).Dispose();
        }
    }
}
