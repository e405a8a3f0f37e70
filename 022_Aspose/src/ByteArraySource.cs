/*
 * Presents a byte array as a byte source: one lbd opens a new MemoryStream over the array, and the
 * other returns a new source holding the same array reference.
 */
using System.IO;
using Aspose.PSD;
internal sealed class ByteArraySource : ByteSourceBase
{
    private byte[] data;
    private ByteArraySource() {
    }
    public ByteArraySource(byte[] data) {
        this.data = data;
    }
    public override System.IO.Stream lbd() {
        return new MemoryStream(data);
    }
    public override object lbd() {
        return new ByteArraySource(this.data);
    }
}
