/*
 * Holds a prefix label and a descriptor key part and writes them out in that order. One
 * constructor reads both from a stream, one takes both ready-made, and one builds the descriptor
 * from a fpv.
 */
using System.IO;
internal abstract class BinaryPayload : ResourceBase, ITextProvider {
	internal LabelProperty Prefix;
	internal KeyPart Descriptor;
	protected BinaryPayload(ejo a) {
		// The prefix is read before the descriptor, so the stream must hold them in that order.
		Prefix = LabelProperty.bbhh(ArgumentListBase.bjxv(ReadPrefixBytes(a)));
		Descriptor = new SourceAdapter(a).bcmx();
	}
	protected BinaryPayload(LabelProperty a, fpv b) {
		Descriptor = new KeyPart(1, b.naz(false));
		Prefix = a;
	}
	protected BinaryPayload(LabelProperty a, KeyPart b) {
		Descriptor = b;
		Prefix = a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string GetLabel() {
		return StringTable.buhs(-1670055657);
	}
	public override byte[] Serialize() {
		try {
			byte[] result = base.Serialize();
			return result;
		} catch (System.IO.IOException)	{
			return null;
		}
	}
	public override void WriteTo(ElementWriter a) {
		byte[] bytes = Prefix.bzqd();
		a.Write(bytes, 1, bytes.Length - 1);
		SourceAdapter adapter = new SourceAdapter(Descriptor);
		a.bmok(adapter);
	}
	public virtual KeyPart GetDescriptor() {
		return Descriptor;
	}
	public virtual LabelProperty GetPrefix() {
		return Prefix;
	}
	/// <summary>
	/// Returns a two-byte header of tag 6 and the length, followed by the bytes read; for example,
	/// length 3 gives [6, 3, b0, b1, b2]. Lengths 0 and 255 are rejected, and end of stream throws
	/// EndOfStreamException.
	/// </summary>
	protected static byte[] ReadPrefixBytes(ejo a) {
		int length = a.ReadByte();
		if (length < 0) {
			throw new System.IO.EndOfStreamException();
		}
		if (length == 0 || length == 255) {
			throw new System.IO.IOException(StringTable.buhs(-1670054217));
		}
		byte[] result = new byte[length + 2];
		a.asgb(result, 2, result.Length - 2);
		result[0] = 6;
		result[1] = (byte)length;
		return result;
	}
}
