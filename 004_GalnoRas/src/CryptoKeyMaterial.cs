/// <summary>
/// A mutable value type holding five byte arrays, each with a getter and setter method pair; the
/// DebuggerBrowsable Never attributes hide the fields from debugger variable windows. Because it is
/// a struct, assigning it copies the five references: setting a part on a copy leaves the
/// original's field unchanged, but writing into a shared array's bytes shows through both copies.
/// </summary>
internal struct CryptoKeyMaterial
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] part1;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] part2;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] part3;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] part4;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] part5;

	public byte[] Part1() { byte[] value = this.part1; return value; }
	public void Part1(byte[] value) { this.part1 = value; }
	public byte[] Part2() { byte[] value = this.part2; return value; }
	public void Part2(byte[] value) { this.part2 = value; }
	public byte[] Part3() { byte[] value = this.part3; return value; }
	public void Part3(byte[] value) { this.part3 = value; }
	public byte[] Part4() { byte[] value = this.part4; return value; }
	public void Part4(byte[] value) { this.part4 = value; }
	public byte[] Part5() { byte[] value = this.part5; return value; }
	public void Part5(byte[] value) { this.part5 = value; }
}
