/*
 * Packs variable-width codes into bytes, lowest bit first. They are held in ctk behind a length
 * byte, and each block of up to 255 bytes goes to output. Finish writes the jji() code, flushes
 * leftover bits, ends with a single zero byte and then calls quiFd on output.
 */
using System;

internal class BitStreamEncoder : To {

	protected readonly StreamLike output;

	public BitStreamEncoder(StreamLike output, Int32 codeSize) : this(output, codeSize, 1, BlockKind.Default, 0, null, -1) {
	}

	private readonly Int32 blockStart = 1;

	protected BitStreamEncoder(StreamLike output, Int32 codeSize, Int32 blockStart, BlockKind kind, Int32 mode, ColorTable colorTable, Int32 index) : base(codeSize, kind, mode, colorTable, index) {
	if (output == null) {
	throw new ArgumentNullException(ResourceCache.Lookup(596714126));
}

	this.output = output;
	this.blockStart = blockStart;
	this.ctk = new Byte[255 + this.blockStart];
	this.ctj = this.blockStart;
	this.ctl = this.ctk.Length;
	}

	public override void Finish(Int32 value) {
	base.Finish(value);
	this.WriteBits(this.jji());

	// A partial last byte goes into the current block when it has room; otherwise it follows as
	// its own one-byte block.
	if (this.ctj != this.blockStart) {
	if (this.cti != 0x00) {
	if (this.ctj < this.ctl) {
		this.ctk[this.ctj++] = (Byte)this.cth;
		this.WriteBlock(this.ctj - this.blockStart);
} else {
		this.WriteBlock(this.ctj - this.blockStart);
		this.WritePendingByte();
	}
} else {
	this.WriteBlock(this.ctj - this.blockStart);
	}
} else if (this.cti != 0x00) {
	this.WritePendingByte();
	}

	this.WriteEndBlock();
	this.output.quiFd(value);
	}

	protected override void WriteBits(Int32 code) {
	code &= this.B();
	// New bits go above the cti bits already held. E.g. with 5 bits pending and n() = 9, cti
	// becomes 14, one byte is stored and 6 bits remain.
	this.cth |= code << this.cti;
	this.cti += this.n();

	while (this.cti >= 8) {
	if (this.ctj < this.ctl) {
	this.ctk[this.ctj++] = (Byte)this.cth;
	this.cth >>= 8;
	this.cti -= 8;
} else {
	// When the buffer is full, the block is written and refilled from blockStart, and the byte is
	// stored on the loop's next pass.
	this.WriteBlock(this.ctj - this.blockStart);
	this.ctj = this.blockStart;
	}
}
	}

	protected virtual void WriteBlock(Int32 length) {
	this.ctk[0] = (Byte)length;
	this.output.EuiFd(this.ctk, length + 1);
	}

	protected virtual void WriteEndBlock() {
	this.output.EuiFd(new Byte[1], 1);
	}

	protected override void Reset() {
	base.Reset();
	this.ctj = this.blockStart;
	}

	private void WritePendingByte() {
	Byte[] pending;

	if (this.blockStart > 0) {
	pending = new Byte[2];
	pending[0] = 0x01;
	pending[1] = (Byte)this.cth;
} else {
	pending = new Byte[1];
	pending[0] = (Byte)this.cth;
	}

	this.output.EuiFd(pending, pending.Length);
	}
}
