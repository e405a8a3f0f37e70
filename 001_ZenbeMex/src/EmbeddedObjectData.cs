/*
 * Keeps an optional CharsetKey header and a raw byte payload, and writes them to a stream in that
 * order. Read reverses this: it reads the key only when the packet says one is present, then
 * treats every remaining byte as the payload.
 */
using System;
using System.IO;

internal sealed class EmbeddedObjectData
{
    private readonly CharsetKey container;
    private readonly byte[] payload;
    public EmbeddedObjectData(CharsetKey container, byte[] payload) 
    {
        if (payload == null) 
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077824641));
        }
        this.container = container;
        this.payload = payload;
    }
    public CharsetKey GetContainer() 
    {
        return this.container;
    }
    public byte[] GetPayload() 
    {
        return this.payload;
    }
    public void WriteTo(Stream stream) 
    {
        // A null container writes only the payload bytes, so the output has no header at all.
        if (this.container != null) 
        {
            this.container.WriteTo(stream);
        }
        ArrayHelper.WriteBytes(this.payload, stream);
    }
    public static EmbeddedObjectData Read(IPacket packet, Stream stream) 
    {
        CharsetKey key = null;
        // The key must come first because the payload is read to the end of the stream, so nothing
        // can follow the payload.
        if (ArrayHelper.HasCharsetKey(packet)) 
        {
            key = CharsetKey.ReadFrom(stream);
            // A key whose trailing byte is zero is rejected with code 47.
            if (key.TrailByte() == 0) 
            {
                throw new CodecException2(47);
            }
        }
        byte[] data = ArrayHelper.ReadToEnd(stream);
        return new EmbeddedObjectData(key, data);
    }
}
