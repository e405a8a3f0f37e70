/*
 * Holds the mutable state of one decoding pass: a few scalar settings, a nonce and a cipher
 * configuration, plus three fixed-size buffers of 16 counter bytes, 4 header bytes and 16 entries.
 * Callers read and change the state through virtual accessors. The copy constructor or CopyHeader
 * clones all or part of one instance into another. The array getters return the live buffers, so
 * writing through them changes this instance.
 */
using System;

internal class DecoderState {
	private bool hasExtension;

	private Nonce nonce;

	private byte mode;

	private CipherConfig parameters;

	private byte flags;

	private byte keyLength;

	private Dimensions7 current;

	private int offset;

	private int length;

	private byte checkByte;

	private readonly byte[] counter = new byte[16];

	private readonly byte[] headerBytes = new byte[4];

	private readonly Dimensions7[] entries = new Dimensions7[16];

	public DecoderState() {
	}

	/// <summary>
	/// Copies each array element by element into this instance's own buffers, so the clone and the
	/// source never share an array; the other fields are plain assignments. Because the accessors
	/// are virtual, a subclass override runs here before the subclass constructor body does.
	/// </summary>
	public DecoderState(DecoderState other) {
		this.SetHasExtension(other.GetHasExtension());
		this.SetNonce(other.GetNonce());
		this.SetMode(other.GetMode());
		this.SetParameters(other.GetParameters());
		this.SetFlags(other.GetFlags());
		this.SetKeyLength(other.GetKeyLength());
		Array.Copy(other.GetCounter(), this.counter, 16);
		Array.Copy(other.GetHeaderBytes(), this.headerBytes, 4);
		this.SetCurrent(other.GetCurrent());
		Array.Copy(other.GetEntries(), this.entries, 16);
		this.SetOffset(other.GetOffset());
		this.SetLength(other.GetLength());
		this.SetCheckByte(other.GetCheckByte());
	}

	public virtual bool GetHasExtension() {
		return this.hasExtension;
	}

	public virtual void SetHasExtension(bool value) {
		this.hasExtension = value;
	}

	public virtual Nonce GetNonce() {
		return this.nonce;
	}

	public virtual void SetNonce(Nonce value) {
		this.nonce = value;
	}

	public virtual byte GetMode() {
		return this.mode;
	}

	public virtual void SetMode(byte value) {
		this.mode = value;
	}

	public virtual CipherConfig GetParameters() {
		return this.parameters;
	}

	public virtual void SetParameters(CipherConfig value) {
		this.parameters = value;
	}

	public virtual byte GetFlags() {
		return this.flags;
	}

	public virtual void SetFlags(byte value) {
		this.flags = value;
	}

	public virtual byte GetKeyLength() {
		return this.keyLength;
	}

	public virtual void SetKeyLength(byte value) {
		this.keyLength = value;
	}

	public virtual byte[] GetCounter() {
		return this.counter;
	}

	public virtual byte[] GetHeaderBytes() {
		return this.headerBytes;
	}

	public virtual Dimensions7 GetCurrent() {
		return this.current;
	}

	public virtual void SetCurrent(Dimensions7 value) {
		this.current = value;
	}

	public virtual Dimensions7[] GetEntries() {
		return this.entries;
	}

	public virtual int GetOffset() {
		return this.offset;
	}

	public virtual void SetOffset(int value) {
		this.offset = value;
	}

	public virtual int GetLength() {
		return this.length;
	}

	public virtual void SetLength(int value) {
		this.length = value;
	}

	public virtual byte GetCheckByte() {
		return this.checkByte;
	}

	public virtual void SetCheckByte(byte value) {
		this.checkByte = value;
	}

	/// <summary>
	/// The counter buffer holds 16 bytes, so index must be 0 to 15, or an IndexOutOfRangeException
	/// is thrown.
	/// </summary>
	public virtual void SetCounterByte(int index, byte value) {
		this.counter[index] = value;
	}

	public virtual void CopyHeader(DecoderState other) {
		Array.Copy(other.GetHeaderBytes(), this.headerBytes, 4);
	}

	/// <summary>
	/// Writes the 32-bit value across all four header bytes from offset 0, replacing whatever
	/// CopyHeader or an earlier call left there; the byte order is whatever EndianBitConverter
	/// uses.
	/// </summary>
	public virtual void FillHeader(int value) {
		EndianBitConverter.WriteInt32(this.headerBytes, value, 0);
	}

	public virtual void SetEntry(int index, Dimensions7 value) {
		this.entries[index] = value;
	}
}
