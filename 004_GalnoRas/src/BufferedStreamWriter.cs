/*
 * Each Write encodes a value into a private memory buffer instead of the target stream, and
 * GetStream exposes that same buffer. Finish then passes the whole buffer to WriteTagged with tag
 * 49, so the collected values reach the base writer only when Finish is called.
 */
using System.IO;
internal sealed class BufferedStreamWriter : TaggedStreamWriter
{
    private readonly MemoryStream buffer = new MemoryStream();
    public BufferedStreamWriter(Stream outStream) : base(outStream)
    {
    }
    public BufferedStreamWriter(Stream outStream, int tagNo, bool isExplicit) : base(outStream, tagNo, isExplicit)
    {
    }
    public override void Write(AsnEncodable value)
    {
        new Asn1OutputStream(this.buffer).__nf42a1db6f45f6596beea105d(value);
    }
    public override Stream GetStream()
    {
        return this.buffer;
    }
    public override void Finish()
    {
        this.WriteTagged(49, buffer.ToArray());
    }
}
