/// <summary>
/// Holds two mutable unsigned integers, set by the constructor or the setters and read through
/// First and Second.
/// </summary>
internal sealed class UIntPair {
	private uint first;
	private uint second;

	public UIntPair(uint first, uint second){
		this.SetFirst(first);
		this.SetSecond(second);
	}

	public uint First() => first;

	public void SetFirst(uint value){
		first = value;
	}

	public uint Second() => second;

	public void SetSecond(uint value){
		second = value;
	}
}
