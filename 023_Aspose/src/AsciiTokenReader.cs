/*
 * Gathers an ASCII token while the Chunk2 base walks the data. The constructor sets five
 * ResourceCache byte sequences as fem and leaves fen empty. ConsumeByte adds each consumed byte
 * except spaces to a builder, and Finish stores the builder text as the token. Reset clears both,
 * so one instance can read again.
 */
using System;
using System.Text;

internal sealed class AsciiTokenReader : Chunk2 {

	String token;
	private StringBuilder builder;

	public AsciiTokenReader(Chunk2 parent, Byte[] data) : base(parent, data) {
	fen = new Byte[0][];
	fem =
new Byte[][] {
	Encoding.ASCII.GetBytes(ResourceCache.Lookup(596723243)),
	Encoding.ASCII.GetBytes(ResourceCache.Lookup(596737418)),
	Encoding.ASCII.GetBytes(ResourceCache.Lookup(596737530)),
	Encoding.ASCII.GetBytes(ResourceCache.Lookup(596737506)),
	Encoding.ASCII.GetBytes(ResourceCache.Lookup(596737514))
};
	this.builder = new StringBuilder();
	}

	public String Token() {
	return token;
	}

	public void Token(String value) {
	token = value;
	}

	public override void Reset() {
	token = null;
	this.builder = new StringBuilder();
	base.Reset();
	}

	protected override Boolean TryReadBlock(Int32 position, out Byte[] block, out Int32 next) {
	// Always reports success with an empty block and next equal to position, so no bytes are taken
	// here.
	next = position;
	block = new Byte[0];
	return true;
	}

	protected override Byte[] ReadByteAt(Int32 position, out Int32 index) {
	Byte[] result = base.ReadByteAt(position, out index);

	// A match whose byte is not the first byte of the first, fourth or fifth sequence moves index
	// back to position - 1.
	if (result != null && fep[index] != Encoding.ASCII.GetBytes(ResourceCache.Lookup(596723243))[0] &&
		fep[index] != Encoding.ASCII.GetBytes(ResourceCache.Lookup(596737506))[0] &&
		fep[index] != Encoding.ASCII.GetBytes(ResourceCache.Lookup(596737514))[0]) {
		index = position - 1;
	}

	return result;
	}

	protected override void ConsumeByte(Int32 index) {
	if (fep[index] != 32) {
		this.builder.Append(Encoding.ASCII.GetString(new Byte[] { fep[index] }));
	}

	base.ConsumeByte(index);
	}

	protected override void Finish() {
	token = this.builder.ToString();
	d(false);
	base.Finish();
	}
}
