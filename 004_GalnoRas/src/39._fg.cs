/*
 * Buffers encoded objects in memory instead of writing them to the wrapped stream. Finish then
 * writes the whole buffer at once through WriteTagged with tag 48.
 */
using System.IO;

internal sealed class Asn1BufferStream : TaggedStreamWriter {
    private readonly MemoryStream buffer = new MemoryStream();
    public Asn1BufferStream(Stream stream) : base(stream) {
    }
    public Asn1BufferStream(Stream stream, int bufferSize, bool ownsStream) : base(stream, bufferSize, ownsStream) {
    }
    /// <summary>
    /// Each call opens a new Asn1OutputStream over the same buffer, so objects append in call
    /// order.
    /// </summary>
    public override void Write(AsnEncodable obj) {
        Asn1OutputStream output = new Asn1OutputStream(buffer);
        output.WriteObject(obj);
    }
    public override Stream GetStream() {
        return buffer;
    }
    public override void Finish() {
        WriteTagged(48, buffer.ToArray());
    }
}
