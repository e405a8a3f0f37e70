/*
 * Bundles a new MemoryStream, a BitWriter4 built over it and a BinaryEncoder built over that bit
 * writer, exposed through GetWriter. Tag keeps the page number that was passed in.
 */
using System.IO;

internal sealed class PayloadWriter {
    public int Tag;
    private BinaryEncoder writer;
    public MemoryStream Buffer;
    public int Option;
    public BitWriter4 Bits;

    public PayloadWriter (int pageNumber, int option) {
        this.Buffer = new MemoryStream();
        this.Bits = new BitWriter4(Buffer);
        SetWriter(new BinaryEncoder(Bits, option));
        this.Tag = pageNumber;
    }
    public BinaryEncoder GetWriter() {
	    return writer;
	}
	private void SetWriter (BinaryEncoder writer) {
	    this.writer = writer;
	}
}
